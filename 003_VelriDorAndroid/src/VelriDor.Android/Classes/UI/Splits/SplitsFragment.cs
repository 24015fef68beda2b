/*
 * Hosts the splits screen. A sports TabLayout is linked by a TabLayoutMediator to a ViewPager2
 * that shows one SplitsChildFragment per sport; beside it are a row of bet-type tabs and an
 * account icon. OnCreate counts creations in Preferences under SPLITS_TAG. Views are found in
 * OnViewCreated, and the pager and mediator are attached in OnResume and torn down in OnPause.
 * OnPause also saves the selected sport tab, so the next resume selects it again. Clicks on
 * bet-type tabs set the public betType and raise tabClicked, which child fragments subscribe to,
 * while the account icon navigates to settings.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.Navigation;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Tabs;
using Microsoft.Maui.Storage;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.Odds;
using System;
using System.Linq;
using static Android.Graphics.ColorSpace;
using static VelriDor.Android.Classes.UI.Splits.SplitsChildFragment;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace VelriDor.Android.Classes.UI.Splits
{
    /// <summary>
    /// Carries the text of the clicked bet-type tab to subscribers.
    /// </summary>
    public delegate void TabClicked(string type);

    public class SplitsFragment : AndroidX.Fragment.App.Fragment, TabLayoutMediator.ITabConfigurationStrategy, View.IOnClickListener
    {
        private const string SPLITS_TAG = "SPLITS";

        private TabLayout mTabLayout;
        private TabLayout betTypeTabs;
        private TabLayoutMediator tabMediator;
        private ViewPager2 mViewPager;
        private SplitsSportPagerAdapter pagerAdapter;
        private TabLayout.Tab totalTab;
        private TabLayout.Tab spreadTab;
        private TabLayout.Tab moneylineTab;
        private ImageView account;

        /// <summary>
        /// Child fragments read this on resume. It holds the text of the last clicked bet-type tab
        /// and starts as "spread".
        /// </summary>
        public string betType = "spread";
        private NavController? navController;


        public event TabClicked tabClicked;
        public SplitsFragment() { }

        public override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Example: a stored 4 becomes 5. With nothing stored the count starts at 0 and becomes
            // 1, once per fragment creation.
            int count = Preferences.Get(SPLITS_TAG, 0);
            ++count;

            Preferences.Set(SPLITS_TAG, count);
        }

        public override View? OnCreateView(LayoutInflater? inflater, ViewGroup? container, Bundle? savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_splits, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            mTabLayout = view.FindViewById<TabLayout>(Resource.Id.sports_tabLayout);
            mViewPager = view.FindViewById<ViewPager2>(Resource.Id.sport_pager);
            betTypeTabs = view.FindViewById<TabLayout>(Resource.Id.tab_layout);
            account = view.FindViewById<ImageView>(Resource.Id.account_iv);


            if (mTabLayout!=null)
            {
                // The bet-type tabs are taken at indexes 0, 1 and 2 and kept so OnResume and
                // OnPause can attach and clear their click listeners.
                spreadTab = betTypeTabs.GetTabAt(0);
                totalTab = betTypeTabs.GetTabAt(1);
                moneylineTab = betTypeTabs.GetTabAt(2);
            }

            if(!(Activity is AppCompatActivity appCompatActivity))
            {
                return;
            }

            appCompatActivity.SetSupportActionBar(view.FindViewById<Toolbar>(Resource.Id.custom_toolbar));
            appCompatActivity.SupportActionBar.SetDisplayShowTitleEnabled(false);

            if (Activity != null)
            {
                navController = Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment);
            }

        }

        public override void OnResume()
        {
            base.OnResume();
            SetupTabs();
            // Listeners go on each tab's own view rather than through a tab-selected listener, so
            // OnClick receives a TabView and reads its text.
            totalTab.View.SetOnClickListener(this);
            moneylineTab.View.SetOnClickListener(this);
            spreadTab.View.SetOnClickListener(this);
            account?.SetOnClickListener(this);
        }

        public override void OnPause()
        {
            base.OnPause();

            // Saved before the mediator is detached, so SetupTabSelection can restore the same
            // sport tab on the next resume.
            Preferences.Set("LAST_TAB_POSITION", mTabLayout.SelectedTabPosition);

            tabMediator.Detach();
            // Pairs with SetupTabs, which sets the same pagerAdapter instance back on resume.
            mViewPager.Adapter = null;

            totalTab.View.SetOnClickListener(null);
            moneylineTab.View.SetOnClickListener(null);
            spreadTab.View.SetOnClickListener(null);
            account?.SetOnClickListener(null);

        }

        private void SetupTabs()
        {
            Log.Debug(this.Class.SimpleName, "setting up tabs");

            if (mViewPager == null) { mViewPager = View.FindViewById<ViewPager2>(Resource.Id.sport_pager); }

            if (pagerAdapter == null)
            {
                pagerAdapter = new SplitsSportPagerAdapter(this);
            }

            if (mViewPager != null)
            {
                mViewPager.Adapter = pagerAdapter;
                // A new mediator is built on each resume because OnPause detached the previous
                // one. The true flags make tabs refresh when the adapter changes and make page
                // switches scroll smoothly.
                tabMediator = new TabLayoutMediator(mTabLayout, mViewPager, true, true, this);
            }

            tabMediator.Attach();

            SetupTabSelection();

        }


        private void SetupTabSelection()
        {
            var lastTabPosition = Preferences.Get("LAST_TAB_POSITION", 0);

            // Example: if LAST_TAB_POSITION is 2 and tab 0 is selected after attaching, tab 2 is
            // selected and the pager jumps there without animation.
            if (mTabLayout?.SelectedTabPosition != lastTabPosition)
            {
                mTabLayout?.GetTabAt(lastTabPosition)?.Select();

                mViewPager?.SetCurrentItem(lastTabPosition, false);
            }
        }

        public void OnConfigureTab(TabLayout.Tab tab, int position)
        {
            // Tab captions come from each sport's Hashtag, at the same index the pager adapter
            // uses to create that page.
            tab.SetText(DataManager.Manager.Sports[position].Hashtag);
        }

       

        public void OnClick(View v)
        {
            // Bet-type tabs are told apart from the account icon by view type; the icon is matched
            // by a Tag whose text is "account".
            if(v as TabLayout.TabView != null)
            {
                betType = ((TabLayout.TabView)v).Tab.Text;
                OnTabClicked(betType);
            }
            else if (v?.Tag != null && v.Tag.ToString().Equals("account"))
            {
               navController.Navigate(Resource.Id.nav_settings_fragment);
            }
        }

        protected virtual void OnTabClicked(string type)
        {
            tabClicked?.Invoke(type);
        }
    }
}
