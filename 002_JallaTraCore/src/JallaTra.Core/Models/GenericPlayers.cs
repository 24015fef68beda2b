/*
 * Declares GenericPlayers, a model class that has no members at all.
 */
namespace JallaTra.Core.Models
{
    public class GenericPlayers
    {
    }
}
