/*
 * Two marker interfaces, each adding nothing beyond IModelObject's long Id.
 */
namespace JallaTra.Core.Models
{
    public interface ILegacyProjectionSchedule : IModelObject
    {
    }

    public interface ILegacyProjectionPlayer : IModelObject
    {
    }
}
