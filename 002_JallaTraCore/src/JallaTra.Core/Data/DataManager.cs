using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JallaTra.Core.Models;
using Newtonsoft.Json;

namespace JallaTra.Core.Data
{
    /// <summary>
    /// The app's one data source: the sports it shows, the odds rules the screens colour by, and the user's own data,
    /// kept as JSON files in the app's data folder so that they survive a restart. The fetches are in DataManager.Fetch.cs.
    /// </summary>
    public partial class DataManager
    {
        static DataManager manager;
        static readonly object managerLock = new object();

        public static DataManager Manager
        {
            get
            {
                lock (managerLock)
                {
                    return manager ??= new DataManager();
                }
            }
            set
            {
                lock (managerLock)
                {
                    manager = value;
                }
            }
        }

        public const long PREMIUM_PRODUCT_ID = 1000;
        public const string PREMIUM_MONTHLY_SKU = "com.velridor.premium.core.monthly";
        public const string PREMIUM_SIX_MONTH_SKU = "velridor.premium.6monthrecurring";

        #region sports

        public const long NFL_ID = 1, MLB_ID = 2, NBA_ID = 3, NHL_ID = 4, PGA_ID = 5, LIV_ID = 6, NCAAF_ID = 7, NCAAB_ID = 8, ESPORTS_ID = 9, SPORTS_CARDS_ID = 10;

        public readonly Sport ESPORTS_SPORT = new Sport(ESPORTS_ID, "Esports", "ESPORTS");
        public readonly Sport SPORTS_CARDS_SPORT = new Sport(SPORTS_CARDS_ID, "Sports Cards", "CARDS");

        readonly List<Sport> allSports;

        /// <summary>The leagues of the odds, splits, futures and favourites tabs.</summary>
        public List<ISport> Sports { get; private set; }
        public List<Sport> SAOPremiumSports { get; private set; }
        public List<Sport> SAOHomeSports { get; private set; }
        public List<Sport> SAODashboardSports { get; private set; }
        public List<Sport> SAOPropSports { get; private set; }
        public List<Sport> SAOOnboardingSports { get; private set; }
        public List<Sport> ParlayIQSports { get; private set; }

        public List<SAOPickType> SAOPickTypes { get; } = new List<SAOPickType>
        {
            new SAOPickType("lock", "Lock"),
            new SAOPickType("fire", "Hot Pick"),
            new SAOPickType("hot", "Hot"),
            new SAOPickType("star", "Star"),
            new SAOPickType("streak", "Streak"),
            new SAOPickType("money", "Money"),
            new SAOPickType("target", "Target"),
            new SAOPickType("bullseye", "Bullseye"),
            new SAOPickType("thumbsup", "Thumbs Up"),
            new SAOPickType("like", "Like"),
            new SAOPickType("check", "Check"),
            new SAOPickType("checkmark", "Checkmark"),
            new SAOPickType("spade", "Ace"),
            new SAOPickType("calendar", "Future"),
            new SAOPickType("2parlay", "2-Leg Parlay"),
            new SAOPickType("3parlay", "3-Leg Parlay"),
        };

        /// <summary>The site whose prices ParlayIQ works with (FanDuel, as SAOParlayMarket's book).</summary>
        public Site PreferredSite { get; set; } = new Site("FanDuel", "FD") { Id = Site.FanDuel };

        ISport preferredSport;

        /// <summary>The league the user last chose; kept in the data folder. Default: the first sport.</summary>
        public ISport PreferredSport
        {
            get => preferredSport;
            set
            {
                preferredSport = value;
                if (value != null)
                {
                    WriteFile(PreferredSportFile, value.Id);
                }
            }
        }

        public DataManager()
        {
            var today = DateTime.Today;
            var nfl = new Sport(NFL_ID, "Football", "NFL", NflSeasonStart(today));
            var mlb = new Sport(MLB_ID, "Baseball", "MLB");
            var nba = new Sport(NBA_ID, "Basketball", "NBA");
            var nhl = new Sport(NHL_ID, "Hockey", "NHL");
            var pga = new Sport(PGA_ID, "PGA Tour", "PGA");
            var liv = new Sport(LIV_ID, "LIV Golf", "LIV");
            var ncaaf = new Sport(NCAAF_ID, "College Football", "NCAAF", NflSeasonStart(today).AddDays(-5));
            var ncaab = new Sport(NCAAB_ID, "College Basketball", "NCAAB");
            foreach (var sport in new[] { mlb, nba, nhl, pga, liv, ncaab })
            {
                sport.CurrentSeason = today.Year;
            }

            allSports = new List<Sport> { nfl, nba, mlb, nhl, ncaaf, ncaab, pga, liv };
            Sports = new List<ISport> { nfl, nba, mlb, nhl, ncaaf, ncaab };
            SAOPremiumSports = new List<Sport> { nfl, nba, mlb, nhl, ncaaf, ncaab };
            SAOHomeSports = new List<Sport> { nfl, nba, mlb, nhl, ncaaf, ncaab, pga, liv };
            SAODashboardSports = new List<Sport> { nfl, nba, mlb, nhl, ncaaf, ncaab };
            SAOPropSports = new List<Sport> { nfl, nba, mlb, nhl };
            SAOOnboardingSports = new List<Sport> { nfl, nba, mlb, nhl, ncaaf, ncaab };
            ParlayIQSports = new List<Sport> { nfl, mlb, nba };

            var savedSport = ReadFile<long?>(PreferredSportFile);
            preferredSport = (savedSport.HasValue ? GetSport(savedSport.Value) : null) ?? Sports.FirstOrDefault();

            thisUserValue = ReadFile<UserObject>(UserFile);
            myBooksList = ReadFile<List<SAOBookObject>>(MyBooksFile) ?? new List<SAOBookObject>();
            myGamesData = ReadFile<SAOMyGamesData>(MyGamesFile) ?? new SAOMyGamesData();
            myGamesData.props ??= new Dictionary<string, List<SAOSavedProp>>();
            myGamesData.games ??= new Dictionary<string, List<SAOSavedGame>>();
            userPreferenceData = ReadFile<SAOUserPreferences>(PreferencesFile) ?? new SAOUserPreferences();
            userPreferenceData.teams ??= new Dictionary<string, List<SAOTeam>>();
            userPreferenceData.secondaryBooks ??= new List<SAOBookObject>();
        }

        /// <summary>The Thursday after Labor Day of the NFL season that <paramref name="date"/> falls in.</summary>
        static DateTime NflSeasonStart(DateTime date)
        {
            var year = date.Month >= 3 ? date.Year : date.Year - 1;
            var laborDay = new DateTime(year, 9, 1);
            while (laborDay.DayOfWeek != DayOfWeek.Monday)
            {
                laborDay = laborDay.AddDays(1);
            }
            return laborDay.AddDays(3);
        }

        public const string SportsAddress = "https://api.sportsapp.example/sports";
        public const string TeamsAddress = "https://api.sportsapp.example/teams/";

        /// <summary>The servers' sports with the dates their seasons start (the screens set SeasonStart and OverrideDate from it).</summary>
        public async Task<SAOSportsListRoot> getSportsList()
        {
            var sports = await Utils.GetServerJson<SAOSportsListRoot>(SportsAddress).ConfigureAwait(false) ?? new SAOSportsListRoot();
            sports.data ??= new List<SAOSportsListItem>();
            return sports;
        }

        /// <summary>A league's teams ("nfl"), for the favourite-teams screens.</summary>
        public Task<SAOTeamRecordsRootObject> GetTeamsBySport(string sport)
        {
            return Utils.GetServerJson<SAOTeamRecordsRootObject>(TeamsAddress + Uri.EscapeDataString((sport ?? "").ToLowerInvariant()));
        }

        public ISport GetSport(long id)
        {
            return allSports.FirstOrDefault(arg => arg.Id == id);
        }

        public ISport GetSport(string hashtag)
        {
            return allSports.FirstOrDefault(arg => string.Equals(arg.Hashtag, hashtag, StringComparison.OrdinalIgnoreCase));
        }

        public void removeSport(ISport sport)
        {
            if (sport == null)
            {
                return;
            }
            Sports.RemoveAll(arg => arg.Id == sport.Id);
            foreach (var list in new[] { SAOPremiumSports, SAOHomeSports, SAODashboardSports, SAOPropSports, SAOOnboardingSports, ParlayIQSports, allSports })
            {
                list.RemoveAll(arg => arg.Id == sport.Id);
            }
            if (PreferredSport?.Id == sport.Id)
            {
                PreferredSport = Sports.FirstOrDefault();
            }
        }

        /// <summary>The league of a prop or market id ("nba.1234.points..." is NBA's).</summary>
        public string getSportFromPropId(string propId)
        {
            var prefix = Utils.GetSportFromOddsId(propId);
            return GetSport(prefix)?.Hashtag ?? prefix;
        }

        /// <summary>The ParlayIQ league in season on <paramref name="date"/> (today if not given): NFL in autumn, NBA in winter and spring, MLB in summer.</summary>
        public ISport getDominentSport(DateTime? date = null)
        {
            var month = (date ?? DateTime.Today).Month;
            long id = month >= 9 || month == 1 ? NFL_ID : month <= 6 ? NBA_ID : MLB_ID;
            return ParlayIQSports.FirstOrDefault(arg => arg.Id == id) ?? ParlayIQSports.FirstOrDefault() ?? PreferredSport;
        }

        /// <summary>
        /// The week of the season that <paramref name="date"/> falls in, counted from 0 (the week of SeasonStart);
        /// preseason weeks are negative (-4 is the Hall of Fame game). The NFL's week before the Super Bowl has no games,
        /// so it counts as the conference championships' week.
        /// </summary>
        public int getSAOSportWeekFromDate(DateTime date, Sport sport)
        {
            if (sport == null)
            {
                return 0;
            }
            var week = (int)Math.Floor((date.Date - sport.SeasonStart.Date).TotalDays / 7.0);
            if (sport.Id == NFL_ID && week >= 21)
            {
                week -= 1;
            }
            return week;
        }

        public bool IsLive(string status)
        {
            var state = status?.Trim().ToLowerInvariant();
            return state == "live" || state == "in progress" || state == "inprogress" || state == "in_progress";
        }

        /// <summary>What the clock says: "Top 5th", "2nd 10:32", "Half", "Final", "Final/OT".</summary>
        public string getGameStatus(SAOStatus status)
        {
            if (status == null)
            {
                return "";
            }
            var state = status.state?.ToLowerInvariant() ?? "";
            if (state == "pregame")
            {
                return "";
            }
            if (state == "postgame")
            {
                return IsOvertime(status.period) ? "Final/" + status.period.ToUpperInvariant() : "Final";
            }
            if (status.inning != null)
            {
                return getInningString(status.half, status.inning);
            }
            var period = status.period ?? "";
            if (int.TryParse(period, out var number))
            {
                period = Utils.GetOrdinal(number);
            }
            return string.IsNullOrEmpty(status.time) ? period : (period + " " + status.time).Trim();
        }

        static bool IsOvertime(string period)
        {
            return period != null && (period.ToUpperInvariant().Contains("OT") || period.ToUpperInvariant() == "SO");
        }

        /// <summary>"Top 3rd" for the half-inning a baseball possession was played in.</summary>
        public string getInningString(SAOPossession possession)
        {
            var status = possession?.plays?.Select(arg => arg?.status).FirstOrDefault(arg => arg?.inning != null);
            return status == null ? "" : getInningString(status.half, status.inning);
        }

        string getInningString(string half, long? inning)
        {
            var h = half?.ToLowerInvariant();
            var name = h == "top" || h == "t" ? "Top" : h == "bottom" || h == "bot" || h == "b" ? "Bot" : h == "middle" || h == "mid" ? "Mid" : h == "end" ? "End" : "";
            return (name + " " + (inning.HasValue ? Utils.GetOrdinal((int)inning.Value) : "")).Trim();
        }

        /// <summary>"3rd & 7" from a football status, "" when no down is on.</summary>
        public string getDownDistance(SAOStatus status)
        {
            if (status?.down == null || status.down <= 0)
            {
                return "";
            }
            var distance = status.distance == null ? "" : status.distance.Value.ToString(CultureInfo.InvariantCulture);
            return (Utils.GetOrdinal((int)status.down.Value) + " & " + distance).Trim();
        }

        public string getRankEnding(long rank)
        {
            return Utils.GetOrdinal((int)rank);
        }

        /// <summary>
        /// A player's line from a box score: the row (first column the player's name) of a pitching table for a pitcher,
        /// of a batting table otherwise, as "2-4, 1 HR, 2 RBI" or "6.0 IP, 4 H, 1 ER, 7 K".
        /// </summary>
        public string getStatsByString(string name, SAOStats stats, bool isPitcher)
        {
            if (string.IsNullOrWhiteSpace(name) || stats == null)
            {
                return "";
            }
            var tables = new[] { stats.away, stats.home }.Where(arg => arg != null).SelectMany(arg => arg);
            foreach (var table in tables)
            {
                var pitching = table.Key.ToLowerInvariant().Contains("pitch");
                if (pitching != isPitcher || table.Value == null)
                {
                    continue;
                }
                foreach (var row in table.Value)
                {
                    if (row == null || row.Count == 0 || !string.Equals(Convert.ToString(row.First().Value, CultureInfo.InvariantCulture)?.Trim(), name.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    var columns = row.Skip(1).ToDictionary(arg => arg.Key.ToLowerInvariant(), arg => Convert.ToString(arg.Value, CultureInfo.InvariantCulture));
                    var parts = new List<string>();
                    if (!isPitcher && columns.TryGetValue("h", out var hits) && columns.TryGetValue("ab", out var atBats))
                    {
                        parts.Add(hits + "-" + atBats);
                        columns.Remove("h");
                        columns.Remove("ab");
                    }
                    foreach (var column in columns)
                    {
                        if (string.IsNullOrEmpty(column.Value) || column.Value == "0")
                        {
                            continue;
                        }
                        parts.Add(column.Value + " " + column.Key.ToUpperInvariant());
                    }
                    return string.Join(", ", parts);
                }
            }
            return "";
        }

        /// <summary>A team name as it stands in a server path: "Trail Blazers" is "trail-blazers".</summary>
        public string FormatTeamPath(string team)
        {
            if (string.IsNullOrEmpty(team))
            {
                return "";
            }
            var chars = team.Trim().ToLowerInvariant().Where(arg => char.IsLetterOrDigit(arg) || arg == ' ' || arg == '-').ToArray();
            return string.Join("-", new string(chars).Split(new[] { ' ', '-' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>The matchup's path segment: both teams, alphabetical, "bears-vs-packers".</summary>
        public string getAlphabeticalTeams(string team1, string team2)
        {
            var teams = new[] { FormatTeamPath(team1), FormatTeamPath(team2) }.OrderBy(arg => arg, StringComparer.Ordinal).ToArray();
            return teams[0] + "-vs-" + teams[1];
        }

        public SAOLocation[] GetUsStates()
        {
            return new[]
            {
                new SAOLocation("AL", "Alabama"), new SAOLocation("AK", "Alaska"), new SAOLocation("AZ", "Arizona"), new SAOLocation("AR", "Arkansas"),
                new SAOLocation("CA", "California"), new SAOLocation("CO", "Colorado"), new SAOLocation("CT", "Connecticut"), new SAOLocation("DE", "Delaware"),
                new SAOLocation("DC", "District of Columbia"), new SAOLocation("FL", "Florida"), new SAOLocation("GA", "Georgia"), new SAOLocation("HI", "Hawaii"),
                new SAOLocation("ID", "Idaho"), new SAOLocation("IL", "Illinois"), new SAOLocation("IN", "Indiana"), new SAOLocation("IA", "Iowa"),
                new SAOLocation("KS", "Kansas"), new SAOLocation("KY", "Kentucky"), new SAOLocation("LA", "Louisiana"), new SAOLocation("ME", "Maine"),
                new SAOLocation("MD", "Maryland"), new SAOLocation("MA", "Massachusetts"), new SAOLocation("MI", "Michigan"), new SAOLocation("MN", "Minnesota"),
                new SAOLocation("MS", "Mississippi"), new SAOLocation("MO", "Missouri"), new SAOLocation("MT", "Montana"), new SAOLocation("NE", "Nebraska"),
                new SAOLocation("NV", "Nevada"), new SAOLocation("NH", "New Hampshire"), new SAOLocation("NJ", "New Jersey"), new SAOLocation("NM", "New Mexico"),
                new SAOLocation("NY", "New York"), new SAOLocation("NC", "North Carolina"), new SAOLocation("ND", "North Dakota"), new SAOLocation("OH", "Ohio"),
                new SAOLocation("OK", "Oklahoma"), new SAOLocation("OR", "Oregon"), new SAOLocation("PA", "Pennsylvania"), new SAOLocation("RI", "Rhode Island"),
                new SAOLocation("SC", "South Carolina"), new SAOLocation("SD", "South Dakota"), new SAOLocation("TN", "Tennessee"), new SAOLocation("TX", "Texas"),
                new SAOLocation("UT", "Utah"), new SAOLocation("VT", "Vermont"), new SAOLocation("VA", "Virginia"), new SAOLocation("WA", "Washington"),
                new SAOLocation("WV", "West Virginia"), new SAOLocation("WI", "Wisconsin"), new SAOLocation("WY", "Wyoming"),
            };
        }

        #endregion

        #region plays

        static bool Scored(SAOPlay play)
        {
            return play != null && ((play.points ?? 0) > 0 || (play.runs ?? 0) > 0 || (play.goals ?? 0) > 0);
        }

        /// <summary>The possessions in which a team scored, in game order.</summary>
        public List<SAOPossession> getScoringPlays(List<SAOPossession> possessions)
        {
            return possessions?.Where(arg => arg != null && ((arg.points ?? 0) > 0 || (arg.plays?.Any(Scored) ?? false))).ToList()
                   ?? new List<SAOPossession>();
        }

        /// <summary>A game's plays, one list for each period, in game order.</summary>
        public List<List<SAOPlay>> getNBAPlays(SAOGame game)
        {
            var periods = new List<List<SAOPlay>>();
            string current = null;
            foreach (var play in game?.possessions?.Where(arg => arg?.plays != null).SelectMany(arg => arg.plays) ?? Enumerable.Empty<SAOPlay>())
            {
                if (play == null)
                {
                    continue;
                }
                var period = play.status?.period ?? current;
                if (periods.Count == 0 || period != current)
                {
                    periods.Add(new List<SAOPlay>());
                    current = period;
                }
                periods[periods.Count - 1].Add(play);
            }
            return periods;
        }

        /// <summary>The plays that scored (goals, points or runs), in game order.</summary>
        public List<SAOPlay> getNHLScoringPlays(List<SAOPossession> possessions)
        {
            return possessions?.Where(arg => arg?.plays != null).SelectMany(arg => arg.plays).Where(Scored).ToList() ?? new List<SAOPlay>();
        }

        /// <summary>All of a player's props in one list.</summary>
        public List<SAOOdds> getPropsList(Dictionary<string, List<SAOOdds>> props)
        {
            return props?.Values.Where(arg => arg != null).SelectMany(arg => arg).Where(arg => arg != null).ToList() ?? new List<SAOOdds>();
        }

        /// <summary>The expert picks of a picks answer that have a game's market to show (a futures pick has no game).</summary>
        public List<SAOPremiumPick> getPremiumPicksList(SAOEventPicksRootObject picks)
        {
            return picks?.data?.Where(arg => arg?.market?.meta?.@event != null).ToList() ?? new List<SAOPremiumPick>();
        }

        /// <summary>Whether a game's expert picks may be sold one game at a time: it has paid picks and the user is not premium.</summary>
        public bool eligibleForSale(List<SAOPremiumPick> picks)
        {
            return picks != null && picks.Any(arg => arg != null && arg.free != true) && !hasProductWithId(PREMIUM_PRODUCT_ID);
        }

        #endregion

        #region odds

        /// <summary>The side the line favours ("away", "home", "over", "under"), or null when it favours neither.</summary>
        public string getFavorite(SAOOdds odds)
        {
            return string.IsNullOrEmpty(odds?.favorite) ? null : odds.favorite.ToLowerInvariant();
        }

        static long? Price(SAOOdds odds, string side)
        {
            switch (side)
            {
                case "away": return odds?.away;
                case "home": return odds?.home;
                case "over": return odds?.over;
                case "under": return odds?.under;
                default: return null;
            }
        }

        /// <summary>The points a side gets: a spread's favourite lays its value, the other side takes it.</summary>
        double SpreadLine(SAOOdds odds, string side)
        {
            var favorite = getFavorite(odds);
            return favorite == null ? odds.value : favorite == side ? -Math.Abs(odds.value) : Math.Abs(odds.value);
        }

        /// <summary>
        /// How much better <paramref name="a"/> is than <paramref name="b"/> for a bettor on <paramref name="side"/>:
        /// a spread by the points taken, a total by its value (lower for the over, higher for the under), then by price.
        /// </summary>
        int CompareOdds(SAOOdds a, SAOOdds b, string type, string side)
        {
            if (type == "spread")
            {
                var line = SpreadLine(a, side).CompareTo(SpreadLine(b, side));
                if (line != 0)
                {
                    return line;
                }
            }
            else if (type != "moneyline" && type != "futures" && (side == "over" || side == "under"))
            {
                var value = a.value.CompareTo(b.value);
                if (value != 0)
                {
                    return side == "over" ? -value : value;
                }
            }
            return (Price(a, side) ?? long.MinValue).CompareTo(Price(b, side) ?? long.MinValue);
        }

        static string TopSide(string type) => type == "spread" || type == "moneyline" ? "away" : "over";
        static string BottomSide(string type) => type == "spread" || type == "moneyline" ? "home" : "under";

        /// <summary>The best of <paramref name="candidates"/> for one side, or default when none has a price for it.</summary>
        KeyValuePair<string, SAOOdds> Best(IEnumerable<KeyValuePair<string, SAOOdds>> candidates, string type, string side)
        {
            var best = default(KeyValuePair<string, SAOOdds>);
            foreach (var candidate in candidates)
            {
                if (candidate.Value == null || Price(candidate.Value, side) == null)
                {
                    continue;
                }
                if (best.Value == null || CompareOdds(candidate.Value, best.Value, type, side) > 0)
                {
                    best = candidate;
                }
            }
            return best;
        }

        static string BookKey(SAOBookObject book) => book?.name?.ToLowerInvariant();

        static SAOOdds BookOdds(Dictionary<string, SAOOdds> comparison, string key, SAOBookObject book)
        {
            if (comparison == null)
            {
                return null;
            }
            foreach (var name in new[] { key, book?.name, book?.slug })
            {
                if (name == null)
                {
                    continue;
                }
                var match = comparison.FirstOrDefault(arg => string.Equals(arg.Key, name, StringComparison.OrdinalIgnoreCase));
                if (match.Value != null)
                {
                    return match.Value;
                }
            }
            return null;
        }

        /// <summary>Each side's best price among <paramref name="books"/> (keyed as the server keys them).</summary>
        public SAOOddsPair getBestOdds(SAOOdds odds, Dictionary<string, SAOBookObject> books, string type)
        {
            var pair = new SAOOddsPair();
            if (odds?.comparison == null || books == null)
            {
                return pair;
            }
            var candidates = books.Select(arg => new KeyValuePair<string, SAOOdds>(arg.Key, BookOdds(odds.comparison, arg.Key, arg.Value))).ToList();
            var top = Best(candidates, type, TopSide(type));
            var bottom = Best(candidates, type, BottomSide(type));
            if (top.Value != null)
            {
                pair.top = top.Value;
                pair.topBook = new KeyValuePair<string, SAOBookObject>(top.Key, books[top.Key]);
            }
            if (bottom.Value != null)
            {
                pair.bottom = bottom.Value;
                pair.bottomBook = new KeyValuePair<string, SAOBookObject>(bottom.Key, books[bottom.Key]);
            }
            return pair;
        }

        /// <summary>Each side's best price among <paramref name="books"/>.</summary>
        public VIOddsPair getBestOddsList(SAOOdds odds, List<SAOBookObject> books, string type)
        {
            var pair = new VIOddsPair();
            if (odds?.comparison == null || books == null)
            {
                return pair;
            }
            var byKey = books.Where(arg => arg?.name != null).GroupBy(BookKey).ToDictionary(arg => arg.Key, arg => arg.First());
            var result = getBestOdds(odds, byKey, type);
            pair.top = result.top;
            pair.topBook = result.topBook.Value;
            pair.bottom = result.bottom;
            pair.bottomBook = result.bottomBook.Value;
            return pair;
        }

        /// <summary>A future's best price among <paramref name="books"/>: the top is the best over (a team's or player's price), the bottom the best under.</summary>
        public VIOddsPair getBestFuturesOdds(SAOOdds prop, List<SAOBookObject> books, string type)
        {
            return getBestOddsList(prop, books, type == "moneyline" ? "futures" : "total");
        }

        public bool isBestFuturesOdds(Dictionary<string, SAOOdds> comparison, SAOOdds odds)
        {
            return IsBest(comparison, odds, "futures", "over", null, false);
        }

        /// <summary>A golfer's best price (the over) among <paramref name="golfBooks"/>.</summary>
        public SAOGolfOddsPair getBestGolfOdds(Dictionary<string, SAOOdds> comparison, Dictionary<string, SAOBookObject> golfBooks)
        {
            var pair = new SAOGolfOddsPair();
            if (comparison == null || golfBooks == null)
            {
                return pair;
            }
            var candidates = golfBooks.Select(arg => new KeyValuePair<string, SAOOdds>(arg.Key, BookOdds(comparison, arg.Key, arg.Value)));
            var best = Best(candidates, "futures", "over");
            if (best.Value != null)
            {
                pair.bestodds = best.Value;
                pair.bestbook = new KeyValuePair<string, SAOBookObject>(best.Key, golfBooks[best.Key]);
            }
            return pair;
        }

        /// <summary>
        /// Whether <paramref name="odds"/> is the best price for its side among all books, or, with <paramref name="onlyMyBooks"/>,
        /// whether <paramref name="bookName"/> is one of the user's books and its price the best among the user's books.
        /// </summary>
        bool IsBest(Dictionary<string, SAOOdds> comparison, SAOOdds odds, string type, string side, string bookName, bool onlyMyBooks)
        {
            if (comparison == null || odds == null || Price(odds, side) == null)
            {
                return false;
            }
            IEnumerable<KeyValuePair<string, SAOOdds>> candidates = comparison;
            if (onlyMyBooks)
            {
                var mine = new HashSet<string>(myBooksList.Where(arg => arg?.name != null).Select(BookKey));
                if (bookName == null || !mine.Contains(bookName.ToLowerInvariant()))
                {
                    return false;
                }
                candidates = comparison.Where(arg => mine.Contains(arg.Key.ToLowerInvariant()));
            }
            var best = Best(candidates, type, side);
            return best.Value != null && CompareOdds(odds, best.Value, type, side) >= 0;
        }

        public bool isBestMoneyline(Dictionary<string, SAOOdds> comparison, SAOOdds odds, bool isHome, string bookName = null, bool onlyMyBooks = false)
        {
            return IsBest(comparison, odds, "moneyline", isHome ? "home" : "away", bookName, onlyMyBooks);
        }

        public bool isBestSpread(Dictionary<string, SAOOdds> comparison, SAOOdds odds, bool isHome, string bookName = null, bool onlyMyBooks = false)
        {
            return IsBest(comparison, odds, "spread", isHome ? "home" : "away", bookName, onlyMyBooks);
        }

        public bool isBestTotal(Dictionary<string, SAOOdds> comparison, SAOOdds odds, bool isOver, string bookName = null, bool onlyMyBooks = false)
        {
            return IsBest(comparison, odds, "total", isOver ? "over" : "under", bookName, onlyMyBooks);
        }

        /// <summary>The best home (or away) moneyline among <paramref name="odds"/>.</summary>
        public int? getMoneyline(bool isHome, List<SAOOdds> odds)
        {
            var prices = odds?.Select(arg => isHome ? arg?.home : arg?.away).Where(arg => arg.HasValue).ToList();
            return prices == null || prices.Count == 0 ? (int?)null : (int)prices.Max().Value;
        }

        /// <summary>What a winning 1 unit bet at American odds returns on top of the stake.</summary>
        static double Payout(double americanOdds)
        {
            return americanOdds >= 0 ? americanOdds / 100.0 : 100.0 / -americanOdds;
        }

        /// <summary>The expected value, in percent of the stake, of a bet at <paramref name="odds"/> that wins <paramref name="percent"/>% of the time.</summary>
        public float getEVFloat(float odds, long percent)
        {
            if (odds == 0)
            {
                return 0f;
            }
            var p = percent / 100.0;
            return (float)((p * Payout(odds) - (1 - p)) * 100.0);
        }

        /// <summary>The expected value as the pick shows it: "+12.5% EV".</summary>
        public string getEVPercent(long odds, long percent)
        {
            var ev = Math.Round(getEVFloat(odds, percent), 1);
            return (ev > 0 ? "+" : "") + ev.ToString("0.0", CultureInfo.InvariantCulture) + "% EV";
        }

        /// <summary>The chance that every selected pick hits, the picks taken as independent (0 to 1).</summary>
        public float getPercent(List<SAOParlayMarket> markets)
        {
            if (markets == null || markets.Count == 0)
            {
                return 0f;
            }
            return (float)markets.Aggregate(1.0, (chance, market) => chance * (market.percent / 100.0));
        }

        /// <summary>The fair American odds of a chance (0 to 1): 0.25 is "+300", 0.6 is "-150".</summary>
        public string getImplied(double percent)
        {
            if (percent <= 0 || percent >= 1)
            {
                return "";
            }
            var odds = percent >= 0.5 ? -(percent / (1 - percent)) * 100 : (1 - percent) / percent * 100;
            var rounded = (long)Math.Round(odds);
            return rounded > 0 ? "+" + rounded : rounded.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>Whether every selected pick is on <paramref name="game"/> (a same-game parlay).</summary>
        public bool checkForSameGame(SAOGame game, List<SAOParlayMarket> markets)
        {
            return game != null && markets != null && markets.Count > 0 && markets.All(arg => arg?.game != null && arg.game.id == game.id);
        }

        /// <summary>The selected picks as ParlayIQ's conditions: "market-id:side", comma separated.</summary>
        public string getConditionsFromList(List<SAOParlayMarket> markets)
        {
            return markets == null ? "" : string.Join(",", markets.Where(arg => arg?.odds?.id != null).Select(arg => arg.odds.id + ":" + arg.side?.ToLowerInvariant()));
        }

        #endregion

        #region the user's data

        const string UserFile = "user", MyBooksFile = "my_books", MyGamesFile = "my_games", PreferencesFile = "user_preferences", PreferredSportFile = "preferred_sport";

        static readonly object fileLock = new object();

        static string DataFile(string name)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), name);
            return Path.Combine(folder, name + ".json");
        }

        static T ReadFile<T>(string name)
        {
            try
            {
                var path = DataFile(name);
                lock (fileLock)
                {
                    if (!File.Exists(path))
                    {
                        return default;
                    }
                    return JsonConvert.DeserializeObject<T>(File.ReadAllText(path), Utils.DefaultSerializerSettings);
                }
            }
            catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
            {
                return default;
            }
        }

        static void WriteFile(string name, object value)
        {
            var path = DataFile(name);
            lock (fileLock)
            {
                if (value == null)
                {
                    if (File.Exists(path)) File.Delete(path);
                    return;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, JsonConvert.SerializeObject(value, Formatting.None, Utils.DefaultSerializerSettings));
            }
        }

        static Task WriteFileAsync(string name, object value)
        {
            return Task.Run(() => WriteFile(name, value));
        }

        UserObject thisUserValue;

        /// <summary>The signed-in user (null when signed out); kept in the data folder.</summary>
        public UserObject thisUser
        {
            get => thisUserValue;
            set
            {
                thisUserValue = value;
                WriteFile(UserFile, value);
            }
        }

        public SAOUserPreferences userPreferenceData { get; set; }

        /// <summary>Every sportsbook the servers list.</summary>
        public List<SAOBookObject> allBooksList { get; set; } = new List<SAOBookObject>();

        /// <summary>The sportsbooks the user follows.</summary>
        public List<SAOBookObject> myBooksList { get; set; }

        public SAOMyGamesData myGamesData { get; set; }

        /// <summary>Reads the user's books back from the data folder.</summary>
        public Task readMyBooksData()
        {
            return Task.Run(() =>
            {
                var books = ReadFile<List<SAOBookObject>>(MyBooksFile);
                if (books != null)
                {
                    myBooksList = books;
                }
            });
        }

        public Task writeMyBooksData() => WriteFileAsync(MyBooksFile, myBooksList.ToList());

        public Task writeMyGamesData() => WriteFileAsync(MyGamesFile, myGamesData);

        public Task writeMyTeamsData() => WriteFileAsync(PreferencesFile, userPreferenceData);

        public Task writeMyPrimaryBookData() => WriteFileAsync(PreferencesFile, userPreferenceData);

        public Task writeMySecondaryBooksData() => WriteFileAsync(PreferencesFile, userPreferenceData);

        public Task writeMyLocationData() => WriteFileAsync(PreferencesFile, userPreferenceData);

        /// <summary>How many props and game lines the user has starred.</summary>
        public int getNumFavorites()
        {
            return (myGamesData?.props?.Values.Sum(arg => arg?.Count ?? 0) ?? 0) + (myGamesData?.games?.Values.Sum(arg => arg?.Count ?? 0) ?? 0);
        }

        #endregion

        #region purchases

        /// <summary>Whether the billing client offers a free trial; the billing callbacks set it.</summary>
        public bool hasFreeTrial { get; set; }

        public int freeTrialPeriodInDays { get; set; }

        IEnumerable<UserProduct> OwnedProducts
        {
            get
            {
                var now = DateTime.UtcNow;
                return thisUser?.data?.results?.incentive_products?.Where(arg => arg != null && arg.IsActive(now)) ?? Enumerable.Empty<UserProduct>();
            }
        }

        /// <summary>
        /// Whether the signed-in user owns product <paramref name="product_id"/> for everything (a product without an identifier),
        /// or, asked with an identifier ("nfl/123"), for that one game. A premium subscription bought on this phone is the premium product.
        /// </summary>
        public bool hasProductWithId(long product_id, string identifier = null)
        {
            return OwnedProducts.Any(arg => arg.product_id == product_id
                                            && (string.IsNullOrEmpty(arg.identifier) || identifier != null && string.Equals(arg.identifier, identifier, StringComparison.OrdinalIgnoreCase)))
                   || product_id == PREMIUM_PRODUCT_ID && HasLocalPremium;
        }

        bool HasLocalPremium => Utils.CheckLocalSubscriptions(PREMIUM_MONTHLY_SKU) || Utils.CheckLocalSubscriptions(PREMIUM_SIX_MONTH_SKU);

        /// <summary>Whether the user has premium: the product on their account or a premium subscription on this device.</summary>
        public bool hasMainIncentives()
        {
            return hasProductWithId(PREMIUM_PRODUCT_ID) || HasLocalPremium;
        }

        /// <summary>Whether the user owns anything: a product on their account or a premium subscription on this device.</summary>
        public bool hasAnyIncentives()
        {
            return OwnedProducts.Any() || HasLocalPremium;
        }

        #endregion
    }
}
