/*
 * Marker interface for view models, adding nothing to IModelObject's Id.
 */
namespace JallaTra.Core.Models
{
    public interface IViewModel : IModelObject
    {
    }
}
