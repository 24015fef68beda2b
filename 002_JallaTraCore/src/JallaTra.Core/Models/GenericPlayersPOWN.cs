/*
 * Declares GenericPlayersPOWN, a model class with no properties or behavior defined.
 */
namespace JallaTra.Core.Models
{
    public class GenericPlayersPOWN
    {
    }
}
