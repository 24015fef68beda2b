/*
 * Loads a sport's games for the selected day, marks games that have expert picks, and posts the
 * results through MutableLiveData for the UI to observe. LoadGames fetches games and premium
 * picks, stores the picks, then calls BuildGameList, which categorizes the games through GameUtils
 * and sets pick labels and icons. FilterGames rebuilds the list from the cached games using the
 * ranked or conference filter. InitSocketManager starts a 20-second timer that reloads and reposts
 * the games, and CloseSocketManager stops it. InitDates, IncrementDate and DecrementDate move the
 * shared date field by days or weeks depending on the sport Id, then post previous, selected and
 * next labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Timers;
using Android.Runtime;
using Android.Util;
using AndroidX.Lifecycle;
using Newtonsoft.Json;
using RestSharp;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using WebSocketSharp;
using Timer = System.Timers.Timer;

namespace VelriDor.Android.Classes.UI.Games
{
    public class GamesViewModel : ViewModel
    {
        /// <summary>
        /// Selected day, starting at current UTC minus ten hours; game fetches and every label
        /// builder read it, and the date methods move it.
        /// </summary>
        public DateTime date = DateTime.UtcNow.AddHours(-10);
        /// <summary>
        /// Unfiltered games from the last LoadGames, kept so FilterGames can refilter without
        /// refetching; null when the response carried no data.
        /// </summary>
        private List<SAOGame> allGames = new List<SAOGame>();
        /// <summary>
        /// Holds a JavaList&lt;GameCategory&gt;; UpdateGame and GetCurrentGames cast Value back to
        /// that type and treat anything else as empty.
        /// </summary>
        public MutableLiveData liveDataGames = new MutableLiveData();
        public MutableLiveData expertPicks = new MutableLiveData();
        public MutableLiveData dates = new MutableLiveData();
        /// <summary>
        /// Conference filter options; the two fixed entries come first and BuildConferenceList
        /// appends the team conferences found for sport Ids 7 and 8.
        /// </summary>
        public List<string> conferences = new List<string>{ "All Games", "Top 25" };
        private Task socketTask;
        private SocketManager socket;
        private string previousDate;
        private string selectedDate;
        private string nextDate;
        /// <summary>
        /// Created stopped; InitSocketManager disposes it and starts a new timer with the same
        /// interval.
        /// </summary>
        private Timer timer = new Timer(20000);
        /// <summary>
        /// Chooses GameUtils.BuildSortedCategorizedList when true and BuildCategorizedList
        /// otherwise.
        /// </summary>
        public bool sortByRotation = true;
        public bool showRankedGames;
        public string selectedConference;
        /// <summary>
        /// Picks from the last SetExpertPicks call, which BuildGameList reads to badge games; null
        /// if the picks fetch returned null.
        /// </summary>
        private List<SAOPremiumPick> picks = new List<SAOPremiumPick>();

        /// <summary>
        /// Set lazily from DataManager's PreferredSport by LoadGames and FetchPremiumPick when
        /// still null.
        /// </summary>
        public ISport sport
        {
            get; set;
        }

        /// <summary>
        /// Any stored value other than "SORT_BY_ROTATION" turns rotation sorting off; a missing key
        /// counts as rotation. Call it before building lists so the new sort takes effect.
        /// </summary>
        public void SetSortType()
        {
            var sortKey = Microsoft.Maui.Storage.Preferences.Get("SORT_KEY", "SORT_BY_ROTATION");
            sortByRotation = sortKey == "SORT_BY_ROTATION";
        }

        /// <summary>
        /// Runs synchronously and returns an already completed task. It fetches games and picks,
        /// stores and posts the picks, then builds the list. A NullReferenceException is written to
        /// the console and an empty-games list is returned; other exceptions reach the caller.
        /// </summary>
        public Task<JavaList<GameCategory>> LoadGames(bool shouldCheckPicks = true)
        {
            try {

                if (sport == null)
                {
                    sport = DataManager.Manager.PreferredSport;
                }

                Log.Debug(Class.SimpleName, $"current Season: {this.sport.CurrentSeason}");
                // The response's data list is cached in allGames for FilterGames.
                var gamesData = GamesClient.GetGames(date, sport);
                allGames = gamesData?.data;
                // The fetch runs on the thread pool, but Result blocks here until the picks are
                // available.
                var picksTask = Task.Run(async () =>
                {
                    return await FetchPremiumPick();
                });
                // Must come before BuildGameList, which reads the picks field this call sets.
                SetExpertPicks(picksTask.Result);
                CheckSocket();
                Log.Debug(Class.SimpleName, $"all games count: {allGames?.Count ?? 0}");
                return Task.FromResult(BuildGameList(gamesData?.data, shouldCheckPicks));
            }
            catch(NullReferenceException ex)
            {
                Console.WriteLine(ex);
            }

            return Task.FromResult(BuildGameList(null, shouldCheckPicks));
		}

        /// <summary>
        /// Copies the games list before handing it to GameUtils, adds conference options for sport
        /// Ids 7 and 8, and then badges games with picks unless shouldCheckPicks is false or there
        /// are no picks.
        /// </summary>
        private JavaList<GameCategory> BuildGameList(List<SAOGame> games, bool shouldCheckPicks = true)
        {
            var gameList = new JavaList<GameCategory>();
            // A null list is treated as no games, so the builders still return a (possibly empty)
            // list.
            games = games ?? new List<SAOGame>();

            if (sortByRotation)
            {
                gameList = GameUtils.BuildSortedCategorizedList(new List<SAOGame>(games), showRankedGames, selectedConference);

            }
            else 
            {
                gameList = GameUtils.BuildCategorizedList(new List<SAOGame>(games), showRankedGames, selectedConference);
            }

            if (sport.Id == 7 || sport.Id == 8)
            {
                BuildConferenceList(games);
            }

            if (!shouldCheckPicks || picks == null || !(picks.Count > 0))
                return gameList;

            var expertPicks = picks;
            foreach (var game in gameList)
            {
                // Past games and headers never get pick badges.
                if (game is PastGame || game is GameHeader)
                    continue;

                // A pick belongs to a game when its market.event_id equals the game's id.
                var gamePicks = expertPicks.Where(arg => arg.market.event_id.Equals(game.mSaoGame.id)).ToList();
                if (gamePicks != null && gamePicks?.Count > 0){
                    game.hasPicks = true;
                    // The game receives the full pick list; the per-game subset is filtered below
                    // only for choosing the label.
                    game.picks = expertPicks;
                    // filter from pick list picks with matching game ids
                    var picksForGame = expertPicks.Where(arg => arg.market.event_id == game.mSaoGame.id).ToList();

                    if (picksForGame.Count > 0)
                    {
                        game.pickLabel = "Pick";
                        game.pickUrl = "icon_pick";
                        // Label precedence: "Pick" by default, then the first non-"none" pick type
                        // if SAOPickTypes has an entry with that exact name, then "Free" if any of
                        // the game's picks is free. Example: one pick typed with a known type plus
                        // one free pick ends as "Free"/"icon_free".
                        var specialPicks = picksForGame.Where(arg => arg.type != null && !arg.type.ToLower().Equals("none")).ToList();
                        if (specialPicks.Count > 0)
                        {
                            var dataPickTypes = DataManager.Manager.SAOPickTypes.Where(arg => arg.name.Equals(specialPicks[0].type)).ToList();
                            if(dataPickTypes.Count <= 0)
                            {
                                // Leaves this game with the default "Pick" label and skips the
                                // free-pick check for it.
                                continue;                            
                            }
                            game.pickLabel = dataPickTypes[0].name;
                            game.pickUrl = dataPickTypes[0].icon;
                        }

                        var freePicks = picksForGame.Where(arg => (arg.free.HasValue && arg.free.Value == true)).ToList();
                        if (freePicks.Count > 0)
                        {
                            game.pickLabel = "Free";
                            game.pickUrl = "icon_free";
                        }
                    }
                }
            }

            return gameList;
        }

        /// <summary>
        /// Adds each game's away and home conference when present, then removes duplicates, so
        /// repeated builds do not grow the list with repeats.
        /// </summary>
        private void BuildConferenceList(List<SAOGame> games)
        {
            foreach (var game in games)
            {
                if (game?.away?.conference != null)
                {
                    conferences.Add(game?.away?.conference);
                }

                if (game?.home?.conference != null)
                {
                    conferences.Add(game?.home?.conference);
                }
            }
            // Assigns a new list object, so code holding the previous list reference does not see
            // this update.
            conferences = conferences.Distinct().ToList();
        }

        /// <summary>
        /// Replaces any existing timer with a new one that reloads games every 20 seconds. Elapsed
        /// runs on a thread-pool thread, so results go out with PostValue, and exceptions are only
        /// logged so the timer keeps firing.
        /// </summary>
        public void InitSocketManager()
        {
            timer?.Stop();
            timer?.Dispose();
            timer = new Timer(20000);
            timer.Elapsed += ((object sender, ElapsedEventArgs args) =>
                {
                    try
                    {
                        // LoadGames returns a completed task, so Result just hands back the list
                        // built synchronously on this timer thread.
                        var games = LoadGames().Result;
                        liveDataGames.PostValue(games);
                    }
                    catch (Exception ex)
                    {
                        Log.Debug(Class.SimpleName, ex.ToString());
                    }
                });
            // AutoReset repeats the Elapsed event until the timer is stopped; setting Enabled
            // starts it.
            timer.AutoReset = true;
            timer.Enabled = true;
        }

        private void SetupSocketManager()
        {
        }

        /// <summary>
        /// Expects one serialized SAOGame per message; a message that deserializes to null is
        /// dropped, otherwise the matching list entry is replaced.
        /// </summary>
        private void SocketOnMessage(object sender, MessageEventArgs e)
        {
            var freshGame = (SAOGame)JsonConvert.DeserializeObject(e.Data,
                                             typeof(SAOGame));

            if (freshGame == null)
            {
                return;
            }

            UpdateGame(freshGame);
        }

        private void SocketOnClose(object sender, CloseEventArgs args)
        {
            var gamesList = sport.Hashtag;
        }


        private void SocketOnError(object sender, ErrorEventArgs args)
        {
            // Restarts the polling timer on a socket error.
            InitSocketManager();
        }
        private void CheckSocket()
        {
        }

        /// <summary>
        /// Stops and disposes the timer, then starts closing the socket if one exists; if
        /// CloseAsync throws PlatformNotSupportedException, the blocking Close runs on a background
        /// task instead.
        /// </summary>
        public void CloseSocketManager()
        {
            if(timer != null)
            {
                timer?.Stop();
                Log.Debug(Class.SimpleName, "Timer stopped");
                timer?.Dispose();
                Log.Debug(Class.SimpleName, "Timer Disposed");
            }
            if(socket?.ws != null)
            {
                try
                {
                    socket?.ws?.CloseAsync();
                    Log.Debug(Class.SimpleName, "Socket Closed Async");
                }
                catch (PlatformNotSupportedException ex)
                {
                    Task.Run(() =>
                    {
                        socket?.ws?.Close();
                    });
                    Log.Debug(Class.SimpleName, "Socket Closed");
                }

            }
        }

        /// <summary>
        /// Replaces one game in the posted list in place and reposts it. Single throws when no
        /// entry, or more than one entry, has the fresh game's id. Removing and inserting at the
        /// same index keeps the game's position.
        /// </summary>
        private void UpdateGame(SAOGame freshGame)
        {
            var currentData = liveDataGames.Value as JavaList<GameCategory>;
            if(currentData == null)
            {
                return;
            }
            var match = currentData.Single(game => game.mSaoGame != null && freshGame.id.Equals(game.mSaoGame.id));
            var index = currentData.IndexOf(match);
            currentData.RemoveAt(index);
            var newGame = GameUtils.CreateCategorizedGame(freshGame);
            currentData.Insert(index, newGame);

            liveDataGames.PostValue(currentData);
        }

        /// <summary>
        /// Collects the SAOGame behind each posted entry, skipping entries without one such as
        /// headers; returns an empty list when nothing valid is posted.
        /// </summary>
        private List<SAOGame> GetCurrentGames()
        {
            var currentData = liveDataGames.Value as JavaList<GameCategory>;
            if(currentData == null)
            {
                return new List<SAOGame>();
            }

            var currentGames = new List<SAOGame>();

            foreach(var game in currentData){
                if(game?.mSaoGame != null){
                    currentGames.Add(game.mSaoGame);
                }
            }

            return currentGames;
        }

        /// <summary>
        /// Blocks on the sports list, then copies each item's date into the matching sports in both
        /// SAOHomeSports and Sports as OverrideDate and CurrentSeason (its year). SeasonStart is
        /// also set for Ids 1 and 7. Finally it clamps date and posts labels. DateTime.Parse throws
        /// FormatException on an unparsable date string.
        /// </summary>
        public void InitDates()
        {
            var seasonWeeksData = DataManager.Manager.getSportsList().Result;
            foreach (var item in seasonWeeksData.data)
            {
                foreach (var sp in DataManager.Manager.SAOHomeSports)
                {
                    if (sp.Id == item.id)
                    {
                        sp.OverrideDate = DateTime.Parse(item.date);
                        sp.CurrentSeason = DateTime.Parse(item.date).Year;
                        if (sp.Id == 1 || sp.Id == 7)
                        {
                            sp.SeasonStart = DateTime.Parse(item.date);
                        }
                    }
                }


                foreach (var sp in DataManager.Manager.Sports)
                {
                    if (sp.Id == item.id)
                    {
                        sp.OverrideDate = DateTime.Parse(item.date);
                        sp.CurrentSeason = DateTime.Parse(item.date).Year;
                        if (sp.Id == 1 || sp.Id == 7)
                        {
                            sp.SeasonStart = DateTime.Parse(item.date);
                        }
                    }
                }
            }

            if (date < sport?.SeasonStart && sport.Id != 1)
                date = (System.DateTime)sport?.SeasonStart;

            else if(sport.Id == 1 && DataManager.Manager.getSAOSportWeekFromDate(date, (JallaTra.Core.Models.Sport)sport) == 0)
            {
                date = (System.DateTime)sport?.SeasonStart;
            }

            // Points PreferredSport at DataManager's record for this Id; the Id 1 branch below
            // reads SeasonStart from it.
            DataManager.Manager.PreferredSport = DataManager.Manager.GetSport(sport.Id);

            date = DateTime.UtcNow.AddHours(-10);

            // For sports other than Id 1, a day before OverrideDate moves forward to it. For Id 1,
            // a date whose week number is 0 jumps to the season start.
            if (date < sport?.OverrideDate && sport.Id != 1)
                date = sport.OverrideDate;

            else if (sport.Id == 1 && DataManager.Manager.getSAOSportWeekFromDate(date, (JallaTra.Core.Models.Sport)sport) == 0)
            {
                date = (System.DateTime)DataManager.Manager.PreferredSport.SeasonStart;
            }

            SetDateLabels();
        }

        /// <summary>
        /// Dispatches on sport Id: 1 uses week labels with preseason and playoff names, 7 uses week
        /// and bowl labels, and all others use daily labels. Does nothing while sport is null.
        /// </summary>
        public void SetDateLabels()
        {
            if (sport == null)
                return;

            switch (sport?.Id)
            {
                default:
                    Log.Debug(Class.SimpleName, "Set current dates");
                    SetCurrentDateLabels();
                    break;
                case 1:
                    Log.Debug(Class.SimpleName, "Set NFL dates");
                    SetNflWeekLabels();
                    break;
                case 7:
                    Log.Debug(Class.SimpleName, "Set CFB dates");
                    SetNcaafWeekDisplay();
                    break;
            }
        }

        /// <summary>
        /// Id 1 stops at week 22 or later; otherwise it steps 7 days, and another 7 if the week
        /// number did not change. Id 7 steps a week unless already at week 17 or later. Others step
        /// one day. Labels are then reposted.
        /// </summary>
        public void IncrementDate()
        {
            var currentSport = this.sport?.Id;
            switch (currentSport)
            {
                default:
                    this.date = this.date.AddDays(1);
                    break;
                case 1:
                    var week = DataManager.Manager.getSAOSportWeekFromDate(date, (Sport)this.sport);
                    if (DataManager.Manager.getSAOSportWeekFromDate(date, (Sport)this.sport) >= 22)
                    {
                        return;
                    }
                    this.date = this.date.AddDays(7);
                    if (week == DataManager.Manager.getSAOSportWeekFromDate(date, (Sport)this.sport))
                    {
                        this.date = this.date.AddDays(7);
                    }
                    break;
                case 7:
                    if (DataManager.Manager.getSAOSportWeekFromDate(date, (Sport)this.sport) >= 17)
                    {
                        return;   
                    }
                    this.date = this.date.AddDays(7);
                    break;
            }

            SetDateLabels();
        }

        /// <summary>
        /// Id 1 moves back only while its week number is above -4, which SetNflWeekLabels shows as
        /// "HOF". It steps back another week if the week number did not change. Id 7 steps back 7
        /// days and other sports 1 day.
        /// </summary>
        public void DecrementDate()
        {
            if(this.sport?.Id == 1)
            {
                var currentWeek = DataManager.Manager.getSAOSportWeekFromDate(date, (Sport)this.sport);
                if (currentWeek > -4)
                {
                    this.date = this.date.AddDays(-7);
                    var previousWeek = DataManager.Manager.getSAOSportWeekFromDate(date, (Sport)this.sport);
                    if (currentWeek == previousWeek)
                    {
                        this.date = this.date.AddDays(-7);
                    }
                }
            }
            else if (this.sport?.Id == 7)
            {
                this.date = this.date.AddDays(-7); 
            }
            else
            {
                this.date = this.date.AddDays(-1);
            }

            // Sports other than Id 1 cannot go before SeasonStart; Id 1 is bounded by the week
            // check above.
            if (this.date < this.sport?.SeasonStart && this.sport.Id != 1)
                this.date = this.sport.SeasonStart;

            SetDateLabels();
        }

        /// <summary>
        /// Week numbers below zero are preseason: adding 4 maps -4..-1 to "HOF", "Pre 1", "Pre 2"
        /// and "Pre 3". Example: -2 becomes 2, giving "Pre 1" / "Pre 2" / "Pre 3". Other values are
        /// shifted to 1-based weeks: 1 to 18 are "Week n", and 19 to 22 are Wild Card, Divisional
        /// Rd., Conf. Champ. and Super Bowl.
        /// </summary>
        private void SetNflWeekLabels()
        {
            var week = DataManager.Manager.getSAOSportWeekFromDate(date, (JallaTra.Core.Models.Sport)this.sport);

            if (week < 0)
            {
                week += 4;
                selectedDate = "Pre " + week;
                if (week == 0)
                {
                    selectedDate = "HOF";
                    previousDate = "";
                    nextDate = "Pre " + (week + 1);
                }
                else if (week == 1)
                {
                    selectedDate = "Pre " + week;
                    previousDate = "HOF";
                    nextDate = "Pre " + (week + 1);
                }
                else if (week == 2)
                {
                    selectedDate = "Pre " + week;
                    previousDate = "Pre " + (week - 1);
                    nextDate = "Pre " + (week + 1);
                }
                else if (week == 3)
                {
                    selectedDate = "Pre " + week;
                    previousDate = "Pre " + (week - 1);
                    nextDate = "Week 1";
                }

                var datesForPreSeason = new GameDates
                {
                    previousDate = new Java.Lang.String(this.previousDate),
                    selectedDate = new Java.Lang.String(this.selectedDate),
                    nextDate= new Java.Lang.String(this.nextDate)
                };
                Log.Debug(Class.SimpleName, "posting preseason dates");
                dates.PostValue(datesForPreSeason);
                return;
            }

            week += 1;

            // Past the last round, date is pulled back to week 22. Example: week 24 moves date
            // back (24-22)*7 = 14 days.
            if (week > 22)
            {
                date = date.AddDays((week - 22) * -7);
                week = 22;
            }

            if (week <= 18)
            {
                selectedDate = "Week " + week;
            }
            else
            {
                switch (week - 18)
                {
                    case 1:
                        selectedDate = "Wild Card";
                        break;
                    case 2:
                        selectedDate = "Divisional Rd.";
                        break;
                    case 3:
                        selectedDate = "Conf. Champ.";
                        break;
                    case 4:
                        selectedDate = "Super Bowl";
                        break;
                }
            }

            // Example: week 19 shows "Week 18" as previous, and week 22 maps 22-18-1 = 3 to "Conf.
            // Champ."; week 1 points back to "Pre 3".
            if (week > 1 && week <= 19)
            {
                previousDate = "Week " + (week - 1);
            }
            else
            {
                if (week > 19)
                {
                    switch (week - 18 - 1)
                    {
                        case 1:
                            previousDate = "Wild Card";
                            break;
                        case 2:
                            previousDate = "Divisional Rd.";
                            break;
                        case 3:
                            previousDate = "Conf. Champ.";
                            break;
                        case 4:
                            previousDate = "Super Bowl";
                            break;
                    }
                }
                if (week == 1)
                {
                    previousDate = "Pre 3";
                }
            }

            // Example: week 18 maps 18-18+1 = 1 to "Wild Card", and week 22 gives 5, which falls
            // to the empty default.
            if (week < 18)
            {
                nextDate = "Week " + (week + 1);
            }
            else
            {
                switch (week - 18 + 1)
                {
                    case 1:
                        nextDate = "Wild Card";
                        break;
                    case 2:
                        nextDate = "Divisional Rd.";
                        break;
                    case 3:
                        nextDate = "Conf. Champ.";
                        break;
                    case 4:
                        nextDate = "Super Bowl";
                        break;
                    default:
                        nextDate = "";
                        break;
                }
            }

            var labels = new GameDates
            {
                previousDate = new Java.Lang.String(this.previousDate),
                selectedDate = new Java.Lang.String(this.selectedDate),
                nextDate = new Java.Lang.String(this.nextDate)
            };
            Log.Debug(Class.SimpleName, "posting dates");
            dates.PostValue(labels);
        }

        /// <summary>
        /// Uses the week number as returned, with no shift: above 16 it pulls date back to week 16.
        /// Weeks up to 15 show "Week n" and 16 shows "Bowls". Example: week 15 gives "Week 14" /
        /// "Week 15" / "Bowls", and week 1 has an empty previous label.
        /// </summary>
        private void SetNcaafWeekDisplay()
        {
            var week = DataManager.Manager.getSAOSportWeekFromDate(date, (JallaTra.Core.Models.Sport)this.sport);

            if (week > 16)
            {
                date = date.AddDays((week - 16) * -7);
                week = 16;
            }

            if (week <= 15)
            {
                selectedDate = "Week " + week;
            }
            else
            {
                selectedDate = "Bowls";
            }

            if (week > 1 && week <= 16)
            {
                previousDate = "Week " + (week - 1);
            }
            else if (week > 16)
            {
                previousDate = "Bowls";
            }
            else
            {
                previousDate = "";
            }

            if (week < 15)
            {
                nextDate = "Week " + (week + 1);
            }
            else
            {
                nextDate = week == 15 ? "Bowls" : "";
            }

            var labels = new GameDates
            {
                previousDate = new Java.Lang.String(this.previousDate),
                selectedDate = new Java.Lang.String(this.selectedDate),
                nextDate= new Java.Lang.String(this.nextDate)
            };
            dates.PostValue(labels);
        }

        /// <summary>
        /// Builds two-line labels for the day before, the selected day and the day after. Each
        /// shows the weekday, or "TODAY" when its yyyy-MM-dd string equals local DateTime.Now's,
        /// over an uppercased "MMM dd". Comparing formatted strings ignores the time of day.
        /// </summary>
        private void SetCurrentDateLabels()
        {
            if (date.ToString("yyyy-MM-dd").Equals(DateTime.Now.ToString("yyyy-MM-dd")))
            {
                selectedDate = "TODAY\n" + date.ToString("MMM dd").ToUpper();
            }
            else
            {
                selectedDate = date.ToString("ddd").ToUpper() + "\n" +
                               date.ToString("MMM dd").ToUpper();
            }

            if (date.AddDays(1).ToString("yyyy-MM-dd").Equals(DateTime.Now.ToString("yyyy-MM-dd")))
            {
                nextDate = "TODAY\n" + date.AddDays(1).ToString("MMM dd").ToUpper();
            }
            else
            {
                nextDate = date.AddDays(1).ToString("ddd").ToUpper() + "\n" +
                           date.AddDays(1).ToString("MMM dd").ToUpper();
            }

            if (date.AddDays(-1).ToString("yyyy-MM-dd").Equals(DateTime.Now.ToString("yyyy-MM-dd")))
            {
                previousDate = "TODAY\n" + date.AddDays(-1).ToString("MMM dd").ToUpper();
            }
            else
            {
                previousDate = date.AddDays(-1).ToString("ddd").ToUpper() +
                               "\n" + date.AddDays(-1).ToString("MMM dd").ToUpper();
            }

            var labels = new GameDates
            {
                previousDate = new Java.Lang.String(this.previousDate),
                selectedDate = new Java.Lang.String(this.selectedDate),
                nextDate = new Java.Lang.String(this.nextDate)
            };
            dates.PostValue(labels);
        }

        /// <summary>
        /// Calls GetPremium synchronously and wraps the result in a completed task, filling sport
        /// from PreferredSport first if needed.
        /// </summary>
        public Task<List<SAOPremiumPick>> FetchPremiumPick()
        {
            if (sport == null)
            {
                sport = DataManager.Manager.PreferredSport;
            }

            var picks = GamesClient.GetPremium(this.sport);
            return Task.FromResult(picks);
        }

        /// <summary>
        /// Stores the picks for BuildGameList and posts them wrapped in GameDetail.ExpertPicks for
        /// observers.
        /// </summary>
        public void SetExpertPicks(List<SAOPremiumPick> picks)
        {
            this.picks = picks;

            var expertPicks = new GameDetail.ExpertPicks { expertPicks = picks };
            this.expertPicks.PostValue(expertPicks);
        }

        /// <summary>
        /// Returns null when nothing has been posted yet or the posted value is not an ExpertPicks.
        /// </summary>
        public List<SAOPremiumPick > GetExpertPicks()
        {
            var expertPicks = this.expertPicks.Value as GameDetail.ExpertPicks;
            return expertPicks?.expertPicks;
        }

        /// <summary>
        /// Refilters the cached games without a fetch. The ranked filter wins over the conference
        /// filter: it keeps games where either team has a rank. Otherwise a set conference keeps
        /// games where either team belongs to it. The result is rebuilt with pick badges and
        /// posted.
        /// </summary>
        public void FilterGames()
        {
            var filteredGameList = allGames ?? new List<SAOGame>();

            if (showRankedGames)
            {
                filteredGameList = filteredGameList.Where(arg => ( arg.away?.rank.HasValue == true)
                                                       || (arg.home?.rank.HasValue == true)).ToList();
            }
            else if (selectedConference != null)
            {
                filteredGameList = filteredGameList.Where(IsInSelectedConference).ToList();
            }

            var gamesList = BuildGameList(filteredGameList);
            this.liveDataGames.PostValue(gamesList);
        }

        /// <summary>
        /// Exact, case-sensitive match on either team's conference; a missing game, team or
        /// conference counts as no match.
        /// </summary>
        private bool IsInSelectedConference(SAOGame arg)
        {
            return (arg?.away?.conference?.Equals(selectedConference) == true) || (arg?.home?.conference?.Equals(selectedConference) == true);
        }
    }


}
