/*
 * Marker interface that adds no members beyond IModelObject's settable Id.
 */
namespace JallaTra.Core.Models
{
    public interface IUserGridJsonRootObject : IModelObject
    {
    }
}
