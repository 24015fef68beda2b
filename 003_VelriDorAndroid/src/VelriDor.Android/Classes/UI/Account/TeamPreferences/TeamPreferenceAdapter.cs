/*
 * RecyclerView adapter that shows SAOTeam items in team_layout cells. It gives each
 * TeamPreferenceViewHolder the sport key and the selection listener, so the holder can read and
 * toggle the user's picks.
 */
using System.Collections.Generic;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Card;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Account.TeamPreferences
{
    public class TeamPreferenceAdapter : RecyclerView.Adapter
    {
        private List<SAOTeam> teams = new List<SAOTeam>();
        private ITeamSelectedListener teamSelectedListener;
        private global::Android.App.Activity activity;
        private string sport;

        public TeamPreferenceAdapter(global::Android.App.Activity activity, string sport, ITeamSelectedListener teamSelectedListener)
        {
            this.teamSelectedListener = teamSelectedListener;
            this.activity = activity;
            this.sport = sport;
        }
        /// <summary>
        /// Keeps the caller's list instance rather than a copy, then redraws every item.
        /// </summary>
        public void SetData(List<SAOTeam> teams)
        {
            this.teams = teams;
            NotifyDataSetChanged();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Holders of any other type are left unbound.
            if (holder is not TeamPreferenceViewHolder teamHolder)
                return;
            teamHolder.BindView(teams[position]);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = global::Android.Views.LayoutInflater.From(activity)?.Inflate(Resource.Layout.team_layout, parent, false);

            return new TeamPreferenceViewHolder(view, sport, teamSelectedListener);
        }

        /// <summary>
        /// A null list counts as zero items.
        /// </summary>
        public override int ItemCount => teams?.Count ?? 0;
    }
}
