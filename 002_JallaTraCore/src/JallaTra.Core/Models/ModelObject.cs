/*
 * Base model identified by a long Id. Equals holds only when the other object has the exact same
 * runtime type and the same Id, and ToString prints both.
 */
namespace JallaTra.Core.Models
{
    /// <summary>Base model.</summary>
    public class ModelObject : IModelObject
    {
        public long Id { get; set; }

        public bool Equals(IModelObject other)
        {
            return (other != null && this.GetType() == other.GetType() && other.Id == this.Id);
        }

        public override string ToString()
        {
            return string.Format("[{0}: Id={1}]", this.GetType().Name, this.Id);
        }
    }
}
