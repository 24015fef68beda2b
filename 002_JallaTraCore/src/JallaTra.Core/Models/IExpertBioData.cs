/*
 * Marker interface that adds nothing beyond IModelObject's settable long Id.
 */
namespace JallaTra.Core.Models
{
    public interface IExpertBioData : IModelObject
    {
    }
}
