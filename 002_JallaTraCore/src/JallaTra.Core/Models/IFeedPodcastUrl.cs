/*
 * Describes a podcast media link by its url, length and type, all as strings.
 */
namespace JallaTra.Core.Models
{
    public interface IFeedPodcastUrl
    {
        string url { get; set; }
        string length { get; set; }
        string type { get; set; }
    }
}
