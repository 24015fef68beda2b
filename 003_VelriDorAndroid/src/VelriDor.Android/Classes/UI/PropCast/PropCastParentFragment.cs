/*
 * Hosts the prop screen: a toolbar, one tab per sport, and a ViewPager2 whose pages are
 * PropCastChildFragment instances. OnViewCreated finds the views and the navigation controller.
 * OnResume builds a fresh PropCastFragmentPager, attaches a TabLayoutMediator, hooks tab selection
 * to DataManager's PreferredSport and jumps to that sport's page. OnPause detaches the mediator
 * and drops the pager reference, so every resume repeats the setup.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Navigation;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.BottomNavigation;
using Google.Android.Material.Snackbar;
using Google.Android.Material.Tabs;
using Java.Util;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using static AndroidX.AppCompat.Widget.Toolbar;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using Fragment = AndroidX.Fragment.App.Fragment;
using Console = System.Console;
using Android.Util;
using Exception = System.Exception;

namespace VelriDor.Android.Classes.UI.PropCast
{
    public class PropCastParentFragment : Fragment, View.IOnClickListener, TabLayoutMediator.ITabConfigurationStrategy
    {
        private const string PROPCAST_TAG = "PROPCAST";

        private TabLayout mTabLayout;
        private ViewPager2 mViewPager;
        private TabLayoutMediator tabMediator;

        private ImageView account;
        private NavController navController;
        private PropCastFragmentPager pagerAdapter;
        private BottomNavigationView bottomNavigationView;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Needed so that OnCreateOptionsMenu is called and the favourites item appears in the
            // toolbar.
            HasOptionsMenu = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.prop_cast_parent, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            bottomNavigationView = Activity.FindViewById<BottomNavigationView>(Resource.Id.nav_view);
            if (bottomNavigationView != null)
                bottomNavigationView.Visibility = ViewStates.Visible;
            mTabLayout = view.FindViewById<TabLayout>(Resource.Id.tabLayout);
            mViewPager = view.FindViewById<ViewPager2>(Resource.Id.pager);
            account = view.FindViewById<ImageView>(Resource.Id.account);
            // Without an AppCompatActivity host, the toolbar and the navigation controller are not
            // set up.
            if (!(Activity is AppCompatActivity life)) return;
            
            var toolbar = view.FindViewById<Toolbar>(Resource.Id.maintoolbar);
            life.SetSupportActionBar(toolbar);
            life.SupportActionBar.SetDisplayShowTitleEnabled(false);

            if (Activity != null)
            {
                navController = Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment);
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            EventLogger.Logger.setCurrentScreen(Activity, "prop_cast_parent_fragment");
            if (bottomNavigationView != null)
                bottomNavigationView.Visibility = ViewStates.Visible;
            pagerAdapter = new PropCastFragmentPager(this);
            // OnPause clears mViewPager, so it is looked up again from the view here.
            if(mViewPager == null)
            {
                mViewPager = View.FindViewById<ViewPager2>(Resource.Id.pager);
            }
            if(mTabLayout == null)
            {
                mTabLayout = View.FindViewById<TabLayout>(Resource.Id.tabLayout);
            }

            mViewPager.Adapter = pagerAdapter;
            // Tab labels come from OnConfigureTab, which reads the same SAOPropSports list the
            // adapter pages over.
            tabMediator = new TabLayoutMediator(mTabLayout, mViewPager, autoRefresh: true, smoothScroll: true, tabConfigurationStrategy: this);
            tabMediator.Attach();
            // The handlers are hooked before the jump below, so the tab it selects writes its
            // sport back to PreferredSport.
            SetupTabSelection();
            SelectPreferredSport();
            account?.SetOnClickListener(this);
            
        }

        public override void OnPause()
        {
            base.OnPause();
            account?.SetOnClickListener(null);
            // Detaching stops this mediator from tracking the pager; OnResume attaches a new one.
            tabMediator?.Detach();
            mViewPager = null;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            inflater.Inflate(Resource.Menu.my_games_nav_menu, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Resource.Id.myLeagueLogo)
            {
                // myLeagueLogo is the favourites icon whose image
                // PropCastChildFragment.propClicked switches.
                navController.Navigate(Resource.Id.myGamesFragment);
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        private void SetupTabSelection()
        {
            // Selecting or reselecting a tab stores its sport as the preferred one, so the next
            // resume opens that page again.
            mTabLayout.TabSelected += (object sender, TabLayout.TabSelectedEventArgs args) =>
            {
                var sport = DataManager.Manager.SAOPropSports[args.Tab.Position];
                DataManager.Manager.PreferredSport = sport;
            };
            mTabLayout.TabReselected += (object sender, TabLayout.TabReselectedEventArgs args) =>
            {
                var sport = DataManager.Manager.SAOPropSports[args.Tab.Position];
                DataManager.Manager.PreferredSport = sport;
            };
        }

        /// <summary>
        /// Picks the page of PreferredSport. For example, with sports [A, B, C] and B preferred,
        /// the index is 1; if nothing matches it stays 0, and with duplicates the last match wins
        /// because the loop never stops early.
        /// </summary>
        private void SelectPreferredSport()
        {
            var toBeSelected = 0;
            for (var i = 0; i < DataManager.Manager.SAOPropSports.Count; i++)
            {
                if (DataManager.Manager.SAOPropSports[i].Equals((Sport)DataManager.Manager.PreferredSport))
                {
                    toBeSelected = i;
                }
            }

            // Keeps the index within the tabs that exist; for example, 3 tabs allow indexes 0 to
            // 2.
            if (toBeSelected > mTabLayout.TabCount - 1 || toBeSelected < 0)
            {
                toBeSelected = 0;
            }
            // Passing false jumps to the page without the scroll animation.
            mViewPager.SetCurrentItem(toBeSelected, false);
        }

        /// <summary>
        /// Only the account image registers this listener, so any click here opens the preferences
        /// screen.
        /// </summary>
        public void OnClick(View v)
        {
            navController.Navigate(Resource.Id.prefsFragment);
        }
        public void OnConfigureTab(TabLayout.Tab tab, int position)
        {
            var label = new string(DataManager.Manager.SAOPropSports[position].Hashtag);
            tab.SetText(label);
        }
    }
}
