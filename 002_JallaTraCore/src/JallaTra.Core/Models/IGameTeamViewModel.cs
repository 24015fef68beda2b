/*
 * Describes a read-only view of one team's side of a game, with its opponent, the opposing pitcher
 * and home status.
 */
namespace JallaTra.Core.Models
{
    public interface IGameTeamViewModel : IViewModel
    {
        IGame Game { get; }
        ITeam Team { get; }
        long SportId { get; }
        double? RunTotal { get; }
        ITeam OpposingTeam { get; }
        ILineupPlayer OpposingPitcher { get; }
        string OpposingPitcherShortName { get; }
        bool IsHomeTeam { get; }
    }
}
