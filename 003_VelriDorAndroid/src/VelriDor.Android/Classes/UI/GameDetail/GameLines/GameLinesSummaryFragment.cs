/*
 * Shows a game's betting lines: team flags or logos, team names, and two odds panels, one with
 * current odds and one with opening or live odds. The activity-scoped view model supplies the
 * game, and SetupUI reads it on resume and again whenever the observed live data delivers a Game.
 * SetupUI paints the flags and logos, restores the last chosen tab from preferences and fills the
 * odds panels through one of three Setup methods, which the tab clicks also call. Each Setup
 * method stores its tab index, empties both holders and inflates fresh rows, so repeated calls
 * never stack views. Glide callbacks on the home logo switch between showing the flags and showing
 * the logos.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using Bumptech.Glide;
using Bumptech.Glide.Load.Engine;
using Bumptech.Glide.Request;
using Bumptech.Glide.Request.Target;
using Google.Android.Material.Tabs;
using Microsoft.Maui.Storage;
using JallaTra.Core.Models;
using Color = Android.Graphics.Color;

namespace VelriDor.Android.Classes.UI.GameDetail.GameLines
{
    /// <summary>
    /// Acts as the observer of the game live data and as the Glide listener for the home logo. Both
    /// callbacks work on view fields, so they rely on OnViewCreated having bound them.
    /// </summary>
    public class GameLinesSummaryFragment : Fragment, IObserver, IRequestListener
    {
        /// <summary>
        /// Preferences key for the last chosen tab index: 0 spread, 1 total, 2 moneyline. It is one
        /// global key, not one per game, so the choice carries across games and app launches.
        /// </summary>
        private const string GAME_LINES_TAB_SELECTED = "GAME_LINES_TAB_SELECTED";

        private TabLayout  tabLayout;

        private ImageView awayFlagMain;
        private ImageView awayFlagStripe;
        private ImageView awayLogo;
        private ImageView homeFlagMain;
        private ImageView homeFlagStripe;

        private ImageView homeLogo;

        private FrameLayout openOddsHolder;
        private FrameLayout closeOddsHolder;

        private TextView seeAllOdds;
        private TextView openLabel;
        private TextView awayName;
        private TextView homeName;

        /// <summary>
        /// Tabs are taken by position 0, 1 and 2 from the layout's TabLayout, so reordering the
        /// tabs in the layout changes which odds each tab shows.
        /// </summary>
        private TabLayout.Tab spreadTab;
        private TabLayout.Tab totalTab;
        private TabLayout.Tab moneyLineTab;

        private GameDetailViewModel viewModel;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Scoping the provider to the activity means this fragment gets the same
            // GameDetailViewModel instance as any other caller in that activity.
            viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            View view = inflater.Inflate(Resource.Layout.fragment_game_lines_summary, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            tabLayout = view.FindViewById<TabLayout>(Resource.Id.gameLinesTabLayout);
            spreadTab = tabLayout.GetTabAt(0);
            totalTab = tabLayout.GetTabAt(1);
            moneyLineTab = tabLayout.GetTabAt(2);

            awayFlagMain = view.FindViewById<ImageView>(Resource.Id.awayFlagMain);
            awayFlagStripe = view.FindViewById<ImageView>(Resource.Id.awayFlagStripe);
            awayLogo = view.FindViewById<ImageView>(Resource.Id.awayLogo);
            homeFlagMain = view.FindViewById<ImageView>(Resource.Id.homeFlagMain);
            homeFlagStripe = view.FindViewById<ImageView>(Resource.Id.homeFlagStripe);
            homeLogo = view.FindViewById<ImageView>(Resource.Id.homeLogo);

            openOddsHolder = view.FindViewById<FrameLayout>(Resource.Id.openOddsHolder);
            closeOddsHolder = view.FindViewById<FrameLayout>(Resource.Id.closeOddsHolder);

            awayName = view.FindViewById<TextView>(Resource.Id.awayName);
            homeName = view.FindViewById<TextView>(Resource.Id.homeName);

            seeAllOdds = view.FindViewById<TextView>(Resource.Id.seeAllOdds);
            openLabel = view.FindViewById<TextView>(Resource.Id.openLabel);

            // Handlers sit on each tab's view rather than on a tab-selected listener, so tapping
            // the tab that is already selected also rebuilds its panels.
            spreadTab.View.Click += (sender, args) => { SetupSpreadOdds(openOddsHolder, closeOddsHolder); };
            totalTab.View.Click += (sender, args) => { SetupTotalOdds(openOddsHolder, closeOddsHolder); };
            moneyLineTab.View.Click += (sender, args) => { SetupMoneylineOdds(openOddsHolder, closeOddsHolder); };
        }

        public override void OnResume()
        {
            base.OnResume();
            // Runs before observing, so the panels show whatever game the view model already
            // holds. If none is loaded yet, SetupUI logs and returns, and a later Game delivered
            // through OnChanged fills the panels.
            SetupUI();
            if (seeAllOdds != null)
                seeAllOdds.Click += (sender, args) =>
                {
                    global::Android.Util.Log.Debug(Class.SimpleName, "seeAllOdds text clicked");
                    // Hands page index 3 to the shared view model; this fragment does not change
                    // pages itself.
                    viewModel.UpdateCurrentPage(3);
                };
            // Registering with this fragment as owner ties delivery to its lifecycle. The matching
            // RemoveObserver in OnPause pairs each registration with a removal.
            viewModel.gameLiveData.Observe(this, this);
        }

        public override void OnPause()
        {
            base.OnPause();
            viewModel.gameLiveData.RemoveObserver(this);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Clearing after the base call throws away anything written into the bundle, so a
            // recreated fragment gets no saved values from this method.
            outState.Clear();
            global::Android.Util.Log.Debug(Class.SimpleName, "outState cleared");
        }

        private void SetupUI()
        {
            try
            {
                // Null-conditional access lets a missing view model, game wrapper or game all end
                // in the early return below.
                SAOGame game = viewModel?.game?.saoGame;


                if (game == null)
                {
                    global::Android.Util.Log.Debug(Class.SimpleName, "game is null");
                    return;
                }

                // Order matters here. The Set*FlagColors calls first reset the drawables and
                // tints, and the color filters below then apply team colors or hide any flag piece
                // whose color is missing.
                SetAwayFlagColors(game?.away?.colors);
                SetHomeFlagColors(game?.home?.colors);

                // Only the home logo load registers this fragment as Glide listener, so that one
                // load alone decides whether the flags or both logos are shown.
                if (game?.away?.logo != null) Glide.With(awayLogo.Context).Load(game?.away?.logo).Into(awayLogo);
                if (game?.home?.logo != null)
                    Glide.With(homeLogo.Context).Load(game?.home?.logo).Listener(this).Into(homeLogo);

                // Color.ParseColor throws on a string it cannot parse. The catch below then prints
                // the error, and the rest of SetupUI is skipped, including the odds panels and the
                // names.
                if (game.away?.colors?.primary != null)
                    awayFlagMain.SetColorFilter(Color.ParseColor(game?.away?.colors?.primary));
                else awayFlagMain.Visibility = ViewStates.Invisible;


                if (game.away?.colors?.secondary != null)
                    awayFlagStripe.SetColorFilter(Color.ParseColor(game?.away?.colors?.secondary));
                else awayFlagStripe.Visibility = ViewStates.Invisible;


                if (game.home?.colors?.primary != null)
                    homeFlagMain.SetColorFilter(Color.ParseColor(game?.home?.colors?.primary));
                else homeFlagMain.Visibility = ViewStates.Invisible;


                if (game.home?.colors?.secondary != null)
                    homeFlagStripe.SetColorFilter(Color.ParseColor(game?.home?.colors?.secondary));
                else homeFlagStripe.Visibility = ViewStates.Invisible;

                // Restores the last tab: the stored index picks which tab to select and which
                // Setup method fills the holders. With nothing stored the default 0 shows spread,
                // and any value other than 0, 1 or 2 leaves both the selection and the holders
                // unchanged.
                switch (Preferences.Get(GAME_LINES_TAB_SELECTED, 0))
                {
                    case 0:
                        spreadTab?.Select();
                        SetupSpreadOdds(openOddsHolder, closeOddsHolder);
                        break;
                    case 1:
                        totalTab?.Select();
                        SetupTotalOdds(openOddsHolder, closeOddsHolder);
                        break;
                    case 2:
                        moneyLineTab?.Select();
                        SetupMoneylineOdds(openOddsHolder, closeOddsHolder);
                        break;
                }

                if (openLabel != null && game.state != null)
                    openLabel.Text = game.state.ToLower().Equals("live") ? "LIVE" : "OPEN";

                // Preferred sport ids 7 and 8 show each team's hashtag, and every other sport
                // shows the mascot. A missing value shows as empty text.
                if (DataManager.Manager.PreferredSport.Id == 7 || DataManager.Manager.PreferredSport.Id == 8)
                {
                    if (awayName != null) awayName.Text = game.away?.hashtag ?? "";
                    if (homeName != null) homeName.Text = game.home?.hashtag ?? "";
                }
                else
                {
                    if (awayName != null) awayName.Text = game.away?.mascot ?? "";
                    if (homeName != null) homeName.Text = game.home?.mascot ?? "";
                }
            }
            catch (Exception e)
            {
                // Any failure in SetupUI is only written to the console, so the views keep
                // whatever state the earlier steps reached.
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Both branches load the same two drawables and differ only in where the tint comes from.
        /// With no colors object, both pieces use fixed defaults; with one, a missing primary or
        /// secondary falls back to the same default. Tints are set only on Lollipop and later, so
        /// older versions keep the untinted drawables.
        /// </summary>
        private void SetAwayFlagColors(SAOColors awayColors)
        {
            if (awayColors == null)
            {
                awayFlagMain.SetImageResource(Resource.Drawable.away_rect1);
                awayFlagStripe.SetImageResource(Resource.Drawable.away_rect2);
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    awayFlagMain.ImageTintList =
                        global::Android.Content.Res.ColorStateList.ValueOf(Color.ParseColor("#1a155c"));
                    awayFlagStripe.ImageTintList =
                        global::Android.Content.Res.ColorStateList.ValueOf(Color.ParseColor("#d66835"));
                }
            }
            else
            {
                awayFlagMain.SetImageResource(Resource.Drawable.away_rect1);
                awayFlagStripe.SetImageResource(Resource.Drawable.away_rect2);
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    awayFlagMain.ImageTintList =
                        global::Android.Content.Res.ColorStateList.ValueOf(Color.ParseColor(awayColors?.primary ?? "#1a155c"));
                    awayFlagStripe.ImageTintList =
                        global::Android.Content.Res.ColorStateList.ValueOf(Color.ParseColor(awayColors?.secondary ?? "#d66835"));
                }
            }
        }

        /// <summary>
        /// Works like SetAwayFlagColors but with its own default tints, and it reuses the away
        /// drawables for the home flag.
        /// </summary>
        private void SetHomeFlagColors(SAOColors homeColors)
        {
            if (homeColors == null)
            {
                homeFlagMain.SetImageResource(Resource.Drawable.away_rect1);
                homeFlagStripe.SetImageResource(Resource.Drawable.away_rect2);

                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    homeFlagMain.ImageTintList =
                        global::Android.Content.Res.ColorStateList.ValueOf(Color.ParseColor("#cf4845"));
                    homeFlagStripe.ImageTintList =
                        global::Android.Content.Res.ColorStateList.ValueOf(Color.ParseColor("#c5d151"));
                }
            }
            else
            {
                homeFlagMain.SetImageResource(Resource.Drawable.away_rect1);
                homeFlagStripe.SetImageResource(Resource.Drawable.away_rect2);
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    homeFlagMain.ImageTintList =
                        global::Android.Content.Res.ColorStateList.ValueOf(Color.ParseColor(homeColors.primary ?? "#cf4845"));
                    homeFlagStripe.ImageTintList =
                        global::Android.Content.Res.ColorStateList.ValueOf(Color.ParseColor(homeColors.secondary ?? "#c5d151"));
                }
            }
        }

        /// <summary>
        /// Fills both holders with spread rows. The close holder always shows current odds, and the
        /// open holder shows live odds when the game is live and opening odds otherwise. When there
        /// are no odds the method returns right after clearing, so the panels end up empty rather
        /// than stale.
        /// </summary>
        private void SetupSpreadOdds(ViewGroup openOddsHolder, ViewGroup closeOddsHolder)
        {
            // Written before anything else, so even after an early return this tab is the one
            // restored next time.
            Preferences.Set(GAME_LINES_TAB_SELECTED, 0);
            openOddsHolder.RemoveAllViews();
            closeOddsHolder.RemoveAllViews();

            var odds = viewModel?.game?.saoGame?.odds;

            if (odds == null)
                return;

            var awayFav = "";
            var homeFav = "";
            var awayFavLive = "";
            var homeFavLive = "";
            var awayFavOpen = "";
            var homeFavOpen = "";

            if (odds != null)
            {
                // getFavorite sets the sign placed before the shared spread value. "away" makes
                // the away side negative and the home side positive, any other non-null answer
                // does the reverse, and null leaves both unsigned. For example, an away favorite
                // with value 3.5 shows away "-3.5" and home "+3.5".
                if (DataManager.Manager.getFavorite(odds.current?.spread) == null)
                {
                    awayFav = "";
                    homeFav = "";
                }
                else if (DataManager.Manager.getFavorite(odds.current?.spread).Equals("away"))
                {
                    awayFav = "-";
                    homeFav = "+";
                }
                else
                {
                    awayFav = "+";
                    homeFav = "-";
                }
            }

            // The same sign rule applied to live odds; these signs are used only when the game
            // state is live.
            if (odds == null || DataManager.Manager.getFavorite(odds.live?.spread) == null)
            {
                awayFavLive = "";
                homeFavLive = "";
            }
            else if (DataManager.Manager.getFavorite(odds.live?.spread).Equals("away"))
            {
                awayFavLive = "-";
                homeFavLive = "+";
            }
            else
            {
                awayFavLive = "+";
                homeFavLive = "-";
            }

            // The same sign rule for opening odds, used in the open holder when the game is not
            // live.
            if (DataManager.Manager.getFavorite(odds.open?.spread) == null)
            {
                awayFavOpen = "";
                homeFavOpen = "";
            }
            else if (DataManager.Manager.getFavorite(odds.open?.spread).Equals("away"))
            {
                awayFavOpen = "-";
                homeFavOpen = "+";
            }
            else
            {
                awayFavOpen = "+";
                homeFavOpen = "-";
            }

            // Inflated with a null parent because AddView attaches it below. The same spread row
            // layout serves both holders.
            var closeOp = LayoutInflater.Inflate(Resource.Layout.game_lines_odds_spread, null);
            var closeOpAway = closeOp.FindViewById<TextView>(Resource.Id.openAway);
            var closeOpAwayPrice = closeOp.FindViewById<TextView>(Resource.Id.openAwayPrice);
            var closeOpHome = closeOp.FindViewById<TextView>(Resource.Id.openHome);
            var closeOpHomePrice = closeOp.FindViewById<TextView>(Resource.Id.openHomePrice);

            closeOpAway.Text = odds.current?.spread?.value != null ? $"{awayFav}{odds.current?.spread?.value}" : "";

            // Positive prices get an explicit plus sign: 110 becomes "+110", -110 stays "-110" and
            // 0 prints as "0". A missing price shows as empty text.
            closeOpAwayPrice.Text = odds.current?.spread?.away != null
                ? odds.current?.spread?.away > 0 ? $"+{odds.current?.spread?.away}" : $"{odds.current?.spread?.away}"
                : "";

            closeOpHome.Text = odds.current?.spread?.value != null ? $"{homeFav}{odds.current?.spread?.value}" : "";

            closeOpHomePrice.Text = odds.current?.spread?.home != null
                ? odds.current?.spread?.home > 0 ? $"+{odds.current.spread.home}" : $"{odds.current.spread.home}"
                : "";
            closeOddsHolder.AddView(closeOp);

            var openOp = LayoutInflater.Inflate(Resource.Layout.game_lines_odds_spread, null);
            var openOpAway = openOp.FindViewById<TextView>(Resource.Id.openAway);
            var openOpAwayPrice = openOp.FindViewById<TextView>(Resource.Id.openAwayPrice);
            var openOpHome = openOp.FindViewById<TextView>(Resource.Id.openHome);
            var openOpHomePrice = openOp.FindViewById<TextView>(Resource.Id.openHomePrice);

            // Chooses the source for the second panel: live odds for a live game, opening odds
            // otherwise. The label text set in SetupUI follows the same test.
            if (viewModel?.game?.saoGame?.state != null && viewModel.game.saoGame.state.ToLower().Equals("live"))
            {
                openOpAway.Text = odds.live?.spread?.value != null ? $"{awayFavLive}{odds.live?.spread?.value}" : "";

                openOpAwayPrice.Text = odds.live?.spread?.away != null
                    ? odds.live?.spread?.away > 0 ? $"+{odds.live?.spread?.away}" : $"{odds.live?.spread?.away}"
                    : "";

                openOpHome.Text = odds.live?.spread?.value != null ? $"{homeFavLive}{odds.live?.spread?.value}" : "";

                openOpHomePrice.Text = odds.live?.spread?.home != null
                    ? odds.live?.spread?.home > 0 ? $"+{odds.live?.spread?.home}" : $"{odds.live?.spread?.home}"
                    : "";
            }
            else
            {
                openOpAway.Text = odds.open?.spread?.value != null ? $"{awayFavOpen}{odds.open?.spread?.value}" : "";

                openOpAwayPrice.Text = odds.open?.spread?.away != null
                    ? odds.open?.spread?.away > 0 ? $"+{odds.open?.spread?.away}" : $"{odds.open?.spread?.away}"
                    : "";

                openOpHome.Text = odds.open?.spread?.value != null ? $"{homeFavOpen}{odds.open?.spread?.value}" : "";

                openOpHomePrice.Text = odds.open?.spread?.home != null
                    ? odds.open?.spread?.home > 0 ? $"+{odds.open?.spread?.home}" : $"{odds.open?.spread?.home}"
                    : "";
            }

            openOddsHolder.AddView(openOp);
        }

        /// <summary>
        /// Builds the total panels in the spread row layout. The away slot shows the line with an
        /// "o" prefix and the over price, and the home slot shows the line with a "u" prefix and
        /// the under price. For example, value 47.5 gives "o47.5" and "u47.5".
        /// </summary>
        private void SetupTotalOdds(ViewGroup openOddsHolder, ViewGroup closeOddsHolder)
        {
            Preferences.Set(GAME_LINES_TAB_SELECTED, 1);
            openOddsHolder.RemoveAllViews();
            closeOddsHolder.RemoveAllViews();

            var odds = viewModel.game.saoGame.odds;

            var view = LayoutInflater.Inflate(Resource.Layout.game_lines_odds_spread, null);

            var openOpAway = view.FindViewById<TextView>(Resource.Id.openAway);
            var openOpAwayPrice = view.FindViewById<TextView>(Resource.Id.openAwayPrice);
            var openOpHome = view.FindViewById<TextView>(Resource.Id.openHome);
            var openOpHomePrice = view.FindViewById<TextView>(Resource.Id.openHomePrice);

            openOpAway.Text = odds?.current?.total?.value != null ? $"o{odds?.current?.total?.value}" : "";

            openOpAwayPrice.Text = odds?.current?.total?.over != null
                ? odds?.current?.total?.over > 0 ? $"+{odds?.current?.total?.over}" : $"{odds?.current?.total?.over}"
                : "";

            openOpHome.Text = odds?.current?.total?.value != null ? $"u{odds?.current?.total?.value}" : "";

            openOpHomePrice.Text = odds?.current?.total?.under != null
                ? odds?.current?.total?.under > 0 ? $"+{odds?.current?.total?.under}" : $"{odds?.current?.total?.under}"
                : "";

            // As with spread, current odds go to the close holder and live or opening odds go to
            // the open holder.
            closeOddsHolder.AddView(view);

            var openTotalOp = LayoutInflater.Inflate(Resource.Layout.game_lines_odds_spread, null);

            var openTotalOpAway = openTotalOp.FindViewById<TextView>(Resource.Id.openAway);
            var openTotalOpAwayPrice = openTotalOp.FindViewById<TextView>(Resource.Id.openAwayPrice);
            var openTotalOpHome = openTotalOp.FindViewById<TextView>(Resource.Id.openHome);
            var openTotalOpHomePrice = openTotalOp.FindViewById<TextView>(Resource.Id.openHomePrice);

            if (viewModel.game.saoGame.state != null && viewModel.game.saoGame.state.ToLower().Equals("live"))
            {
                openTotalOpAway.Text = odds?.live?.total?.over != null ? $"o{odds?.live?.total?.value}" : "";
                openTotalOpAwayPrice.Text = odds?.live?.total?.over != null
                    ? odds?.live?.total?.over > 0 ? $"+{odds?.live?.total?.over}" : $"{odds?.live?.total?.over}"
                    : "";
                openTotalOpHome.Text = odds?.live?.total?.over != null ? $"u{odds?.live?.total?.value}" : "";
                openTotalOpHomePrice.Text = odds?.live?.total?.over != null
                    ? odds?.live?.total?.under > 0 ? $"+{odds?.live?.total?.under}" : $"{odds?.live?.total?.under}"
                    : "";
            }
            else
            {
                openTotalOpAway.Text = odds?.open?.total?.over != null ? $"o{odds?.open?.total?.value}" : "";
                openTotalOpAwayPrice.Text = odds?.open?.total?.over != null
                    ? odds?.open?.total?.over > 0 ? $"+{odds?.open?.total?.over}" : $"{odds?.open?.total?.over}"
                    : "";
                openTotalOpHome.Text = odds?.open?.total?.over != null ? $"u{odds?.open?.total?.value}" : "";
                openTotalOpHomePrice.Text = odds?.open?.total?.over != null
                    ? odds?.open?.total?.under > 0 ? $"+{odds?.open?.total?.under}" : $"{odds?.open?.total?.under}"
                    : "";
            }

            openOddsHolder.AddView(openTotalOp);
        }

        /// <summary>
        /// Moneyline uses its own layout with one price per team. The close holder gets current
        /// prices and the open holder gets live or opening prices, with the same plus-sign
        /// formatting as spread prices.
        /// </summary>
        private void SetupMoneylineOdds(ViewGroup openOddsHolder, ViewGroup closeOddsHolder)
        {
            Preferences.Set(GAME_LINES_TAB_SELECTED, 2);
            openOddsHolder.RemoveAllViews();
            closeOddsHolder.RemoveAllViews();

            var odds = viewModel.game.saoGame.odds;
            var game = viewModel.game.saoGame;

            var view = LayoutInflater.Inflate(Resource.Layout.game_lines_odds_moneyline, null);

            var openOpAwayPrice = view.FindViewById<TextView>(Resource.Id.awayPrice);
            var openOpHomePrice = view.FindViewById<TextView>(Resource.Id.homePrice);

            openOpAwayPrice.Text = odds?.current?.moneyline?.away != null
                ? odds?.current?.moneyline?.away > 0 ? $"+{odds?.current?.moneyline?.away}" : $"{odds?.current?.moneyline?.away}"
                : "";

            openOpHomePrice.Text = odds?.current?.moneyline?.home != null
                ? odds?.current?.moneyline?.home > 0 ? $"+{odds?.current?.moneyline?.home}" : $"{odds?.current?.moneyline?.home}"
                : "";

            closeOddsHolder.AddView(view);

            var openMoneylineOp = LayoutInflater.Inflate(Resource.Layout.game_lines_odds_moneyline, null);

            var openMoneylineOpAwayPrice = openMoneylineOp.FindViewById<TextView>(Resource.Id.awayPrice);
            var openMoneylineOpHomePrice = openMoneylineOp.FindViewById<TextView>(Resource.Id.homePrice);

            // The same choice between live and opening odds as the other tabs make.
            if (game.state != null && game.state.ToLower().Equals("live"))
            {
                openMoneylineOpHomePrice.Text = odds?.live?.moneyline?.home != null
                    ? odds?.live?.moneyline?.home > 0 ? $"+{odds?.live?.moneyline?.home}" : $"{odds?.live?.moneyline?.home}"
                    : "";
                openMoneylineOpAwayPrice.Text = odds?.live?.moneyline?.away != null
                    ? odds?.live?.moneyline?.away > 0 ? $"+{odds?.live?.moneyline?.away}" : $"{odds?.live?.moneyline?.away}"
                    : "";
            }
            else
            {
                openMoneylineOpHomePrice.Text = odds?.open?.moneyline?.home != null
                    ? odds?.open?.moneyline?.home > 0 ? $"+{odds?.open?.moneyline?.home}" : $"{odds?.open?.moneyline?.home}"
                    : "";
                openMoneylineOpAwayPrice.Text = odds?.open?.moneyline?.away != null
                    ? odds?.open?.moneyline?.away > 0 ? $"+{odds?.open?.moneyline?.away}" : $"{odds?.open?.moneyline?.away}"
                    : "";
            }

            openOddsHolder.AddView(openMoneylineOp);
        }

        /// <summary>
        /// Glide calls this when the home logo fails to load: the flags come back and both logos
        /// are hidden, even if the away logo loaded. Returning false lets Glide carry on with its
        /// own failure handling for the target.
        /// </summary>
        public bool OnLoadFailed(GlideException p0, Java.Lang.Object p1, ITarget p2, bool p3)
        {
            awayFlagMain.Visibility = ViewStates.Visible;
            awayFlagStripe.Visibility = ViewStates.Visible;
            homeFlagMain.Visibility = ViewStates.Visible;
            homeFlagStripe.Visibility = ViewStates.Visible;
            homeLogo.Visibility = ViewStates.Gone;
            awayLogo.Visibility = ViewStates.Gone;
            return false;
        }

        /// <summary>
        /// After a successful home logo load, the flags are hidden and both logos are shown.
        /// Returning false lets Glide still put the image into the view.
        /// </summary>
        public bool OnResourceReady(Java.Lang.Object p0, Java.Lang.Object p1, ITarget p2, Bumptech.Glide.Load.DataSource p3,
            bool p4)
        {
            awayFlagMain.Visibility = ViewStates.Invisible;
            awayFlagStripe.Visibility = ViewStates.Invisible;
            homeFlagMain.Visibility = ViewStates.Invisible;
            homeFlagStripe.Visibility = ViewStates.Invisible;
            homeLogo.Visibility = ViewStates.Visible;
            awayLogo.Visibility = ViewStates.Visible;

            return false;
        }

        public void OnChanged(Java.Lang.Object p0)
        {
            // Every change is logged before the type check, even when the value is not a Game.
            EventLogger.Logger.logEvent("game_summary_lines_updated", (List<string>) null, (List<string>) null);
            // Only a Game value triggers a redraw, and SetupUI reads the game from the view model,
            // not from p0.
            if (p0 is Game) SetupUI();
        }
    }
}
