/*
 * Declares an empty model class that holds no data or behaviour.
 */
namespace JallaTra.Core.Models
{
    public class PlayerTag
    {
    }
}
