/*
 * Declares an empty model class with no fields, properties or methods.
 */
namespace JallaTra.Core.Models
{
    public class Slate
    {
    }
}
