/*
 * Hosts the expert picks screen: a toolbar, plus tabs over a pager with one page per premium
 * sport. While resumed, it observes the user live data. On view creation and on every change, it
 * checks for the product with id 1000. With that product, the tabs are shown and the tab for the
 * remembered or preferred sport is selected; without it, the tabs and logo are hidden and the app
 * navigates to the subscribe screen. The last chosen sport is kept in scrollToSport and written
 * into the fragment's arguments on pause, so it survives recreation.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.Navigation;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.AppBar;
using Google.Android.Material.BottomNavigation;
using Google.Android.Material.Tabs;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.Splash;
using System;
using System.Linq;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace VelriDor.Android.Classes.UI.ExpertPicks
{
    public class ExpertPicksParentFragment : Fragment, IObserver, View.IOnClickListener
    {

        /// <summary>
        /// Argument key holding the hashtag of the sport tab to select.
        /// </summary>
        public const string SCROLL_TO_SPORT_KEY = "SCROLL_TO_SPORT_KEY";

        private MainViewModel mainViewModel;

        /// <summary>
        /// Lower-case hashtag of the last selected tab, or the value passed in the arguments.
        /// </summary>
        private string scrollToSport;

        private TabLayout mTabLayout;

        private ViewPager mViewPager;

        private AppBarLayout appBar;

        private Toolbar toolbar;

        NavController navController;

        private ImageView logo;

        private ImageView notifications;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Scoped to RequireActivity(), so this instance is shared with the activity and its
            // other fragments.
            mainViewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(MainViewModel))) as MainViewModel;

            HasOptionsMenu = true;

            if (Arguments != null)
            {
                scrollToSport = Arguments.GetString(SCROLL_TO_SPORT_KEY, null);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => inflater.Inflate(Resource.Layout.fragment_expert_picks_parent, container, false);

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Without an AppCompatActivity, nothing below is set up and the view fields stay null.
            var appCompatActivity = Activity as AppCompatActivity;
            if (appCompatActivity == null)
                return;

            appCompatActivity.SetSupportActionBar(view.FindViewById<Toolbar>(Resource.Id.toolbar));
            appCompatActivity.SupportActionBar.SetHomeButtonEnabled(true);
            appCompatActivity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            appCompatActivity.SupportActionBar.SetDisplayShowTitleEnabled(false);

            mTabLayout = view.FindViewById<TabLayout>(Resource.Id.expert_picks_sport_tabh);
            mViewPager = view.FindViewById<ViewPager>(Resource.Id.expert_picks_sport_pager);

            appBar = view.FindViewById<AppBarLayout>(Resource.Id.app_bar);

            logo = view.FindViewById<ImageView>(Resource.Id.top_logo_image_view);

            notifications = view.FindViewById<ImageView>(Resource.Id.notifications);

            // The child fragment manager makes the sport pages belong to this fragment. Tab
            // positions equal indices in SAOPremiumSports because the pager is built from that
            // same list, and the tab handlers rely on this.
            ExpertPicksSportsPager adapter = new ExpertPicksSportsPager(ChildFragmentManager);
            mViewPager.Adapter = adapter;
            mTabLayout.SetupWithViewPager(mViewPager);

            toolbar = view.FindViewById<Toolbar>(Resource.Id.toolbar);

            if (Activity != null)
                navController = Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment);

            mainViewModel.userLiveData.Observe(this, this);

            EventLogger.Logger.setCurrentScreen(Activity, "games_parent_fragment");

            notifications.SetOnClickListener(this);

            SetUI();
        }

        public override void OnResume()
        {
            base.OnResume();

            if (Activity != null)
            {
                // Makes the bottom navigation visible again each time this screen resumes.
                Activity.FindViewById<BottomNavigationView>(Resource.Id.nav_view).Visibility = ViewStates.Visible;

                if (navController == null)
                    navController = Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment);
            }

            // Observation is restored here because OnPause removes it.
            mainViewModel.userLiveData.Observe(this, this);
        }

        public override void OnPause()
        {
            base.OnPause();

            mainViewModel.userLiveData.RemoveObserver(this);

            // Arguments is the bundle that OnCreate reads, so a recreated fragment reopens on the
            // same sport.
            if (scrollToSport != null)
            {
                Arguments?.PutString(SCROLL_TO_SPORT_KEY, scrollToSport);
            }
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            inflater.Inflate(Resource.Menu.menu_custom, menu);
        }

        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The saved and settings items navigate to their screens; any other item goes to the
            // base handler.
            switch (item.ItemId)
            {
                case Resource.Id.menu_saved:
                    navController.Navigate(Resource.Id.savedGames);
                    return true;
                case Resource.Id.menu_settings:
                    navController.Navigate(Resource.Id.settingsFragment);
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// Selecting or reselecting a tab records its sport's lower-case hashtag. It also makes
        /// that sport the preferred one, but only when the general Sports list contains it. The
        /// initial tab is scrollToSport's sport if that is set, otherwise the preferred sport. An
        /// index outside the tabs falls back to the first tab: a preferred sport missing from the
        /// premium list gives IndexOf -1, which becomes tab 0.
        /// </summary>
        private void SetupTabSelection()
        {
            mTabLayout.TabSelected += (object sender, TabLayout.TabSelectedEventArgs args) =>
            {
                var sport = DataManager.Manager.SAOPremiumSports[args.Tab.Position];
                scrollToSport = sport.Hashtag.ToLower();
                if (DataManager.Manager.Sports.Contains(sport))
                    DataManager.Manager.PreferredSport = sport;
            };

            mTabLayout.TabReselected += (object sender, TabLayout.TabReselectedEventArgs args) =>
            {
                var sport = DataManager.Manager.SAOPremiumSports[args.Tab.Position];
                scrollToSport = sport.Hashtag.ToLower();
                if (DataManager.Manager.Sports.Contains(sport))
                    DataManager.Manager.PreferredSport = sport;
            };

            var preferredSortIndex = DataManager.Manager.SAOPremiumSports.IndexOf(DataManager.Manager.PreferredSport as Sport);

            if (!string.IsNullOrEmpty(scrollToSport))
            {
                // Hashtags are compared case-insensitively by lower-casing both sides. First
                // throws if no premium sport has that hashtag.
                var theSport = DataManager.Manager.SAOPremiumSports.First(arg => arg.Hashtag.ToLower().Equals(scrollToSport.ToLower()));
                preferredSortIndex = DataManager.Manager.SAOPremiumSports.IndexOf(theSport);
            }

            if (preferredSortIndex > mTabLayout.TabCount - 1 || preferredSortIndex < 0)
            {
                preferredSortIndex = 0;
            }

            mTabLayout.GetTabAt(preferredSortIndex).Select();
        }

        /// <summary>
        /// The observed value is ignored; any change to the user data re-evaluates the whole UI.
        /// </summary>
        public void OnChanged(Java.Lang.Object p0)
        {
            SetUI();
        }

        /// <summary>
        /// The check for the product with id 1000 chooses between the subscriber layout and the
        /// sale layout.
        /// </summary>
        private void SetUI()
        {
            if (DataManager.Manager.hasProductWithId(1000))
            {
                SetPremiumSubscriberUI();
            }
            else
            {
                SetUpSaleUI();
            }
        }

        private void SetPremiumSubscriberUI()
        {
            // Scroll, enter-always and snap let the toolbar scroll away with the content, come
            // back on any upward scroll, and settle either fully shown or fully hidden.
            var p = toolbar.LayoutParameters as AppBarLayout.LayoutParams;
            if (p != null)
            {
                p.ScrollFlags = AppBarLayout.LayoutParams.ScrollFlagScroll | AppBarLayout.LayoutParams.ScrollFlagEnterAlways | AppBarLayout.LayoutParams.ScrollFlagSnap;
                toolbar.LayoutParameters = p;
            }

            appBar.Visibility = ViewStates.Visible;

            toolbar.Visibility = ViewStates.Visible;

            mTabLayout.Visibility = ViewStates.Visible;

            logo.Visibility = ViewStates.Visible;

            SetupTabSelection();
        }

        private void SetUpSaleUI()
        {
            // Clearing the scroll flags pins the toolbar. The views are null-checked because
            // OnViewCreated may have returned before assigning them.
            if (toolbar != null)
            {
                var p = toolbar.LayoutParameters as AppBarLayout.LayoutParams;
                if (p != null)
                {
                    p.ScrollFlags = 0;
                    toolbar.LayoutParameters = p;
                }
            }

            if (appBar != null)
                appBar.Visibility = ViewStates.Visible;

            if (toolbar != null)
                toolbar.Visibility = ViewStates.Visible;

            if (mTabLayout != null)
                mTabLayout.Visibility = ViewStates.Gone;

            if (logo != null)
                logo.Visibility = ViewStates.Gone;

            // Sends non-subscribers to the subscribe screen.
            navController.Navigate(Resource.Id.subscribeFragment);
        }

        /// <summary>
        /// Only the notifications icon registers this fragment as its click listener, so any click
        /// here opens notifications.
        /// </summary>
        public void OnClick(View v)
        {
            navController.Navigate(Resource.Id.notificationsFragment);
        }
    }
}
