/*
 * Shapes of a post response: Post wraps one PostArticle as results plus a ttl, and each article
 * carries its author as a PostUser. Timestamps, flags such as members_only and counts such as
 * post_count stay strings, so callers parse them.
 */
namespace JallaTra.Core.Models
{
    public class PostUser
    {
        public string biography_body { get; set; }
        /// <summary>
        /// facbeook_id is typed as object, so whatever JSON value arrives is stored in it untyped.
        /// </summary>
        public object facbeook_id { get; set; }
        public string has_picture { get; set; }
        public long id { get; set; }
        public string name { get; set; }
        public string post_count { get; set; }
        public string scouting_report { get; set; }
        public string twitter_username { get; set; }
        public string undertitle { get; set; }
        public string username { get; set; }
    }

    public class PostArticle
    {
        public long author_id { get; set; }
        public string author_name { get; set; }
        public string updated_at { get; set; }
        public string published_at { get; set; }
        public string created_at { get; set; }
        public string title { get; set; }
        public string parsed_text { get; set; }
        public string link { get; set; }
        public string text { get; set; }
        public string metadata { get; set; }
        /// <summary>
        /// product_id and post_type_id are nullable, so an absent value stays null instead of
        /// becoming 0.
        /// </summary>
        public long? product_id { get; set; }
        public long? post_type_id { get; set; }
        public string members_only { get; set; }
        public string youtube_video_id { get; set; }
        public string vimeo_video_id { get; set; }
        public string parsed_teaser { get; set; }
        public PostUser user { get; set; }
    }

    public class Post
    {
        public PostArticle results { get; set; }
        public long ttl { get; set; }
    }
}
