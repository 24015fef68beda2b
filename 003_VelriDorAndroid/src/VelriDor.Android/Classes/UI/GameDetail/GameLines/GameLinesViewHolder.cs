/*
 * Fills one row of a game detail lines list with team names, team logos loaded with Glide, and two
 * boxes of betting numbers for the line category the caller passes in. The adapter sets the public
 * game field and then calls BindView. BindView writes the labels, starts the logo loads and
 * dispatches on the category to one of three Setup methods. Each Setup method clears both holders
 * and inflates a fresh numbers layout for each. It fills the close holder from the current odds,
 * and the open holder from the live odds when the game state is live, otherwise from the opening
 * odds. Glide calls back into the same object through IRequestListener when the away logo load
 * ends, and those callbacks switch between logo images and tinted flag drawables for both teams.
 */
using Android.Widget;
using System;
using AndroidX.RecyclerView.Widget;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Graphics;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using Android.Icu.Text;
using Android.Content.Res;
using Bumptech.Glide;
using Bumptech.Glide.Request;
using Bumptech.Glide.Load.Engine;
using Bumptech.Glide.Request.Target;

namespace VelriDor.Android.Classes.UI.GameDetail.GameLines
{
    /// <summary>
    /// RecyclerView row holder that is also the Glide request listener for its own away logo load,
    /// so a callback acts on this row's views and on whatever game the holder has when the callback
    /// runs. The game field must be set before BindView, because every Setup method and both flag
    /// colour methods read it rather than taking it as a parameter.
    /// </summary>
    public class GameLinesViewHolder : RecyclerView.ViewHolder, IRequestListener
    {
        // Views
        public SAOGame game = null;
        public SAOOdds live = null;
        public SAOOdds current = null;
        /// <summary>
        /// The flags are a base shape with a stripe drawn over it; OnLoadFailed makes them visible
        /// and OnResourceReady hides them again.
        /// </summary>
        ImageView awayFlagMain = null;
        ImageView awayFlagStripe = null;
        ImageView awayLogo = null;
        ImageView homeFlagMain = null;
        ImageView homeFlagStripe = null;
        ImageView homeLogo = null;
        /// <summary>
        /// Each holder gets one inflated numbers layout per bind; the Setup methods empty both
        /// first so that rebinding a recycled row does not stack a second layout on top of the
        /// previous game's.
        /// </summary>
        FrameLayout openOddsHolder = null;
        FrameLayout closeOddsHolder = null;
        TextView openLabel = null;
        TextView awayName = null;
        TextView homeName = null;
        TextView betLabel = null;

        /// <summary>
        /// Looks up all child views once per holder; RecyclerView reuses the holder across rows, so
        /// these references stay valid while BindView changes only their contents.
        /// </summary>
        public GameLinesViewHolder(View itemView) : base(itemView)
        {
            awayFlagMain = itemView.FindViewById<ImageView>(Resource.Id.g_atsaway);
            awayFlagStripe = itemView.FindViewById<ImageView>(Resource.Id.g_flagstripe);
            awayLogo = itemView.FindViewById<ImageView>(Resource.Id.g_awaylogo);

            homeFlagMain = itemView.FindViewById<ImageView>(Resource.Id.g_atshome);
            homeFlagStripe = itemView.FindViewById<ImageView>(Resource.Id.g_flagstripehome);
            homeLogo = itemView.FindViewById<ImageView>(Resource.Id.g_homelogo);

            betLabel = itemView.FindViewById<TextView>(Resource.Id.spread);

            openOddsHolder = itemView.FindViewById<FrameLayout>(Resource.Id.openOddsHolder);
            closeOddsHolder = itemView.FindViewById<FrameLayout>(Resource.Id.closeOddsHolder);
            openLabel = itemView.FindViewById<TextView>(Resource.Id.openLabel);

            awayName = itemView.FindViewById<TextView>(Resource.Id.awayteam);
            homeName = itemView.FindViewById<TextView>(Resource.Id.hometeam);
        }

        /// <summary>
        /// lineCategory must be non-null because it is upper-cased before the switch, and it is
        /// matched case-sensitively: "spread" shows SPREAD and selects the spread layout, while
        /// "Spread" would still show SPREAD but select no Setup method.
        /// </summary>
        public void BindView(String lineCategory)
        {
            // Only the away request has this holder as listener, so its success or failure decides
            // logo versus flag visibility for both teams; when a logo URL is null no request
            // starts and the visibilities stay as the previous bind left them.
            if (game?.away?.logo != null)
            {
                Glide.With(ItemView.Context)
                            .Load(game?.away?.logo)
                            .Listener(this)
                            .Into(awayLogo);
            }
            if (game?.home?.logo != null)
            {
                Glide.With(ItemView.Context)
                            .Load(game?.home?.logo)
                            .Into(homeLogo);
            }

            // Type of odds
            betLabel.Text = lineCategory.ToUpper();

            // Team names
            awayName.Text = game?.away?.mascot ?? "";
            homeName.Text = game?.home?.mascot ?? "";

            // Case-insensitive check: a state of "Live" or "LIVE" gives LIVE, while null or any
            // other state gives OPEN, matching how each Setup method chooses the odds for the open
            // holder.
            openLabel.Text = (game?.state != null && game.state.ToLower().Equals("live")) ? "LIVE" : "OPEN";

            // Any other category falls through to default, which leaves both holders with the
            // views from the previous bind rather than clearing them.
            switch (lineCategory)
            {
                case "total":
                    SetupTotalOdds();
                    break;
                case "moneyline":
                    SetupMoneylineOdds();
                    break;
                case "spread":
                    SetupSpreadOdds();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Shows point spreads: the close holder gets the current odds and the open holder gets
        /// live or opening odds, each with the spread value signed by which side the data marks as
        /// favourite and the price under it.
        /// </summary>
        private void SetupSpreadOdds()
        {
            // Clearing comes before the null check, so a game without odds shows empty holders
            // instead of the numbers of the last game bound to this row.
            openOddsHolder.RemoveAllViews();
            closeOddsHolder.RemoveAllViews();
            if (game?.odds == null)
            {
                return;
            }

            // Past the check, game and game.odds are non-null, which is why later lines read
            // game.state without a null-conditional.
            SAOAllOdds currOdds = game.odds;

            String aways = "";
            String homes = "";

            String liveAways = "";
            String liveHomes = "";

            String openAways = "";
            String openHomes = "";
            // Sign prefixes start empty, so a missing spread or a null favourite leaves the value
            // unsigned. Any non-null favourite other than "away" makes home the favourite.
            // Example: favourite away with value 3.5 gives away -3.5 and home +3.5.
            if (currOdds?.current?.spread != null)
            {
                if (DataManager.Manager.getFavorite(currOdds.current.spread) == null)
                {
                    aways = "";
                    homes = "";
                }
                else
                {
                    if (DataManager.Manager.getFavorite(currOdds.current.spread).Equals("away"))
                    {
                        aways = "-";
                        homes = "+";
                    }
                    else
                    {
                        aways = "+";
                        homes = "-";
                    }
                }
            }
            // Same sign rule for the live spread; these prefixes are used only when the game state
            // is live.
            if (currOdds?.live?.spread != null)
            {
                if (DataManager.Manager.getFavorite(currOdds.live.spread) == null)
                {
                    liveAways = "";
                    liveHomes = "";
                }
                else
                {
                    if (DataManager.Manager.getFavorite(currOdds.live.spread).Equals("away"))
                    {
                        liveAways = "-";
                        liveHomes = "+";
                    }
                    else
                    {
                        liveAways = "+";
                        liveHomes = "-";
                    }
                }
            }
            // Same sign rule for the opening spread, used by the open holder when the game is not
            // live.
            if (currOdds?.open?.spread != null)
            {
                if (DataManager.Manager.getFavorite(currOdds.open.spread) == null)
                {
                    openAways = "";
                    openHomes = "";
                }
                else
                {
                    if (DataManager.Manager.getFavorite(currOdds.open.spread).Equals("away"))
                    {
                        openAways = "-";
                        openHomes = "+";
                    }
                    else
                    {
                        openAways = "+";
                        openHomes = "-";
                    }
                }
            }

            // Inflated with no parent because the holder adds it afterwards; both boxes use the
            // same layout and the same child ids, so one set of lookups fits either.
            View closeOddsView = LayoutInflater.From(ItemView.Context)?.Inflate(Resource.Layout.game_detail_lines_holder, null);
            if (closeOddsView != null)
            {
                var awayPoints = closeOddsView.FindViewById<TextView>(Resource.Id.openAwayCenter);
                var awayLine = closeOddsView.FindViewById<TextView>(Resource.Id.openAwayBottom);
                var homePoints = closeOddsView.FindViewById<TextView>(Resource.Id.openHomeCenter);
                var homeLine = closeOddsView.FindViewById<TextView>(Resource.Id.openHomeBottom);

                if (awayPoints != null)
                {
                    // Both teams show the same spread value and differ only by the prefix computed
                    // above.
                    awayPoints.Text = (currOdds?.current?.spread?.value != null) ? aways + currOdds.current?.spread?.value.ToString() : "";
                }
                if (awayLine != null)
                {
                    // Prices get a plus sign only when positive; negatives keep their own minus
                    // and zero prints bare. Example: away 150 gives +150, away -110 gives -110,
                    // away 0 gives 0.
                    awayLine.Text = (currOdds?.current?.spread?.away == null) ? "" : (currOdds.current?.spread?.away > 0) ? "+" + currOdds.current?.spread?.away.ToString() : currOdds.current?.spread?.away.ToString();
                }
                if (homePoints != null)
                {
                    homePoints.Text = (currOdds?.current?.spread?.value != null) ? homes + currOdds.current?.spread?.value.ToString() : "";
                }
                if (homeLine != null)
                {
                    homeLine.Text = (currOdds?.current?.spread?.home == null) ? "" : (currOdds.current?.spread?.home > 0) ? "+" + currOdds.current?.spread?.home.ToString() : currOdds.current?.spread?.home.ToString();
                }
            }
            closeOddsHolder.AddView(closeOddsView);

            View openOddsView = LayoutInflater.From(ItemView.Context)?.Inflate(Resource.Layout.game_detail_lines_holder, null);
            if (openOddsView != null)
            {
                var awayPoints = openOddsView.FindViewById<TextView>(Resource.Id.openAwayCenter);
                var awayLine = openOddsView.FindViewById<TextView>(Resource.Id.openAwayBottom);
                var homePoints = openOddsView.FindViewById<TextView>(Resource.Id.openHomeCenter);
                var homeLine = openOddsView.FindViewById<TextView>(Resource.Id.openHomeBottom);

                // Game is known to be non-null here, so only its state needs a null check; live
                // games show the live spread in this box, all others the opening spread.
                if (game.state != null && game.state.ToLower().Equals("live"))
                {
                    if (awayPoints != null)
                    {
                        awayPoints.Text = (currOdds?.live?.spread?.value != null) ? liveAways + currOdds?.live?.spread?.value.ToString() : "";
                    }
                    if (awayLine != null)
                    {
                        awayLine.Text = (currOdds?.live?.spread?.away == null) ? "" : (currOdds?.live?.spread?.away > 0) ? "+" + currOdds?.live?.spread?.away.ToString() : currOdds?.live?.spread?.away.ToString();
                    }
                    if (homePoints != null)
                    {
                        homePoints.Text = (currOdds?.live?.spread?.value != null) ? liveHomes + currOdds?.live?.spread?.value.ToString() : "";
                    }
                    if (homeLine != null)
                    {
                        homeLine.Text = (currOdds?.live?.spread?.home == null) ? "" : (currOdds?.live?.spread?.home > 0) ? "+" + currOdds?.live?.spread?.home.ToString() : currOdds?.live?.spread?.home.ToString();
                    }
                }
                else
                {
                    if (awayPoints != null)
                    {
                        awayPoints.Text = (currOdds?.open?.spread?.value != null) ? openAways + currOdds?.open?.spread?.value.ToString() : "";
                    }
                    if (awayLine != null)
                    {
                        awayLine.Text = (currOdds?.open?.spread?.away == null) ? "" : (currOdds?.open?.spread?.away > 0) ? "+" + currOdds?.open?.spread?.away.ToString() : currOdds?.open?.spread?.away.ToString();
                    }
                    if (homePoints != null)
                    {
                        homePoints.Text = (currOdds?.open?.spread?.value != null) ? openHomes + currOdds?.open?.spread?.value.ToString() : "";
                    }
                    if (homeLine != null)
                    {
                        homeLine.Text = (currOdds?.open?.spread?.home == null) ? "" : (currOdds?.open?.spread?.home > 0) ? "+" + currOdds?.open?.spread?.home.ToString() : currOdds?.open?.spread?.home.ToString();
                    }
                }
            }
            openOddsHolder.AddView(openOddsView);
        }

        /// <summary>
        /// Shows the game total: the same number on both rows, prefixed o for the over in the away
        /// slot and u for the under in the home slot, with the over and under prices beneath.
        /// </summary>
        private void SetupTotalOdds()
        {
            openOddsHolder.RemoveAllViews();
            closeOddsHolder.RemoveAllViews();
            if (game?.odds == null)
            {
                return;
            }

            SAOAllOdds currOdds = game.odds;

            View closeOddsView = LayoutInflater.From(ItemView.Context)?.Inflate(Resource.Layout.game_detail_lines_holder, null);
            if (closeOddsView != null)
            {
                var awayPoints = closeOddsView.FindViewById<TextView>(Resource.Id.openAwayCenter);
                var awayLine = closeOddsView.FindViewById<TextView>(Resource.Id.openAwayBottom);
                var homePoints = closeOddsView.FindViewById<TextView>(Resource.Id.openHomeCenter);
                var homeLine = closeOddsView.FindViewById<TextView>(Resource.Id.openHomeBottom);

                if (awayPoints != null)
                {
                    // Example: a current total of 47.5 with over -110 and under -105 fills the box
                    // as o47.5 above -110 and u47.5 above -105.
                    awayPoints.Text = (currOdds?.current?.total?.value != null) ? "o" + currOdds?.current?.total?.value.ToString() : "";
                }
                if (awayLine != null)
                {
                    awayLine.Text = (currOdds?.current?.total?.over == null) ? "" : (currOdds?.current?.total?.over > 0) ? "+" + currOdds?.current?.total?.over.ToString() : currOdds?.current?.total?.over.ToString();
                }
                if (homePoints != null)
                {
                    homePoints.Text = (currOdds?.current?.total?.value != null) ? "u" + currOdds?.current?.total?.value.ToString() : "";
                }
                if (homeLine != null)
                {
                    homeLine.Text = (currOdds?.current?.total?.under == null) ? "" : (currOdds?.current?.total?.under > 0) ? "+" + currOdds?.current?.total?.under.ToString() : currOdds?.current?.total?.under.ToString();
                }
            }
            closeOddsHolder.AddView(closeOddsView);

            View openOddsView = LayoutInflater.From(ItemView.Context)?.Inflate(Resource.Layout.game_detail_lines_holder, null);
            if (openOddsView != null)
            {
                TextView awayPoints = openOddsView.FindViewById<TextView>(Resource.Id.openAwayCenter);
                TextView awayLine = openOddsView.FindViewById<TextView>(Resource.Id.openAwayBottom);
                TextView homePoints = openOddsView.FindViewById<TextView>(Resource.Id.openHomeCenter);
                TextView homeLine = openOddsView.FindViewById<TextView>(Resource.Id.openHomeBottom);

                // Live games fill this box from the live total, all others from the opening total;
                // the close box above always shows the current total.
                if (game.state != null && game.state.ToLower().Equals("live"))
                {
                    if (awayPoints != null)
                    {
                        awayPoints.Text = (currOdds?.live?.total?.over != null) ? "o" + currOdds?.live?.total?.value.ToString() : "";
                    }
                    if (awayLine != null)
                    {
                        awayLine.Text = (currOdds?.live?.total?.over == null) ? "" : (currOdds?.live?.total?.over > 0) ? "+" + currOdds?.live?.total?.over.ToString() : currOdds?.live?.total?.over.ToString();
                    }
                    if (homePoints != null)
                    {
                        homePoints.Text = (currOdds?.live?.total?.over != null) ? "u" + currOdds?.live?.total?.value.ToString() : "";
                    }
                    if (homeLine != null)
                    {
                        homeLine.Text = (currOdds?.live?.total?.over == null) ? "" : (currOdds?.live?.total?.under > 0) ? "+" + currOdds?.live?.total?.under.ToString() : currOdds?.live?.total?.under.ToString();
                    }
                }
                else
                {
                    if (awayPoints != null)
                    {
                        awayPoints.Text = (currOdds?.open?.total?.over != null) ? "o" + currOdds?.open?.total?.value.ToString() : "";
                    }
                    if (awayLine != null)
                    {
                        awayLine.Text = (currOdds?.open?.total?.over == null) ? "" : (currOdds?.open?.total?.over > 0) ? "+" + currOdds?.open?.total?.over.ToString() : currOdds?.open?.total?.over.ToString();
                    }
                    if (homePoints != null)
                    {
                        homePoints.Text = (currOdds?.open?.total?.over != null) ? "u" + currOdds?.open?.total?.value.ToString() : "";
                    }
                    if (homeLine != null)
                    {
                        homeLine.Text = (currOdds?.open?.total?.over == null) ? "" : (currOdds?.open?.total?.under > 0) ? "+" + currOdds?.open?.total?.under.ToString() : currOdds?.open?.total?.under.ToString();
                    }
                }
            }
            openOddsHolder.AddView(openOddsView);
        }

        /// <summary>
        /// Moneyline uses a different numbers layout and fills only its two bottom price texts,
        /// since a moneyline has a price per team but no points value.
        /// </summary>
        private void SetupMoneylineOdds()
        {
            openOddsHolder.RemoveAllViews();
            closeOddsHolder.RemoveAllViews();
            if (game?.odds == null)
            {
                return;
            }

            SAOAllOdds currOdds = game.odds;

            View closeOddsView = LayoutInflater.From(ItemView.Context)?.Inflate(Resource.Layout.game_detail_lines_holder_3, null);
            if (closeOddsView != null)
            {
                var awayMoneyline = closeOddsView.FindViewById<TextView>(Resource.Id.openAwayBottom);
                var homeMoneyline = closeOddsView.FindViewById<TextView>(Resource.Id.openHomeBottom);
                if (awayMoneyline != null)
                {
                    // Formatting matches the spread prices: +150 for a positive price, -200 for a
                    // negative one, empty when the price is missing.
                    awayMoneyline.Text = (currOdds?.current?.moneyline?.away == null) ? "" : (currOdds?.current?.moneyline?.away > 0) ? "+" + currOdds?.current?.moneyline?.away.ToString() : currOdds?.current?.moneyline?.away.ToString();
                }
                if (homeMoneyline != null)
                {
                    homeMoneyline.Text = (currOdds?.current?.moneyline?.home == null) ? "" : (currOdds?.current?.moneyline?.home > 0) ? "+" + currOdds?.current?.moneyline?.home.ToString() : currOdds?.current?.moneyline?.home.ToString();
                }
            }
            closeOddsHolder.AddView(closeOddsView);

            View openOddsView = LayoutInflater.From(ItemView.Context)?.Inflate(Resource.Layout.game_detail_lines_holder_3, null);
            if (openOddsView != null)
            {
                var awayMoneyline = openOddsView.FindViewById<TextView>(Resource.Id.openAwayBottom);
                var homeMoneyline = openOddsView.FindViewById<TextView>(Resource.Id.openHomeBottom);
                // Live state picks the live moneyline prices for the open box, otherwise the
                // opening prices; the current prices already went into the close box above.
                if (game.state != null && game.state.ToLower().Equals("live"))
                {
                    if (homeMoneyline != null)
                    {
                        homeMoneyline.Text = (currOdds?.live?.moneyline?.home == null) ? "" : (currOdds?.live?.moneyline?.home > 0) ? "+" + currOdds?.live?.moneyline?.home.ToString() : currOdds?.live?.moneyline?.home.ToString();
                    }
                    if (awayMoneyline != null)
                    {
                        awayMoneyline.Text = (currOdds?.live?.moneyline?.away == null) ? "" : (currOdds?.live?.moneyline?.away > 0) ? "+" + currOdds?.live?.moneyline?.away.ToString() : currOdds?.live?.moneyline?.away.ToString();
                    }
                }
                else
                {
                    if (homeMoneyline != null)
                    {
                        homeMoneyline.Text = (currOdds?.open?.moneyline?.home == null) ? "" : (currOdds?.open?.moneyline?.home > 0) ? "+" + currOdds?.open?.moneyline?.home.ToString() : currOdds?.open?.moneyline?.home.ToString();
                    }
                    if (awayMoneyline != null)
                    {
                        awayMoneyline.Text = (currOdds?.open?.moneyline?.away == null) ? "" : (currOdds?.open?.moneyline?.away > 0) ? "+" + currOdds?.open?.moneyline?.away.ToString() : currOdds?.open?.moneyline?.away.ToString();
                    }
                }
            }
            openOddsHolder.AddView(openOddsView);
        }

        /// <summary>
        /// Tints the two away flag drawables from the team colours, primary for the base and
        /// secondary for the stripe. A null colours object and a colours object with null fields
        /// both end up with the same away default tints.
        /// </summary>
        private void SetAwayFlagColors(SAOColors awayColors)
        {
            if (awayColors == null)
            {
                // No colors sent from backend for flags, looks like a USA card flag
                awayFlagMain.SetImageResource(Resource.Drawable.flagbase);
                awayFlagStripe.SetImageResource(Resource.Drawable.flag_stripe);

                // ImageTintList needs Lollipop or later; on older versions the drawables keep
                // their own colours and no team colour is applied.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    awayFlagMain.ImageTintList = ColorStateList.ValueOf(Color.ParseColor("#1a155c"));
                    awayFlagStripe.ImageTintList = ColorStateList.ValueOf(Color.ParseColor("#d66835"));
                }
                return;
            }

            awayFlagMain.SetImageResource(Resource.Drawable.flagbase);
            awayFlagStripe.SetImageResource(Resource.Drawable.flag_stripe);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                // Each field falls back on its own, so a team with only a primary colour keeps
                // that base tint and gets the default stripe.
                awayFlagMain.ImageTintList = ColorStateList.ValueOf(Color.ParseColor(awayColors?.primary ?? "#1a155c"));
                awayFlagStripe.ImageTintList = ColorStateList.ValueOf(Color.ParseColor(awayColors?.secondary ?? "#d66835"));
            }
        }

        /// <summary>
        /// Home counterpart of the away method, with its own pair of defaults so that two teams
        /// without colours still get different flags.
        /// </summary>
        private void SetHomeFlagColors(SAOColors homeColors)
        {
            if (homeColors == null)
            {
                // No colors sent from backend for flags, looks like a usa card flag
                homeFlagMain.SetImageResource(Resource.Drawable.flagbase);
                homeFlagStripe.SetImageResource(Resource.Drawable.flag_stripe);

                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    homeFlagMain.ImageTintList = ColorStateList.ValueOf(Color.ParseColor("#cf4845"));
                    homeFlagStripe.ImageTintList = ColorStateList.ValueOf(Color.ParseColor("#c5d151"));
                }
                return;
            }

            homeFlagMain.SetImageResource(Resource.Drawable.flagbase);
            homeFlagStripe.SetImageResource(Resource.Drawable.flag_stripe);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                homeFlagMain.ImageTintList = ColorStateList.ValueOf(Color.ParseColor(homeColors?.primary ?? "#cf4845"));
                homeFlagStripe.ImageTintList = ColorStateList.ValueOf(Color.ParseColor(homeColors?.secondary ?? "#c5d151"));
            }
        }

        /// <summary>
        /// Called by Glide when the away logo fails to load. Both flags are tinted and shown and
        /// both logos hidden, even if the home logo loaded through its own request, so the row
        /// shows flags for both teams rather than a logo beside a flag.
        /// </summary>
        public bool OnLoadFailed(Bumptech.Glide.Load.Engine.GlideException p0, Java.Lang.Object p1, Bumptech.Glide.Request.Target.ITarget p2, bool p3)
        {
            // Show aquired colors
            SetHomeFlagColors(game?.home?.colors);
            SetAwayFlagColors(game?.away?.colors);

            awayFlagMain.Visibility = ViewStates.Visible;
            awayFlagStripe.Visibility = ViewStates.Visible;
            homeFlagMain.Visibility = ViewStates.Visible;
            homeFlagStripe.Visibility = ViewStates.Visible;
            homeLogo.Visibility = ViewStates.Gone;
            awayLogo.Visibility = ViewStates.Gone;
            // Returning false lets Glide go on with its normal failure handling on the target,
            // such as showing an error drawable.
            return false;
        }

        /// <summary>
        /// Called by Glide when the away logo loads: hides the flags of both teams and shows both
        /// logos; Invisible rather than Gone keeps the flags' space in the layout.
        /// </summary>
        public bool OnResourceReady(Java.Lang.Object p0, Java.Lang.Object p1, Bumptech.Glide.Request.Target.ITarget p2, Bumptech.Glide.Load.DataSource p3, bool p4)
        {
            // Hide Colors
            awayFlagMain.Visibility = ViewStates.Invisible;
            awayFlagStripe.Visibility = ViewStates.Invisible;
            homeFlagMain.Visibility = ViewStates.Invisible;
            homeFlagStripe.Visibility = ViewStates.Invisible;
            homeLogo.Visibility = ViewStates.Visible;
            awayLogo.Visibility = ViewStates.Visible;
            // Returning false lets Glide set the loaded image into the away logo view as usual.
            return false;
        }
    }
}
