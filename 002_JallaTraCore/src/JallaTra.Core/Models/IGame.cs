/*
 * Describes one game in a sport: home and away teams with nullable Vegas numbers, a forecast,
 * weather readings keyed by time and Vegas lines keyed by string.
 */
namespace JallaTra.Core.Models
{
    using System;
    using System.Collections.Generic;

    public interface IGame : IModelObject
    {
        long SportId { get; set; }

        /// <summary>
        /// Date is nullable, so a game may carry no date.
        /// </summary>
        DateTime? Date { get; set; }

        ITeam TeamHome { get; set; }

        double? HomeVegas { get; set; }

        ITeam TeamAway { get; set; }

        double? AwayVegas { get; set; }

        string Forecast { get; set; }

        IDictionary<DateTime, IGameWeather> Weather { get; set; }

        IDictionary<string, IGameVegas> Vegas { get; set; }

        string time { get; set; }

        /// <summary>
        /// The members from here on have getters only, so callers cannot set them and implementers
        /// must supply their values.
        /// </summary>
        double MaxPrecipitation { get; }

        IGameWeather DisplayWeather { get; }

        WeatherCondition WeatherCondition { get; }

        bool DomeStadium { get; }

        bool HasBothTeamsLineups { get; }

        bool HasStarted { get; }

        double? ComputedOverUnder { get; }
    }
}
