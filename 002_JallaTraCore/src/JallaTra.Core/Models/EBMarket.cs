/*
 * Declares EBMarket, a model class that carries no fields or behavior.
 */
namespace JallaTra.Core.Models
{
    public class EBMarket
    {
    }
}
