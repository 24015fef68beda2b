/*
 * Declares an empty model class with no members to set or read.
 */
namespace JallaTra.Core.Models
{
    public class Writeup
    {
    }
}
