/*
 * Declares Experts, an empty model class with no properties or methods.
 */
namespace JallaTra.Core.Models
{
    public class Experts
    {
    }
}
