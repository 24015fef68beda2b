/*
 * Loads a sport's favorite games and player props from DataManager, groups and orders the games by
 * state, and publishes both through the two MutableLiveData fields for observers. GetData blocks
 * on the scores fetch and then the props fetch. It passes the games to CategorizeGames, which
 * posts the list built by BuildGameList, and passes the props to SetupProps. BuildGameList flags
 * upcoming games using the picks that getPremium stored, so getPremium must run first for flags to
 * appear. InitSocketManager starts a repeating 20-second timer that reruns GetData until
 * CloseSocketManager stops it. UpdateGame and RemoveGame edit the posted game list in place and
 * post it again.
 */
using VelriDor.Android.Classes.UI.Games;
using Android;
using Android.Content;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using JallaTra.Core.Networking;
using JallaTra.Core.Push;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using AndroidX.Core.Content;
using Android.Content.PM;
using Android.Util;
using System.Linq;
using System.Threading.Tasks;
using Android.Runtime;

namespace VelriDor.Android.Classes.UI.MyFavorites {
    public class FavoritesViewModel : ViewModel {
        /// <summary>
        /// Passed with selectedConference to the GameUtils list builders each time BuildGameList
        /// runs.
        /// </summary>
        public Boolean showRankedGames = false;
        public String selectedConference;
        public MutableLiveData favoritePropsData = new MutableLiveData();
        public MutableLiveData favoriteGamesData = new MutableLiveData();
        public ISport sport;
        private SAOScoresData myData = new SAOScoresData();
        private SAOPropsRootObject propsData = new SAOPropsRootObject();
        /// <summary>
        /// Set ten hours behind UTC when the object is created, and only its date goes into the
        /// request; for example, 05:00 UTC requests the previous calendar day.
        /// </summary>
        public DateTime currentDate = DateTime.UtcNow.AddHours(-10);
        private List<SAOPremiumPick> premiumPicks = new List<SAOPremiumPick>();
        public List<SAOOdds> favoriteProps = new List<SAOOdds>();
        public List<SAOOdds> allProps = new List<SAOOdds>();
        public List<String> conferences = new List<String>() { "All Games", "Top 25" };
        /// <summary>
        /// Chooses between GameUtils.BuildSortedCategorizedList and BuildCategorizedList in
        /// BuildGameList.
        /// </summary>
        public bool sortByRotation = true;
        /// <summary>
        /// Replaced by InitSocketManager; the instance created here is never enabled.
        /// </summary>
        private System.Timers.Timer timer = new System.Timers.Timer(20000);

        private Task socketTask;

        /// <summary>
        /// A null argument falls back to PreferredSport only for this call; the sport field is left
        /// unchanged. Both fetches block the calling thread through Task.Result, and a failed fetch
        /// surfaces here as an exception.
        /// </summary>
        public void GetData(ISport sport, bool isAllSports = false) {
            if (sport == null) {
                sport = DataManager.Manager.PreferredSport;
            }

            var dataTask = Task.Run(() => { return DataManager.Manager.getSAOExtendedScores("events", currentDate.ToString("yyyy-MM-dd"), sport.Id, true, true, isAllSports); });

            myData = dataTask.Result;
            var propsDataTask = Task.Run(() => { return DataManager.Manager.getSAOPropsFavorites("props", sport.Id, isAllSports); });
            var myPropsData = propsDataTask.Result;
            // When the scores response has no data, favoriteGamesData keeps its previous value,
            // but SetupProps still runs with the props response.
            if (myData?.data != null) {
                var allGames = myData.data;
                Log.Debug(this.Class.SimpleName, $"categorizing {allGames.Count} games");
                CategorizeGames(allGames, isAllSports);
            }

            SetupProps(myPropsData);
        }

        /// <summary>
        /// The old timer is stopped and disposed before it is replaced, so repeated calls leave a
        /// single timer firing.
        /// </summary>
        public void InitSocketManager() {
            timer?.Stop();
            timer?.Dispose();

            timer = new System.Timers.Timer(20000);

            // Each tick reads the sport field at that moment, and a null sport asks for all
            // sports. The handler runs off the main thread, which is why GetData publishes with
            // PostValue.
            timer.Elapsed += async (object sender, ElapsedEventArgs args) => {
                await Task.Run(() => {
                    GetData(sport, sport == null);
                    return;
                });
            };

            // With AutoReset on, the handler fires every 20 seconds until CloseSocketManager runs.
            timer.AutoReset = true;
            timer.Enabled = true;
        }

        /// <summary>
        /// Does nothing unless the posted value is a JavaList&lt;GameCategory&gt;. Single throws
        /// unless exactly one entry has a matching game id, and entries with no mSaoGame are
        /// skipped. The same list object is changed and posted again.
        /// </summary>
        public void UpdateGame(SAOGame freshGame) {
            var games = this.favoriteGamesData.Value as global::Android.Runtime.JavaList<GameCategory>;
            if (games == null) {
                return;
            }
            var game = games.Single(game => game.mSaoGame != null && freshGame.id.Equals(game.mSaoGame.id));
            var index = games.IndexOf(game);
            games.RemoveAt(index);

            // Update the game and insert it back into the list at the same position
            var updatedGame = GameUtils.CreateCategorizedGame(freshGame);
            games.Insert(index, updatedGame);

            this.favoriteGamesData.PostValue(games);
        }

        /// <summary>
        /// Uses the same lookup as UpdateGame, so it throws when zero or several entries match the
        /// id.
        /// </summary>
        public void RemoveGame(SAOGame freshGame) {
            var games = this.favoriteGamesData.Value as global::Android.Runtime.JavaList<GameCategory>;
            if (games == null) {
                return;
            }
            var game = games.Single(game => game.mSaoGame != null && freshGame.id.Equals(game.mSaoGame.id));
            var index = games.IndexOf(game);
            games.RemoveAt(index);
            this.favoriteGamesData.PostValue(games);
        }

        public void CloseSocketManager() {
            timer?.Stop();
            timer?.Dispose();
        }

        /// <summary>
        /// Dereferences the sport field, so sport must be set. The request path is "sports/" plus
        /// the lowercased hashtag plus "/picks". If the response data is null, premiumPicks becomes
        /// null and BuildGameList skips flagging.
        /// </summary>
        public void getPremium() {
            var picksTask = Task.Run(() => { return DataManager.Manager.getSAOPicks("sports/" + sport.Hashtag.ToLower() + "/picks", false, true); });
            var picks = picksTask.Result;
            premiumPicks = picks.data;
        }

        /// <summary>
        /// States are compared in lower case. "postgame" goes to post. "pregame" goes to postponed
        /// when status.state is "postponed" and to pre otherwise. Any other state counts as live.
        /// The combined list runs live, pre, post, then postponed.
        /// </summary>
        private void CategorizeGames(List<SAOGame> games, bool isAllSports) {
            var filterByConfernce = false;
            var preGames = new List<SAOGame>();
            var postGames = new List<SAOGame>();
            var liveGames = new List<SAOGame>();
            var postponedGames = new List<SAOGame>();
            var allGames = new List<SAOGame>();
            foreach (var saog in games) {
                if (saog.state.ToLower().Equals("postgame")) {
                    postGames.Add(saog);
                }
                else if (saog.state.ToLower().Equals("pregame")) {
                    if (saog.status.state.ToLower().Equals("postponed")) {
                        postponedGames.Add(saog);
                    }
                    else {
                        preGames.Add(saog);
                    }
                }
                else {
                    liveGames.Add(saog);
                }
            }

            // With filterByConfernce false, each group is ordered by date and then by home
            // rotation; null keys sort first under the default comparer.
            if (liveGames.Count > 0) {
                if (filterByConfernce) {
                    liveGames = liveGames.OrderBy(arg => arg?.home?.rotation).ToList();
                }
                else {
                    liveGames = liveGames.OrderBy(arg => arg?.date).ThenBy(arg2 => arg2?.home?.rotation).ToList();
                }
                allGames.AddRange(liveGames);
            }

            if (preGames.Count > 0) {
                if (filterByConfernce) {
                    preGames = preGames.OrderBy(arg => arg?.home?.rotation).ToList();
                }
                else {
                    preGames = preGames.OrderBy(arg => arg?.date).ThenBy(arg2 => arg2?.home?.rotation).ToList();
                }
                allGames.AddRange(preGames);
            }

            if (postGames.Count > 0) {
                if (filterByConfernce) {
                    postGames = postGames.OrderBy(arg => arg?.home?.rotation).ToList();
                }
                else {
                    postGames = postGames.OrderBy(arg => arg?.date).ThenBy(arg2 => arg2?.home?.rotation).ToList();
                }
                allGames.AddRange(postGames);
            }

            if (postponedGames.Count > 0) {
                if (filterByConfernce) {
                    postponedGames = postponedGames.OrderBy(arg => arg?.home?.rotation).ToList();
                }
                else {
                    postponedGames = postponedGames.OrderBy(arg => arg?.date).ThenBy(arg2 => arg2?.home?.rotation).ToList();
                }
                allGames.AddRange(postponedGames);
            }

            // BuildGameList builds from a copy of the list and returns a new JavaList, so the
            // posted value replaces rather than mutates the old one.
            this.favoriteGamesData.PostValue(BuildGameList(allGames));
        }

        private JavaList<GameCategory> BuildGameList(List<SAOGame> games, bool shouldCheckPicks = true) {
            var listOfGames = new JavaList<GameCategory>();
            if (sortByRotation) {
                listOfGames = GameUtils.BuildSortedCategorizedList(new List<SAOGame>(games), showRankedGames, selectedConference);
            }
            else {
                listOfGames = GameUtils.BuildCategorizedList(new List<SAOGame>(games), showRankedGames, selectedConference);
            }

            if (shouldCheckPicks) {
                if (premiumPicks != null && premiumPicks.Count > 0) {
                    var picks = premiumPicks;
                    // Only UpcomingGame entries whose id matches a pick's market event_id are
                    // flagged. The label starts as "Pick". It is replaced by the name and icon of
                    // the first non-"none" pick type when that type appears in SAOPickTypes. It
                    // ends as "Free" when any pick has free set to true.
                    foreach (GameCategory game in listOfGames) {
                        if (game is UpcomingGame && picks.Any(arg => arg.market.event_id.Equals(game.mSaoGame.id))) {
                            game.hasPicks = true;
                            var gamePicks = picks.Where(arg => arg.market.event_id == game.mSaoGame.id).ToList();
                            if (gamePicks.Count > 0) {
                                game.pickLabel = "Pick";
                                game.pickUrl = "icon_pick";
                                var specialPicks = gamePicks.Where(arg => arg.type != null && !arg.type.ToLower().Equals("none")).ToList();
                                if (specialPicks.Count > 0) {
                                    var saoPickType = DataManager.Manager.SAOPickTypes.Where(arg => arg.name.Equals(specialPicks[0].type)).ToList();
                                    if (saoPickType.Count <= 0) {
                                        // When the special type is not in SAOPickTypes, this skips
                                        // to the next game before the free check, so the label
                                        // stays "Pick" even if a free pick exists.
                                        continue;
                                    }
                                    game.pickLabel = saoPickType[0].name;
                                    game.pickUrl = saoPickType[0].icon;
                                }
                                var freePicks = gamePicks.Where(arg => arg != null && (arg.free != null && ((bool)arg.free))).ToList();
                                if (freePicks.Count > 0) {
                                    game.pickLabel = "Free";
                                    game.pickUrl = "icon_free";
                                }
                            }
                        }
                    }
                }
            }
            return listOfGames;
        }

        /// <summary>
        /// Props with a null state are left out of both groups. For example, two pregame props and
        /// one live prop give [proj, p1, p2, Actual, live]. Each item's sport tag comes from the
        /// sport field, or from the prop id when sport is null.
        /// </summary>
        public List<PlayerPropCategories> GetCategorizedPlayerProps(List<SAOOdds> playerProps) {
            var playerPropsCategories = new List<PlayerPropCategories>();
            var postGameProps = playerProps.ToList().Where(arg => arg.state != null && !arg.state.ToLower().Equals("pregame")).ToList();
            var preGameProps = playerProps.ToList().Where(arg => arg.state != null && arg.state.ToLower().Equals("pregame")).ToList();
            var actualPlayerHeader = new PlayerPropHeader { propHeader = "Actual" };
            var projectionHeader = new PlayerPropHeader { propHeader = "proj" };
            if (preGameProps.Count > 0) {
                playerPropsCategories.Add(projectionHeader);
                playerPropsCategories.AddRange(preGameProps.Select(preGameProp => new PlayerPropItem(preGameProp, null, sport?.Hashtag ?? DataManager.Manager.getSportFromPropId(preGameProp.id))));
            }
            if (postGameProps.Count > 0) {
                playerPropsCategories.Add(actualPlayerHeader);
                playerPropsCategories.AddRange(postGameProps.Select(inOrPostGameProp => new PlayerPropItem(inOrPostGameProp, null, sport?.Hashtag ?? DataManager.Manager.getSportFromPropId(inOrPostGameProp.id))));
            }
            // Reached only when every prop has a null state; all props are then listed under the
            // "proj" header.
            if (preGameProps.Count == 0 && postGameProps.Count == 0) {
                playerPropsCategories.Add(projectionHeader);
                playerPropsCategories.AddRange(playerProps.Select(playerProp => new PlayerPropItem(playerProp, null, sport?.Hashtag ?? DataManager.Manager.getSportFromPropId(playerProp.id))));
            }
            return playerPropsCategories;
        }

        /// <summary>
        /// A null response leaves favoriteProps, allProps and the posted value unchanged.
        /// </summary>
        private void SetupProps(SAOPropsFavRootObject propsData) {
            if (propsData != null) {
                if (propsData.data?.Count > 0) {
                    var filterProps = new List<List<SAOOdds>>();
                    var allPlayerProps = new List<SAOOdds>();
                    var playerProps = new List<SAOOdds>();
                    var preGameProps = new List<SAOOdds>();
                    var postGameProps = new List<SAOOdds>();
                    var inPlayGameProps = new List<SAOOdds>();
                    var bookIds = Utils.getBooksDictionary().Keys.ToList();
                    allPlayerProps = propsData.data;
                    playerProps = allPlayerProps;

                    if (playerProps != null && playerProps.Count > 0) {
                        // Every prop's state must be non-null here, because ToLower is called on
                        // it without a check.
                        postGameProps = playerProps.Where(arg => arg.state.ToLower().Equals("postgame")).ToList();
                        inPlayGameProps = playerProps.Where(arg => arg.state.ToLower().Equals("live")).ToList();
                        preGameProps = playerProps.Where(arg => arg.state.ToLower().Equals("pregame")).ToList();

                        // Post-game and live props are ordered by current and then value, both
                        // descending, with over ascending as the tie-break.
                        postGameProps = postGameProps.OrderByDescending(x => x.current).ThenByDescending(y => y.value).ThenBy(z => z.over).ToList();
                        inPlayGameProps = inPlayGameProps.OrderByDescending(x => x.current).ThenByDescending(y => y.value).ThenBy(z => z.over).ToList();
                        // When product 1000 is owned, pregame props are ordered by the absolute
                        // gap between projection and value, and a missing projection gives a gap
                        // of zero. For example, value 20.5 with projection 24.5 gives 4 and ranks
                        // above a gap of 1.
                        if (DataManager.Manager.hasProductWithId(1000, null))
                            preGameProps = preGameProps.OrderByDescending(x => Math.Abs((x.projection.HasValue ? x.projection.Value : x.value) - x.value)).ThenByDescending(y => y.value).ThenBy(z => z.over).ToList();
                        else
                            preGameProps = preGameProps.OrderByDescending(x => x.value).ThenBy(y => y.over).ThenByDescending(z => z.projection).ToList();

                        if (preGameProps.Count > 0) {
                            filterProps.Add(preGameProps);
                        }

                        if (inPlayGameProps.Count > 0) {
                            filterProps.Add(inPlayGameProps);
                        }

                        if (postGameProps.Count > 0) {
                            filterProps.Add(postGameProps);
                        }
                    }

                    // The props are stored and posted in the order the response returned them.
                    this.favoriteProps = playerProps;
                    this.allProps = new List<SAOOdds>();
                    this.favoritePropsData.PostValue(new JavaList<SAOOdds>(playerProps));
                    return;
                }
                // An empty but non-null list clears both stored lists and posts an empty JavaList;
                // a null list posts nothing.
                if (propsData.data != null) {
                    this.favoriteProps = new List<SAOOdds>();
                    this.allProps = new List<SAOOdds>();
                    this.favoritePropsData.PostValue(new JavaList<SAOOdds>(this.favoriteProps));
                }
            }
        }
    }
}
