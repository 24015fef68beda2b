/*
 * Shows a bottom sheet with the odds for one futures entry, which is either a player or a team,
 * and compares those odds across a list of books. NewInstance passes the odds, the books and a
 * type string to the fragment through private fields. When the dialog is shown, the sheet is
 * forced fully open. OnViewCreated looks up every widget, and then OnResume picks the player or
 * team layout, depending on whether the odds carry a player, before binding the comparison view.
 * Team colors are hex strings turned into tints on drawable backgrounds, and images are loaded
 * with Glide.
 */
using System;
using System.Collections.Generic;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using Bumptech.Glide;
using Google.Android.Material.BottomSheet;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.Games.Golf;
using Color = Android.Graphics.Color;
using Android.Content;
using Android.Graphics;
using Android.Widget;

namespace VelriDor.Android.Classes.UI.Odds.Futures
{
    public class FuturesBottomSheetFragment : BottomSheetDialogFragment
    {
        /// <summary>
        /// Game whose home and away moneyline records feed the two record methods; if it or any
        /// link below it is null, they show a zero record.
        /// </summary>
        private SAOGame thisGame;
        /// <summary>
        /// Odds shown by the sheet; a non-null player selects the player layout, otherwise its team
        /// fills the away side.
        /// </summary>
        private SAOOdds futureOdds;
        /// <summary>
        /// Books passed unchanged to the comparison view in OnResume.
        /// </summary>
        private List<SAOBookObject> myBooks;
        private string type;

        /// <summary>
        /// Away widgets are the left-hand views of the layout.
        /// </summary>
        ImageView awayDecorationPrimary;
        ImageView awayDecorationSecondary;
        ImageView awayLogo;
        TextView awayMascot;
        TextView awayHashTag;
        TextView awayRecord;

        /// <summary>
        /// Home widgets are the right-hand views; the player layout draws the player's team colors
        /// and logo here.
        /// </summary>
        ImageView homeDecorationPrimary;
        ImageView homeDecorationSecondary;
        ImageView homeLogo;
        TextView homeMascot;
        TextView homeHashTag;
        TextView homeRecord;

        ImageView playerProfile;
        TextView playerName;

        TextView gameDate;

        FuturesCompareView oddsCompareView;
        /// <summary>
        /// Looked up but hidden on every resume; only oddsCompareView is bound with data.
        /// </summary>
        GolfPropOddsCompareView golfPropOddsCompareView;

        public static FuturesBottomSheetFragment NewInstance(SAOOdds saoGolfOdds, List<SAOBookObject> golfBooks, string type)
        {
            // Fields are set only here, not through fragment arguments, so an instance made by the
            // default constructor has null futureOdds, and OnResume dismisses it.
            return new FuturesBottomSheetFragment
            {
                futureOdds = saoGolfOdds,
                myBooks = golfBooks,
                type = type
            };
        }

        public override global::Android.App.Dialog OnCreateDialog(global::Android.OS.Bundle savedInstanceState)
        {
            global::Android.App.Dialog dialog = base.OnCreateDialog(savedInstanceState);
            // On each show, the sheet container is found by the design_bottom_sheet id and its
            // behavior is set to expanded, so the sheet opens at full height instead of its
            // collapsed peek height.
            dialog.ShowEvent += (sender, args) =>
            {
                BottomSheetDialog d = (BottomSheetDialog)sender;
                FrameLayout bottomSheet = d.FindViewById<FrameLayout>(Resource.Id.design_bottom_sheet);
                BottomSheetBehavior.From(bottomSheet).State = BottomSheetBehavior.StateExpanded;
            };
            return dialog;
        }

        public override global::Android.Views.View OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, global::Android.OS.Bundle savedInstanceState)
        {
            // Inflates without attaching to the container, since the dialog fragment adds the
            // returned view itself.
            var view = inflater.Inflate(Resource.Layout.futures_bottom_sheet, container, false);
            return view;
        }

        public override void OnViewCreated(global::Android.Views.View view, global::Android.OS.Bundle savedInstanceState)
        {
            // Widget lookups happen here and must finish before OnResume, whose setup methods use
            // these fields without null checks.
            base.OnViewCreated(view, savedInstanceState);

            // Time
            gameDate = view.FindViewById<TextView>(Resource.Id.futures_game_date);

            // Profile Decorations
            playerProfile = view.FindViewById<ImageView>(Resource.Id.futures_player_profile);
            playerName = view.FindViewById<TextView>(Resource.Id.futures_player_name);

            // Away Profile Decoration
            awayDecorationPrimary = view.FindViewById<ImageView>(Resource.Id.left_profile_dec_1);
            awayDecorationSecondary = view.FindViewById<ImageView>(Resource.Id.left_profile_dec_2);

            // Away Logo & Data
            awayLogo = view.FindViewById<ImageView>(Resource.Id.futures_left_logo);
            awayMascot = view.FindViewById<TextView>(Resource.Id.futures_left_mascot);
            awayHashTag = view.FindViewById<TextView>(Resource.Id.futures_left_hashtag);
            awayRecord = view.FindViewById<TextView>(Resource.Id.futures_left_record);

            // Home Profile Decoration
            homeDecorationPrimary = view.FindViewById<ImageView>(Resource.Id.right_profile_dec_1);
            homeDecorationSecondary = view.FindViewById<ImageView>(Resource.Id.right_profile_dec_2);

            // Home Logo & Data
            homeLogo = view.FindViewById<ImageView>(Resource.Id.futures_right_logo);
            homeMascot = view.FindViewById<TextView>(Resource.Id.futures_right_mascot);
            homeHashTag = view.FindViewById<TextView>(Resource.Id.futures_right_hashtag);
            homeRecord = view.FindViewById<TextView>(Resource.Id.futures_right_record);

            oddsCompareView = view.FindViewById<FuturesCompareView>(Resource.Id.futures_odds_compare_view);
            golfPropOddsCompareView = view.FindViewById<GolfPropOddsCompareView>(Resource.Id.dialog_golf_player_prop_odds);
        }

        public override void OnResume()
        {
            base.OnResume();

            // Without odds there is nothing to show, so the sheet closes itself before any widget
            // is touched.
            if (futureOdds == null)
            {
                Dismiss();
                return;
            }

            // Player props take priority: an entry with both a player and a team still goes to
            // SetUpPlayerProp.
            if (futureOdds != null && futureOdds.player != null)
            {
                SetUpPlayerProp();
            }
            else
            {
                SetUpGameProps();
            }
            // This runs on every resume, so the comparison is rebound each time the sheet returns
            // to the foreground.
            golfPropOddsCompareView.Visibility = global::Android.Views.ViewStates.Gone;
            oddsCompareView.BindOddsCompareData(Activity, futureOdds, myBooks);

        }

        private void SetUpGameProps()
        { 
            // Player widgets are hidden and both team sides are shown, but only the away side gets
            // data below; the home mascot, hashtag and decorations keep their layout content.
            playerProfile.Visibility = global::Android.Views.ViewStates.Gone;
            playerName.Visibility = global::Android.Views.ViewStates.Gone;
            homeLogo.Visibility = global::Android.Views.ViewStates.Gone;
            awayLogo.Visibility = global::Android.Views.ViewStates.Gone;

            homeDecorationPrimary.Visibility = global::Android.Views.ViewStates.Visible;
            homeDecorationSecondary.Visibility = global::Android.Views.ViewStates.Visible;
            homeLogo.Visibility = global::Android.Views.ViewStates.Visible;
            homeMascot.Visibility = global::Android.Views.ViewStates.Visible;
            homeHashTag.Visibility = global::Android.Views.ViewStates.Visible;

            awayDecorationPrimary.Visibility = global::Android.Views.ViewStates.Visible;
            awayDecorationSecondary.Visibility = global::Android.Views.ViewStates.Visible;
            awayLogo.Visibility = global::Android.Views.ViewStates.Visible;
            awayMascot.Visibility = global::Android.Views.ViewStates.Visible;
            awayHashTag.Visibility = global::Android.Views.ViewStates.Visible;



            // The team's primary and secondary colors must be strings that Color.ParseColor
            // accepts, such as "#1a155c"; it throws on anything else.
            SAOTeam team = futureOdds.team;
            awayMascot.Text = team.mascot;
            awayHashTag.Text = team.hashtag;
            var primary = team.colors.primary;
            var secondary = team.colors.secondary;
            var logo = team.logo;

            // Each shape drawable is tinted with a team color and set as a background, so the
            // circle and the background shape take the team's two colors.
            var primaryBackground = ContextCompat.GetDrawable(Context, Resource.Drawable.components_parlay_circle);
            DrawableCompat.SetTint(primaryBackground, (int)Color.ParseColor(primary));
            awayDecorationPrimary.SetBackgroundDrawable(primaryBackground);

            var secondaryBackground = ContextCompat.GetDrawable(Context, Resource.Drawable.components_parlay_background);
            DrawableCompat.SetTint(secondaryBackground, (int)Color.ParseColor(secondary));
            awayDecorationSecondary.SetBackgroundDrawable(secondaryBackground);

            Glide.With(Activity)
                .Load(logo)
                .Into(awayLogo);

            var time = futureOdds.date;

            // The date label is hidden only when the odds carry a date; with no date it keeps the
            // visibility set by the layout.
            if (time != null)
            {
                Utils.UnixTimeStampToDateTime((double)time.Value);
                gameDate.Visibility = global::Android.Views.ViewStates.Gone;
            }


        }

        private void SetUpPlayerProp()
        {
            // Only the home side is filled here; the away views keep whatever the layout sets.
            homeDecorationPrimary.Visibility = global::Android.Views.ViewStates.Visible;
            homeDecorationSecondary.Visibility = global::Android.Views.ViewStates.Visible;
            homeLogo.Visibility = global::Android.Views.ViewStates.Visible;
            playerProfile.Visibility = global::Android.Views.ViewStates.Visible;
            playerName.Visibility = global::Android.Views.ViewStates.Visible;

            // First and last name go on separate lines of the same label.
            playerName.Text = futureOdds.player.first_name + "\n" + futureOdds.player.last_name;

            string primary = "";
            string secondary = "";
            string logo = "";

            // A missing team, colors object or color value falls back to a fixed hex color, so a
            // player without team data still gets a tint; the logo stays null when the team is
            // missing.
            primary = futureOdds.player.team?.colors?.primary ?? "#1a155c";
            secondary = futureOdds.player.team?.colors?.secondary ?? "#d66835";
            logo = futureOdds.player.team?.logo;

            Glide.With(Activity)
                .Load(logo)
                .Into(homeLogo);
            // The image URL is built from the lower-cased hashtag of the preferred sport and the
            // player's xml_id, so the picture depends on the current sport setting as well as the
            // odds; the result is circle-cropped.
            var playerImageUrl = PlayerUtils.GetPlayerImageURL(DataManager.Manager.PreferredSport.Hashtag.ToLower(), futureOdds.player.xml_id);
            Glide.With(Activity)
                .Load(playerImageUrl)
                .CircleCrop()
                .Into(playerProfile);

            // Same tinting as in the team layout, but using the button_android and
            // components_bubble shapes on the home side.
            var primaryBackground = ContextCompat.GetDrawable(Context, Resource.Drawable.button_android);
            DrawableCompat.SetTint(primaryBackground, (int)Color.ParseColor(primary));
            homeDecorationPrimary.SetBackgroundDrawable(primaryBackground);

            var secondaryBackground = ContextCompat.GetDrawable(Context, Resource.Drawable.components_bubble);
            DrawableCompat.SetTint(secondaryBackground, (int)Color.ParseColor(secondary));
            homeDecorationSecondary.SetBackgroundDrawable(secondaryBackground);
        }

        private void SetHomeTeamRecord()
        {
           
            // The record reads wins-losses, with -ties added when the preferred sport Id is 1 or
            // 4. For example, 10 wins, 5 losses and 2 ties give "10-5", or "10-5-2" for Id 1 or 4.
            // A null game, side, records or moneyline gives "0-0" or "0-0-0".
            SAOGame saoGame = thisGame;
            string wins=(saoGame?.home?.records?.moneyline != null) ? saoGame?.home?.records?.moneyline.wins.ToString() : "0";
            String losses = (saoGame?.home?.records?.moneyline != null) ? saoGame?.home?.records?.moneyline.losses.ToString() : "0";
            String ties = (saoGame?.home?.records?.moneyline != null) ? saoGame?.home?.records?.moneyline.ties.ToString() : "0";
         
            var record = wins + "-" + losses;
            if (DataManager.Manager.PreferredSport.Id == 1 || DataManager.Manager.PreferredSport.Id == 4)
            {
                record += "-" + ties;
            }

            homeRecord.Text = record;

        }

        private void SetAwayTeamRecord()
        {
          
            // Mirrors SetHomeTeamRecord, but uses the away side's moneyline record and writes to
            // awayRecord.
            SAOGame saoGame = thisGame;
            string wins = (saoGame?.away?.records?.moneyline != null) ? saoGame?.away?.records?.moneyline.wins.ToString() : "0";
            String losses = (saoGame?.away?.records?.moneyline != null) ? saoGame?.away?.records?.moneyline.losses.ToString() : "0";
            String ties = (saoGame?.away?.records?.moneyline != null) ? saoGame?.away?.records?.moneyline.ties.ToString() : "0";

            var record = wins + "-" + losses;
            if (DataManager.Manager.PreferredSport.Id == 1 || DataManager.Manager.PreferredSport.Id == 4)
            {
                record += "-" + ties;
            }

            awayRecord.Text = record;

        }
    }
}
