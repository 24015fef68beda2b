/*
 * Binds each of the player's props to a comparison row. Each row shows the matchup, the player's
 * short name and the prop description. When DataManager reports product 1000, the row also shows
 * the projection and its difference from the line; otherwise an upsell icon takes the place of
 * those numbers. The adapter keeps the list it is given and binds each position through
 * PlayerPropsComparisonViewHolder.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;
using Android.Runtime;
using Android.Util;
using AndroidX.Core.Content;
using JallaTra.Core.Data;
using VelriDor.Android.Classes.UI.Odds;

namespace VelriDor.Android.Classes.UI.Player.PlayerPropCompare
{
    public class PlayerPropComparisonAdapter : RecyclerView.Adapter
    {
        private SAOGame game;
        private List<SAOOdds> props = new();

        public PlayerPropComparisonAdapter(List<SAOOdds> props)
        {
            this.props = props;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is not PlayerPropsComparisonViewHolder propsViewHolder)
            {
                return;
            }
            SAOOdds odds = props[position];
            propsViewHolder.BindView(odds);

        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Every view type inflates the same row layout.
            var itemView = LayoutInflater.From(parent.Context)?.Inflate(Resource.Layout.row_prop_compare, parent, false);
            return new PlayerPropsComparisonViewHolder(itemView);
        }

        /// <summary>
        /// A null list gives zero rows.
        /// </summary>
        public override int ItemCount => props?.Count ?? 0;
    }
    public class PlayerPropsComparisonViewHolder : RecyclerView.ViewHolder
    {
        private TextView player, teams, description, projection, Difference;
        public SAOGame thisGame { get; set; }
        private ImageView upsellIcon;
         

        /// <summary>
        /// Row views are looked up once per holder and reused across binds.
        /// </summary>
        public PlayerPropsComparisonViewHolder(View itemView) : base(itemView)
        {
            player = itemView.FindViewById<TextView>(Resource.Id.row_prop_compare_description);
            teams = itemView.FindViewById<TextView>(Resource.Id.row_prop_compare_teams);
            projection = itemView.FindViewById<TextView>(Resource.Id.row_prop_compare_projection);
            description = itemView.FindViewById<TextView>(Resource.Id.row_prop_compare_prop_line);
            Difference = itemView.FindViewById<TextView>(Resource.Id.row_prop_compare_difference);
            upsellIcon = itemView.FindViewById<ImageView>(Resource.Id.row_prop_compare_upsell_icon);
        }

        public void BindView(SAOOdds odds)
        {
            // The matchup comes from the prop's game text when present, otherwise from thisGame as
            // away and home hashtags joined by " @ "; with neither, a recycled row keeps its
            // previous text.
            if (odds?.game != null)
            {
                teams.Text = odds?.game;
            }
            else if (thisGame != null)
            {
                teams.Text = thisGame?.away?.hashtag + " @ " + thisGame?.home?.hashtag;
            }
            // Builds the first initial plus the last name, so "Ann" and "Lee" give "A. Lee"; an
            // empty or null first name throws here.
            player.Text = odds.player.first_name.ElementAt(0).ToString() + ". " + odds.player.last_name;

            if (DataManager.Manager.hasProductWithId(1000))
            {
                // The difference is the projection minus the line: a projection of 24.5 with value
                // 22 gives "2.50", and 20 with 22 gives "-2.00".
                var difference = odds.projection - odds.value;
                projection.Text = odds.projection.ToString();
                Difference.Text = $"{difference:0.00}";
                SetDifferenceTextColor(difference);
                upsellIcon.Visibility = ViewStates.Gone;
                projection.Visibility = ViewStates.Visible;
                Difference.Visibility = ViewStates.Visible;
            }
            else
            {
                upsellIcon.Visibility = ViewStates.Visible;
                projection.Visibility = ViewStates.Gone;
                Difference.Visibility = ViewStates.Gone;
            }
            description.Text = odds.description;
        }

        /// <summary>
        /// A positive difference uses the over color and a negative one the under color; zero or a
        /// null difference falls to black, because lifted comparisons with null are false.
        /// </summary>
        private void SetDifferenceTextColor(double? diff)
        {
            if (diff > 0)
            {
                Difference.SetTextColor(Utils.GetColor(Resource.Color.odds_over));
            }
            else if (diff < 0)
            {
                Difference.SetTextColor(Utils.GetColor(Resource.Color.odds_under));
            }
            else
            {
                Difference.SetTextColor(global::Android.Graphics.Color.Black);
            }
        }
    }
}
