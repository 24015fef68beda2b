/*
 * Declares GenericPlayersBattingOrder, an empty model class with no fields or methods.
 */
namespace JallaTra.Core.Models
{
    public class GenericPlayersBattingOrder
    {
    }
}
