/*
 * Holds the selected team and its schedule, splitting the schedule's events into upcoming and past
 * games. Init resets state and starts an asynchronous load. The load raises isLoading, fetches the
 * schedule, posts both sorted lists, then lowers the flag. PostValue is used throughout, so
 * updates are delivered on the main thread whichever thread the await resumes on.
 */
using VelriDor.Android.Classes.UI.Games;
using Android.Graphics;
using Android.Runtime;
using AndroidX.Lifecycle;
using JallaTra.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelriDor.Android.Classes.UI.Teams
{
    public class TeamProfileViewModel :  ViewModel
    {
        /// <summary>
        /// Starts false, so an observer sees "not loading" until a load begins.
        /// </summary>
        public MutableLiveData isLoading = new MutableLiveData(new Java.Lang.Boolean(false));

        public MutableLiveData scheduledGamesLiveData = new MutableLiveData();
        public MutableLiveData resultsLiveData = new MutableLiveData();

        public SAOTeam team;
        public SAOTeamRootObject scheduleData;
        public List<GameCategory> scheduled = new List<GameCategory>();
        public List<GameCategory> results = new List<GameCategory>();

        public void Init(SAOTeam team)
        {
            this.team = team;

            this.scheduleData = null;
            // Clearing is required because the Set methods append with AddRange; otherwise each
            // Init would stack another copy of the games.
            this.scheduled.Clear();
            this.results.Clear();

            LoadScheduleData();
        }

        /// <summary>
        /// Async void: callers cannot await it, so Init returns before the data arrives.
        /// </summary>
        public async void LoadScheduleData()
        {
            isLoading.PostValue(new Java.Lang.Boolean(true));
            scheduleData = await TeamsClient.GetTeamScheduleData(team);
            SetScheduledGames();
            SetGameResults();
            isLoading.PostValue(new Java.Lang.Boolean(false));
        }

        private void SetGameResults()
        {
            // A missing response or event list becomes an empty list, so observers still receive
            // an empty result.
            var games = scheduleData?.data?.events ?? new List<SAOGame>();
            games = games.Where(arg =>
                !(arg.state.ToLower().Equals("pregame"))
            ).ToList();

            // Past games are shown newest first; upcoming games below are sorted oldest first.
            games = games.OrderByDescending(arg => arg?.date).ToList();

            results.AddRange(games.Select(arg => new PastGame() { mSaoGame = arg }));

            resultsLiveData.PostValue(new global::Android.Runtime.JavaList<GameCategory>(results));
        }

        private void SetScheduledGames()
        {
            var games = scheduleData?.data?.events ?? new List<SAOGame>();
            games = games.Where(arg =>
                arg.state.ToLower().Equals("pregame")
            ).ToList();
            games = games.OrderBy(arg => arg?.date).ToList();
            scheduled.AddRange(games.Select(arg => new UpcomingGame() { mSaoGame = arg }));
            scheduledGamesLiveData.PostValue(new global::Android.Runtime.JavaList<GameCategory>(scheduled));
        }
    }
}
