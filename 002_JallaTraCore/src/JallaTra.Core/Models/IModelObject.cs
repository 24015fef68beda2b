/*
 * Requires a settable long Id; most model interfaces here extend it.
 */
namespace JallaTra.Core.Models
{
    public interface IModelObject
    {
        long Id { get; set; }
    }
}
