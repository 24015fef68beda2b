/*
 * Shows a bottom-sheet dialog detailing one expert pick against market odds. NewInstance stores
 * the pick and the market data, and OnCreateDialog makes the sheet open fully expanded.
 * OnViewCreated binds the views, and the data is applied in OnResume. That step dismisses the
 * sheet when both objects are missing, fills either a player-prop header or a two-team game
 * header, then hands both objects to ExpertPickOddsCompareView. Team colors tint triangle
 * drawables behind the logos, and Glide loads the logos and player photo.
 */
using Google.Android.Material.BottomSheet;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using JallaTra.Core.Models;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using Android.Graphics.Drawables;
using Android.Graphics;
using VelriDor.Android.Classes.UI.Games.Golf;
using System;

namespace VelriDor.Android.Classes.UI.ExpertPicks
{
    /// <summary>
    /// Both data objects arrive through NewInstance; nothing is read from arguments or saved state.
    /// </summary>
    public class ExpertPickBottomSheetFragment : BottomSheetDialogFragment
    {
        /// <summary>
        /// Held as plain fields. A sheet recreated by the framework starts with both fields null,
        /// which makes OnResume dismiss it.
        /// </summary>
        private SAOMarketOddsData saoMarketOddsData;
        private SAOOddsCompareExpertPick saoOddsCompareExpertPick;
        private ImageView awayDecorationPrimary, awayDecorationSecondary, awayLogo;
        private TextView awayMascot, awayHashTag, awayRecord;
        private ImageView homeDecorationPrimary, homeDecorationSecondary, homeLogo;
        private TextView homeMascot, homeHashTag, homeRecord;
        private ImageView playerProfile;
        private TextView playerName, gameDate;
        private ExpertPickOddsCompareView oddsCompareView;
        private GolfPropOddsCompareView golfPropOddsCompareView;

        public static ExpertPickBottomSheetFragment NewInstance(SAOMarketOddsData saoMarketOddsData, SAOOddsCompareExpertPick saoOddsCompareExpertPick)
        {
            ExpertPickBottomSheetFragment fragment = new ExpertPickBottomSheetFragment { saoMarketOddsData = saoMarketOddsData, saoOddsCompareExpertPick = saoOddsCompareExpertPick };
            return fragment;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            Dialog dialog = base.OnCreateDialog(savedInstanceState);
            // The Material bottom-sheet container exists only once the dialog is shown. Setting
            // its behavior to StateExpanded here opens the sheet at full height instead of its
            // collapsed peek height.
            dialog.ShowEvent += (sender, args) =>
            {
                FrameLayout container = (sender as BottomSheetDialog).FindViewById<FrameLayout>(Resource.Id.design_bottom_sheet);
                BottomSheetBehavior behavior = BottomSheetBehavior.From(container);
                behavior.State = BottomSheetBehavior.StateExpanded;
            };

            return dialog;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.expert_pick_bottom_sheet_fragment, container, attachToRoot: false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            gameDate = view.FindViewById<TextView>(Resource.Id.game_date);
            playerProfile = view.FindViewById<ImageView>(Resource.Id.player_profile);
            playerName = view.FindViewById<TextView>(Resource.Id.player_name);

            awayDecorationPrimary = view.FindViewById<ImageView>(Resource.Id.away_decoration_primary);
            awayDecorationSecondary = view.FindViewById<ImageView>(Resource.Id.away_decoration_secondary);
            awayLogo = view.FindViewById<ImageView>(Resource.Id.away_logo);
            awayMascot = view.FindViewById<TextView>(Resource.Id.away_mascot);
            awayHashTag = view.FindViewById<TextView>(Resource.Id.away_hashtag);
            awayRecord = view.FindViewById<TextView>(Resource.Id.away_record);

            homeDecorationPrimary = view.FindViewById<ImageView>(Resource.Id.home_decoration_primary);
            homeDecorationSecondary = view.FindViewById<ImageView>(Resource.Id.home_decoration_secondary);
            homeLogo = view.FindViewById<ImageView>(Resource.Id.home_logo);
            homeMascot = view.FindViewById<TextView>(Resource.Id.home_mascot);
            homeHashTag = view.FindViewById<TextView>(Resource.Id.home_hashtag);
            homeRecord = view.FindViewById<TextView>(Resource.Id.home_record);

            oddsCompareView = view.FindViewById<ExpertPickOddsCompareView>(Resource.Id.odds_compare_view);
            golfPropOddsCompareView = view.FindViewById<GolfPropOddsCompareView>(Resource.Id.golf_prop_odds_compare);
        }

        public override void OnResume()
        {
            base.OnResume();

            // Dismisses only when both objects are null; with just one present, the setup below
            // still runs.
            if (saoMarketOddsData == null && saoOddsCompareExpertPick == null)
            {
                Dismiss();
                return;
            }

            // Without a pick, the else branch runs and the screen path has empty segments.
            // Example: sport "nfl" with type "spread" gives "premium/nfl/odds_compare/spread".
            if (saoOddsCompareExpertPick != null && saoOddsCompareExpertPick.player_prop)
            {
                EventLogger.Logger.setCurrentScreen(Activity, $"premium/{saoOddsCompareExpertPick?.sport}/odds_compare/player_prop");
                SetUpPlayerProp();
            }
            else
            {
                EventLogger.Logger.setCurrentScreen(Activity, $"premium/{saoOddsCompareExpertPick?.sport}/odds_compare/{saoOddsCompareExpertPick?.type}");
                SetUpGameProps();
            }

            // The golf view is hidden in both branches, and the odds comparison is bound in both,
            // with either object possibly null.
            golfPropOddsCompareView.Visibility = ViewStates.Gone;
            oddsCompareView.BindOddsCompareData(Activity, saoOddsCompareExpertPick, saoMarketOddsData);
        }

        /// <summary>
        /// Expects market data whose this_event has home and away teams with colors. Those objects
        /// are dereferenced without a null check after the first ?., and each color must be a
        /// string Color.ParseColor accepts, such as #RRGGBB.
        /// </summary>
        private void SetUpGameProps()
        {
            // Player-prop widgets are hidden here because a shown player-prop sheet could leave
            // them visible on a later resume.
            playerProfile.Visibility = ViewStates.Gone;
            playerName.Visibility = ViewStates.Gone;

            homeLogo.Visibility = ViewStates.Gone;
            awayLogo.Visibility = ViewStates.Gone;

            homeDecorationPrimary.Visibility = ViewStates.Visible;
            homeDecorationSecondary.Visibility = ViewStates.Visible;
            homeLogo.Visibility = ViewStates.Visible;
            homeMascot.Visibility = ViewStates.Visible;
            homeHashTag.Visibility = ViewStates.Visible;
            awayDecorationPrimary.Visibility = ViewStates.Visible;
            awayDecorationSecondary.Visibility = ViewStates.Visible;
            awayLogo.Visibility = ViewStates.Visible;
            awayMascot.Visibility = ViewStates.Visible;
            awayHashTag.Visibility = ViewStates.Visible;

            var awayTeam = saoMarketOddsData?.this_event.away;
            awayMascot.Text = awayTeam.mascot;
            awayHashTag.Text = awayTeam.hashtag;
            SetAwayTeamRecord();

            var homeTeam = saoMarketOddsData?.this_event.home;
            homeMascot.Text = homeTeam.mascot;
            homeHashTag.Text = homeTeam.hashtag;
            SetHomeTeamRecord();

            string homePrimaryHex = homeTeam.colors.primary;
            string homeSecondaryHex = homeTeam.colors.secondary;
            string homeLogoUrl = homeTeam.logo;

            string awayPrimaryHex = awayTeam.colors.primary;
            string awaySecondaryHex = awayTeam.colors.secondary;
            string awayLogoUrl = awayTeam.logo;

            // The home side uses the small triangle drawables (upper-right and bottom-left), the
            // away side the large ones (upper-right and lower-left). Each is tinted with the
            // team's primary or secondary color and set as the decoration's background.
            var homePrimaryDrawable = ContextCompat.GetDrawable(Context, Resource.Drawable.triangle_small_ur);
            DrawableCompat.SetTint(homePrimaryDrawable, Color.ParseColor(homePrimaryHex));
            homeDecorationPrimary.SetBackgroundDrawable(homePrimaryDrawable);

            var homeSecondaryDrawable = ContextCompat.GetDrawable(Context, Resource.Drawable.triangle_small_bl);
            DrawableCompat.SetTint(homeSecondaryDrawable, Color.ParseColor(homeSecondaryHex));
            homeDecorationSecondary.SetBackgroundDrawable(homeSecondaryDrawable);
            Glide.With(Activity).Load(homeLogoUrl).Into(homeLogo);

            var awayPrimaryDrawable = ContextCompat.GetDrawable(Context, Resource.Drawable.triangle_large_ur);
            DrawableCompat.SetTint(awayPrimaryDrawable, Color.ParseColor(awayPrimaryHex));
            awayDecorationPrimary.SetBackgroundDrawable(awayPrimaryDrawable);

            var awaySecondaryDrawable = ContextCompat.GetDrawable(Context, Resource.Drawable.triangle_large_ll);
            DrawableCompat.SetTint(awaySecondaryDrawable, Color.ParseColor(awaySecondaryHex));
            awayDecorationSecondary.SetBackgroundDrawable(awaySecondaryDrawable);
            Glide.With(Activity).Load(awayLogoUrl).Into(awayLogo);

            // The first market's date is converted with Utils.UnixTimeStampToDateTime and shown on
            // two lines. A time of 7:30 PM on March 5 reads "3/05" then "7:30 PM". A null date
            // leaves gameDate untouched, and the markets list must hold at least one entry.
            var gameTime = saoMarketOddsData?.markets?[0]?.date;
            if (gameTime != null)
            {
                var dateTime = Utils.UnixTimeStampToDateTime((double)gameTime);
                gameDate.Text = $"{dateTime.ToString("M/dd")}\n{dateTime.ToString("h:mm tt")}";
            }
        }

        /// <summary>
        /// Reuses the home-side slots (decorations, logo) for the player's team, whichever side it
        /// plays on.
        /// </summary>
        private void SetUpPlayerProp()
        {
            homeDecorationPrimary.Visibility = ViewStates.Visible;
            homeDecorationSecondary.Visibility = ViewStates.Visible;
            homeLogo.Visibility = ViewStates.Visible;
            playerProfile.Visibility = ViewStates.Visible;
            playerName.Visibility = ViewStates.Visible;

            playerName.Text = saoOddsCompareExpertPick?.player;

            // Only the first player prop decides the side. The comparison lowercases the side, so
            // "Home" also matches, and a missing side leaves isHome null, which selects the away
            // branch.
            var isHome = saoMarketOddsData?.this_event?.odds?.player_props?[0]?.side?.ToLower().Equals("home");
            var primaryColor = "";
            var secondaryColor = "";
            var logoURL = "";

            if (isHome ?? false)
            {
                // Each color falls back to a fixed hex value when the team or its colors are
                // missing, so ParseColor below always gets a string.
                primaryColor = saoMarketOddsData?.this_event?.home?.colors?.primary ?? "#1a155c";
                secondaryColor = saoMarketOddsData?.this_event?.home?.colors?.secondary ?? "#d66835";
                logoURL = saoMarketOddsData.this_event.home.logo;
            }
            else
            {
                primaryColor = saoMarketOddsData?.this_event?.away?.colors?.primary ?? "#cf4845";
                secondaryColor = saoMarketOddsData?.this_event?.away?.colors?.secondary ?? "#c5d151";
                logoURL = saoMarketOddsData?.this_event?.away?.logo;
            }

            Glide.With(Activity).Load(logoURL).Into(homeLogo);

            // The photo URL is built from the pick's sport and the first market's player xml_id,
            // then cropped to a circle.
            var playerImageURL = PlayerUtils.GetPlayerImageURL(saoOddsCompareExpertPick?.sport, saoMarketOddsData?.markets?[0]?.player?.xml_id);
            Glide.With(Activity).Load(playerImageURL).CircleCrop().Into(playerProfile);

            var playerPrimaryDrawable = ContextCompat.GetDrawable(Context, Resource.Drawable.triangle_small_ur);
            DrawableCompat.SetTint(playerPrimaryDrawable, Color.ParseColor(primaryColor));
            homeDecorationPrimary.SetBackgroundDrawable(playerPrimaryDrawable);

            var playerSecondaryDrawable = ContextCompat.GetDrawable(Context, Resource.Drawable.triangle_small_bl);
            DrawableCompat.SetTint(playerSecondaryDrawable, Color.ParseColor(secondaryColor));
            homeDecorationSecondary.SetBackgroundDrawable(playerSecondaryDrawable);
        }

        /// <summary>
        /// A missing moneyline record counts as 0 wins, losses and ties. The format is wins-losses,
        /// with ties appended when the app's preferred sport, not the pick's sport, is MLB or NHL.
        /// Example: 10 wins, 5 losses and 2 ties show as "10-5", or "10-5-2" for those two leagues.
        /// </summary>
        private void SetHomeTeamRecord()
        {
            var game = saoMarketOddsData?.this_event;
            var wins = game?.home?.records?.moneyline != null ? game.home?.records?.moneyline.wins.ToString() : $"{0}";
            var losses = game?.home?.records?.moneyline != null ? game.home?.records?.moneyline.losses.ToString() : $"{0}";
            var ties = game?.home?.records?.moneyline != null ? game.home?.records?.moneyline.ties.ToString() : $"{0}";
            string record = $"{wins}-{losses}";
            if (DataManager.Manager.PreferredSport.Id == Constants.LEAGUE_ID_MLB || DataManager.Manager.PreferredSport.Id == Constants.LEAGUE_ID_NHL)
            {
                record = $"{wins}-{losses}-{ties}";
            }

            homeRecord.Text = record;
        }

        /// <summary>
        /// Mirrors SetHomeTeamRecord for the away team, with the same zero fallback and the same
        /// preferred-sport rule for ties.
        /// </summary>
        private void SetAwayTeamRecord()
        {
            var game = saoMarketOddsData?.this_event;
            var wins = game?.away?.records?.moneyline != null ? game.away?.records?.moneyline.wins.ToString() : $"{0}";
            var losses = game?.away?.records?.moneyline != null ? game.away?.records?.moneyline.losses.ToString() : $"{0}";
            var ties = game?.away?.records?.moneyline != null ? game.away?.records?.moneyline.ties.ToString() : $"{0}";
            string record = $"{wins}-{losses}";
            if (DataManager.Manager.PreferredSport.Id == Constants.LEAGUE_ID_MLB || DataManager.Manager.PreferredSport.Id == Constants.LEAGUE_ID_NHL)
            {
                record = $"{wins}-{losses}-{ties}";
            }
            awayRecord.Text = record;
        }
    }
}
