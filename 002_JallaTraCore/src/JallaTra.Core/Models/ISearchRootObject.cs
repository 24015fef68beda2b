/*
 * Declares two empty search interfaces that each extend IModelObject only.
 */
namespace JallaTra.Core.Models
{
    public interface ISearchRootObject : IModelObject
    {
    }

    public interface ISearchAlertRootObject : IModelObject
    {
    }
}
