/*
 * Marker interface for teams, adding nothing beyond IModelObject's long Id.
 */
namespace JallaTra.Core.Models
{
    public interface ITeam : IModelObject
    {
    }
}
