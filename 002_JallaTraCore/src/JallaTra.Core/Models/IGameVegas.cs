/*
 * Declares the shapes of betting data for a game: one container holding moneyline, spread, total
 * and team-total parts, each described by its own interface of double values.
 */
namespace JallaTra.Core.Models
{
    /// <summary>
    /// Interface for IGameVegas
    /// </summary>
    public interface IGameVegas
    {
        IGameVegasMoneyline Moneyline { get; set; }

        /// <summary>
        /// MoneylineMaximum, SpreadMaximum and TotalMaximum are settable doubles stored beside
        /// their parts, not read from them.
        /// </summary>
        double MoneylineMaximum { get; set; }

        IGameVegasSpread Spread { get; set; }

        double SpreadMaximum { get; set; }

        IGameVegasTotal Total { get; set; }

        double TotalMaximum { get; set; }

        
        /// <summary>
        /// TeamTotal is the only part without a matching maximum field.
        /// </summary>
        IGameVegasTeamTotal TeamTotal { get; set; }
    }

    /// <summary>
    /// Interface for IGameVegasMoneyline
    /// </summary>
    public interface IGameVegasMoneyline
    {
        double MoneylineHome { get; set; }

        double MoneylineVisiting { get; set; }
    }

    /// <summary>
    /// Interface for IGameVegasSpread
    /// </summary>
    public interface IGameVegasSpread
    {
        double SpreadAdjustHome { get; set; }

        double SpreadAdjustVisiting { get; set; }

        double SpreadHome { get; set; }

        double SpreadVisiting { get; set; }
    }

    public interface IGameVegasTeamTotal
    {
        /// <summary>
        /// Team totals and their deltas are kept separately for the visiting and home sides, named
        /// in snake_case unlike the other Vegas parts.
        /// </summary>
        double team_total_visiting { get; set; }
        double delta_visiting { get; set; }
        double team_total_home { get; set; }

        double delta_home { get; set; }
    }
    /// <summary>
    /// Interface for IGameVegasTotal
    /// </summary>
    public interface IGameVegasTotal
    {
        double OverAdjust { get; set; }

        double TotalPoints { get; set; }

        double UnderAdjust { get; set; }
    }
}
