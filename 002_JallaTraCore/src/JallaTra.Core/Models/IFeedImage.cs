/*
 * Describes a feed image by its image url and a link; not an IModelObject.
 */
namespace JallaTra.Core.Models
{
    public interface IFeedImage
    {
        string url { get; set; }
        string link { get; set; }
    }
}
