/*
 * Shows one team's profile: a team serialized into the fragment's arguments is handed to an
 * activity-scoped view model, which starts loading that team's schedule. OnViewCreated looks up
 * the views and sets up the toolbar. OnResume fills the header, colours and betting records from
 * the view model's team, observes its loading flag to drive a progress bar, and builds a two-tab
 * pager. OnPause tears the pager wiring down again, so every resume builds a fresh adapter and
 * mediator.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using AndroidX.Fragment.App;
using Bumptech.Glide;
using Google.Android.Material.BottomNavigation;
using Google.Android.Material.Tabs;
using JallaTra.Core.Models;
using System;
using AndroidX.Lifecycle;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;

namespace VelriDor.Android.Classes.UI.Teams
{
    public class TeamProfileParentFragment : Fragment, AndroidX.Lifecycle.IObserver, TabLayoutMediator.ITabConfigurationStrategy
    {
        public const string TEAM_DATA_KEY = "TEAM_DATA_KEY";

        private TeamProfileViewModel viewModel;
        private ProgressBar progressBar;

        // header
        private ImageView primaryDecoration;
        private ImageView secondaryDecoration;
        private ImageView teamLogo;
        private TextView city;
        private TextView mascot;

        //moneyline
        private TextView moneylineValue;
        private TextView moneylinePercent;

        // spread
        private TextView spreadValue;
        private TextView spreadPercentage;

        // total
        private TextView totalValue;
        private TextView totalPercentage;

        // viewpager
        private AndroidX.ViewPager2.Widget.ViewPager2 viewPager;
        private TabLayout tabLayout;
        private TeamGamesFragmentAdapter fragmentAdapter;
        private TabLayoutMediator tabMediator;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The view model is scoped to the activity rather than this fragment, so the same
            // instance survives this fragment being recreated.
            viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(TeamProfileViewModel))) as TeamProfileViewModel;

            // Without the argument, Init is skipped and the view model keeps whatever team it
            // already held; with it, every OnCreate resets the lists and reloads.
            var jsonTeam = Arguments?.GetString(TEAM_DATA_KEY);
            if (jsonTeam != null){
                viewModel?.Init(Utils.DeserializeData<SAOTeam>(jsonTeam));
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.team_profile_activity_layout, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Toolbar setup and every view lookup below run only when the host is an
            // AppCompatActivity.
            if (Activity is not AppCompatActivity activity)
            {
                return;
            }

            activity.SetSupportActionBar(view.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar));
            // SupportActionBar is the toolbar installed on the previous line.
            activity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            activity.SupportActionBar.SetDisplayShowTitleEnabled(false); 

            // header
            primaryDecoration = view.FindViewById<ImageView>(Resource.Id.primary_decoration);
            secondaryDecoration = view.FindViewById<ImageView>(Resource.Id.secondary_decoration);
            teamLogo = view.FindViewById<ImageView>(Resource.Id.team_logo);
            city = view.FindViewById<TextView>(Resource.Id.city);
            mascot = view.FindViewById<TextView>(Resource.Id.name);

            // moneyline
            moneylineValue = view.FindViewById<TextView>(Resource.Id.moneyline_value);
            moneylinePercent = view.FindViewById<TextView>(Resource.Id.moneyline_percent);

            // spread
            spreadValue = view.FindViewById<TextView>(Resource.Id.spread_value);
            spreadPercentage = view.FindViewById<TextView>(Resource.Id.spread_percentage);

            // total
            totalValue = view.FindViewById<TextView>(Resource.Id.total_value);
            totalPercentage = view.FindViewById<TextView>(Resource.Id.total_percentage);

            // viewpager
            tabLayout = view.FindViewById<TabLayout>(Resource.Id.tab_layout);
            viewPager = view.FindViewById<AndroidX.ViewPager2.Widget.ViewPager2>(Resource.Id.view_pager);
            // The progress bar is looked up in the activity's hierarchy, not this fragment's, so
            // it may be null; SetProgressBar checks for that.
            progressBar = Activity.FindViewById<ProgressBar>(Resource.Id.progressbar);

        }

        public override void OnResume()
        {
            base.OnResume();

            EventLogger.Logger.setCurrentScreen(Activity, "team_profile_fragment");

            // The fragment is both lifecycle owner and observer, so OnChanged receives the loading
            // flag and updates only arrive while the fragment is active.
            viewModel.isLoading.Observe(this, this);

            var team = viewModel?.team;
            if (team != null) {
                SetHeaderColors(team.colors);

                Glide.With(teamLogo.Context).Load(team.logo).Into(teamLogo);

                city.Text = team.city;
                mascot.Text = team.mascot;

                // A tie counts as half a win; e.g. 10-5-1 gives (10 + 0.5) / 16 * 100 = 65.625,
                // shown as "65.6%". If any count is null, the nullable arithmetic yields null and
                // the text is just "%". An all-zero record divides 0.0 by 0, giving NaN.
                var moneylinePercentage = $"{(team?.records?.moneyline?.wins + team?.records?.moneyline?.ties * 0.5) / (team?.records?.moneyline?.wins + team?.records?.moneyline?.losses + team?.records?.moneyline?.ties) * 100:F1}%";
                var spreadPercentage = $"{(team?.records?.spread?.wins + team?.records?.spread?.ties * 0.5) / (team?.records?.spread?.wins + team?.records?.spread?.losses + team?.records?.spread?.ties) * 100:F1}%";
                var totalPercentage = $"{(team?.records?.total?.wins + team?.records?.total?.ties * 0.5) / (team?.records?.total?.wins + team?.records?.total?.losses + team?.records?.total?.ties) * 100:F1}%";

                this.moneylinePercent.Text = moneylinePercentage;
                this.spreadPercentage.Text = spreadPercentage;
                this.totalPercentage.Text = totalPercentage;

                // string.Concat treats null parts as empty, so 10 wins, 5 losses and 1 tie read
                // "10-5-1".
                moneylineValue.Text = String.Concat(
                    team?.records?.moneyline?.wins.ToString(),
                    "-",
                    team?.records?.moneyline?.losses.ToString(),
                    "-",
                    team?.records?.moneyline?.ties.ToString()
                    );

                spreadValue.Text = String.Concat(
                    team?.records?.spread?.wins.ToString(),
                    "-",
                    team?.records?.spread?.losses.ToString(),
                    "-",
                    team?.records?.spread?.ties.ToString()
                    );

                totalValue.Text = String.Concat(
                    team?.records?.total?.wins.ToString(),
                    "-",
                    team?.records?.total?.losses.ToString(),
                    "-",
                    team?.records?.total?.ties.ToString()
                    );
            }

            SetViewPager();
        }

        /// <summary>
        /// Adapter and mediator are created only when null. OnPause nulls them, so each resume
        /// attaches a new mediator to a new adapter rather than re-attaching an old one.
        /// </summary>
        void SetViewPager()
        {
            if (fragmentAdapter == null) fragmentAdapter = new TeamGamesFragmentAdapter(this);
            viewPager.Adapter = fragmentAdapter;

            if (tabMediator == null) {
                // The two true flags ask the mediator to rebuild tabs when the adapter's data
                // changes and to smooth-scroll on tab clicks. Attach then calls OnConfigureTab
                // once per page.
                tabMediator = new TabLayoutMediator(tabLayout, viewPager, true, true, this);
            }

            if (viewPager.Adapter != null) tabMediator.Attach();
        }

        public override void OnPause()
        {
            base.OnPause();
            // Detach runs before the adapter is cleared, so the mediator stops listening before
            // the pager loses its adapter.
            tabMediator.Detach();
            this.viewPager.Adapter = null;
            this.fragmentAdapter = null;
            this.tabMediator = null;
        }

        /// <summary>
        /// Each colour falls back to its hard-coded hex value when the team, its colours or that
        /// field is null. Color.ParseColor throws on a string it cannot parse.
        /// </summary>
        private void SetHeaderColors(SAOColors? colors)
        {
            var primary = "#cf4845";
            var secondary = "#c5d151";

            if (colors?.primary != null)
            {
                primary = colors.primary;
            }

            if (colors?.secondary != null)
            {
                secondary = colors.secondary;
            }

            var d1 = ContextCompat.GetDrawable(Context, Resource.Drawable.team_profile_decoration);
            // The decoration drawable is tinted and then set as the view's background, so its
            // shape comes from the resource and its colour from the team.
            DrawableCompat.SetTint(d1, Color.ParseColor(primary));
            primaryDecoration.SetBackgroundDrawable(d1);

            var d2 = ContextCompat.GetDrawable(Context, Resource.Drawable.team_profile_decoration_two);
            DrawableCompat.SetTint(d2, Color.ParseColor(secondary));
            secondaryDecoration.SetBackgroundDrawable(d2);
        }

        private void SetProgressBar(bool isLoading)
        {
            if (progressBar != null)
            {
                progressBar.Visibility = isLoading ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        public void OnChanged(Java.Lang.Object p0)
        {
            // Values that are not Java booleans are ignored; a Boolean converts to bool through
            // its explicit cast.
            if (p0 is Java.Lang.Boolean) {
                SetProgressBar((bool)p0);
            }
        }

        public void OnConfigureTab(TabLayout.Tab? tab, int position)
        {
            // Only positions 0 and 1 get labels; any other position keeps its default text.
            switch (position)
            {
                case 0:
                    tab.SetText("RESULTS");
                    break;
                case 1:
                    tab.SetText("SCHEDULED");
                    break;
            }
        }

        public override void OnActivityCreated(Bundle? savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // Hides the hosting activity's bottom navigation while this fragment is attached.
            Activity.FindViewById<BottomNavigationView>(Resource.Id.nav_view).Visibility = ViewStates.Gone;
        }
    }
}
