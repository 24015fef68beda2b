/*
 * Describes one feed entry: title, link, publication date, description, an optional image, a media
 * url and duration, an author, and flags and ids for live, premium and core posts.
 */
namespace JallaTra.Core.Models
{
    using System;

    public interface IFeedItem : IModelObject
    {
        int post_type { get; set; }

        string Title { get; set; }

        string Link { get; set; }

        DateTime PubDate { get; set; }

        string Description { get; set; }

        IFeedImage Image { get; set; }

        string url { get; set; }

        /// <summary>
        /// duration is kept as a string rather than a TimeSpan.
        /// </summary>
        string duration { get; set; }

        bool isLive { get; set; }

        bool isPremium { get; set; }

        int product_id { get; set; }

        int post_id { get; set; }

        bool isCore { get; set; }

        string author { get; set; }
    }
}
