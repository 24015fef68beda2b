/*
 * An enum that names no members, so any value comes from an integer cast.
 */
namespace JallaTra.Core.Models
{
    public enum WeatherCondition
    {
    }
}
