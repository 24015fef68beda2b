/*
 * Describes a live feed entry with title, description, a YouTube video id and timing fields; every
 * member, including live, is a string.
 */
namespace JallaTra.Core.Models
{
    public interface IGrindersLiveFeed : IModelObject
    {
        string hangout { get; set; }
        string description { get; set; }
        string produced { get; set; }
        string duration { get; set; }
        string youtube_video_id { get; set; }
        string title { get; set; }
        string live { get; set; }
    }
}
