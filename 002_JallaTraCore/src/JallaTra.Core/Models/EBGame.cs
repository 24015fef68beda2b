/*
 * Declares EBGame, an empty model class with no members or logic.
 */
namespace JallaTra.Core.Models
{
    public class EBGame
    {
    }
}
