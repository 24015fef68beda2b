/*
 * Declares EBCard, a model class with no properties or methods defined.
 */
namespace JallaTra.Core.Models
{
    public class EBCard
    {
    }
}
