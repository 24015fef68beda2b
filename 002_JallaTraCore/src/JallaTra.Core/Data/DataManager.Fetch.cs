using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using JallaTra.Core.Models;
using JallaTra.Core.Networking;
using Newtonsoft.Json;

namespace JallaTra.Core.Data
{
    /// <summary>The fetches: each asks the api server for one path (its address through ServerAddress.Map) and reads the answer into the screens' model.</summary>
    public partial class DataManager
    {
        const string ApiBase = "https://api.sportsapp.example/";
        static readonly HttpClient fetchClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        static string ApiAddress(string path, params (string name, object value)[] query)
        {
            var q = string.Join("&", query.Where(arg => arg.value != null)
                .Select(arg => arg.name + "=" + Uri.EscapeDataString(arg.value is bool flag ? (flag ? "true" : "false") : Convert.ToString(arg.value, CultureInfo.InvariantCulture))));
            return ServerAddress.Map(ApiBase + path.TrimStart('/') + (q.Length > 0 ? "?" + q : ""));
        }

        /// <summary>GETs <paramref name="path"/> and reads the answer as T; when there is no answer (no server, an error status, not JSON), <paramref name="fallback"/>.</summary>
        static async Task<T> Fetch<T>(string path, T fallback, params (string, object)[] query) where T : class
        {
            try
            {
                using var response = await fetchClient.GetAsync(ApiAddress(path, query)).ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    return fallback;
                }
                var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                return JsonConvert.DeserializeObject<T>(json, Utils.DefaultSerializerSettings) ?? fallback;
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is JsonException || e is UriFormatException)
            {
                return fallback;
            }
        }

        string SportKey(long sportId) => GetSport(sportId)?.Hashtag?.ToLowerInvariant();

        /// <summary>The user's saved items of one sport (all sports when <paramref name="sport"/> is null), each with its sport's key.</summary>
        static IEnumerable<(string sport, T item)> Saved<T>(Dictionary<string, List<T>> bySport, string sport) =>
            bySport?.Where(arg => sport == null || string.Equals(arg.Key, sport, StringComparison.OrdinalIgnoreCase))
                .SelectMany(arg => (arg.Value ?? new List<T>()).Where(item => item != null).Select(item => (arg.Key.ToLowerInvariant(), item)))
            ?? Enumerable.Empty<(string, T)>();

        /// <summary>Every sportsbook; also kept as allBooksList.</summary>
        public async Task<SAOBooksData> getSAOBooks()
        {
            var books = await Fetch("books", new SAOBooksData { data = new List<SAOBookObject>() }).ConfigureAwait(false);
            if (books.data?.Count > 0)
            {
                allBooksList = books.data;
            }
            return books;
        }

        /// <summary>
        /// The games of a sport on <paramref name="date"/> (yyyy-MM-dd) with their lines, props and plays. With <paramref name="myGames"/> and/or
        /// <paramref name="myTeams"/>, only the user's starred games and their teams' games; <paramref name="allSports"/> drops the sport filter.
        /// </summary>
        public Task<SAOScoresData> getSAOExtendedScores(string path, string date, long sportId, bool myGames = false, bool myTeams = false, bool allSports = false)
        {
            var sport = allSports ? null : SportKey(sportId);
            var games = myGames ? string.Join(",", Saved(myGamesData?.games, sport).Select(arg => arg.item.gameid)) : null;
            var teams = myTeams ? string.Join(",", Saved(userPreferenceData?.teams, sport).Select(arg => arg.sport + "/" + (arg.item.key ?? arg.item.hashtag))) : null;
            return Fetch(path, new SAOScoresData(), ("date", date), ("sport", sportId), ("all", allSports ? "1" : null), ("games", games), ("teams", teams));
        }

        /// <summary>The user's starred props (of one sport, or of all).</summary>
        public Task<SAOPropsFavRootObject> getSAOPropsFavorites(string path, long sportId, bool allSports = false)
        {
            var ids = string.Join(",", Saved(myGamesData?.props, allSports ? null : SportKey(sportId)).Select(arg => arg.item.propid));
            return Fetch(path, new SAOPropsFavRootObject { data = new List<SAOOdds>() }, ("sport", sportId), ("all", allSports ? "1" : null), ("ids", ids));
        }

        public Task<SAOFuturesRootObject> getSAOFuturesOdds(string path) => Fetch<SAOFuturesRootObject>(path, null);

        public Task<SAOGolfRootObject> getSAOGolfOdds(string path) => Fetch<SAOGolfRootObject>(path, null);

        public Task<SAOPropsRootObject> getSAOProps(string path) => Fetch<SAOPropsRootObject>(path, null);

        /// <summary>events/{sport}/{getAlphabeticalTeams}: the two teams, their meeting's lines, Powerline and trends.</summary>
        public Task<SAOMatchupsRootObject> getSAOMatchup(string path) => Fetch<SAOMatchupsRootObject>(path, null);

        /// <summary>teams/{sport}/{FormatTeamPath}: the team, its conference's standings and its games.</summary>
        public Task<SAOTeamRootObject> getSAOTeam(string path) => Fetch<SAOTeamRootObject>(path, null);

        /// <summary>The experts' picks; <paramref name="graded"/> keeps picks with a result, <paramref name="upcoming"/> only those of games not over.</summary>
        public Task<SAOEventPicksRootObject> getSAOPicks(string path, bool graded = false, bool upcoming = true) =>
            Fetch(path, new SAOEventPicksRootObject { data = new List<SAOPremiumPick>() }, ("graded", graded), ("upcoming", upcoming));

        /// <summary>A player's props, by stat.</summary>
        public Task<SAOPlayerDataRoot> getSAOPlayerData(string playerId) => Fetch<SAOPlayerDataRoot>("players/" + Uri.EscapeDataString(playerId ?? "") + "/props", null);

        public Task<ProfilePlayerObject> getPlayerProfile(string playerId) => Fetch<ProfilePlayerObject>("players/" + Uri.EscapeDataString(playerId ?? ""), null);

        /// <summary>A player's games (newest first) with his stats in each.</summary>
        public Task<List<Gamelog>> getGameLogs(string sport, string xmlId) =>
            Fetch<List<Gamelog>>("gamelogs/" + Uri.EscapeDataString(sport ?? "") + "/" + Uri.EscapeDataString(xmlId ?? ""), null);

        /// <summary>The ParlayIQ simulation of one game at <paramref name="site"/>'s prices; <paramref name="linked"/> are the chosen legs (getConditionsFromList), <paramref name="hash"/> the game's check.</summary>
        public Task<SAOParlayIQRoot> getParlayIQForGame(string sport, long gameId, string site, string linked, string hash) =>
            Fetch<SAOParlayIQRoot>("sports/" + sport + "/parlay/" + gameId, null, ("site", site), ("linked", string.IsNullOrEmpty(linked) ? null : linked), ("hash", hash));

        /// <summary>The sport's upcoming games with ParlayIQ's suggestions at <paramref name="site"/>'s prices.</summary>
        public Task<SAOScoresData> getAllParlayIQ(string path, string site) => Fetch(path, new SAOScoresData(), ("site", site));

        /// <summary>
        /// Powerline's stars (0 to 5) for one side: how many points the market's spread gives that side beyond Powerline's own line.
        /// </summary>
        public int? getPowerline(SAOSet current, string side, SAOPowerlineData powerline)
        {
            if (current?.spread == null || powerline?.favorite == null || (side != "home" && side != "away"))
            {
                return null;
            }
            double HomePoints(string favorite, double line) => favorite == "home" ? -Math.Abs(line) : Math.Abs(line);
            var edge = HomePoints(getFavorite(current.spread), current.spread.value) - HomePoints(powerline.favorite.ToLowerInvariant(), powerline.line);
            if (side == "away")
            {
                edge = -edge;
            }
            return edge <= 0 ? 0 : Math.Min(5, (int)Math.Ceiling(edge));
        }

        /// <summary>What the odds comparison of an expert's pick needs: its market (a game line, or a player's prop with his name).</summary>
        public SAOOddsCompareExpertPick getOddsCompareData(SAOPremiumPick pick)
        {
            var market = pick?.market;
            if (market == null || market.event_id == 0 || string.IsNullOrEmpty(market.stat))
            {
                return null;
            }
            var prop = !string.IsNullOrEmpty(market.player_id);
            var player = market.meta?.player;
            return new SAOOddsCompareExpertPick
            {
                player_prop = prop,
                type = market.stat,
                player = prop ? (player?.first_name + " " + player?.last_name).Trim() : null,
                game_id = market.event_id.ToString(CultureInfo.InvariantCulture),
                sport = market.sport ?? Utils.GetSportFromOddsId(market.id),
            };
        }

        static readonly Regex LinkPattern = new Regex("href\\s*=\\s*[\"']([^\"']+)[\"']|(https?://[^\\s\"'<>]+)", RegexOptions.IgnoreCase);

        /// <summary>The bet link in a pick's analysis (the first link of the HTML), or null.</summary>
        public string getPickData(string analysis)
        {
            var match = string.IsNullOrEmpty(analysis) ? null : LinkPattern.Match(analysis);
            return match == null || !match.Success ? null : System.Net.WebUtility.HtmlDecode(match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Value);
        }

        /// <summary>The game to feature: the first live game, else the next to start, else the latest played.</summary>
        public SAOGame getFeaturedGame(List<SAOGame> games)
        {
            var list = games?.Where(arg => arg != null).ToList() ?? new List<SAOGame>();
            bool In(SAOGame game, string state) => string.Equals(game.state, state, StringComparison.OrdinalIgnoreCase);
            return list.Where(arg => In(arg, "live")).OrderBy(arg => arg.date).FirstOrDefault()
                   ?? list.Where(arg => In(arg, "pregame")).OrderBy(arg => arg.date).FirstOrDefault()
                   ?? list.OrderByDescending(arg => arg.date).FirstOrDefault();
        }

        /// <summary>The address of the first of an ad's creatives that the content server holds (hasPath false when none).</summary>
        public SAOGibReturn getSAOAuthCreative(List<string> contentIds)
        {
            foreach (var id in contentIds?.Where(arg => !string.IsNullOrWhiteSpace(arg)) ?? Enumerable.Empty<string>())
            {
                var address = ApiAddress("creatives/" + Uri.EscapeDataString(id.Trim()));
                try
                {
                    using var response = fetchClient.GetAsync(address).GetAwaiter().GetResult();
                    if (response.IsSuccessStatusCode)
                    {
                        return new SAOGibReturn { path = address, hasPath = true };
                    }
                }
                catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is UriFormatException)
                {
                }
            }
            return new SAOGibReturn { path = "", hasPath = false };
        }
    }
}
