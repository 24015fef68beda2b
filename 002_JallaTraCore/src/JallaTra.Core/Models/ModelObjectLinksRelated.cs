/*
 * Holds one ModelObjectLink per related resource kind: blogs, group, posts, products and ranked
 * users.
 */
namespace JallaTra.Core.Models
{
    /// <summary>Root object for links to related resources.</summary>
    public class ModelObjectLinksRelated
    {
        public ModelObjectLink Blogs { get; set; }

        public ModelObjectLink Group { get; set; }

        public ModelObjectLink Posts { get; set; }

        public ModelObjectLink Products { get; set; }

        public ModelObjectLink RankedUsers { get; set; }
    }
}
