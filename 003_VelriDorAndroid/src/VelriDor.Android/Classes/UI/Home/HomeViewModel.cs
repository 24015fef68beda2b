    /*
     * Loads and publishes the data behind a home screen for one selected sport. GetData stores the
     * sport and sets the loading flag. It starts InitDates and fetches books, scores, picks,
     * parlay data, props and futures through DataManager and GamesClient. It waits for every fetch
     * except futures, then posts each section as a wrapper object to its own MutableLiveData
     * field, and posts futures last after a separate await. setupAllSuggestions turns the parlay
     * data into suggestion entries before posting, ClearAllData posts empty wrappers to the same
     * fields, and GetCategorizedPlayerProps groups props into header and item rows using the
     * stored sport.
     */
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Android.Content.Res;
    using Android.Util;
    using AndroidX.Lifecycle;
    using JallaTra.Core.Data;
    using JallaTra.Core.Models;
    using Android.App;
    using Firebase.Crashlytics;
    using Newtonsoft.Json;
    using static VelriDor.Android.Classes.UI.Home.Models.HomeViewItems;

    namespace VelriDor.Android.Classes.UI.Home
    {
        public class HomeViewModel : ViewModel
        {
            /// <summary>
            /// Set by GetData and read by GetCategorizedPlayerProps for its Hashtag, so GetData
            /// must have been called before props are categorized; it stays null until then.
            /// </summary>
            private ISport sport;
            /// <summary>
            /// Posts new, empty wrappers to every section LiveData except isLoading, so observers
            /// show empty sections. Only the games field is reset; books, premiumPicks,
            /// suggestions, propcast and allData keep their last loaded values.
            /// </summary>
            public void ClearAllData()
            {
                games = new List<SAOGame>();
                var topGames = new TopGames();
                // The wrapper holds the same list instance as this.games, not a copy.
                topGames.games = this.games;
                var allBookData = new BookOdds();
                var suggestionsData = new Models.HomeViewItems.Suggestions();
                var picksData = new Picks();
                var propcastData = new Propcasts();
                var splitsData = new Models.HomeViewItems.Splits();
                var futureData = new FuturesWrapper();

                // PostValue queues the value for delivery on the main thread, so this method can
                // be called from any thread.
                futuresLiveData.PostValue(futureData);
                this.splitsData.PostValue(splitsData);
                this.propcastData.PostValue(propcastData);
                this.picksData.PostValue(picksData);
                this.suggestionsData.PostValue(suggestionsData);
                this.allBookData.PostValue(allBookData);
                this.topGames.PostValue(topGames);
            }
            /// <summary>
            /// Because this method is async void, callers cannot await it or catch its errors.
            /// isLoading going back to false in the finally block is the only completion signal,
            /// and every exception is logged here instead of propagating.
            /// </summary>
            public async void GetData(ISport sport)
            {
                try
                {
                    this.sport = sport;
                    this.isLoading.PostValue(true);
                    // Shifts UTC back ten hours before the date is formatted as yyyy-MM-dd. A UTC
                    // time of 05:00 therefore asks for the scores of the previous calendar day.
                    var currentDate = DateTime.UtcNow.AddHours(-10);
                    await Task.Run(() =>
                    {
                        // Runs on the thread pool. It fills OverrideDate, CurrentSeason and
                        // SeasonStart on the shared sport lists.
                        InitDates(sport);
                    });
                    // The books and scores calls start directly, while the later fetches are
                    // wrapped in Task.Run so their synchronous parts run off the calling thread.
                    // All of them run concurrently until the WhenAll below.
                    var booksTask = DataManager.Manager.getSAOBooks();
                    // The endpoint path is built from the lowercased hashtag: a hashtag of "ABC"
                    // gives "sports/abc/extended".
                    var scoresTask = DataManager.Manager.getSAOExtendedScores("sports/" + sport?.Hashtag?.ToLower() + "/extended",
                        currentDate.ToString("yyyy-MM-dd"),
                        sport.Id, false, false, false);
                    var premiumPicksTask = Task.Run(() =>
                    {
                        return DataManager.Manager.getSAOPicks("sports/" + sport.Hashtag.ToLower() + "/picks", false, true);
                    });
                    var parlayIQTask = Task.Run(() =>
                    {
                        // Besides the sport path, the parlay request also passes the preferred
                        // site's name in lower case.
                        return DataManager.Manager.getAllParlayIQ("sports/" + sport.Hashtag.ToLower() + "/parlay",
                            DataManager.Manager.PreferredSite.Name.ToLower());
                    });
                    var propcastTask = Task.Run(() => { return GamesClient.GetPropsData(sport); });
                    var saoFuturesTask = Task.Run(() =>
                    {
                        return DataManager.Manager.getSAOFuturesOdds(string.Concat(
                            "sports/",
                            sport?.Hashtag?.ToLower(),
                            "/futures"));
                    });
                    // The futures task is left out so the other sections can be posted without
                    // waiting for it. If any listed task faults, WhenAll rethrows into the catch
                    // below and nothing is posted. ConfigureAwait(false) lets the rest continue on
                    // a pool thread, which is why only PostValue is used afterwards.
                    await Task.WhenAll(booksTask, scoresTask, premiumPicksTask, parlayIQTask, propcastTask).ConfigureAwait(false);
                    var books = booksTask.Result;
                    var scores = scoresTask.Result;
                    var picks = premiumPicksTask.Result;
                    allData = parlayIQTask.Result;
                    propcast = propcastTask.Result;
                    // When the picks call returns null, premiumPicks keeps the list from the
                    // previous load.
                    if (picks != null)
                    {
                        premiumPicks = DataManager.Manager.getPremiumPicksList(picks);
                    }
                    // Suggestions are rebuilt from allData before the early return below, but they
                    // are only posted if the method gets past that return.
                    setupAllSuggestions();
                    // With neither scores nor books, no section is posted and observers keep their
                    // previous values. The finally block posts false again after this one.
                    if (scores?.data == null && books == null){
                        this.isLoading.PostValue(false);
                        return;
                    }
                    // Games and books are replaced only when the response carries data; otherwise
                    // the lists from the last successful load are reused.
                    if (scores?.data != null) {
                        this.games = scores.data;
                    }

                    if (books?.data != null) { this.books = books.data; }
                    // topGames, allBdData and the splits wrapper all refer to the same games list,
                    // and the book and splits wrappers share the same books list.
                    var topGames = new TopGames();
                    topGames.games = this.games;
                    var allBdData = new BookOdds();
                    allBdData.books = this.books;
                    allBdData.games = games;
                    var suggestionsData = new Models.HomeViewItems.Suggestions();
                    suggestionsData.suggestions = suggestions;
                    var picksData = new Picks();
                    picksData.picks = premiumPicks;
                    var propcastData = new Propcasts();
                    propcastData.props = propcast;
                    var splitsData = new Models.HomeViewItems.Splits
                    {
                        games = games,
                        myBooks = this.books
                    };
                    // Sections are posted in a fixed order, with topGames last. Each PostValue
                    // delivers its value to that field's observers independently.
                    this.splitsData.PostValue(splitsData);
                    this.propcastData.PostValue(propcastData);
                    this.picksData.PostValue(picksData);
                    this.suggestionsData.PostValue(suggestionsData);
                    this.allBookData.PostValue(allBdData);
                    this.topGames.PostValue(topGames);
                    // If the futures result or its data is null, the dereference below throws. The
                    // NullReferenceException handler then logs it and futuresLiveData keeps its
                    // previous value, while the sections above stay posted.
                    var futuresData = await saoFuturesTask;
                    var futures = new FuturesWrapper
                    {
                        books = this.books,
                        futures = futuresData.data.futures
                    };
                    futuresLiveData.PostValue(futures);
                    
                } catch (NullReferenceException ex) {
                    // Both handlers do the same thing: they write the message to the Android log,
                    // tagged with the class's simple name, and to the Crashlytics log. Neither
                    // rethrows.
                    Log.Error(this.Class.SimpleName, ex.Message);
                    FirebaseCrashlytics.Instance.Log(ex.Message);
                } catch (Exception exe) {
                    Log.Error(this.Class.SimpleName, exe.Message);
                    FirebaseCrashlytics.Instance.Log(exe.Message);
                } finally {
                    // Runs on every path, including the early return and both handlers, so the
                    // loading indicator is always cleared.
                    this.isLoading.PostValue(false);
                }
            }

            /// <summary>
            /// Fetches the sports list and copies each entry's date onto matching entries, by id,
            /// in both DataManager.Manager.SAOHomeSports and DataManager.Manager.Sports. A null
            /// sport returns at once without fetching.
            /// </summary>
            public async void InitDates(ISport currentSport)
            {
                if (currentSport == null) return;
                var currentDate = DateTime.UtcNow;
                var pstDate = currentDate.AddHours(-10);

                try
                {
                    var sports = DataManager.Manager.getSportsList();
                    var list = await sports;
                    // A faulted task's message is recorded to Crashlytics wrapped in a Java
                    // Throwable.
                    if (sports.IsFaulted) {
                        if (sports.Exception != null) {
                            var ex = sports.Exception;
                            FirebaseCrashlytics.Instance.RecordException(new Java.Lang.Throwable(ex.Message));
                        }
                    } else if (sports.Result != null) {
                    
                        // Every fetched sport is compared with every item in both lists, so any
                        // number of matching items can be updated. DateTime.Parse follows the
                        // current culture. An unparseable date throws into the catch below, which
                        // ends the loop, while sports updated before it keep their new values.
                        foreach (var sport in list.data)
                        {
                            foreach (var preferred in DataManager.Manager.SAOHomeSports)
                            {
                                if (preferred.Id == sport.id)
                                {
                                    preferred.OverrideDate = DateTime.Parse(sport.date);
                                    preferred.CurrentSeason = DateTime.Parse(sport.date).Year;
                                    // Only ids 1 and 7 also take the parsed date as SeasonStart;
                                    // other sports keep their existing SeasonStart.
                                    if (preferred.Id == 1 || preferred.Id == 7) {
                                        preferred.SeasonStart = DateTime.Parse(sport.date);
                                    }
                                }
                            }
                            foreach (var s in DataManager.Manager.Sports)
                            {
                                if (s.Id == sport.id)
                                {
                                    s.OverrideDate = DateTime.Parse(sport.date);
                                    s.CurrentSeason = DateTime.Parse(sport.date).Year;
                                    if (s.Id == 1 || s.Id == 7) {
                                        s.SeasonStart = DateTime.Parse(sport.date);
                                    }
                                }
                            }
                        }
                        // For a sport other than id 1 whose SeasonStart is later than the shifted
                        // date, the date moves up to SeasonStart. For id 1, it moves when
                        // getSAOSportWeekFromDate reports week 0.
                        if (pstDate < currentSport?.SeasonStart && currentSport?.Id != 1) {
                            pstDate = currentSport.SeasonStart;
                        } else if (currentSport != null && currentSport.Id == 1 && DataManager.Manager.getSAOSportWeekFromDate(pstDate, (Sport)currentSport) == 0) {
                            pstDate = currentSport.SeasonStart;
                        }

                        if (currentSport != null)
                        {
                            currentDate = DateTime.UtcNow;
                            pstDate = currentDate.AddHours(-10);
                            
                            // Same comparison as above, but against OverrideDate, and it leaves
                            // the method as soon as it matches.
                            if (pstDate < currentSport?.OverrideDate && currentSport?.Id != 1) {
                                pstDate = currentSport.OverrideDate;
                                return;
                            }
                        
                        
                            if (currentSport.Id == 1 && DataManager.Manager.getSAOSportWeekFromDate(pstDate, (Sport)currentSport) == 0)
                            {
                                pstDate = DataManager.Manager.PreferredSport.SeasonStart;
                                return;
                            }
                        }
                    }
                
                
                } catch (Exception ex) {
                    // Every exception, including a parse failure or a failed fetch rethrown by the
                    // await, is recorded to Crashlytics and not rethrown.
                    FirebaseCrashlytics.Instance.RecordException(new Java.Lang.Throwable(ex.Message));
                }
            }

            /// <summary>
            /// Clears suggestions and rebuilds them from allData.data, keeping game order and
            /// suggestion order. Entries are classed by stat: "total" and "spread"/"moneyline"
            /// become game_line, "team total" becomes team_prop, and any other stat becomes
            /// player_prop, including a null stat. An entry without delta.favorite is skipped.
            /// </summary>
            private void setupAllSuggestions()
            {
                suggestions?.Clear();
                if (allData?.data != null && allData.data.Count > 0)
                {
                    foreach (var game in allData.data)
                    {
                        if (game?.suggestions != null && game.suggestions.Count > 0)
                        {
                            foreach (var odds in game.suggestions)
                            {
                                // Stat and side values are compared with case-sensitive Equals, so
                                // "Total" would fall through to the player_prop branch.
                                if (odds?.stat != null && odds.stat.Equals("total"))
                                {
                                    if (odds != null)
                                    {
                                        if (odds.delta?.favorite != null)
                                        {
                                                var parlayMarket = new SAOParlayMarket();
                                                parlayMarket.odds = odds;
                                                parlayMarket.type = "game_line";
                                                parlayMarket.side = odds.delta.favorite;
                                                // Any favorite other than "over" takes the under
                                                // parity.
                                                if(odds.delta.favorite.Equals("over")){
                                                    // The fraction is scaled and truncated toward zero:
                                                    // a parity of 0.625 gives 62.5, stored as 62. When
                                                    // that parity side is null, percent keeps its
                                                    // default.
                                                    if (odds.parity?.over != null) { parlayMarket.percent = (long) (odds?.parity?.over*100); }
                                                } else {
                                                    if (odds.parity?.under != null) { parlayMarket.percent = (long) (odds?.parity?.under*100); }
                                                }
                                                parlayMarket.game = game;
                                                suggestions?.Add(parlayMarket);
                                        }
                                    }
                                }
                                else if (odds?.stat != null && (odds.stat.Equals("spread") || odds.stat.Equals("moneyline")))
                                {
                                    if (odds == null) { continue; }
                                    if (odds.delta?.favorite == null) { continue; }
                                    var parityObj = odds.parity;
                                    var parlayMarket = new SAOParlayMarket();
                                    parlayMarket.odds = odds;
                                    parlayMarket.type = "game_line";
                                    parlayMarket.side = odds.delta.favorite;
                                    // A favorite of "home" takes the home parity; any other value
                                    // takes the away parity.
                                    if(odds.delta.favorite.Equals("home")) { if (odds.parity?.home != null) { parlayMarket.percent = (long)(odds?.parity?.home * 100); } } 
                                    else { if (odds.parity?.away != null) { parlayMarket.percent = (long)(odds.parity.away * 100); } }
                                    parlayMarket.game = game;
                                    suggestions?.Add(parlayMarket);
                                }
                                else if (odds?.stat != null && odds.stat.Equals("team total"))
                                {
                                    if (odds != null)
                                    {
                                        if (odds.delta?.favorite != null)
                                        {
                                                var parlayMarket = new SAOParlayMarket();
                                                parlayMarket.odds = odds;
                                                // Same over/under handling as totals, but typed
                                                // team_prop.
                                                parlayMarket.type = "team_prop";
                                                parlayMarket.side = odds.delta.favorite;
                                                if (odds.delta.favorite.Equals("over")) {
                                                    if (odds.parity?.over != null) { parlayMarket.percent = (long) (odds?.parity?.over*100);}
                                                }
                                                else {
                                                    if (odds.parity?.under != null) {  parlayMarket.percent = (long) (odds?.parity?.under*100);}
                                                }
                                                parlayMarket.game = game;
                                                suggestions?.Add(parlayMarket);
                                        }
                                    }
                                }
                                else
                                {
                                    if (odds != null)
                                    {
                                        if (odds.delta?.favorite != null)
                                        {
                                                var parlayMarket = new SAOParlayMarket();
                                                parlayMarket.odds = odds;
                                                // Every stat not matched above lands here as
                                                // player_prop, with the same over/under percent
                                                // rule.
                                                parlayMarket.type = "player_prop";
                                                parlayMarket.side = odds.delta.favorite;
                                                if(odds.delta.favorite.Equals("over")){
                                                    if (odds != null) {
                                                        if (odds.parity?.over != null) {
                                                            parlayMarket.percent = (long) (odds.parity.over*100);
                                                        }
                                                    }
                                                }  else {
                                                    if (odds != null) {
                                                        if (odds.parity?.under != null) {
                                                            parlayMarket.percent = (long) (odds.parity.under*100);
                                                        }
                                                    }
                                                }
                                                parlayMarket.game = game;
                                                suggestions?.Add(parlayMarket);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            /// <summary>
            /// Builds display rows: a "proj" header followed by the props whose state is "pregame"
            /// in any casing, then an "Actual" header followed by the props with any other non-null
            /// state. A header is added only when its group has items. Props with a null state
            /// belong to neither group.
            /// </summary>
            public List<PlayerPropCategories> GetCategorizedPlayerProps(List<SAOOdds> playerProps)
            {
                var categories = new List<PlayerPropCategories>();

                var activePlayerProps = playerProps.Where(arg => arg.state != null && !arg.state.ToLower().Equals("pregame")).ToList();
                var preGameProps = playerProps.Where(arg => arg.state != null && arg.state.ToLower().Equals("pregame")).ToList();

                var activeCategoryheader = new PlayerPropHeader { propHeader = "Actual" };
                var preGameCategoryheader = new PlayerPropHeader { propHeader = "proj" };

                if (preGameProps.Count > 0)
                {
                    categories.Add(preGameCategoryheader);
                    categories.AddRange(preGameProps.Select(preGameProp => new PlayerPropItem(preGameProp, null, sport.Hashtag)));
                }

                if (activePlayerProps.Count > 0)
                {
                    categories.Add(activeCategoryheader);
                    categories.AddRange(activePlayerProps.Select(inOrPostGameProp => new PlayerPropItem(inOrPostGameProp, null, sport.Hashtag)));
                }

                // This fallback runs when no prop has a state: every prop is listed under the
                // "proj" header. An empty input yields a single header row.
                if (preGameProps.Count == 0 && activePlayerProps.Count == 0)
                {
                    categories.Add(preGameCategoryheader);
                    categories.AddRange(playerProps.Select(playerProp => new PlayerPropItem(playerProp, null, sport.Hashtag)));
                }
                return categories;
            }
            /// <summary>
            /// Observed by the UI. isLoading carries a bool, and the section fields carry the
            /// wrapper objects built in GetData and ClearAllData.
            /// </summary>
            public MutableLiveData isLoading = new MutableLiveData();
            public MutableLiveData topGames = new MutableLiveData();
            public MutableLiveData allBookData = new MutableLiveData();
            public MutableLiveData picksData = new MutableLiveData();
            public MutableLiveData suggestionsData = new MutableLiveData();
            public MutableLiveData propcastData = new MutableLiveData();
            public MutableLiveData splitsData = new MutableLiveData();
            public readonly MutableLiveData futuresLiveData = new MutableLiveData();
            /// <summary>
            /// These hold the latest loaded values between calls. The games and books lists are
            /// handed to posted wrappers by reference, so reassigning a field does not change a
            /// wrapper that was already posted.
            /// </summary>
            private List<SAOGame> games = new List<SAOGame>();
            private List<SAOBookObject> books = new List<SAOBookObject>();
            private List<SAOPremiumPick> premiumPicks = new List<SAOPremiumPick>();
            private List<SAOParlayMarket> suggestions = new List<SAOParlayMarket>();
            private SAOPropsRootObject propcast = new SAOPropsRootObject();
            private SAOScoresData allData = new SAOScoresData();

            /// <summary>
            /// Adds nothing beyond the field initializers above.
            /// </summary>
            public HomeViewModel() : base()
            {
            }
        }
    }
