/*
 * Renders one game-prop row of a RecyclerView, either a spread, a moneyline or a total. The
 * constructor looks up the views and saves their initial text colors and visibilities. BindView
 * restores those saved values before each bind, because a recycled holder still carries the
 * styling of its previous row, and then dispatches on prop.stat to one of the Bind methods. Each
 * Bind method fills the labels and prices and colors one side by comparing prop.current with
 * prop.value. A row whose stat matches none of the cases gets only its description and the reset
 * styling.
 */
using System;
using System.Globalization;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.GameDetail.Props.GameProps
{
    public class GamePropsViewHolder : RecyclerView.ViewHolder
    {
        private TextView description;

        private TextView awayTeam;
        private TextView awayValue;
        private TextView homeTeam;
        private TextView homeValue;
        private TextView awayOdds;
        private TextView homeOdds;
        private TextView total;

        /// <summary>
        /// Stored by BindView so the Bind methods can read the row's data without parameters.
        /// </summary>
        private SAOOdds prop;
        private SAOGame game;

        /// <summary>
        /// Captured once from the freshly inflated layout; BindView restores them on every bind.
        /// </summary>
        private ColorStateList defaultAwayValueColors;
        private ColorStateList defaultHomeValueColors;
        private ColorStateList defaultAwayOddsColors;
        private ColorStateList defaultHomeOddsColors;
        private ViewStates defaultAwayValueVisibility;
        private ViewStates defaultHomeValueVisibility;
        private ViewStates defaultTotalVisibility;

        public GamePropsViewHolder(View itemView) : base(itemView) {
            description = itemView.FindViewById<TextView>(Resource.Id.game_props_description);
            awayTeam = itemView.FindViewById<TextView>(Resource.Id.game_props_away_team);
            awayValue = itemView.FindViewById<TextView>(Resource.Id.game_props_away_value);
            homeTeam = itemView.FindViewById<TextView>(Resource.Id.game_props_home_team);
            homeValue = itemView.FindViewById<TextView>(Resource.Id.game_props_home_value);
            awayOdds = itemView.FindViewById<TextView>(Resource.Id.game_details_v2_preview_v2_away_odds);
            homeOdds = itemView.FindViewById<TextView>(Resource.Id.game_details_v2_preview_v2_home_odds);
            total = itemView.FindViewById<TextView>(Resource.Id.game_props_total);

            defaultAwayValueColors = awayValue.TextColors;
            defaultHomeValueColors = homeValue.TextColors;
            defaultAwayOddsColors = awayOdds.TextColors;
            defaultHomeOddsColors = homeOdds.TextColors;
            defaultAwayValueVisibility = awayValue.Visibility;
            defaultHomeValueVisibility = homeValue.Visibility;
            defaultTotalVisibility = total.Visibility;
        }

        public void BindView(SAOOdds prop, SAOGame game)
        {
            // A null prop returns early and leaves the row showing whatever the previous bind set.
            if(prop == null)
            {
                return;
            }
            
            this.prop = prop;
            this.game = game;
          
            // The stat word is removed from the lowercased description before title-casing, e.g.
            // description "First Half Spread" with stat "spread" becomes "first half " and then
            // "First Half ". The match is case-sensitive, so the stat is removed only if it is
            // written in lowercase.
            description.Text = ToTitleCase(prop.description.ToLower().Replace(prop.stat, ""));

            // Resetting happens before the dispatch so that each Bind method starts from the
            // layout's own colors and visibilities.
            awayValue.Visibility = defaultAwayValueVisibility;
            homeValue.Visibility = defaultHomeValueVisibility;
            total.Visibility = defaultTotalVisibility;
            awayValue.SetTextColor(defaultAwayValueColors);
            homeValue.SetTextColor(defaultHomeValueColors);
            awayOdds.SetTextColor(defaultAwayOddsColors);
            homeOdds.SetTextColor(defaultHomeOddsColors);

            // Matching is exact and case-sensitive; any other stat skips all three Bind methods.
            switch (prop.stat)
            {
                case "spread":
                    BindSpread();
                    break;
                case "moneyline":
                    BindMoneyLine();
                    break;
                case "total":
                    BindTotal();
                    break;
            }
        }

        /// <summary>
        /// The away slot is reused for Over ("O") and the home slot for Under ("U"), with the line
        /// shown in the total cell. If current is above value, Over gets #00BD6E. If current is
        /// below value and the game state is "Postgame", Under gets #00BD6E. Otherwise both keep
        /// their default colors, e.g. value 47.5 with current 52 colors Over.
        /// </summary>
        private void BindTotal()
        {
            awayTeam.Visibility = ViewStates.Visible;
            homeTeam.Visibility = ViewStates.Visible;
            awayOdds.Visibility = ViewStates.Visible;
            homeOdds.Visibility = ViewStates.Visible;
            total.Visibility = ViewStates.Visible;

            if(prop == null)
            {
                return;
            }
            awayTeam.Text = "O";
            homeTeam.Text = "U";

            // Positive prices get an explicit "+", e.g. over 110 gives "+110", while -110 stays
            // "-110".
            awayOdds.Text = prop != null && prop.over > 0 ? "+" + prop.over : prop.over.ToString();
            homeOdds.Text = prop.under > 0 ? "+" + prop.under : prop.under.ToString();

            if(prop.current > prop.value)
            {
                awayOdds.SetTextColor(Color.ParseColor("#00BD6E"));
                homeOdds.SetTextColor(Color.ParseColor("#272f3e"));
            }
            else if(prop.current < prop.value && game.state.Equals("Postgame"))
            {
                awayOdds.SetTextColor(Color.ParseColor("#272f3e"));
                homeOdds.SetTextColor(Color.ParseColor("#00BD6E"));
            }

            total.Text = prop.value.ToString();
        }

        /// <summary>
        /// When game is null, the team labels and spread values keep their previous text, but the
        /// prices below are still set. The favorite from DataManager.Manager.getFavorite gets "-"
        /// before the line; anything other than "away" counts as home. Coloring is skipped only in
        /// "Pregame". If current is above value, the favorite's value gets #00BD6E. If current is
        /// below value, the underdog's value gets it. If they are equal, the default colors stay.
        /// </summary>
        private void BindSpread()
        {
            awayTeam.Visibility = ViewStates.Visible;
            homeTeam.Visibility = ViewStates.Visible;
            awayValue.Visibility = ViewStates.Visible;
            homeValue.Visibility = ViewStates.Visible;
            awayOdds.Visibility = ViewStates.Visible;
            homeOdds.Visibility = ViewStates.Visible;

            if (game != null)
            {
                awayTeam.Text = game.away.hashtag;
                homeTeam.Text = game.home.hashtag;

                if (DataManager.Manager.getFavorite(prop).Equals("away"))
                {
                    awayValue.Text = "-" + prop.value;
                    homeValue.Text = "+" + prop.value;
                    if (!game.state.Equals("Pregame"))
                    {
                        if (prop.current > prop.value)
                        {
                            awayValue.SetTextColor(Color.ParseColor("#00BD6E"));
                            homeValue.SetTextColor(Color.ParseColor("#272f3e"));
                        }
                        else
                        {
                            // A negative difference is the same as current being below value; a
                            // zero difference falls through and leaves the default colors.
                            double? differenceBetweenCurrentSpreadAndInitialSpread = prop.current - prop.value;
                            if (differenceBetweenCurrentSpreadAndInitialSpread < 0)
                            {
                                homeValue.SetTextColor(Color.ParseColor("#00BD6E"));
                                awayValue.SetTextColor(Color.ParseColor("#272f3e"));
                            }
                        }
                    }
                }
                else
                {
                    awayValue.Text = "+" + prop.value;
                    homeValue.Text = "-" + prop.value;
                    if (!game.state.Equals("Pregame"))
                    {
                        if (prop.current > prop.value)
                        {
                            homeValue.SetTextColor(Color.ParseColor("#00BD6E"));
                            awayValue.SetTextColor(Color.ParseColor("#272f3e"));
                        }
                        else
                        {
                            double? differenceBetweenCurrentSpreadAndInitialSpread = prop.current - prop.value;
                            if (differenceBetweenCurrentSpreadAndInitialSpread < 0)
                            {
                                awayValue.SetTextColor(Color.ParseColor("#00BD6E"));
                                homeValue.SetTextColor(Color.ParseColor("#272f3e"));
                            }
                        }
                    }
                }
            }
            // Prices are written even when game is null, using the same "+" rule for positive
            // numbers.
            awayOdds.Text = prop.away > 0 ? "+" + prop.away : prop.away.ToString();
            homeOdds.Text = prop.home > 0 ? "+" + prop.home : prop.home.ToString();
        }

        /// <summary>
        /// Unlike spread, the coloring here has no game-state check and applies to the price cells.
        /// The value cells keep their reset visibility. With favorite "away", current above value
        /// gives the away price #00BD6E and current below value gives it to home. With a home
        /// favorite the sides are swapped.
        /// </summary>
        private void BindMoneyLine()
        {
            awayTeam.Visibility = ViewStates.Visible;
            homeTeam.Visibility = ViewStates.Visible;
            awayOdds.Visibility = ViewStates.Visible;
            homeOdds.Visibility = ViewStates.Visible;
          
            if (game != null)
            {
                awayTeam.Text = game.away.hashtag;
                homeTeam.Text = game.home.hashtag;
            }

            if(prop == null)
            {
                return;
            }

            awayOdds.Text = prop != null && prop.away > 0 ? "+" + prop.away : prop.away.ToString();
            homeOdds.Text = prop != null && prop.home > 0 ? "+" + prop.home : prop.home.ToString();

            // moneyline away
            if ((DataManager.Manager.getFavorite(prop).Equals("away")))
            {
                if (prop.current > prop.value)
                {
                    awayOdds.SetTextColor(Color.ParseColor("#00BD6E"));
                    homeOdds.SetTextColor(Color.ParseColor("#272f3e"));
                }
                else
                {
                    double? differenceBetweenCurrentSpreadAndInitialSpread = prop.current - prop.value;
                    if (differenceBetweenCurrentSpreadAndInitialSpread < 0)
                    {
                        awayOdds.SetTextColor(Color.ParseColor("#272f3e"));
                        homeOdds.SetTextColor(Color.ParseColor("#00BD6E"));
                    }
                }
            }
            // moneyline home
            else
            {
                if (prop.current > prop.value)
                {
                    awayOdds.SetTextColor(Color.ParseColor("#272f3e"));
                    homeOdds.SetTextColor(Color.ParseColor("#00BD6E"));
                }
                else
                {
                    double? differenceBetweenCurrentSpreadAndInitialSpread = prop.current - prop.value;
                    if (differenceBetweenCurrentSpreadAndInitialSpread < 0)
                    {
                        awayOdds.SetTextColor(Color.ParseColor("#00BD6E"));
                        homeOdds.SetTextColor(Color.ParseColor("#272f3e"));
                    }
                }
            }
        }

        /// <summary>
        /// The text is lowercased first because TextInfo.ToTitleCase leaves all-uppercase words
        /// unchanged. The capitalization follows the device's current culture.
        /// </summary>
        public static string ToTitleCase(string title)
        {
            return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(title.ToLower());
        }
    }
}
