/*
 * Shows one tab per sport over a pager whose pages come from FuturesSportFragmentPager, and keeps
 * the selected tab and DataManager's preferred sport in step. After the pager and tabs are linked,
 * the tab for the preferred sport is selected. On each resume, tab selection and reselection
 * handlers are added, so choosing a tab stores its sport as preferred, and the preferred tab is
 * selected again. The account icon's click is wired only while the fragment is resumed, and it
 * navigates by the clicked view's tag.
 */
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Android.Graphics.Drawables;
using AndroidX.Lifecycle;
using Google.Android.Material.BottomSheet;
using Google.Android.Material.Tabs;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using AndroidX.Navigation;
using Android.App;


namespace VelriDor.Android.Classes.UI.Odds.Futures {
    public class FuturesParentFragment : AndroidX.Fragment.App.Fragment, View.IOnClickListener {
        private TabLayout mTabLayout = null!;
        private ViewPager mViewPager = null!;
        private ImageView account = null!;
        private NavController navController = null!;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState) {
            return inflater.Inflate(Resource.Layout.fragment_futures_parent, container!, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState) {
            base.OnViewCreated(view, savedInstanceState);
            mTabLayout = view.FindViewById<TabLayout>(Resource.Id.oddsTabLayout);
            mViewPager = view.FindViewById<ViewPager>(Resource.Id.oddsViewPager);
            account = view.FindViewById<ImageView>(Resource.Id.account);
            
            // The adapter must be set before SetupWithViewPager so the tabs are built from its
            // pages.
            mViewPager.Adapter = new FuturesSportFragmentPager(ChildFragmentManager);


            mTabLayout.SetupWithViewPager(mViewPager);
            SelectPreferredSport();
            
            if (Activity != null) {
                // The NavController comes from the activity's nav host, so these navigations act
                // at activity level.
                navController = Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment);
            }
        }

        public override void OnResume() {
            base.OnResume();
            SetupTabSelection();
            EventLogger.Logger.setCurrentScreen(Activity!, "odds_comparison_parent_fragment");
            this.account?.SetOnClickListener(this);
        }

        public override void OnPause() {
            base.OnPause();
            this.account?.SetOnClickListener(null);
        }
        
        private void SetupTabSelection() {
            mTabLayout.TabSelected += delegate(object sender, TabLayout.TabSelectedEventArgs args) {
                // Tab positions index DataManager.Manager.Sports directly, so the tab order must
                // match that list's order.
                ISport sport = DataManager.Manager.Sports[args.Tab.Position];
                DataManager.Manager.PreferredSport = sport;
            };

            mTabLayout.TabReselected += delegate(object sender, TabLayout.TabReselectedEventArgs args) {
                ISport sport = DataManager.Manager.Sports[args.Tab.Position];
                DataManager.Manager.PreferredSport = sport;
            };

            SelectPreferredSport();
        }

        /// <summary>
        /// Scans every sport and keeps the last index whose Sport equals the preferred sport; no
        /// match leaves tab 0. For example, a match at index 2 with four tabs selects tab 2, but
        /// with only two tabs, 2 &gt; 1 falls back to 0.
        /// </summary>
        private void SelectPreferredSport() {
            int tabToSelect = 0;
            for (int i = 0; i < DataManager.Manager.Sports.Count; i++) {
                if ((DataManager.Manager.Sports[i] as Sport)?.Equals(DataManager.Manager.PreferredSport as Sport) == true) {
                    tabToSelect = i;
                }
            }
            if (tabToSelect > mTabLayout.TabCount - 1 || tabToSelect < 0) {
                tabToSelect = 0;
            }
            mTabLayout!.GetTabAt(tabToSelect)?.Select();
        }
        
        public void OnClick(View? v) {
            // The tag is compared as a string: "account" opens settings, "splits" opens splits,
            // and any other tag does nothing.
            var tag = v.Tag.ToString();
            switch (tag) {
                case "account":
                    this.navController.Navigate(Resource.Id.action_action_settings);
                    break;
                case "splits":
                    this.navController.Navigate(Resource.Id.action_Splits);
                    break;
            }
        }
    }
}
