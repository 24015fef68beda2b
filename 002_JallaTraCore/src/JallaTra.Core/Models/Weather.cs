/*
 * Declares an empty model class whose instances hold no state.
 */
namespace JallaTra.Core.Models
{
    public class Weather
    {
    }
}
