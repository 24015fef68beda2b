/*
 * Declares BAMPromotion, a model class with no members or behavior.
 */
namespace JallaTra.Core.Models
{
    public class BAMPromotion
    {
    }
}
