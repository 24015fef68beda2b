/*
 * Turns a list of games into a flat JavaList for a sectioned list. Filter drops nulls and applies
 * the ranked or conference filter, and the public builders sort the result. Build then splits the
 * sorted games into live, upcoming, postponed and past sections, each headed by a GameHeader, with
 * StateOf deciding each game's section.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.Games;

namespace VelriDor.Android
{
    public static class GameUtils
    {
        public static GameCategory CreateCategorizedGame(SAOGame game)
        {
            if (game == null) return null;
            return StateOf(game) switch
            {
                GameHeader.LIVE => new LiveGame { mSaoGame = game, data = game },
                GameHeader.PAST => new PastGame { mSaoGame = game, data = game },
                _ => new UpcomingGame { mSaoGame = game, data = game }
            };
        }

        /// <summary>
        /// Sorts by date first, then by home rotation; a game without one sorts last among games on
        /// the same date.
        /// </summary>
        public static JavaList<GameCategory> BuildCategorizedList(List<SAOGame> games, bool showRankedGames, string selectedConference = null) =>
            Build(Filter(games, showRankedGames, selectedConference).OrderBy(arg => arg.date).ThenBy(arg => arg.home?.rotation ?? long.MaxValue));

        /// <summary>
        /// Sorts by rotation first, home before away, with a missing rotation last; the date breaks
        /// ties.
        /// </summary>
        public static JavaList<GameCategory> BuildSortedCategorizedList(List<SAOGame> games, bool showRankedGames, string selectedConference = null) =>
            Build(Filter(games, showRankedGames, selectedConference).OrderBy(arg => arg.home?.rotation ?? arg.away?.rotation ?? long.MaxValue).ThenBy(arg => arg.date));

        /// <summary>
        /// The path holds the lowercased preferred sport hashtag and the uppercased team code; with
        /// no preferred sport, that segment is empty.
        /// </summary>
        public static string getLogoUri(string team) =>
            "https://team-images.example/team-logos/" + DataManager.Manager.PreferredSport?.Hashtag?.ToLower() + "/" + team.ToUpper() + ".png";

        static string StateOf(SAOGame game)
        {
            // A postponed or canceled status wins over game.state. Otherwise live gives LIVE,
            // postgame or final gives PAST, and anything else, null included, gives FUTURE, all
            // compared in lower case.
            var status = game.status?.state?.ToLower();
            if (status == "postponed" || status == "canceled" || status == "cancelled") return GameHeader.POSTPONED;
            return game.state?.ToLower() switch
            {
                "live" => GameHeader.LIVE,
                "postgame" or "final" => GameHeader.PAST,
                _ => GameHeader.FUTURE
            };
        }

        static IEnumerable<SAOGame> Filter(List<SAOGame> games, bool showRankedGames, string selectedConference)
        {
            var all = (games ?? new List<SAOGame>()).Where(arg => arg != null);
            // The ranked filter wins over a conference: it keeps games where either team has a
            // rank.
            if (showRankedGames || selectedConference == "Top 25")
                return all.Where(arg => arg.away?.rank.HasValue == true || arg.home?.rank.HasValue == true);
            if (!string.IsNullOrEmpty(selectedConference) && selectedConference != "All Games")
                return all.Where(arg => arg.away?.conference == selectedConference || arg.home?.conference == selectedConference);
            return all;
        }

        static JavaList<GameCategory> Build(IEnumerable<SAOGame> games)
        {
            var list = new JavaList<GameCategory>();
            var ordered = games.ToList();
            // Sections come in a fixed order, and an empty one gets no header. A live game and a
            // final game give LIVE header, live game, PAST header, final game; each section keeps
            // the incoming sort.
            foreach (var state in new[] { GameHeader.LIVE, GameHeader.FUTURE, GameHeader.POSTPONED, GameHeader.PAST })
            {
                var section = ordered.Where(arg => StateOf(arg) == state).ToList();
                if (section.Count == 0) continue;
                list.Add(new GameHeader(state));
                foreach (var game in section)
                {
                    var item = CreateCategorizedGame(game);
                    if (state == GameHeader.POSTPONED) item = new UpcomingGame { mSaoGame = game, data = game };
                    list.Add(item);
                }
            }
            return list;
        }
    }
}
