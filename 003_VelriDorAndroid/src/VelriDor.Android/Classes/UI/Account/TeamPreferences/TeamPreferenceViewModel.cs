/*
 * Holds one sport's full team list and publishes the list to show, either sorted or filtered,
 * through the displayTeams LiveData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Util;
using AndroidX.Lifecycle;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using JallaTra.Core.Push;
using Xamarin.Essentials;
using Task = System.Threading.Tasks.Task;

namespace VelriDor.Android.Classes.UI.Account.TeamPreferences
{
    public class TeamPreferenceViewModel : ViewModel
    {
        public MutableLiveData displayTeams = new MutableLiveData();
        public MutableLiveData likedTeams = new MutableLiveData();

        public List<SAOTeam>? teams = new();

        /// <summary>
        /// Waits on Result, so the calling thread blocks until GetTeamsBySport finishes. With no
        /// data, teams keeps its old value and nothing is posted.
        /// </summary>
        public void GetData(string sport)
        {
            var result = Task.Run(() => DataManager.Manager.GetTeamsBySport(sport));
            if (result?.Result?.data != null)
            {
                teams = result?.Result?.data;
                var displayTeams = new DisplayTeams();
                displayTeams.displayTeams = result.Result.data.OrderBy(arg => arg.city).ToList();
                // PostValue hands the value to the main thread, so this method can be called from
                // a background task.
                this.displayTeams.PostValue(displayTeams);
            }
        }

        /// <summary>
        /// Matching is case-insensitive only for a lowercase search, which the callers supply. An
        /// empty search matches every team, and null posts the full list; both keep the stored
        /// order rather than city order.
        /// </summary>
        public void FilterTeams(string search)
        {
            var filteredTeams = search != null ? teams.Where(arg => arg.city.ToLower().Contains(search) ||
                                                                    arg.mascot.ToLower().Contains(search) ||
                                                                    arg.hashtag.ToLower().Contains(search)).ToList() : teams;
            var displayTeams = new DisplayTeams();
            displayTeams.displayTeams = filteredTeams;
            this.displayTeams.PostValue(displayTeams);
        }

        /// <summary>
        /// Wraps the list in a Java object so it can travel through the non-generic
        /// MutableLiveData.
        /// </summary>
        public class DisplayTeams : Java.Lang.Object
        {
            public List<SAOTeam> displayTeams;
        }
    }
}
