/*
 * Holds the state behind a parlay screen. It fetches games and parlay data through DataManager and
 * GamesClient, flattens each game's suggestions into SAOParlayMarket entries in allProps, and
 * serves ranked top-20 pick lists from them, so getAllData must run before the Get*Picks methods
 * return anything. Picks toggled through PropSelected are kept in selectedParlayMarkets and
 * published to observers through betSlipData. setupBetslipText turns the current selection, and
 * the simulation counts in root, into two coloured SpannableStrings. Premium picks are fetched
 * separately and matched against allProps by odds id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using AndroidX.Lifecycle;
using RestSharp;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using Console = System.Console;
using Object = Java.Lang.Object;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using Firebase.Crashlytics;

namespace VelriDor.Android
{
    public class ParlayViewModel : ViewModel
    {
        /// <summary>
        /// Sort keys accepted by the Get*Picks methods. Any other value matches neither branch, so
        /// those methods return an empty list.
        /// </summary>
        public const string SORT_PERCENT = "SORT_PERCENT";
        public const string SORT_EDGE = "SORT_EDGE";
        /// <summary>
        /// Last parlay response from getAllData. Its data list is the source for allProps and for
        /// the single game passed to getRootData.
        /// </summary>
        private SAOScoresData allData = new SAOScoresData();
        /// <summary>
        /// Replaced by LoadGames or getGames when a fetch succeeds. LoadGames also categorizes this
        /// list after a failed fetch, so a failure returns the previous games.
        /// </summary>
        public List<SAOGame> games = new List<SAOGame>();

        /// <summary>
        /// Receives a new SelectedParlayMarkets wrapper through PostValue each time ClearBets or
        /// PropSelected changes the selection. PostValue makes the post safe from background
        /// threads.
        /// </summary>
        public MutableLiveData betSlipData = new MutableLiveData();
        public SpannableString betSlipPercent;
        public SpannableString betSlipImplied;
        /// <summary>
        /// Current bet-slip picks. PropSelected matches on odds id plus side, so the two sides of
        /// the same odds count as separate entries.
        /// </summary>
        public List<SAOParlayMarket> selectedParlayMarkets = new List<SAOParlayMarket>();

        /// <summary>
        /// Flat market list built by setupAllSuggestions. It is cleared and rebuilt on every call
        /// and is the input for every pick list and for GetPremiumParlayMarkets.
        /// </summary>
        public List<SAOParlayMarket> allProps = new List<SAOParlayMarket>();

        /// <summary>
        /// Runs synchronously and wraps its result in an already completed Task. It chooses a start
        /// date, fetches games from that date when a preferred sport is set, and categorizes
        /// whatever games holds afterwards.
        /// </summary>
        public Task<JavaList<GameCategory>> LoadGames()
        {
            try
            {
                var currentSport = DataManager.Manager?.PreferredSport;
                if (currentSport != null)
                {
                    var currentSeason = currentSport.CurrentSeason;
                    Log.Debug(Class.SimpleName, $"current Season: {currentSport?.CurrentSeason}");
                }

                var now = DateTime.UtcNow;
                // The default start is ten hours before the current UTC time.
                var dt = now.AddHours(-10);
                // Example: for a sport whose Id is not 1 and whose season starts in three days, dt
                // moves to SeasonStart. For Id 1, dt moves to SeasonStart only when
                // getSAOSportWeekFromDate maps the default date to week 0.
                if (DataManager.Manager?.PreferredSport?.SeasonStart > dt
                    && DataManager.Manager?.PreferredSport?.Id != 1)
                {
                    dt = DataManager.Manager.PreferredSport.SeasonStart;
                }
                else if (DataManager.Manager?.PreferredSport?.Id == 1
                         && DataManager.Manager.getSAOSportWeekFromDate(dt, (Sport)DataManager.Manager.PreferredSport) == 0)
                {
                    dt = DataManager.Manager.PreferredSport.SeasonStart;
                }

                // Without a preferred sport nothing is fetched and games keeps its previous
                // contents.
                if (DataManager.Manager?.PreferredSport != null)
                {
                    var items = GamesClient.GetGames(dt, DataManager.Manager?.PreferredSport);
                    games = items.data;
                }

                Log.Debug(Class.SimpleName, $"all games count: {games?.Count}");
            }
            catch (NullReferenceException e)
            {
                // Both catch blocks report to Crashlytics and fall through. The method therefore
                // still returns a list built from the current games instead of throwing.
                FirebaseCrashlytics.Instance.RecordException(new Java.Lang.Throwable(
                    $"LoadGames nre: {e.Message}"));
                Console.WriteLine(e);
            }
            catch (Exception e)
            {
                FirebaseCrashlytics.Instance.RecordException(new Java.Lang.Throwable(
                    $"LoadGames error: {e.Message}"));
                Console.WriteLine(e);
            }

            return Task.FromResult(GameUtils.BuildCategorizedList(games, false));
        }

        /// <summary>
        /// Runs the extended-scores request on a pool thread and waits for it through Result. The
        /// path is built from the lowercased sport hashtag and the date is sent as yyyy-MM-dd. A
        /// null response leaves games unchanged.
        /// </summary>
        void getGames(DateTime thisDate)
        {
            var task = Task.Run(() =>
            {
                var result = DataManager.Manager.getSAOExtendedScores(
                    "sports/" + DataManager.Manager.PreferredSport.Hashtag.ToLower() + "/extended",
                    thisDate.ToString("yyyy-MM-dd"),
                    DataManager.Manager.PreferredSport.Id);
                return result;
            });

            if (task.Result != null)
            {
                var scores = task.Result;
                games = scores.data;
            }
        }

        /// <summary>
        /// Fetches parlay data for the preferred sport and the lowercased site name, then rebuilds
        /// allProps synchronously. The getRootData call runs on a separate task that is not
        /// awaited, so root and the bet-slip text can change after this method returns.
        /// </summary>
        public void getAllData()
        {
            var task = Task.Run(() =>
            {
                var result = DataManager.Manager.getAllParlayIQ(
                    "sports/" + DataManager.Manager.PreferredSport.Hashtag.ToLower() + "/parlay",
                    DataManager.Manager.PreferredSite.Name.ToLower());
                return result;
            });

            allData = task.Result;

            // Only the first game in allData.data is sent for per-game data.
            Task.Run(() => { getRootData(allData?.data?[0]); });
            setupAllSuggestions();
        }

        /// <summary>
        /// Fetches per-game parlay data into root and then refreshes the bet-slip text. Selection
        /// conditions are sent only when picks exist and checkForSameGame accepts them for this
        /// game; otherwise an empty conditions string goes out.
        /// </summary>
        void getRootData(SAOGame game)
        {
            var conditions = "";
            if (selectedParlayMarkets != null && selectedParlayMarkets.Count > 0 &&
                DataManager.Manager.checkForSameGame(game, selectedParlayMarkets))
            {
                conditions = DataManager.Manager.getConditionsFromList(selectedParlayMarkets);
                // The conditions string is URL-encoded before it is passed to getParlayIQForGame.
                conditions = UrlEncoder.Default.Encode(conditions);
            }

            // Example: hashtag "NFL" and game id 42 give "sao:nfl/42". The request carries the
            // hash of this string, not the string itself.
            var sao_check = "sao:" + DataManager.Manager.PreferredSport.Hashtag.ToLower() + "/" + game.id;
            var hash = getHash(sao_check);
            var task = DataManager.Manager.getParlayIQForGame(DataManager.Manager.PreferredSport.Hashtag.ToLower(),
                game.id, DataManager.Manager.PreferredSite.Name.ToLower(), conditions, hash);

            root = task.Result;
            setupBetslipText(game, root);
        }

        /// <summary>
        /// Turns every suggestion that has a delta.favorite into one market and skips the rest.
        /// "total" and "spread"/"moneyline" become game_line, "team total" becomes team_prop, and
        /// any other stat becomes player_prop. The percent is the parity of the favoured side times
        /// 100, truncated to long.
        /// </summary>
        void setupAllSuggestions()
        {
            allProps.Clear();
            if (allData?.data != null)
            {
                if (allData.data.Count > 0)
                {
                    foreach (var data in allData.data)
                    {
                        if (data?.suggestions != null)
                        {
                            if (data.suggestions.Count > 0)
                            {
                                foreach (var odds in data.suggestions)
                                {
                                    if (odds?.stat != null && odds.stat.Equals("total"))
                                    {
                                        if (odds?.delta?.favorite != null)
                                        {
                                            var market = new SAOParlayMarket();
                                            market.odds = odds;
                                            market.type = "game_line";
                                            market.side = odds.delta.favorite;
                                            if (odds.delta.favorite.Equals("over"))
                                            {
                                                // Example: an over parity of 0.634 gives 63.4,
                                                // stored as 63. Any favorite other than "over" takes
                                                // the under parity.
                                                market.percent = (long)(odds?.parity?.over * 100);
                                            }
                                            else
                                            {
                                                market.percent = (long)(odds?.parity?.under * 100);
                                            }

                                            market.game = data;
                                            allProps.Add(market);
                                        }
                                    }
                                    else if (odds?.stat != null && (odds.stat.Equals("spread")
                                                                    || odds.stat.Equals("moneyline")))
                                    {
                                        if (odds?.delta?.favorite != null)
                                        {
                                            var market = new SAOParlayMarket();
                                            market.odds = odds;
                                            market.type = "game_line";
                                            market.side = odds.delta.favorite;
                                            // Spread and moneyline favour a team rather than a
                                            // total, so any favorite other than "home" takes the
                                            // away parity.
                                            if (odds.delta.favorite.Equals("home"))
                                            {
                                                market.percent = (long)(odds?.parity?.home * 100);
                                            }
                                            else
                                            {
                                                market.percent = (long)(odds?.parity?.away * 100);
                                            }

                                            market.game = data;
                                            allProps.Add(market);
                                        }
                                    }
                                    else if (odds?.stat != null && odds.stat.Equals("team total"))
                                    {
                                        if (odds?.delta?.favorite != null)
                                        {
                                            var market = new SAOParlayMarket();
                                            market.odds = odds;
                                            market.type = "team_prop";
                                            market.side = odds.delta.favorite;
                                            if (odds.delta.favorite.Equals("over"))
                                            {
                                                market.percent = (long)(odds?.parity?.over * 100);
                                            }
                                            else
                                            {
                                                market.percent = (long)(odds?.parity?.under * 100);
                                            }

                                            market.game = data;
                                            allProps.Add(market);
                                        }
                                    }
                                    else if (odds?.delta?.favorite != null)
                                    {
                                        var market = new SAOParlayMarket();
                                        market.odds = odds;
                                        market.type = "player_prop";
                                        market.side = odds.delta.favorite;
                                        if (odds.delta.favorite.Equals("over"))
                                        {
                                            market.percent = (long)(odds?.parity?.over * 100);
                                        }
                                        else
                                        {
                                            market.percent = (long)(odds?.parity?.under * 100);
                                        }

                                        market.game = data;
                                        allProps.Add(market);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// SORT_PERCENT ranks by percent. SORT_EDGE ranks by getEVFloat of each market's price from
        /// getOdds and its percent. Only the first 20 are kept: with 25 markets, RemoveRange(20, 5)
        /// leaves 20. OrderByDescending is stable, so ties keep their allProps order.
        /// </summary>
        public List<SAOParlayMarket> GetTopPicks(string sortType = SORT_PERCENT)
        {
            var markets = new List<SAOParlayMarket>();
            if (sortType == SORT_PERCENT)
            {
                markets = allProps.OrderByDescending(arg => arg.percent).ToList();
                if (markets.Count > 20)
                {
                    markets.RemoveRange(20, markets.Count - 20);
                }
            }

            if (sortType == SORT_EDGE)
            {
                markets = allProps.OrderByDescending(arg => DataManager.Manager.getEVFloat(getOdds(arg), arg.percent))
                    .ToList();
                if (markets.Count > 20)
                {
                    markets.RemoveRange(20, markets.Count - 20);
                }
            }

            return markets;
        }

        /// <summary>
        /// Same ranking and 20-item cap as GetTopPicks, limited to markets whose stat is exactly
        /// "touchdowns".
        /// </summary>
        public List<SAOParlayMarket> GetTouchdownPicks(string sortType = SORT_PERCENT)
        {
            var markets = new List<SAOParlayMarket>();
            if (sortType == SORT_PERCENT)
            {
                markets = allProps.Where(arg => arg.odds.stat.Equals("touchdowns")).OrderByDescending(arg => arg.percent)
                    .ToList();
                if (markets.Count > 20)
                {
                    markets.RemoveRange(20, markets.Count - 20);
                }
            }

            if (sortType == SORT_EDGE)
            {
                markets = allProps.Where(arg => arg.odds.stat.Equals("touchdowns"))
                    .OrderByDescending(arg => DataManager.Manager.getEVFloat(getOdds(arg), arg.percent)).ToList();
                if (markets.Count > 20)
                {
                    markets.RemoveRange(20, markets.Count - 20);
                }
            }

            return markets;
        }

        /// <summary>
        /// Filters on the stat, not the type, so "team total" markets are left out even though
        /// totals, spreads and moneylines are kept.
        /// </summary>
        public List<SAOParlayMarket> GetGameLinePicks(string sortType = SORT_PERCENT)
        {
            var markets = new List<SAOParlayMarket>();
            if (sortType == SORT_PERCENT)
            {
                markets = allProps.Where(arg => arg.odds.stat.Equals("total")
                                                || arg.odds.stat.Equals("spread")
                                                || arg.odds.stat.Equals("moneyline"))
                    .OrderByDescending(arg => arg.percent).ToList();
                if (markets.Count > 20)
                {
                    markets.RemoveRange(20, markets.Count - 20);
                }
            }

            if (sortType == SORT_EDGE)
            {
                markets = allProps.Where(arg => arg.odds.stat.Equals("total")
                                                || arg.odds.stat.Equals("spread")
                                                || arg.odds.stat.Equals("moneyline"))
                    .OrderByDescending(arg => DataManager.Manager.getEVFloat(getOdds(arg), arg.percent)).ToList();
                if (markets.Count > 20)
                {
                    markets.RemoveRange(20, markets.Count - 20);
                }
            }

            return markets;
        }

        /// <summary>
        /// Unlike the methods above, sortType has no default here. The stat must match the combined
        /// string exactly.
        /// </summary>
        public List<SAOParlayMarket> GetPointsReboundsAssistsPicks(string sortType)
        {
            var markets = new List<SAOParlayMarket>();
            if (sortType == SORT_PERCENT)
            {
                markets = allProps.Where(arg => arg.odds.stat.Equals("points, rebounds, & assists"))
                    .OrderByDescending(arg => arg.percent).ToList();
                if (markets.Count > 20)
                {
                    markets.RemoveRange(20, markets.Count - 20);
                }
            }

            if (sortType == SORT_EDGE)
            {
                markets = allProps.Where(arg => arg.odds.stat.Equals("points, rebounds, & assists"))
                    .OrderByDescending(arg => DataManager.Manager.getEVFloat(getOdds(arg), arg.percent)).ToList();
                if (markets.Count > 20)
                {
                    markets.RemoveRange(20, markets.Count - 20);
                }
            }

            return markets;
        }

        /// <summary>
        /// The exact match on "points" leaves out the combined points, rebounds and assists stat.
        /// </summary>
        public List<SAOParlayMarket> GetPointsPicks(string sortType)
        {
            var markets = new List<SAOParlayMarket>();
            if (sortType == SORT_PERCENT)
            {
                markets = allProps.Where(arg => arg.odds.stat.Equals("points")).OrderByDescending(arg => arg.percent)
                    .ToList();
                if (markets.Count > 20)
                {
                    markets.RemoveRange(20, markets.Count - 20);
                }
            }

            if (sortType == SORT_EDGE)
            {
                markets = allProps.Where(arg => arg.odds.stat.Equals("points"))
                    .OrderByDescending(arg => DataManager.Manager.getEVFloat(getOdds(arg), arg.percent)).ToList();
                if (markets.Count > 20)
                {
                    markets.RemoveRange(20, markets.Count - 20);
                }
            }

            return markets;
        }

        /// <summary>
        /// Same ranking and cap as the other pick lists, for stat "strikeouts" only.
        /// </summary>
        public List<SAOParlayMarket> GetStrikeoutPicks(string sortType)
        {
            var markets = new List<SAOParlayMarket>();
            if (sortType == SORT_PERCENT)
            {
                markets = allProps.Where(arg => arg.odds.stat.Equals("strikeouts"))
                    .OrderByDescending(arg => arg.percent).ToList();
                if (markets.Count > 20)
                {
                    markets.RemoveRange(20, markets.Count - 20);
                }
            }

            if (sortType == SORT_EDGE)
            {
                markets = allProps.Where(arg => arg.odds.stat.Equals("strikeouts"))
                    .OrderByDescending(arg => DataManager.Manager.getEVFloat(getOdds(arg), arg.percent)).ToList();
                if (markets.Count > 20)
                {
                    markets.RemoveRange(20, markets.Count - 20);
                }
            }

            return markets;
        }

        private List<SAOParlayMarket> GetTouchdownProps()
        {
            var parlayMarkets = new List<SAOParlayMarket>();

            return parlayMarkets;
        }

        private List<SAOParlayMarket> GetGameLines()
        {
            var parlayMarkets = new List<SAOParlayMarket>();

            return parlayMarkets;
        }

        /// <summary>
        /// Game lines other than totals are priced by side: "home" takes odds.home, anything else
        /// takes odds.away. Totals, team props and player props use odds.over when the side is
        /// "over" and odds.under otherwise. The nullable price is unwrapped with Value.
        /// </summary>
        public float getOdds(SAOParlayMarket prop)
        {
            if (prop.type.Equals("game_line") && !prop.odds.stat.Equals("total"))
            {
                return prop.side.Equals("home") ? (prop?.odds?.home).Value : (prop?.odds?.away).Value;
            }

            return prop.side.Equals("over") ? (prop?.odds?.over).Value : (prop?.odds?.under).Value;
        }

        /// <summary>
        /// MD5 over the string's bytes in Encoding.Default, formatted as lowercase hex with the
        /// dashes removed. The 16-byte digest becomes 32 characters. Any exception yields an empty
        /// string, which callers send as the hash.
        /// </summary>
        string getHash(string sao_check)
        {
            try
            {
                var plainByte = System.Text.Encoding.Default.GetBytes(sao_check);
                var hashedBytes = MD5.Create().ComputeHash(plainByte);
                return BitConverter.ToString(hashedBytes).Replace("-", "").ToLower();
            }
            catch (Exception ex)
            {
                return "";
            }
        }

        /// <summary>
        /// Uses the same hash scheme as getRootData but always sends empty conditions. It waits for
        /// the response, returns it in a completed Task, and does not touch root.
        /// </summary>
        public Task<SAOParlayIQRoot> GetData(long event_id)
        {
            var sao_check = "sao:" + DataManager.Manager.PreferredSport.Hashtag.ToLower() + "/" + event_id;
            var hash = getHash(sao_check);
            return Task.FromResult(DataManager.Manager.getParlayIQForGame(
                DataManager.Manager.PreferredSport.Hashtag.ToLower(),
                event_id,
                DataManager.Manager.PreferredSite.Name.ToLower(),
                "",
                hash).Result);
        }

        /// <summary>
        /// Empties the selection and posts it so observers refresh. The betslip strings are not
        /// recomputed here.
        /// </summary>
        public void ClearBets()
        {
            selectedParlayMarkets.Clear();
            var selectedMarkets = new SelectedParlayMarkets { selectedMarkets = selectedParlayMarkets };
            betSlipData.PostValue(selectedMarkets);
        }

        /// <summary>
        /// Latest per-game response from getRootData. setupBetslipText falls back to it when passed
        /// a null root.
        /// </summary>
        public SAOParlayIQRoot root = new SAOParlayIQRoot();

        /// <summary>
        /// Toggles a pick. If an entry with the same odds id and side exists, the first such entry
        /// is removed; otherwise the market is added. Each add also logs an analytics event under
        /// "BetSlip/" plus the sport hashtag, with the market type or "null". Both paths post the
        /// updated selection.
        /// </summary>
        public void PropSelected(SAOParlayMarket parlayMarket)
        {
            var arr = selectedParlayMarkets.Where(arg => arg.odds.id.Equals(parlayMarket.odds.id)
                                                         && arg.side.Equals(parlayMarket.side)).ToList();
            if (arr.Count > 0)
            {
                Log.Debug(Class.SimpleName, "Parlay market is selected. Should be removed.");
                var result = selectedParlayMarkets.Remove(arr[0]);
                if (result)
                {
                    Log.Debug(Class.SimpleName, "Parlay market successfully removed.");
                }
                else
                {
                    Log.Debug(Class.SimpleName, "Parlay market removal failed.");
                }

                var selectedMarkets = new SelectedParlayMarkets { selectedMarkets = selectedParlayMarkets };
                betSlipData.PostValue(selectedMarkets);
            }
            else
            {
                Log.Debug(Class.SimpleName, "Parlay market has not been selected. Should be added.");
                selectedParlayMarkets.Add(parlayMarket);
                Log.Debug(Class.SimpleName, "Parlay market added.");
                Log.Debug(Class.SimpleName, $"selectedParlayMarkets count: {selectedParlayMarkets.Count}.");
                var keys = new List<string>();
                var values = new List<string>();
                keys.Add("Type");
                values.Add(parlayMarket?.type ?? "null");
                EventLogger.Logger.logEvent("BetSlip/" + DataManager.Manager.PreferredSport.Hashtag, keys, values);
                var selectedMarkets = new SelectedParlayMarkets { selectedMarkets = selectedParlayMarkets };
                betSlipData.PostValue(selectedMarkets);
            }
        }

        /// <summary>
        /// Joins the three parts and colours each range by its position. The middle part gets a
        /// different colour from the outer parts. Example: "ab", "cde", "f" gives spans [0,2),
        /// [2,5) and [5,6).
        /// </summary>
        public SpannableString SetDescription(string first, string second, string third)
        {
            var resultString = new SpannableString(first + second + third);
            resultString.SetSpan(new ForegroundColorSpan(Color.ParseColor("#333333")), 0, first.Length,
                SpanTypes.ExclusiveExclusive);
            resultString.SetSpan(new ForegroundColorSpan(Color.ParseColor("#0085FF")), first.Length,
                first.Length + second.Length,
                SpanTypes.ExclusiveExclusive);
            resultString.SetSpan(new ForegroundColorSpan(Color.ParseColor("#333333")), first.Length + second.Length,
                first.Length + second.Length + third.Length,
                SpanTypes.ExclusiveExclusive);
            return resultString;
        }

        /// <summary>
        /// Filled by GetPremiumData and read by GetPremiumParlayMarkets.
        /// </summary>
        public List<SAOPremiumPick> premiumPicks = new List<SAOPremiumPick>();

        /// <summary>
        /// Runs getPremium on a pool thread and waits for it, then replaces premiumPicks with the
        /// result.
        /// </summary>
        public void GetPremiumData(ISport sport)
        {
            var task = Task.Run(() =>
            {
                var theList = getPremium(sport);
                return theList;
            });

            premiumPicks = task.Result;
            var debug = premiumPicks.Count;
        }

        public virtual bool hasProductWithId(int id)
        {
            return DataManager.Manager.hasProductWithId(id);
        }

        /// <summary>
        /// Requests the sport's picks endpoint with the flags false and true, and converts the
        /// response with getPremiumPicksList. Task.Run plus Result makes the call wait for the
        /// request to finish.
        /// </summary>
        public List<SAOPremiumPick> getPremium(ISport sport)
        {
            var task = Task.Run(() =>
            {
                var result = DataManager.Manager.getSAOPicks(
                    "sports/" + sport.Hashtag.ToLower() + "/picks",
                    false,
                    true);
                return result;
            });
            var dataObject = task.Result;
            var premium = DataManager.Manager.getPremiumPicksList(dataObject);
            return premium;
        }

        /// <summary>
        /// Builds the two bet-slip strings in one of three ways: for a selection that does not
        /// share this game, for one that does, and for an empty selection. The first case uses the
        /// combined percent from getPercent. The second uses the simulation counts in root. An
        /// implied value is requested only when the percent is above zero and is otherwise left
        /// empty.
        /// </summary>
        public void setupBetslipText(SAOGame game, SAOParlayIQRoot root)
        {
            if (root == null)
            {
                root = this.root;
            }

            if (selectedParlayMarkets.Count > 0)
            {
                if (DataManager.Manager.checkForSameGame(game, selectedParlayMarkets) == false)
                {
                    var percent = DataManager.Manager.getPercent(selectedParlayMarkets);
                    var implied = "";
                    if (percent > 0)
                    {
                        implied = DataManager.Manager.getImplied(percent);
                    }

                    betSlipPercent = SetDescription("Ignoring correlated plays, the selected picks cover ",
                        ((long)(percent * 100)) + "%", " of the time.");
                    betSlipImplied = SetDescription(
                        "Based on the implied percentage, sportsbooks should offer ",
                        implied, " on this parlay.");
                }
                else
                {
                    // Share of simulations matching the picks. Example: subset 250 of sims 1000
                    // gives 0.25, shown as "25" with no percent sign.
                    var percent = root.meta.subset / (float)root.meta.sims;
                    var implied = "";
                    if (percent > 0)
                    {
                        implied = DataManager.Manager.getImplied(percent);
                    }

                    betSlipPercent = SetDescription(
                        $"The selected picks and filters match {root.meta.subset} of {root.meta.sims} sims (",
                        ((long)(percent * 100)) + "", ")");
                    betSlipImplied = SetDescription(
                        "Based on the implied percentage, sportsbooks should offer ",
                        implied, " on this parlay.");
                }
            }
            else
            {
                // With nothing selected, both strings are fixed prompts and only the first part
                // carries text.
                betSlipPercent = SetDescription("Choose a pick to add selections to your betslip.", "", "");
                betSlipImplied = SetDescription("Some bets may not be allowed per sportsbook SGP rules.", "", "");
            }
        }
        
        /// <summary>
        /// Maps each premium pick whose bettype, lowercased, is "player prop" to the first allProps
        /// market with the same odds id. Picks with no match are skipped, and the output follows
        /// premiumPicks order. Both premiumPicks and allProps must already be filled.
        /// </summary>
        public List<SAOParlayMarket> GetPremiumParlayMarkets()
        {
            var markets = new List<SAOParlayMarket>();
            var temp = premiumPicks.Where(arg => arg.bettype.ToLower().Equals("player prop")).ToList();
            foreach (var picks in temp)
            {
                var data = allProps.Where(arg => arg.odds.id.Equals(picks.market.id)).ToList();

                if (data.Count > 0)
                {
                    markets.Add(data[0]);
                }
            }

            return markets;
        }
    }
}
