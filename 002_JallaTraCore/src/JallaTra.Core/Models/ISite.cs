/*
 * Marker interface for sites, adding nothing to IModelObject's long Id.
 */
namespace JallaTra.Core.Models
{
    public interface ISite : IModelObject
    {
    }
}
