/*
 * Shows a bottom sheet for one golfer's prop, with a header holding the golfer's name and circular
 * photo over tinted decorations, and a per-book odds comparison below it. NewInstance stores the
 * odds object and the book dictionary in fields. OnCreateDialog makes the sheet open fully
 * expanded, and OnViewCreated looks up the views. OnResume then either dismisses the sheet when
 * there are no odds, or fills the header through SetUpPlayerProp and binds the golf compare view
 * to the same odds and books. The expert-pick compare view in the shared layout is kept hidden.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using Bumptech.Glide;
using Google.Android.Material.BottomSheet;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.Games.Golf;
using AndroidX.Fragment.App;
using VelriDor.Android.Classes.UI.ExpertPicks;
using AndroidX.ViewPager2.Widget;
using Color = Android.Graphics.Color;
using Task = System.Threading.Tasks.Task;
using Orientation = Android.Widget.Orientation;
using View = Android.Views.View;

namespace VelriDor.Android.Classes.UI.Games
{
    public class GolfPropBottomSheet : BottomSheetDialogFragment
    {
        private Dictionary<string, SAOBookObject> golfBooks;

        private SAOGolfOddsObject saoGolfOdds;

        private ImageView awayDecorationPrimary;
        private ImageView awayDecorationSecondary;
        private ImageView awayLogo;
        private TextView awayMascot;
        private TextView awayHashTag;
        private TextView awayRecord;

        private ImageView homeDecorationPrimary;
        private ImageView homeDecorationSecondary;
        private ImageView homeLogo;
        private TextView homeMascot;
        private TextView homeHashTag;
        private TextView homeRecord;

        private ImageView playerProfile;
        private TextView playerName;

        private TextView gameDate;

        private GolfPropOddsCompareView golfOddsCompareView;

        private ExpertPickOddsCompareView oddsCompareView;

        /// <summary>
        /// The data travels in fields rather than fragment arguments. An instance that the
        /// framework recreates by itself therefore starts with both fields null, and OnResume then
        /// dismisses it.
        /// </summary>
        public static GolfPropBottomSheet NewInstance(SAOGolfOddsObject saoGolfOdds, Dictionary<string, SAOBookObject> golfBooks)
        {
            var frag = new GolfPropBottomSheet { golfBooks = golfBooks, saoGolfOdds = saoGolfOdds };
            return frag;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {

            var dialog = base.OnCreateDialog(savedInstanceState);
            // Expansion is set in the show handler because by then the dialog's content, including
            // the design_bottom_sheet frame, is in place. Without this step the sheet would open
            // at its collapsed peek height.
            dialog.ShowEvent += (sender, args) =>
            {
                var bottomSheetDialog = (BottomSheetDialog)sender;
                var bottomSheetBehavior = BottomSheetBehavior.From(bottomSheetDialog.FindViewById<FrameLayout>(Resource.Id.design_bottom_sheet));
                bottomSheetBehavior.State = BottomSheetBehavior.StateExpanded;
            };
            return dialog;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_icon_prop_bottomsheet, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            gameDate = view.FindViewById<TextView>(Resource.Id.gameDate);

            playerProfile = view.FindViewById<ImageView>(Resource.Id.playerProfile);
            playerName = view.FindViewById<TextView>(Resource.Id.playerName);

            awayDecorationPrimary = view.FindViewById<ImageView>(Resource.Id.awayDecorationPrimary);
            awayDecorationSecondary = view.FindViewById<ImageView>(Resource.Id.awayDecorationSecondary);
            awayLogo = view.FindViewById<ImageView>(Resource.Id.awayLogo);
            awayMascot = view.FindViewById<TextView>(Resource.Id.awayMascot);
            awayHashTag = view.FindViewById<TextView>(Resource.Id.awayHashTag);
            awayRecord = view.FindViewById<TextView>(Resource.Id.awayRecord);

            homeDecorationPrimary = view.FindViewById<ImageView>(Resource.Id.homeDecorationPrimary);
            homeDecorationSecondary = view.FindViewById<ImageView>(Resource.Id.homeDecorationSecondary);
            homeLogo = view.FindViewById<ImageView>(Resource.Id.homeLogo);
            homeMascot = view.FindViewById<TextView>(Resource.Id.homeMascot);
            homeHashTag = view.FindViewById<TextView>(Resource.Id.homeHashTag);
            homeRecord = view.FindViewById<TextView>(Resource.Id.homeRecord);

            golfOddsCompareView = view.FindViewById<GolfPropOddsCompareView>(Resource.Id.odds_compare_view);
            oddsCompareView = view.FindViewById<ExpertPickOddsCompareView>(Resource.Id.oddsCompareView);

            oddsCompareView.Visibility = ViewStates.Gone;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Without an odds object there is nothing to draw, so the sheet closes before
            // SetUpPlayerProp or BindData run.
            if (saoGolfOdds == null)
            {
                Dismiss();
                return;
            }
            SetUpPlayerProp();
            golfOddsCompareView.BindData(Activity, saoGolfOdds, golfBooks);
            oddsCompareView.Visibility = ViewStates.Gone;

        }

        /// <summary>
        /// The header uses only the home-side views: both decorations, the logo and the player
        /// views are made visible. The name is split over two lines, first name then last name. The
        /// ?. chains mean a missing player yields just a line break instead of an exception.
        /// </summary>
        private void SetUpPlayerProp()
        {
            homeDecorationPrimary.Visibility = ViewStates.Visible;
            homeDecorationSecondary.Visibility = ViewStates.Visible;
            homeLogo.Visibility = ViewStates.Visible;
            playerProfile.Visibility = ViewStates.Visible;
            playerName.Visibility = ViewStates.Visible;
            playerName.Text = saoGolfOdds?.player?.first_name + "\n" + saoGolfOdds?.player?.last_name;
            // The photo URL always uses the fixed "pga" sport key here, whatever sport the list
            // came from, and Glide crops the image to a circle.
            var url = PlayerUtils.GetPlayerImageURL("pga", saoGolfOdds?.player?.xml_id);
            Glide.With(Activity).Load(url)
                .CircleCrop()
                .Into(playerProfile);

            // Each decoration gets its own drawable and its own fixed tint, parsed from a hex
            // string into the ARGB int that SetTint takes.
            var drawable2 = ContextCompat.GetDrawable(this.Context, Resource.Drawable.worm);
            DrawableCompat.SetTint(drawable2, Color.ParseColor("#1a155c").ToArgb());
            homeDecorationPrimary.SetBackgroundDrawable(drawable2);


            var drawable = ContextCompat.GetDrawable(this.Context, Resource.Drawable.worm2);
            DrawableCompat.SetTint(drawable, Color.ParseColor("#d66835").ToArgb());
            homeDecorationSecondary.SetBackgroundDrawable(drawable);
        }
    }
}
