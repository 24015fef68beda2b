/*
 * Shows one ParlayIQ suggestion as a RecyclerView row. The constructor looks up the row's views
 * once and makes the prop view report taps to this holder. BindView refills those views from a
 * suggestion and its game each time the row is reused, and remembers the suggestion. A tap hands
 * that remembered suggestion to the listener, so a tap does nothing until BindView has run.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;

namespace VelriDor.Android
{
    public class ParlaySuggestionViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
    {
        private readonly Activity activity;
        private readonly ParlayMarketsFragment.IParlayOddsSelected propSelectedListener;
        private readonly ImageView teamRectangleMain, teamRectangleAccent;
        private readonly TextView betTitle, betType;
        private readonly ParlayPropView parlayProp;
        public readonly TextView ev_percent, change_percent;
        private SAOParlayMarket suggestion;

        public ParlaySuggestionViewHolder(View itemView, Activity activity, ParlayMarketsFragment.IParlayOddsSelected propSelectedListener) : base(itemView)
        {
            this.activity = activity;
            this.propSelectedListener = propSelectedListener;
            teamRectangleMain = itemView.FindViewById<ImageView>(Resource.Id.team_color_main);
            teamRectangleAccent = itemView.FindViewById<ImageView>(Resource.Id.team_color_accent);
            betTitle = itemView.FindViewById<TextView>(Resource.Id.bet_title);
            betType = itemView.FindViewById<TextView>(Resource.Id.bet_type);
            ev_percent = itemView.FindViewById<TextView>(Resource.Id.ev_percent);
            change_percent = itemView.FindViewById<TextView>(Resource.Id.change_percent);
            parlayProp = itemView.FindViewById<ParlayPropView>(Resource.Id.parlay_prop);
            parlayProp.SetOnClickListener(this);
        }

        public void BindView(SAOParlayMarket suggestion, SAOGame game, bool isSelected)
        {
            this.suggestion = suggestion;
            var odds = suggestion?.odds;
            // Starting team from the suggestion's side: the home key picks the game's home team,
            // the away key its away team, and any other side leaves it null.
            SAOTeam team = suggestion?.side == ParlayPropView.HOME_KEY ? game?.home : suggestion?.side == ParlayPropView.AWAY_KEY ? game?.away : null;
            switch (suggestion?.type)
            {
                case ParlayPropView.PLAYER_PROP_KEY:
                    var first = odds?.player?.first_name;
                    // Initial plus last name: first name "Sam" and last name "Cole" give "S.
                    // Cole"; with no first name, only the last name shows.
                    betTitle.Text = (string.IsNullOrEmpty(first) ? "" : first.Substring(0, 1).ToUpper() + ". ") + odds?.player?.last_name;
                    // The player's own team wins over the side's team, so the flag colours follow
                    // the player.
                    team = odds?.player?.team ?? team;
                    break;
                case ParlayPropView.TEAM_PROP_KEY:
                    team = odds?.team ?? team;
                    betTitle.Text = team?.hashtag ?? odds?.description;
                    break;
                default:
                    // Use the side's team hashtag if there is one. Otherwise show "away @ home"
                    // hashtags, or the odds description when there is no game.
                    betTitle.Text = team?.hashtag ?? (game == null ? odds?.description : game.away?.hashtag + " @ " + game.home?.hashtag);
                    break;
            }
            betType.Text = odds?.stat;
            ev_percent.Text = suggestion?.percent + "%";
            parlayProp.BindData(suggestion, isSelected);
            // Colours come from whichever team the switch settled on; null colours are passed on
            // as they are.
            ParlayPropViewHolder.SetFlagColors(activity, teamRectangleMain, teamRectangleAccent, team?.colors);
        }


        public void OnClick(View v)
        {
            if (suggestion != null) propSelectedListener?.PropsSelected(suggestion);
        }
    }
}
