/*
 * Hosts the favorites screen as a two-tab pager, GAMES and PROPS, for one sport or for all sports
 * when none is set. It owns the FavoritesViewModel that both child pages fetch through their
 * parent. On every resume it shows a progress bar while loading data on a background thread, then
 * builds the tabs and starts the view model's socket manager. On pause it detaches the tabs, drops
 * the pager reference and closes the socket manager. Once the tabs exist, an intent whose
 * destination contains "props" switches to the props page.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.Navigation;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Firebase.Crashlytics;
using Google.Android.Material.Tabs;
using Newtonsoft.Json;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.GameDetail;
using VelriDor.Android.Classes.UI.GameDetail.Props.PlayerProps;
using VelriDor.Android.Classes.UI.Games;
using VelriDor.Android.Classes.UI.StickyHeader;
using static Android.Icu.Text.CaseMap;

namespace VelriDor.Android.Classes.UI.MyFavorites {
    using Fragment = AndroidX.Fragment.App.Fragment;
    using AndroidX.RecyclerView.Widget;
    using AndroidX.ViewPager2.Widget;
    using Google.Android.Material.Tabs;
    using JallaTra.Core.Models;
    using AndroidX.Navigation;

    public class FavoritesChildFragment : AndroidX.Fragment.App.Fragment, TabLayoutMediator.ITabConfigurationStrategy {
        FavoritesViewModel viewModel;
        ISport sport;
        TabLayout tabLayout;
        private ViewPager2 viewPager;
        TabLayoutMediator tabMediator;
        FavoritesPagerAdapter pagerAdapter;
        ProgressBar progressBar;
        public static FavoritesChildFragment NewInstance(ISport sport) {
            return new FavoritesChildFragment() { sport = sport };
        }

        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            // Scoped to this fragment, which makes it the parent-scoped instance the two child
            // pages receive.
            var provider = new ViewModelProvider(this);
            var vm = provider.Get(Java.Lang.Class.FromType(typeof(FavoritesViewModel)));
            viewModel = vm as FavoritesViewModel;
            if (viewModel != null) {
                // When this instance has no sport of its own, the view model's sport is used. The
                // result is written back so that fragment and view model hold the same value.
                if (sport == null) {
                    sport = viewModel.sport;
                }
                viewModel.sport = sport;
            }
        }

        public override global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            return inflater.Inflate(Resource.Layout.fragment_favorites, container, false);
        }
        public override void OnViewCreated(global::Android.Views.View view, Bundle savedInstanceState) {
            base.OnViewCreated(view, savedInstanceState);
            // The progress bar is looked up on the activity, not inside this fragment's view.
            progressBar = Activity.FindViewById<ProgressBar>(Resource.Id.progressbar);
            tabLayout = view.FindViewById<TabLayout>(Resource.Id.fragment_favorites_tablayout);
            viewPager = view.FindViewById<ViewPager2>(Resource.Id.fragment_favorites_viewpager);
        }
        public override async void OnResume() {
            base.OnResume();
            // The screen name uses the lowercased hashtag, or "All" with no sport: hashtag "ABC"
            // gives "mygames/abc", and no sport gives "mygames/All".
            EventLogger.Logger.setCurrentScreen(Activity, $"mygames/{viewModel?.sport?.Hashtag?.ToLower() ?? "All"}");
            progressBar.Visibility = ViewStates.Visible;
            // The load runs on a thread-pool thread. The continuation comes back to the UI thread,
            // where the progress bar is hidden.
            await Task.Run(() => { this.viewModel.GetData(sport, this.sport == null); });
            progressBar.Visibility = ViewStates.Gone;
            // If the fragment paused during the load, OnPause has already torn things down, so the
            // tabs and socket manager are not set up.
            if (!IsResumed) {
                return;
            }
            SetupTabs();
            this.viewModel?.InitSocketManager();
        }

        public override void OnPause() {
            base.OnPause();
            // Detaching and nulling the pager reference makes SetupTabs look the pager up again
            // from View on the next resume.
            this.tabMediator?.Detach();
            this.viewPager = null;
            this.viewModel?.CloseSocketManager();
        }

        /// <summary>
        /// Of the extras read here, only the destination has an effect. A value containing "props",
        /// such as "favorite_props", selects page 1. This needs the adapter already attached, which
        /// SetupTabs makes sure of.
        /// </summary>
        private void CheckParentFragmentBundle() {
            var intent = Activity.Intent;

            if (intent != null) {
                string destination = intent.GetStringExtra("DESTINATION_KEY");
                string hashtag = intent.GetStringExtra("SPORT_HASHTAG_KEY");
                string matchupID = intent.GetStringExtra("MATCH_UP_ID_KEY");
                string eventType = intent.GetStringExtra("PUSH_EVENT_KEY");
                bool isProp = intent.GetBooleanExtra("IS_PROP", false);
                if (destination != null && destination.Contains("props")) {
                    this.viewPager.CurrentItem = 1;
                }

            }
        }

        /// <summary>
        /// A new pager adapter and a new mediator are built on every resume, so both pages are
        /// recreated with the current sport. A NullReferenceException, such as one from a missing
        /// View, is recorded in Crashlytics instead of crashing.
        /// </summary>
        private void SetupTabs() {
            try {
                Log.Debug(Class.SimpleName, $"setting up tabs");
                if (viewPager == null) {
                    viewPager = View.FindViewById<ViewPager2>(Resource.Id.fragment_favorites_viewpager);
                }
                pagerAdapter = new FavoritesPagerAdapter(this, sport);
                if (viewPager == null || pagerAdapter == null) {
                    return;
                }
                viewPager.Adapter = pagerAdapter;
                if (tabLayout == null) {
                    tabLayout = View?.FindViewById<TabLayout>(Resource.Id.fragment_favorites_tablayout);
                }
                // The two true flags turn on auto-refresh and smooth scrolling. This fragment
                // supplies the tab labels through OnConfigureTab.
                tabMediator = new TabLayoutMediator(tabLayout, viewPager, true, true, this);
                tabMediator.Attach();
                CheckParentFragmentBundle();
            } catch (NullReferenceException e) {
                FirebaseCrashlytics.Instance.RecordException(new Java.Lang.Throwable(e.Message));
            }
        }

        /// <summary>
        /// Position 0 is GAMES and position 1 is PROPS, matching the page order in
        /// FavoritesPagerAdapter.CreateFragment. Any other position keeps the tab's default text.
        /// </summary>
        public void OnConfigureTab(TabLayout.Tab tab, int position) {
            switch (position) {
                case 0:
                    tab.SetText("GAMES");
                    break;
                case 1:
                    tab.SetText("PROPS");
                    break;
            }
        }
    }
}
