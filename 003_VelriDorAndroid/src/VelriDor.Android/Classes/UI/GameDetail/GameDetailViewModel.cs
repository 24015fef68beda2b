/*
 * Holds the state of one game's detail screen in LiveData holders and refills them from the
 * event-data service. Assigning `game` posts the game and its live flag. `InitSocketManager` then
 * starts a 20-second repeating timer whose ticks call `LoadEventData`. That method posts the odds
 * snapshot, swaps the fetched event into `game.saoGame`, and rebuilds plays, scoring plays, the
 * three prop maps and expert picks in that order, each reading the event it just stored. Values
 * are published with `PostValue`, so they reach observers on the main thread even when set from
 * the timer's pool thread. The getters read those holders back and shape them for the screen:
 * props grouped by description or under header rows, search-filtered props and a period-sorted
 * score summary.
 */
using Android.Runtime;
using AndroidX.Lifecycle;
using AndroidX.Navigation;
using Firebase.Crashlytics;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.Games;
using VelriDor.Android.Classes.UI.PropCast;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Android.Util;
using WebSocketSharp;

namespace VelriDor.Android.Classes.UI.GameDetail
{
    public class GameDetailViewModel : GamesViewModel
    {
        
        /// <summary>
        /// Holds the `SingleGameOdds` built by `LoadEventData`. It stays null until a load returns
        /// data, so `GetSAOGame`, `GetGameBooks` and `GetCategorizedGameLines` return null or empty
        /// results before then.
        /// </summary>
        public MutableLiveData singleGameOdds = new MutableLiveData(null);
        public MutableLiveData isLoading = new MutableLiveData(new Java.Lang.Boolean(false));
        public MutableLiveData gameLiveData = new MutableLiveData();
        public MutableLiveData playerPropsDictionary = new MutableLiveData();
        public MutableLiveData teamPropsDictionary = new MutableLiveData();
        public MutableLiveData gamePropsDictionary = new MutableLiveData();
        /// <summary>
        /// Starts as true, so `IsLive` reports a live game until `CheckGameState` first posts the
        /// real state.
        /// </summary>
        public MutableLiveData isLive = new MutableLiveData(new Java.Lang.Boolean(true));
        public MutableLiveData currentPage = new MutableLiveData(new Java.Lang.Integer(0));
        public MutableLiveData expertPicksForEvent = new MutableLiveData();
        public MutableLiveData playsDictionary = new MutableLiveData();
        public MutableLiveData scoringPlaysDictionary = new MutableLiveData();
        public MutableLiveData possessions = new MutableLiveData();
        public MutableLiveData scoreSummaryData = new MutableLiveData();
        public MutableLiveData arePicksEligibleForSale = new MutableLiveData(new Java.Lang.Boolean(false));
        public MutableLiveData hasAccessToPicks = new MutableLiveData(new Java.Lang.Boolean(false));
        /// <summary>
        /// Refresh interval in milliseconds (20 seconds); `InitSocketManager` replaces this
        /// instance, so the one created here only matters if `CloseSocketManager` runs first.
        /// </summary>
        private System.Timers.Timer timer = new System.Timers.Timer(20000);
        private bool havePitchersBeenAdded;
        /// <summary>
        /// Read from `DataManager` on every access rather than stored, so the sport ids checked
        /// below follow the preferred sport at the moment of each call.
        /// </summary>
        private ISport sport => DataManager.Manager.PreferredSport;
        /// <summary>
        /// Last summary built by `UpdateScoreSummary`, already sorted; `ResetScoreSummary` replaces
        /// it with an empty list.
        /// </summary>
        private List<KeyValuePair<string, ScoreSummaryItem>> scoreSummaryList = new List<KeyValuePair<string, ScoreSummaryItem>>();
        public bool shouldCategorize = false;
        private Game mGame;

        public Dictionary<string, SAOBookObject> books = new Dictionary<string, SAOBookObject>();
        public bool showPlays;
        public bool hasFreeTrial;
        public bool eventHasPicks;
        public string? home { get; set; }
        public string? away { get; set; }
        
        /// <summary>
        /// The access key is the lower-cased sport hashtag and the event id joined by a slash, so
        /// hashtag "ABC" and id 7 give "abc/7". When `saoGame` is null the id part is empty and the
        /// key ends with the slash.
        /// </summary>
        public void SetAccess()
        {
            var hasAccess = DataManager.Manager.hasProductWithId(1000, $"{sport.Hashtag.ToLower()}/{game.saoGame?.id}");
            hasAccessToPicks.PostValue(new Java.Lang.Boolean(hasAccess));
        }

        /// <summary>
        /// Sport ids 3, 8 and 4 take their play lists from `getNBAPlays`. Any other sport, or a
        /// missing `saoGame`, leaves `playsList` empty, so an empty dictionary is posted and
        /// observers are cleared rather than left unchanged.
        /// </summary>
        public void SetPlays()
        {
            var playsList = new List<List<SAOPlay>>();
            var updatedGame = game?.saoGame;
            switch (sport.Id)
            {
                case 3:
                case 8:
                    if (updatedGame != null)
                    { playsList = DataManager.Manager.getNBAPlays(updatedGame); }
                    break;
                case 4:
                    if (updatedGame != null)
                    { playsList = DataManager.Manager.getNBAPlays(updatedGame); }
                    break;
            }

            // Keys are 1-based positions in the returned list: three lists are stored under 1, 2
            // and 3. The Java dictionary is used because the holder carries Java objects.
            var li = new JavaDictionary<int, List<SAOPlay>>();
            var index = 1;
            foreach (var list in playsList)
            {
                li.Add(index, list);
                index++;
            }

            playsDictionary.PostValue(li);
        }

        /// <summary>
        /// `Value` only reflects a `PostValue` after the main thread has processed it, so calling
        /// this straight after `SetPlays` on the same pass can still return the previous
        /// dictionary.
        /// </summary>
        public JavaDictionary<int, List<SAOPlay>>? GetPlays()
        {
            return playsDictionary.Value as JavaDictionary<int, List<SAOPlay>>;
        }

        /// <summary>
        /// Only sport ids 4 and 3 post anything, both from the `possessions` of the current
        /// `saoGame`. For other sports the holder keeps whatever it held before.
        /// </summary>
        public void SetScoringPlays()
        {
            switch (sport.Id)
            {
                case 4:
                {
                    var plays = DataManager.Manager.getNHLScoringPlays(game?.saoGame?.possessions);


                        var lis = new JavaList<SAOPlay>(plays);
                        scoringPlaysDictionary.PostValue(lis);

                        break;
                }
                case 3:
                {
                    var plays = DataManager.Manager.getNHLScoringPlays(game?.saoGame?.possessions);


                        var lis = new JavaList<SAOPlay>(plays);
                        scoringPlaysDictionary.PostValue(lis);

                        break;
                }
            }
            
        }

        /// <summary>
        /// Falls back to an empty list when nothing has been posted yet or the posted value is not
        /// a `JavaList&lt;SAOPlay&gt;`, so callers never receive null.
        /// </summary>
        public List<SAOPlay> GetScoringPlays()
        {
            return (scoringPlaysDictionary.Value as JavaList<SAOPlay> ?? new JavaList<SAOPlay>()).ToList();
        }

        /// <summary>
        /// Backed by `mGame`; the setter is the normal way to hand the screen a game, because it
        /// also refreshes `isLive` and notifies `gameLiveData` observers.
        /// </summary>
        public Game? game
        {
            get => mGame;
            set
            {
                mGame = value;
                // Assigning null stores it but posts nothing, so observers keep showing the
                // previous game.
                if (mGame != null)
                {
                    CheckGameState();
                    gameLiveData.PostValue(value);
                }
            }
        }
        
        public void UpdateCurrentPage(int i)
        {
            currentPage.PostValue(new Java.Lang.Integer(i));
        }

        /// <summary>
        /// Stopping and disposing the previous timer first keeps repeated calls, such as on each
        /// screen resume, from leaving several timers refreshing at once.
        /// </summary>
        public void InitSocketManager()
        {
            timer?.Stop();
            timer?.Dispose();

            timer = new System.Timers.Timer(20000);
            // `System.Timers.Timer` raises `Elapsed` on a thread-pool thread. `LoadEventData` runs
            // without the loading flag here so background refreshes don't flash the indicator.
            timer.Elapsed += async (sender, args) =>
            {
                if (game?.saoGame != null)
                {
                    await LoadEventData(game.saoGame, false);
                }
            };
            // With `AutoReset` the timer keeps firing every 20 seconds without waiting for the
            // previous handler, so a slow load can overlap the next tick.
            timer.AutoReset = true;
            timer.Enabled = true;
        }

        /// <summary>
        /// Reloads the game list without the loading indicator, finds the entry with the same
        /// `saoGame` id, installs a recategorized copy as the current game and then refreshes its
        /// event data.
        /// </summary>
        private async void UpdateCurrentGame()
        {
            var games = await LoadGames(false);

        
            // Entries or a current game without `saoGame` never match, so only an id match selects
            // a game; the first match wins.
            var tempGame = games?.Where(arg =>
            {
                if (arg.mSaoGame != null)
                {
                    if (game?.saoGame != null)
                    {
                        return arg.mSaoGame.id == game.saoGame.id;
                    }
                }
            
                return false;


            }).ToList();
            if (tempGame?.Count > 0)
            {
                var category = GameUtils.CreateCategorizedGame(tempGame[0].mSaoGame);
                game = new Game { saoGame = category?.mSaoGame };
                CheckGameState();
                Log.Debug(Class.SimpleName, "Updating current game");
                gameLiveData.PostValue(game);

                if (game?.saoGame != null)
                {
                    LoadEventData(game?.saoGame,false);
                }
            }


        }

        /// <summary>
        /// The comparison is case-insensitive through `ToLower`, so "Live" and "LIVE" both count. A
        /// null game, event or state posts false.
        /// </summary>
        private void CheckGameState()
        {
            if (game?.saoGame?.state != null && game.saoGame.state.ToLower().Equals("live"))
            {
                SetIsLive(true);
            }
            else
            {
                SetIsLive(false);
            }
        }

        /// <summary>
        /// A disposed timer cannot be restarted; live refresh resumes only through
        /// `InitSocketManager`, which creates a new one.
        /// </summary>
        public void CloseSocketManager()
        {
            timer?.Stop();
            timer?.Dispose();
        }

        private void GetBetComparisonData(SAOEventData data, bool live = false)
        {
            var odds = new Dictionary<string, SAOSet>();
            var books = data?.books;
            var matchupOdds = data?.@event;
            if (books != null )
            {
                var set = new SAOSet();
                if (live)
                {
                    set = matchupOdds?.odds?.live;
                }
                else
                {
                    set = matchupOdds?.odds?.current;
                }

                foreach (var bookObject in books.Values.ToList())
                {
                    var tempSet = new SAOSet();
                    if (set?.moneyline?.comparison != null)
                    {
                        var moneyline = new SAOOdds();
                        set?.moneyline?.comparison.TryGetValue(bookObject.name.ToLower(), out moneyline);
                        tempSet.moneyline = moneyline; 
                    }
                    else
                    {
                        tempSet.moneyline = null;
                    }

                    if (set?.spread?.comparison != null)
                    {
                        var spread = new SAOOdds();
                        set?.spread?.comparison.TryGetValue(bookObject.name.ToLower(), out spread);
                        tempSet.spread = spread;
                    }
                    else
                    {
                        tempSet.spread = null;
                    }
                    
                    if (set?.total?.comparison != null)
                    {
                        var total = new SAOOdds();
                        set?.total?.comparison.TryGetValue(bookObject.name.ToLower(), out total);
                        tempSet.total = total; 
                    }
                    else
                    {
                        tempSet.total = null;
                    }

                    if (tempSet.total != null || tempSet.spread != null || tempSet.moneyline != null)
                    {
                        odds.Add(bookObject.name.ToLower(), tempSet);
                    }
                }
            }
        }

        /// <summary>
        /// Fetches event data for the game's sport and, on success, publishes a fresh snapshot and
        /// rebuilds every derived holder from the event. It returns true when data arrived and
        /// false otherwise, and it clears the loading flag on both paths when it set it.
        /// </summary>
        public async Task<bool> LoadEventData(SAOGame? game, bool shouldShowLoading = true)
        {

                    if (shouldShowLoading)
                    {
                        isLoading.PostValue(new Java.Lang.Boolean(true));
                    }


                    // The `game` parameter shadows the `game` property, which is why the property
                    // is reached as `this.game` further down.
                    var events = await GamesClient.GetEventData(DataManager.Manager.GetSport(game.sport), game);
                    var dataString = events?.data;

                    if (dataString != null)
                    {
                        var result = new SingleGameOdds { eventData = dataString };

                        if (dataString.books != null)
                        {
                            // Books are copied into a Java dictionary so the snapshot can be
                            // carried by LiveData; `GetGameBooks` converts them back.
                            result.books = new JavaDictionary<string, SAOBookObject>(dataString.books);
                        }

                        if (dataString.@event != null)
                        {
                            result.spread = new JavaDictionary<string, SAOOdds>();


                            if (dataString.@event != null)
                            {
                                if (dataString.@event?.odds?.current?.spread?.comparison != null)
                                {
                                    foreach (var spread in dataString.@event.odds.current.spread.comparison)
                                    {
                                        result.spread?.Add(spread);
                                    }
                                }

                                if (dataString.@event?.odds?.current?.total?.comparison != null)
                                {
                                    foreach (var total in dataString.@event.odds.current.total.comparison)
                                    {
                                        result.total?.Add(total);
                                    }
                                }

                                if (dataString.@event?.odds?.current?.moneyline?.comparison != null)
                                {
                                    foreach (var moneyline in dataString.@event.odds.current.moneyline.comparison)
                                    {
                                        result.moneyLine?.Add(moneyline);
                                    }
                                }
                            }
                        }

                        if (dataString.@event != null)
                            result.oddsGame = dataString.@event;

                        Log.Debug(Class.SimpleName, "books count: " + result.books?.Count);




                        // The loading flag is cleared before the snapshot is posted. Posts that
                        // are queued before the main thread runs are all delivered in the order
                        // made, so observers see loading end and then the new odds.
                        if (shouldShowLoading)
                        {
                           
                            isLoading.PostValue(new Java.Lang.Boolean(false));
                        }



                        singleGameOdds.PostValue(result);

                        // Replaces the event on the existing `Game` object instead of going
                        // through the setter, so `CheckGameState` does not run and `gameLiveData`
                        // is not reposted. `liveDataGames` is posted instead.
                        this.game.saoGame = dataString.@event;
                        liveDataGames.PostValue(this.game);
                        // Each builder below reads `game.saoGame`, so they must run after the
                        // assignment above to work on the event just fetched.
                        SetPlays();
                        SetScoringPlays();
                        BuildPlayerPropsMap();
                        BuildTeamPropsMap();
                        BuildGamePropsMap();
                        SetExpertPicks();

                        return true;


                    }

                    // Reached when the response or its `data` is null; no holder other than
                    // `isLoading` changes.
                    if (shouldShowLoading)
                    {
                        isLoading.PostValue(new Java.Lang.Boolean(false));
                    }

                    return false;

        }

        /// <summary>
        /// Reads the posted live flag, which lags a `SetIsLive` call until the main thread handles
        /// the post.
        /// </summary>
        public bool IsLive()
        {
            return (bool)(isLive.Value as Java.Lang.Boolean);
        }

        public void SetIsLive(bool isLive)
        {
            this.isLive.PostValue(new Java.Lang.Boolean(isLive));
        }

        /// <summary>
        /// Records which play lists have already been reversed, keyed by list identity; a
        /// `ConditionalWeakTable` entry does not keep its list alive once the list is otherwise
        /// unreferenced.
        /// </summary>
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<List<SAOPlay>, object> reversedPlays = new();

        /// <summary>Reverses a live possession's plays, newest first, once: the scoring plays' observers run again on every update of the same game.</summary>
        public static void ReversePlaysOnce(List<SAOPlay> plays)
        {
            if (plays != null && !reversedPlays.TryGetValue(plays, out _))
            {
                plays.Reverse();
                reversedPlays.Add(plays, new object());
            }
        }

      

        /// <summary>
        /// Fetches the matchup record for the current game on a worker thread and returns it to the
        /// caller.
        /// </summary>
        public async Task<SAOMatchupsRootObject> GetMatchupsRootObject()
        {
            // These Crashlytics breadcrumbs are logged before the path is built, so a crash report
            // from the lookup below carries the sport, both mascots and the game id.
            FirebaseCrashlytics.Instance.Log(DataManager.Manager?.PreferredSport?.Hashtag ?? "sport is null");
            FirebaseCrashlytics.Instance.Log(game?.saoGame?.away?.mascot ?? "away mascot is null");
            FirebaseCrashlytics.Instance.Log(game?.saoGame?.home?.mascot ?? "home mascot is null");
            FirebaseCrashlytics.Instance.Log("game ID: " + game?.saoGame?.id);

            // The path has the form "events/{lower-cased hashtag}/{teams}", where the team part
            // comes from `getAlphabeticalTeams` given the away and home mascots.
            var matchup = await Task.Run(() => DataManager.Manager.getSAOMatchup(
                $"events/" +
                $"{DataManager.Manager.PreferredSport.Hashtag.ToLower()}/" +
                $"{DataManager.Manager.getAlphabeticalTeams(game.saoGame.away.mascot, game.saoGame.home.mascot)}"));

            return matchup;
        }

        /// <summary>
        /// Groups the current event's player props by `description` and posts them as a
        /// `PropCastModel`. When the event has no player props it returns early, leaving the
        /// earlier map in place.
        /// </summary>
        public void BuildPlayerPropsMap()
        {
            Log.Debug(Class.SimpleName, "Building player props map");
            var updatedGame = game;
            if (updatedGame?.saoGame?.odds?.player_props == null)
                return;
            var player_props = updatedGame?.saoGame?.odds?.player_props;

            var resultMap = new Dictionary<string, List<SAOOdds>>();

            // Props keep their input order inside each group: descriptions A, B, A yield A with
            // the first and third props and B with the second. `SearchProps` later uses these
            // descriptions as its `propType` keys.
            foreach (var prop in player_props)
            {
                if (!resultMap.ContainsKey(prop.description))
                {
                    resultMap.Add(prop.description, new List<SAOOdds>());
                }


                var currentList = resultMap[prop.description];
                currentList.Add(prop);

                resultMap[prop.description] = currentList;
            }

            playerPropsDictionary.PostValue(new PropCastModel(resultMap));
        }


        /// <summary>
        /// Reads straight from the current event rather than from the posted map, so the result is
        /// current even before observers have been notified.
        /// </summary>
        public virtual List<SAOOdds>? GetAllPlayerProps()
        {
            return game?.saoGame?.odds?.player_props;
        }

        /// <summary>
        /// Builds a flat list of header rows and prop rows. Pregame props come under the "proj"
        /// header first, then all other props under the "Actual" header.
        /// </summary>
        public List<PlayerPropCategories> GetCategorizedPlayerProps(List<SAOOdds>? playerProps)
        {
            Log.Debug(Class.SimpleName, "categorizing player props map");

            var playerPropsItems = new List<PlayerPropCategories>();
            // Props with a null `state` fall into neither list. For states pregame, live and null,
            // the result is proj, the pregame item, Actual, the live item, and the null-state prop
            // is left out.
            var noPreGamePlayerProps = playerProps.Where(arg => arg.state != null && !arg.state.ToLower().Equals("pregame")).ToList();
            var preGamePlayerProps = playerProps.Where(arg => arg.state != null && arg.state.ToLower().Equals("pregame")).ToList();

            var actualProp = new PlayerPropHeader { propHeader = "Actual" };
            var projProp = new PlayerPropHeader { propHeader = "proj" };
            if (preGamePlayerProps.Count > 0)
            {
                playerPropsItems.Add(projProp);
                playerPropsItems.AddRange(preGamePlayerProps.Select(preGameProp => 
                    new PlayerPropItem(preGameProp, game?.saoGame, sport.Hashtag)));
            }

            if (noPreGamePlayerProps.Count > 0)
            {
                playerPropsItems.Add(actualProp);
                playerPropsItems.AddRange(noPreGamePlayerProps.Select(inOrPostGameProp =>
                    new PlayerPropItem(inOrPostGameProp, game?.saoGame, sport.Hashtag)));
            }

            // When no prop has a state, including an empty input, every prop is shown under the
            // "proj" header. For an empty input that is a lone header row.
            if (preGamePlayerProps.Count == 0 && noPreGamePlayerProps.Count == 0)
            {
                playerPropsItems.Add(projProp);
                playerPropsItems.AddRange(playerProps.Select(playerProp => 
                    new PlayerPropItem(playerProp, game?.saoGame, sport.Hashtag)));
            }
            return playerPropsItems;
        }


        /// <summary>
        /// Same split and ordering as `GetCategorizedPlayerProps`, producing `TeamPropItem` rows.
        /// Here `game` is read without a null check, so it must be set before this runs.
        /// </summary>
        public List<PlayerPropCategories> GetCategorizedTeamProps(List<SAOOdds>? playerProps)
        {
            Log.Debug(Class.SimpleName, "categorizing team props map");
           

            var noPreGamePlayerProps = playerProps.Where(arg => arg.state != null && !arg.state.ToLower().Equals("pregame")).ToList();
            var preGamePlayerProps = playerProps.Where(arg => arg.state != null && arg.state.ToLower().Equals("pregame")).ToList();

            var actualProp = new PlayerPropHeader { propHeader = "Actual" };
            var projProp = new PlayerPropHeader { propHeader = "Actual" };
            var playerPropsItems = new List<PlayerPropCategories>();
            if (preGamePlayerProps.Count > 0)
            {
                playerPropsItems.Add(projProp);
                playerPropsItems.AddRange(preGamePlayerProps.Select(preGameProp => 
                    new TeamPropItem(preGameProp, game.saoGame, sport.Hashtag)));
            }

            if (noPreGamePlayerProps.Count > 0)
            {
                playerPropsItems.Add(actualProp);
                playerPropsItems.AddRange(noPreGamePlayerProps.Select(inOrPostGameProp => 
                    new TeamPropItem(inOrPostGameProp, game.saoGame, sport.Hashtag)));
            }

            if (preGamePlayerProps.Count == 0 && noPreGamePlayerProps.Count == 0)
            {
                playerPropsItems.Add(projProp);
                playerPropsItems.AddRange(playerProps.Select(playerProp => 
                    new TeamPropItem(playerProp, game.saoGame, sport.Hashtag)));
            }
            return playerPropsItems;

        }

        /// <summary>
        /// Groups the current event's team props by `description` and posts the result as a Java
        /// dictionary. A null `saoGame`, odds or team-prop list returns without posting.
        /// </summary>
        public void BuildTeamPropsMap()
        {
            Log.Debug(Class.SimpleName, "Building team props map");
            var teamPropsList = game.saoGame?.odds?.team_props;
            if (teamPropsList == null)
                return;
            
            var teamPropsMap = new Dictionary<string, List<SAOOdds>>();

            // Props without a description are skipped because `Dictionary` throws on a null key.
            foreach (var prop in teamPropsList.Where(prop => prop.description != null))
            {
                if (!teamPropsMap.ContainsKey(prop.description))
                {
                    teamPropsMap.Add(prop.description, new List<SAOOdds>());
                }

                var currentList = teamPropsMap[prop.description];
                currentList.Add(prop);

                teamPropsMap[prop.description] = currentList;
            }

            teamPropsDictionary.PostValue(new JavaDictionary(teamPropsMap));
        }

        /// <summary>
        /// Same grouping as `BuildTeamPropsMap`, applied to `game_props` and posted to
        /// `gamePropsDictionary`.
        /// </summary>
        private void BuildGamePropsMap()
        {
            Log.Debug(Class.SimpleName, "Building game props map");
            var updatedGame = game;
            if (updatedGame.saoGame?.odds?.game_props == null)
                return;
            var gameProps = updatedGame.saoGame.odds.game_props;
            var gamePropsMap = new Dictionary<string, List<SAOOdds>>();

            foreach (var prop in gameProps)
            {
                if (!gamePropsMap.ContainsKey(prop.description))
                {
                    gamePropsMap.Add(prop.description, new List<SAOOdds>());
                }

                var currentList = gamePropsMap[prop.description];
                currentList.Add(prop);

                gamePropsMap[prop.description] = currentList;
            }

            gamePropsDictionary.PostValue(new JavaDictionary(gamePropsMap));
        }

        /// <summary>
        /// Reads game props from the last odds snapshot, not from `game`, and keeps those whose
        /// `stat` equals the lower-cased category. An empty or missing list is returned as an empty
        /// list.
        /// </summary>
        public List<SAOOdds>? GetCategorizedGameLines(string category)
        {
            var updatedGame = GetSAOGame();

            var gameProps = (updatedGame?.odds?.game_props ?? new List<SAOOdds>());

            if (gameProps.Count == 0)
                return gameProps;

            // Only `category` is lower-cased, so "Spread" matches a stat of "spread" but not
            // "SPREAD", and props with a null `stat` are dropped.
            gameProps = gameProps.Where(arg => arg?.stat != null && arg.stat.Equals(category.ToLower())).ToList();

            return gameProps;
        }

        /// <summary>
        /// Returns the event stored in the last odds snapshot from `LoadEventData`; compare
        /// `GetSaoGame`, which reads the event last posted through `gameLiveData`.
        /// </summary>
        public SAOGame? GetSAOGame()
        {
            var odds = singleGameOdds.Value as SingleGameOdds;
            return odds?.oddsGame;
        }

        /// <summary>
        /// Returns a new `Dictionary` built from the snapshot's books, so changes by the caller
        /// don't touch the posted snapshot. It returns an empty dictionary when no books are
        /// stored.
        /// </summary>
        public Dictionary<string, SAOBookObject>? GetGameBooks()
        {
            var odds = singleGameOdds.Value as SingleGameOdds;
            return odds?.books != null ? new Dictionary<string, SAOBookObject>(odds.books) : new Dictionary<string, SAOBookObject>();
        }

        /// <summary>
        /// Reads the event from the last `Game` posted by the `game` setter or `UpdateCurrentGame`,
        /// which can differ from the snapshot event in `GetSAOGame`.
        /// </summary>
        public SAOGame? GetSaoGame()
        {
            var game = gameLiveData.Value as Game;
            return game?.saoGame;
        }

        /// <summary>
        /// Being `async void`, this cannot be awaited, so `LoadEventData` returns before the picks
        /// arrive and observers of `expertPicksForEvent` get them later. The premium call runs on a
        /// worker thread.
        /// </summary>
        public async void SetExpertPicks()
        {
            isLoading.PostValue(true);
            var picks = await Task.Run(() =>
            {
                return GamesClient.GetPremium();
            });
            // With no picks, or no event id, the loading flag is cleared and both
            // `expertPicksForEvent` and `eventHasPicks` keep their previous values.
            if (picks == null || picks.Count <= 0 || game?.saoGame?.id == null) 
            
            {
                isLoading.PostValue(false);
                return;
            }
            // Picks are matched to the current event by `market.event_id`, so only picks for this
            // game reach the eligibility check and the posted `ExpertPicks`.
            var eventPicks = picks.Where(arg => arg?.market.event_id == game?.saoGame?.id).ToList();
            CheckForSingleGameSaleEligibility(eventPicks);
            eventHasPicks = eventPicks.Count > 0;
            var gameWithExperts = new ExpertPicks { expertPicks = eventPicks };
            DataManager.Manager.hasProductWithId(1000, sport.Hashtag.ToLower() + "/" + game.saoGame.id);
            expertPicksForEvent.PostValue(gameWithExperts);
            isLoading.PostValue(false);
        }

        /// <summary>
        /// Publishes whether `DataManager` reports the event's picks as eligible for sale, as a
        /// Java boolean for observers.
        /// </summary>
        private void CheckForSingleGameSaleEligibility(List<SAOPremiumPick> eventPicks)
        {
            var dataManager = DataManager.Manager;
            var shouldShowAutorenew = dataManager.eligibleForSale(eventPicks);
            arePicksEligibleForSale.PostValue(new Java.Lang.Boolean(shouldShowAutorenew));
        }

        /// <summary>
        /// Returns the pick list last posted by `SetExpertPicks`, or null when none has been
        /// delivered yet.
        /// </summary>
        public List<SAOPremiumPick>? GetExpertPicks()
        {
            var expertPicks = expertPicksForEvent?.Value as ExpertPicks;
            if (expertPicks != null)
            {
                var gameExpertPicks = expertPicks.expertPicks;

                return gameExpertPicks;
            }

            return null;
        }

        /// <summary>
        /// Counts only picks whose `free` is exactly true. With no picks posted it returns false,
        /// as it does when no pick is free.
        /// </summary>
        public bool AreThereFreePicks()
        {
            var picks = GetExpertPicks();
            var freePicks = picks?.Where(arg => arg.free == true).ToList();
            if (freePicks == null)
            {
                return false;
            }
            return freePicks.Count > 0;
        }

        /// <summary>
        /// Wraps the list in a `JavaList` so it can be carried by the `possessions` holder.
        /// </summary>
        public void SetPossessions(List<SAOPossession> possessions)
        {
            this.possessions.PostValue(new JavaList(possessions));
        }
        /// <summary>
        /// Adding pitcher rows is the only work done here, and that only applies to sport id 2.
        /// </summary>
        public void SetOddsGame(SAOGame oddsGame)
        {
            AddPitchers(oddsGame);
        }


        /// <summary>
        /// For sport id 2, walks each possession's plays and inserts a "Pitcher: first last" row
        /// before the first play and before every play whose pitcher differs from the play just
        /// before it. The lists on `oddsGame` are changed in place.
        /// </summary>
        private void AddPitchers(SAOGame? oddsGame)
        {
            if (this.sport.Id != 2)
                return;

            var possessions = oddsGame?.possessions;
            

            // `List.Reverse` reorders the possession list of the event passed in, in place, so
            // live games are walked and shown newest possession first.
            if (IsLive())
            {
                possessions?.Reverse();
            }

            if (possessions == null)
                return;

            foreach (var possession in possessions)
            {
                var plays = possession?.plays;

                // `plays.Count` is re-read on each pass because inserts grow the list. After
                // inserting at `i`, the loop moves to `i + 1`, which is the play that was shifted.
                // Its previous row is now the marker, which copies that play's `status` and so has
                // the same pitcher. For plays by pitchers P, P, Q, the result is marker P, P, P,
                // marker Q, Q.
                for (var i = 0; i < plays?.Count; i++)
                {
                    if (i == 0)
                    {
                        var pitcherPlay = CreatePitcherPlay(plays[i]);
                        if (pitcherPlay != null)
                        {
                            Log.Debug(Class.SimpleName,
                                $"insert pitcher: {pitcherPlay} in position {i}");
                            plays.Insert(i, pitcherPlay);
                        }

                        continue;
                    }

                    var previousPlay = plays[i - 1];
                    var currentPlay = plays[i];

                    // First and last names are joined with no separator, so two plays without
                    // pitcher data both give an empty string and count as the same pitcher.
                    var previousPitcher = $"{previousPlay?.status?.pitcher?.first_name}{previousPlay?.status?.pitcher?.last_name}";
                    var currentPitcher = $"{currentPlay?.status?.pitcher?.first_name}{currentPlay?.status?.pitcher?.last_name}";

                    if (!previousPitcher.Equals(currentPitcher))
                    {
                        Log.Debug(Class.SimpleName, $"previousPitcher: {previousPitcher}");
                        Log.Debug(Class.SimpleName, $"currentPitcher: {currentPitcher}");
                        var pitcherPlay = CreatePitcherPlay(plays[i]);

                        if (pitcherPlay != null)
                        {
                            plays.Insert(i, pitcherPlay);
                        }

                        
                    }
                }
            }

            havePitchersBeenAdded = true;
        }

        /// <summary>
        /// Builds a marker play that copies every shown field of `play`, with a description naming
        /// the pitcher. It returns null, so no row is inserted, when the pitcher's last name is
        /// missing or blank.
        /// </summary>
        private SAOPlay? CreatePitcherPlay(SAOPlay play)
        {
            if (string.IsNullOrWhiteSpace(play?.status?.pitcher?.last_name))
                return null;

            var pitcherPlay = new SAOPlay
            {
                description = "Pitcher: " + play.status.pitcher.first_name + " " + play.status.pitcher.last_name,
                players = play.players,
                points = play.points,
                possession = play.possession,
                score = play.score,
                status = play.status,
                team = play.team,
                type = play.type
            };

            return pitcherPlay;
        }

        /// <summary>
        /// Matches by position: entry `i` of the scoring list is taken as inning `i + 1`, and only
        /// a game whose state is "live" in any letter case can have a current inning.
        /// </summary>
        private bool IsCurrentInning(SAOGame game, int i)
        {
            return game.state?.ToLower() == "live" && game.status.inning == i + 1;
        }
        /// <summary>
        /// Builds one summary row per scoring period from the snapshot's boxscore, then appends
        /// totals and posts the list. It returns without posting when there are no periods, so the
        /// previous summary stays visible.
        /// </summary>
        public void UpdateScoreSummary()
        {
            var game = GetSAOGame();
            var periods = game?.boxscore?.scoring ?? new List<SAOScoring>();

            if (periods.Count == 0)
            {
                return;
            }

            var items = new Dictionary<string, ScoreSummaryItem>();

            for (var i = 0; i < periods.Count; i++)
            {
                var period = periods[i];
                var currentInning = IsCurrentInning(game, i);
                // A period name that appears twice keeps one entry, updated with the later values.
                if (items.ContainsKey(period.period))
                {
                    var scoreSummaryItem = items[period.period];
                    scoreSummaryItem.awayValue = period.away != null ? period.away.ToString() : "";
                    scoreSummaryItem.homeValue = period.home != null ? period.home.ToString() : "";
                    scoreSummaryItem.currentInning = currentInning;
                   
                }
                else
                {
                    var scoreSummaryItem = new ScoreSummaryItem();

                    scoreSummaryItem.awayValue = period.away != null ? period.away.ToString() : "";
                    scoreSummaryItem.homeValue = period.home != null ? period.home.ToString() : "";
                    scoreSummaryItem.currentInning = currentInning;
                    items.Add(period.period, scoreSummaryItem);
                }

                // Implement x treatment to team who did not play final period.
                if (period.home == null && period.away != null)
                {
                    // Applies only to sport id 2, period "9" with no home value, a finished game
                    // and a home team ahead: the home cell is shown as "X" in place of a score.
                    if (sport.Id == 2 && period.period.Equals("9"))
                    {
                        var homeScore = game?.home?.score;
                        var awayScore = game?.away?.score;

                        if (homeScore > awayScore && game.state?.ToLower() == "postgame")
                        {
                            if (items.ContainsKey(period.period))
                            {
                                var scoreSummaryItem = items[period.period];
                                scoreSummaryItem.awayValue = period.away != null ? period.away.ToString() : "";
                                scoreSummaryItem.homeValue = "X";
                            }
                            else
                            {
                                var scoreSummaryItem = new ScoreSummaryItem();

                                scoreSummaryItem.awayValue = period.away != null ? period.away.ToString() : "";
                                scoreSummaryItem.homeValue = "x";
                                items.Add(period.period, scoreSummaryItem);
                            }
                        }
                    }
                }
            
            }


            // Sport id 2 adds "R", "H" and "E" rows taken from the boxscore team stats under the
            // keys "r", "h" and "e". Other sports add a "T" row from the teams' scores.
            if (sport.Id == 2)
            {
                if (items.ContainsKey("R"))
                {
                    var scoreSummaryItem = items["R"];
                    // If `boxscore` or `team` is missing, the null-conditional chain yields a null
                    // string for that cell.
                    scoreSummaryItem.awayValue = game?.boxscore?.team?.away.GetValueOrDefault("r").ToString();
                    scoreSummaryItem.homeValue = game?.boxscore?.team?.home.GetValueOrDefault("r").ToString();
                }
                else
                {
                    var scoreSummaryItem = new ScoreSummaryItem();
                    scoreSummaryItem.awayValue = game?.boxscore?.team?.away.GetValueOrDefault("r").ToString();
                    scoreSummaryItem.homeValue = game?.boxscore?.team?.home.GetValueOrDefault("r").ToString();
                    items.Add("R", scoreSummaryItem);
                }

                if (items.ContainsKey("H"))
                {
                    var scoreSummaryItem = items["H"];
                    scoreSummaryItem.awayValue = game?.boxscore?.team?.away.GetValueOrDefault("h").ToString();
                    scoreSummaryItem.homeValue = game?.boxscore?.team?.home.GetValueOrDefault("h").ToString();
                }
                else
                {
                    var scoreSummaryItem = new ScoreSummaryItem();
                    scoreSummaryItem.awayValue = game?.boxscore?.team?.away.GetValueOrDefault("h").ToString();
                    scoreSummaryItem.homeValue = game?.boxscore?.team?.home.GetValueOrDefault("h").ToString();
                    items.Add("H", scoreSummaryItem);
                }

                if (items.ContainsKey("E"))
                {
                    var scoreSummaryItem = items["E"];
                    scoreSummaryItem.awayValue = game?.boxscore?.team?.away.GetValueOrDefault("e").ToString();
                    scoreSummaryItem.homeValue = game?.boxscore?.team?.home.GetValueOrDefault("e").ToString();
                }
                else
                {
                    var scoreSummaryItem = new ScoreSummaryItem();
                    scoreSummaryItem.awayValue = game?.boxscore?.team?.away.GetValueOrDefault("e").ToString();
                    scoreSummaryItem.homeValue = game?.boxscore?.team?.home.GetValueOrDefault("e").ToString();
                    items.Add("E", scoreSummaryItem);
                }
            }
            else
            {
                // A team with no score gets an empty cell rather than null.
                if (items.ContainsKey("T"))
                {
                    var scoreSummaryItem = items["T"];
                    scoreSummaryItem.awayValue = game?.away?.score != null ? game.away.score.ToString() : "";
                    scoreSummaryItem.homeValue = game?.home?.score != null ? game.home.score.ToString() : "";
                }
                else
                {
                    var scoreSummaryItem = new ScoreSummaryItem();
                    scoreSummaryItem.awayValue = game?.away?.score != null ? game.away.score.ToString() : "";
                    scoreSummaryItem.homeValue = game?.home?.score != null ? game.home.score.ToString() : "";
                    items.Add("T", scoreSummaryItem);
                }
            }
            // Numeric period keys sort by value and all other keys get `int.MaxValue`. Because
            // `OrderBy` is stable, those keep their insertion order. Keys "10", "2", "R", "H" come
            // out as 2, 10, R, H; a string sort would have put "10" before "2".
            scoreSummaryList = items.OrderBy(arg => int.TryParse(arg.Key, out var periodNumber) ? periodNumber : int.MaxValue).ToList();
            scoreSummaryData.PostValue(new JavaList<KeyValuePair<string, ScoreSummaryItem>>(scoreSummaryList));
        }

        /// <summary>
        /// Posts an empty list so observers clear the summary, such as before a different game is
        /// shown.
        /// </summary>
        public void ResetScoreSummary()
        {
            scoreSummaryList = new List<KeyValuePair<string, ScoreSummaryItem>>();
            scoreSummaryData.PostValue(new JavaList<KeyValuePair<string, ScoreSummaryItem>>(scoreSummaryList));
        }

        /// <summary>
        /// Looks up the group for `propType` in the posted player-prop map and filters it by player
        /// first name, last name or `game` text. The match ignores case because both sides are
        /// upper-cased. An unknown `propType`, or no map yet, gives an empty list.
        /// </summary>
        public List<SAOOdds>? SearchProps(string propType, string searchTerm)
        {
            searchTerm = searchTerm.ToUpper();
            if ((playerPropsDictionary.Value as PropCastModel)?.props is { } map && map.TryGetValue(propType, out var list))
            {
                // With an empty term the stored group itself is returned, not a filtered copy.
                if (searchTerm.IsNullOrEmpty())
                {
                    return list;
                }

                // Props without a player are dropped when filtering. The term "smi" becomes "SMI"
                // and matches a last name of "Smith".
                var filteredList = list
                    .Where(arg => arg.player != null && (arg.player.first_name.ToUpper().Contains(searchTerm) ||
                                                         arg.player.last_name.ToUpper().Contains(searchTerm) ||
                                                         arg.game.ToUpper().Contains(searchTerm))).ToList();

                return filteredList;
            }

            return new List<SAOOdds>();
        }
    }
}
