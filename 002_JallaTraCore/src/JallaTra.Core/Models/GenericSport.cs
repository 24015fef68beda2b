/*
 * Declares GenericSport, an empty model class with no members or behavior.
 */
namespace JallaTra.Core.Models
{
    public class GenericSport
    {
    }
}
