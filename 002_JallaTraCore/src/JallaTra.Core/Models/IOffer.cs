/*
 * Declares IOffer and IOfferRoot, both empty extensions of IModelObject.
 */
namespace JallaTra.Core.Models
{
    public interface IOffer : IModelObject
    {
    }

    public interface IOfferRoot : IModelObject
    {
    }
}
