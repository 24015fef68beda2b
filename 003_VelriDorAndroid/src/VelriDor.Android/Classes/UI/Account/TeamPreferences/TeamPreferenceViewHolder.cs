/*
 * Binds one team cell in the team grid and toggles that team in the user's saved preferences when
 * the cell is tapped. Selections are stored per sport in DataManager's userPreferenceData.teams,
 * keyed by the sport string given to the constructor. A team counts as selected when an entry has
 * the same key and mascot. After a toggle, the holder refreshes the parent's logo strip through
 * the listener and saves on a background task.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using JallaTra.Core.Data;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Account.TeamPreferences
{
    public class TeamPreferenceViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
    {
        private ITeamSelectedListener teamSelectedListener;
        private FrameLayout backgroundFrame;
        private ImageView teamLogo;
        private TextView teamTitle;
        private SAOTeam team;
        private string sport;

        public TeamPreferenceViewHolder(View? itemView, string sport, ITeamSelectedListener teamSelectedListener) : base(itemView)
        {
            this.teamSelectedListener = teamSelectedListener;
            this.sport = sport;
            teamLogo = itemView.FindViewById<ImageView>(Resource.Id.team_logo);
            teamTitle = itemView.FindViewById<TextView>(Resource.Id.team_title);
            backgroundFrame = itemView.FindViewById<FrameLayout>(Resource.Id.background_frame);
            // The whole cell is the click target, handled by OnClick.
            ItemView.SetOnClickListener(this);
        }

        public void BindView(SAOTeam team)
        {
            this.team = team;
            Glide.With(teamLogo.Context).Load(team.logo).Into(teamLogo);
            // Example: hashtag abc and mascot Owls give the title ABC Owls.
            teamTitle.Text = team.hashtag.ToUpper() + " " + team.mascot;
            
            // A sport with no entry yet is treated as having no picks.
            DataManager.Manager.userPreferenceData.teams.TryGetValue(sport, out var myTeams);
            if (myTeams == null)
                myTeams = new List<SAOTeam>();
            // Matching by key and mascot rather than object identity lets a freshly loaded team
            // match a saved copy.
            var tempTeam = myTeams.Where(arg => arg.key.Equals(team.key) && arg.mascot.Equals(team.mascot)).ToList();
            if (tempTeam.Count > 0)
            {
                backgroundFrame.SetBackgroundResource(Resource.Drawable.team_logo_selected_rectangle);
            }
            else
            {
                backgroundFrame.SetBackgroundResource(Resource.Drawable.team_logo_rectangle);
            }
        }
        
        

        public void AddStartMargin()
        {
            var dp12 = Utils.ConvertDpToPx(ItemView.Context, 12);
        }

        public void OnClick(View v)
        {
            DataManager.Manager.userPreferenceData.teams.TryGetValue(sport, out var myTeams);
            if (myTeams == null)
                myTeams = new List<SAOTeam>();
            var tempTeams = myTeams.Where(arg => arg.key.Equals(team.key) && arg.mascot.Equals(team.mascot)).ToList();
            var tag = Class.SimpleName;
            Log.Debug(tag, $"tempTeam count: {tempTeams?.Count ?? 0}");
            if (tempTeams?.Count > 0)
            {
                Log.Debug(Class.SimpleName, "removing team");
                // Only the first match is removed; any further duplicates stay in the list.
                myTeams.Remove(tempTeams[0]);
                backgroundFrame.SetBackgroundResource(Resource.Drawable.team_logo_rectangle);
            }
            else
            {
                Log.Debug(Class.SimpleName, "adding team");
                myTeams.Add(team);
                backgroundFrame.SetBackgroundResource(Resource.Drawable.team_logo_selected_rectangle);
            }
            // Assigning back matters when no entry existed, because otherwise the new list would
            // not be in the dictionary.
            DataManager.Manager.userPreferenceData.teams[sport] = myTeams;
            teamSelectedListener.updateTeams();
            // Saving is started without awaiting, so the click returns at once.
            Task.Run(() => DataManager.Manager.writeMyTeamsData());
        }
    }
}
