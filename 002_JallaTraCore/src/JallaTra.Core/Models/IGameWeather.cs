/*
 * Describes one weather reading with temperature, feels-like, humidity, precipitation and a text
 * phrase, plus a wind part holding a direction string and a speed.
 */
namespace JallaTra.Core.Models
{
    public interface IGameWeather
    {
        double Temp { get; set; }
        string Phrase { get; set; }
        double FeelsLike { get; set; }
        double Humidity { get; set; }
        double Precipitation { get; set; }
        IGameWeatherWind Wind { get; set; }
    }

    public interface IGameWeatherWind
    {
        string Direction { get; set; }
        double Speed { get; set; }
    }
}
