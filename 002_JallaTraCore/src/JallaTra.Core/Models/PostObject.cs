/*
 * Model wrapper that carries one Post under data alongside the ModelObject Id.
 */
namespace JallaTra.Core.Models
{
    public class PostObject : ModelObject, IPostObject
    {
        public Post data { get; set; }
    }
}
