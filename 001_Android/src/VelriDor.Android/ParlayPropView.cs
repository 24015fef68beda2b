/*
 * A selectable card that shows one betting option: a line, its price and, when not selected, a
 * percentage. Each constructor inflates the same child layout through Init and caches its child
 * views in fields. Either BindData overload can then be called repeatedly. Both first apply the
 * selected or unselected styling, then pick texts by bet type (game line, team prop, player prop)
 * and by side. One overload reads a market object that carries its own type, side and percent. The
 * other takes the odds, type and side separately and derives the percent from parity values.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using JetBrains.Annotations;
using JallaTra.Core.Models;

namespace VelriDor.Android
{
    public class ParlayPropView : FrameLayout
    {
        /// <summary>
        /// Type keys compared against the market type, then side keys compared against the market
        /// side; matching uses exact, case-sensitive string equality.
        /// </summary>
        public const string GAME_LINE_KEY = "game_line";
        public const string TEAM_PROP_KEY = "team_prop";
        public const string PLAYER_PROP_KEY = "player_prop";
        public const string OVER_KEY = "over";
        public const string UNDER_KEY = "under";
        public const string AWAY_KEY = "away";
        public const string HOME_KEY = "home";

        private TextView percent;
        private TextView percentLabel;
        private TextView odds;
        private TextView value;
        private ImageView checkMark;
        private ConstraintLayout parent;

        /// <summary>
        /// Every constructor runs Init, so the children are found whether the view is created in
        /// code or inflated from XML with attributes and styles.
        /// </summary>
        public ParlayPropView([NotNull] Context context) : base(context)
        {
            Init(context);
        }

        public ParlayPropView([NotNull] Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
        }

        public ParlayPropView([NotNull] Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init(context);
        }

        public ParlayPropView([NotNull] Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Init(context);
        }

        /// <summary>
        /// Inflate with this as root attaches the layout's children to this FrameLayout. The cached
        /// fields must be filled here before BindData runs, or its first line would dereference
        /// null.
        /// </summary>
        public void Init(Context context)
        {
            Inflate(context, SharedParlayIQ.Resource.Layout.view_parlay_prop, this);

            parent = FindViewById<ConstraintLayout>(SharedParlayIQ.Resource.Id.parent);
            percent = FindViewById<TextView>(SharedParlayIQ.Resource.Id.percent);
            percentLabel = FindViewById<TextView>(SharedParlayIQ.Resource.Id.percent_label);
            odds = FindViewById<TextView>(SharedParlayIQ.Resource.Id.odds);
            value = FindViewById<TextView>(SharedParlayIQ.Resource.Id.value);
            checkMark = FindViewById<ImageView>(SharedParlayIQ.Resource.Id.checkmark);
        }

        /// <summary>
        /// Fills the card from a market item. prop.type and prop.side must be non-null, because
        /// Equals is called on them directly. A type matching none of the three keys leaves the
        /// texts from the previous bind in place and only restyles selection.
        /// </summary>
        public void BindData(SAOParlayMarket prop, bool isSelected)
        {

            // Selected cards drop the percentage and show a checkmark with white text. The
            // ConstraintLayout's Selected flag lets a selector background react. The unselected
            // branch restores every one of these, so a recycled card never keeps the other state.
            if (isSelected)
            {
                parent.Selected = true;
                percent.Visibility = ViewStates.Gone;
                percentLabel.Visibility = ViewStates.Gone;
                odds.SetTextColor(Color.White);
                value.SetTextColor(Color.White);
                checkMark.Visibility = ViewStates.Visible;
            }
            else
            {
                parent.Selected = false;
                percent.Visibility = ViewStates.Visible;
                percentLabel.Visibility = ViewStates.Visible;
                var color = Color.ParseColor("#333333");
                percentLabel.SetTextColor(color);
                odds.SetTextColor(color);
                value.SetTextColor(color);
                checkMark.Visibility = ViewStates.Gone;
            }

            // Reset on every bind because the moneyline branch hides value and recentres odds.
            // Without this a view reused after a moneyline item would keep those changes.
            value.Visibility = ViewStates.Visible;
            value.Gravity = GravityFlags.End | GravityFlags.Top;
            odds.Gravity = GravityFlags.End | GravityFlags.Bottom;

            if (prop.type.Equals(PLAYER_PROP_KEY))
            {
                percent.Text = prop.percent.ToString();

                // Any side other than "over" falls to the under branch. The line gets an "o"
                // prefix, so value 24.5 shows "o24.5". The price gets a "+" only when positive:
                // 150 gives "+150", -110 stays "-110" and 0 gives "0".
                if (prop.side.Equals(OVER_KEY))
                {
                    var oddsValue = $"o{prop?.odds?.value}";
                    var valueValue = prop?.odds?.over > 0 ? $"+{prop?.odds?.over}" : prop?.odds?.over.ToString();

                    odds.Text = oddsValue;
                    value.Text = valueValue;
                }
                else
                {
                    var oddsValue = $"u{prop?.odds?.value}";
                    var valueValue = prop?.odds?.under > 0 ? $"+{prop?.odds?.under}" : prop?.odds?.under.ToString();

                    odds.Text = oddsValue;
                    value.Text = valueValue;
                }

            }
            else if (prop.type.Equals(TEAM_PROP_KEY))
            {
                percent.Text = prop.percent.ToString();

                if (prop.side.Equals(OVER_KEY))
                {
                    var oddsValue = $"o{prop?.odds?.value}";
                    var valueValue = prop?.odds?.over > 0 ? $"+{prop?.odds?.over}" : prop?.odds?.over.ToString();

                    odds.Text = oddsValue;
                    value.Text = valueValue;
                }
                else
                {
                    var oddsValue = $"u{prop?.odds?.value}";
                    var valueValue = prop?.odds?.under > 0 ? $"+{prop?.odds?.under}" : prop?.odds?.under.ToString();

                    odds.Text = oddsValue;
                    value.Text = valueValue;
                }

            }
            else if (prop.type.Equals(GAME_LINE_KEY))
            {
                percent.Text = prop.percent.ToString();
                value.Visibility = ViewStates.Visible;

                // prop.odds and its stat must be non-null here, because Equals is called on them
                // directly. A stat matching none of total, spread or moneyline leaves the texts
                // unchanged.
                if (prop.odds.stat.Equals("total"))
                {
                    if (prop.side.Equals(OVER_KEY))
                    {
                        var oddsValue = $"o{prop?.odds?.value}";
                        var valueValue = prop?.odds?.over > 0 ? $"+{prop?.odds?.over}" : prop?.odds?.over.ToString();

                        odds.Text = oddsValue;
                        value.Text = valueValue;
                    }
                    else
                    {
                        var oddsValue = $"u{prop?.odds?.value}";
                        var valueValue = prop?.odds?.under > 0 ? $"+{prop?.odds?.under}" : prop?.odds?.under.ToString();

                        odds.Text = oddsValue;
                        value.Text = valueValue;
                    }
                }
                else if (prop.odds.stat.Equals("spread"))
                {
                    // For spreads any side other than "home" is treated as away. Both the line and
                    // the price get the sign rule, so a line of 3.5 shows "+3.5" and -3.5 shows
                    // "-3.5".
                    if (prop.side.Equals(HOME_KEY))
                    {

                        var oddsValue = prop?.odds?.value > 0 ? $"+{prop?.odds?.value}" : prop?.odds?.value.ToString();
                        var valueValue = prop?.odds?.home > 0 ? $"+{prop?.odds?.home}" : prop?.odds?.home.ToString();

                        odds.Text = oddsValue;
                        value.Text = valueValue;
                    }
                    else
                    {

                        var oddsValue = prop?.odds?.value > 0 ? $"+{prop?.odds?.value}" : prop?.odds?.value.ToString();
                        var valueValue = prop?.odds?.away > 0 ? $"+{prop?.odds?.away}" : prop?.odds?.away.ToString();


                        odds.Text = oddsValue;
                        value.Text = valueValue;
                    }
                }
                else if (prop.odds.stat.Equals("moneyline"))
                {

                    // A moneyline has no separate line, so only the price is shown. It is centred
                    // vertically in the space that value would use.
                    value.Visibility = ViewStates.Gone;
                    odds.Gravity = GravityFlags.End | GravityFlags.CenterVertical;

                    if (prop.side.Equals(HOME_KEY))
                    {
                        odds.Text = prop?.odds?.home > 0 ? $"+{prop?.odds?.home}" : prop?.odds?.home.ToString();
                    }
                    else
                    {

                        odds.Text = prop?.odds?.away > 0 ? $"+{prop?.odds?.away}" : prop?.odds?.away.ToString();
                    }
                }

            }
        }

        /// <summary>
        /// Binds from a bare odds object with type and side supplied by the caller. Unlike the
        /// market overload, the percent is computed here from the side's parity fraction.
        /// isSelected defaults to false.
        /// </summary>
        public void BindData(SAOOdds prop, string type, string side, bool isSelected = false)
        {
            if (isSelected)
            {
                parent.Selected = true;
                percent.Visibility = ViewStates.Gone;
                percentLabel.Visibility = ViewStates.Gone;
                odds.SetTextColor(Color.White);
                value.SetTextColor(Color.White);
                checkMark.Visibility = ViewStates.Visible;
            }
            else
            {
                percent.Visibility = ViewStates.Visible;
                percentLabel.Visibility = ViewStates.Visible;
                parent.Selected = false;
                var color = Color.ParseColor("#333333");
                percentLabel.SetTextColor(color);
                odds.SetTextColor(color);
                value.SetTextColor(color);
                checkMark.Visibility = ViewStates.Gone;
            }

            // type and side must be non-null because Equals is called on them directly. An unknown
            // type sets no texts.
            if (type.Equals(PLAYER_PROP_KEY))
            {
                if (side.Equals(OVER_KEY))
                {
                    var oddsValue = $"o{prop?.value}";
                    var valueValue = prop?.over > 0 ? $"+{prop?.over}" : prop?.over.ToString();

                    odds.Text = oddsValue;
                    value.Text = valueValue;

                    // The parity fraction is scaled to a whole percent, and the cast to long
                    // truncates: 0.527 becomes 52.7 and shows "52". If prop, parity or the side's
                    // parity is null, the null renders as empty text in the interpolation.
                    percent.Text = $"{(long?)(prop?.parity?.over * 100)}" ?? "";
                }
                else
                {
                    var oddsValue = $"u{prop?.value}";
                    var valueValue = prop?.under > 0 ? $"+{prop?.under}" : prop?.under.ToString();

                    odds.Text = oddsValue;
                    value.Text = valueValue;

                    percent.Text = $"{(long?)(prop?.parity?.under * 100)}" ?? "";
                }
            }
            else if (type.Equals(TEAM_PROP_KEY))
            {
                if (side.Equals(OVER_KEY))
                {
                    var oddsValue = $"o{prop?.value}";
                    var valueValue = prop?.over > 0 ? $"+{prop?.over}" : prop?.over.ToString();

                    odds.Text = oddsValue;
                    value.Text = valueValue;

                    percent.Text = $"{(long?)(prop?.parity?.over * 100)}" ?? "";
                }
                else
                {
                    var oddsValue = $"u{prop?.value}";
                    var valueValue = prop?.under > 0 ? $"+{prop?.under}" : prop?.under.ToString();

                    odds.Text = oddsValue;
                    value.Text = valueValue;

                    percent.Text = $"{(long?)(prop?.parity?.under * 100)}" ?? "";
                }
            }
            else if (type.Equals(GAME_LINE_KEY))
            {
                // prop must be non-null for game lines, since stat is read without the
                // null-conditional operator.
                if (prop.stat.Equals("total"))
                {
                    if (side.Equals(OVER_KEY))
                    {
                        percent.Text = $"{(long?)(prop?.parity?.over * 100)}" ?? "";
                        var oddsValue = $"o{prop?.value}";
                        var valueValue = prop?.over > 0 ? $"+{prop?.over}" : prop?.over.ToString();

                        odds.Text = oddsValue;
                        value.Text = valueValue;
                    }
                    else
                    {
                        percent.Text = $"{(long?)(prop?.parity?.under * 100)}" ?? "";
                        var oddsValue = $"u{prop?.value}";
                        var valueValue = prop?.under > 0 ? $"+{prop?.under}" : prop?.under.ToString();

                        odds.Text = oddsValue;
                        value.Text = valueValue;
                    }
                }
                else if (prop.stat.Equals("spread"))
                {
                    // Here the spread line is shown with its plain ToString, so a positive line
                    // such as 3.5 appears as "3.5" with no plus sign. Only the home or away price
                    // gets the "+" for positive values.
                    if (side.Equals(HOME_KEY))
                    {
                        var oddsValue = prop?.value.ToString();
                        var valueValue = prop?.home > 0 ? $"+{prop?.home}" : prop?.home.ToString();

                        odds.Text = oddsValue;
                        value.Text = valueValue;

                        percent.Text = $"{(long?)(prop?.parity?.home * 100)}" ?? "";
                    }
                    else
                    {
                        var oddsValue = prop?.value.ToString();
                        var valueValue = prop?.away > 0 ? $"+{prop?.away}" : prop?.away.ToString();

                        odds.Text = oddsValue;
                        value.Text = valueValue;

                        percent.Text = $"{(long?)(prop?.parity?.away * 100)}" ?? "";
                    }
                }
                else if (prop.stat.Equals("moneyline"))
                {
                    // For moneylines the value view is hidden and odds is centred on both axes.
                    // The percent still comes from the home or away parity.
                    value.Visibility = ViewStates.Gone;
                    odds.Gravity = GravityFlags.Center;

                    if (side.Equals(HOME_KEY))
                    {
                        odds.Text = prop?.home > 0 ? $"+{prop?.home}" : prop?.home.ToString();

                        percent.Text = $"{(long?)(prop?.parity?.home * 100)}" ?? "";
                    }
                    else
                    {
                        odds.Text = prop?.away > 0 ? $"+{prop?.away}" : prop?.away.ToString();

                        percent.Text = $"{(long?)(prop?.parity?.away * 100)}" ?? "";
                    }
                }
            }
        }
    }
}
