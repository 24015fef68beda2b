/*
 * Holds the data behind the player profile screen and its tabs. The fragment first decodes JSON
 * arguments into prop, game and playerProps, then calls GetData on a worker thread. GetData
 * fetches the player profile, player data and sport-wide props in parallel, and posts odds and
 * books through oddsData. It also starts a separate team fetch that posts to teamData, and finally
 * stores the newest game logs. Both LiveData values are set with PostValue, so worker threads can
 * set them and the UI thread observes them.
 */
using System;
using System.Collections.Generic;
using Android.Util;
using AndroidX.Lifecycle;
using Firebase.Crashlytics;
using Java.Lang;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using System.Linq;
using Newtonsoft.Json;
using System.Threading.Tasks;
using DateTime = System.DateTime;

namespace VelriDor.Android.Classes.UI.Player
{
    public class PlayerProfileViewModel : ViewModel
    {
        /// <summary>
        /// Receives a Team when GetTeamData finishes; the profile fragment observes it for the logo
        /// and colors.
        /// </summary>
        public MutableLiveData teamData = new MutableLiveData();
        /// <summary>
        /// Receives an Odds value built from the player's props and the sport's books; the prop
        /// comparison tab observes it.
        /// </summary>
        public MutableLiveData oddsData = new MutableLiveData();
        public SAOOdds prop { get; private set; }
        public SAOGame game { get; private set; }
        public List<SAOOdds> playerProps { get; private set; }
        public Dictionary<string, SAOBookObject> houses { get; private set; }
        public List<Gamelog> gameLogs { get; private set; }

        public void SetPlayer(string propData)
        {         
            // A null string leaves the previous value in place; malformed JSON lets Json.NET's
            // exception reach the caller.
            if (propData != null)
            {
                prop = JsonConvert.DeserializeObject<SAOOdds>(propData, Utils.DefaultSerializerSettings);
            }
        }

        public void SetGame(string gameData)
        {
            if (gameData != null)
            {
                game = JsonConvert.DeserializeObject<SAOGame>(gameData, Utils.DefaultSerializerSettings);
            }
        }

        public void SetProps(string propsData)
        {
            if (propsData != null)
            {
                playerProps = JsonConvert.DeserializeObject<List<SAOOdds>>(propsData, Utils.DefaultSerializerSettings);
            }
        }

        public void GetData()
        {
            try
            {
                var task1 = DateTime.Now;
                // The profile and player-data requests start together and run in parallel; both
                // read prop.player.id, so prop must already be set.
                Task<ProfilePlayerObject> playerTask = Task.Run(() =>
                {
                    return DataManager.Manager.getPlayerProfile(prop.player.id.ToString());
                });
                var task3 = DateTime.Now;
                Task<SAOPlayerDataRoot> playerDataTask = Task.Run(() =>
                {
                    return DataManager.Manager.getSAOPlayerData(prop.player.id.ToString());
                });


                //player/prop/teams data
                var playerRootObject = playerTask.Result;
                // Reading playerTask.Result above blocks this worker thread, and any exception
                // thrown inside that task reaches it wrapped in an AggregateException.
                var task2 = DateTime.Now;
                Log.Debug(Class.SimpleName, $"task1 time to finish: {task2 - task1}");
                // Overwrites the player's identity in prop with the fetched values, so later
                // readers of prop see the server's names and xml_id.
                prop.player.id = playerRootObject.data.results.id;
                prop.player.xml_id = playerRootObject.data.results.xml_id;
                prop.player.first_name = playerRootObject.data.results.first_name;
                prop.player.last_name = playerRootObject.data.results.last_name;
                // The team fetch is not awaited: it posts to teamData on its own, and any
                // exception it throws stays in that task instead of reaching the catch blocks
                // below.
                Task.Run(() =>
                {
                    GetTeamData(playerRootObject);
                });


                //game/prop data
                var propTask1 = DateTime.Now;
                Task<SAOPropsRootObject> propsTask = Task.Run(() =>
                {
                    // The request path has the form "sports/<sport>/props", where the sport comes
                    // from the prop id and is lower-cased.
                    return DataManager.Manager.getSAOProps($"sports/{Utils.GetSportFromOddsId(prop.id).ToLower()}/props");
                });
                var playerDataRoot = playerDataTask.Result;
                var propTask2 = DateTime.Now;
                Log.Debug(Class.SimpleName, $"task3 time to finish: {propTask2 - task3}");
                var propsRootObject = propsTask.Result;
                // With these empty defaults, a missing props or books section still posts an Odds
                // value with no rows rather than null.
                var odds = new List<SAOOdds>();
                if (playerDataRoot?.data?.props != null)
                {
                    odds = DataManager.Manager.getPropsList(playerDataRoot.data.props);
                }

                var houses = new Dictionary<string, SAOBookObject>();
                if (propsRootObject?.data?.books != null)
                {
                    houses = propsRootObject.data.books;
                }
                // Posted before the game logs load, so the comparison tab can fill while the logs
                // are still being fetched.
                oddsData.PostValue(new global::VelriDor.Android.Odds(odds, houses));
                var propTask3 = DateTime.Now;
                Log.Debug(Class.SimpleName, $"propTask time to finish: {propTask3 - propTask1}");
                // Runs on this same worker thread, so GetData returns only after the game logs are
                // stored.
                GetGameLogs(playerRootObject);
            }
            catch (System.NullReferenceException ex)
            {
                // Only NullReferenceException and AggregateException are recorded to Crashlytics,
                // and an AggregateException reports its inner message when there is one; other
                // exception types leave GetData.
                FirebaseCrashlytics.Instance.RecordException(new Throwable("playerProfile GetData: " + ex.Message));
            }
            catch (System.AggregateException ex)
            {
                FirebaseCrashlytics.Instance.RecordException(new Throwable("playerProfile GetData: " + (ex.InnerException?.Message ?? ex.Message)));
            }
        }

        public void GetTeamData(ProfilePlayerObject playerRootObject)
        {
            var task1 = DateTime.Now;
            System.Threading.Tasks.Task<SAOTeamRootObject> teamTask;
            var sport = DataManager.Manager.GetSport(Utils.GetSportFromOddsId(prop.id));
            // Sport ids 7 and 8 build the team path from the team's City and every other sport
            // uses its Mascot; both go through FormatTeamPath under "teams/<hashtag
            // lower-cased>/".
            if (sport.Id == 7 || sport.Id == 8)
            {
                teamTask = System.Threading.Tasks.Task.Run(() =>
                {
                    return DataManager.Manager.getSAOTeam($"teams/{sport.Hashtag.ToLower()}/{DataManager.Manager.FormatTeamPath(playerRootObject.data.results.team.City)}");
                });
            }
            else
            {
                teamTask = System.Threading.Tasks.Task.Run(() =>
                {
                    return DataManager.Manager.getSAOTeam($"teams/{sport.Hashtag.ToLower()}/{DataManager.Manager.FormatTeamPath(playerRootObject.data.results.team.Mascot)}");
                });
            }
            // Blocks until the team arrives, then wraps data.team in a Team and posts it from this
            // worker thread.
            var teamRootObject = teamTask.Result;
            teamData.PostValue(new Team(teamRootObject.data.team));
            var task2 = DateTime.Now;
            Log.Debug(Class.SimpleName, $"teamTask time to Run: {task2 - task1}");
        }

        private void GetGameLogs(ProfilePlayerObject player)
        {
            // The fetch runs on another task, but .Result blocks, so this call completes
            // synchronously.
            var gameLogs = System.Threading.Tasks.Task.Run(() =>
            {
                return DataManager.Manager.getGameLogs(Utils.GetSportFromOddsId(prop.id).ToLower(), player.data.results.xml_id);
            }).Result;

            if (gameLogs != null)
            {
                // Sorts newest first by date, then trims to ten: 14 logs keep the 10 most recent,
                // and 6 logs keep all 6.
                gameLogs = gameLogs.OrderByDescending(arg => arg._id.date).ToList();
                if (gameLogs.Count >= 10)
                {
                    gameLogs = gameLogs.GetRange(0, 10);
                }
            }
            else
            {
                // A null response becomes an empty list, so gameLogs is non-null once GetData gets
                // this far.
                gameLogs = new List<Gamelog>();
            }

            // Stored only as a property; no LiveData is posted for game logs.
            this.gameLogs = gameLogs;

        }
    }
}
