/*
 * Describes a model object wrapping expert bio data behind the IExpertBioData interface.
 */
namespace JallaTra.Core.Models
{
    public interface IExpertBio : IModelObject
    {
        IExpertBioData data { get; set; }
    }
}
