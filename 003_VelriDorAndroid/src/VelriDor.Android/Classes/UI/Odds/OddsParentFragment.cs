/*
 * Hosts a tabbed pager with one child page per sport in DataManager.Manager.Sports, and keeps the
 * selected tab and the shared preferred sport in step. Selecting or reselecting a tab stores the
 * sport at that position as preferred. The preferred sport in turn picks the tab when the view is
 * created and on each resume. The fragment also counts its creations in preferences and, while
 * resumed, sends taps on the account and splits icons to navigation destinations.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Navigation;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using Microsoft.Maui.Storage;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using Object = Java.Lang.Object;

namespace VelriDor.Android.Classes.UI.Odds
{
    public class OddsParentFragment : Fragment, View.IOnClickListener
    {
        private const string ODDS_COMPARE_TAG = "ODDSCOMPARE";
        
        //COMPONENTS
        private TabLayout mTabLayout;
        private ViewPager mViewPager;
        private ImageView account;
        private ImageView splitsIcon;
        
       
        private NavController navController;
               
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            //Increment odds comparison opened count
            int oddsCount = Preferences.Get(ODDS_COMPARE_TAG, 0);
            oddsCount++;
            Preferences.Set(ODDS_COMPARE_TAG, oddsCount);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_odds_parent, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
        
            mTabLayout = view.FindViewById<TabLayout>(Resource.Id.tabLayout);
            mViewPager = view.FindViewById<ViewPager>(Resource.Id.viewPager1);
            account = view.FindViewById<ImageView>(Resource.Id.account);
            splitsIcon = view.FindViewById<ImageView>(Resource.Id.splits);
            
            // Using the child fragment manager ties the sport pages to this fragment's own
            // lifecycle. SetupWithViewPager then builds one tab per page, titled by the pager, so
            // tab positions match positions in Sports.
            OddsSportFragmentPager pager = new OddsSportFragmentPager(ChildFragmentManager);
            mViewPager.Adapter = pager;
            mTabLayout.SetupWithViewPager(mViewPager);
            
            SelectPreferredSport();
        }
    
        public override void OnResume()
        {
            base.OnResume();
            
            SetupTabSelection();
            
            EventLogger.Logger.setCurrentScreen(this.Activity, "odds_comparison_parent_fragment");
            
            // Listeners are attached here and cleared in OnPause, so OnClick runs only while the
            // fragment is resumed. By then navController below has been found.
            account?.SetOnClickListener(this);
            splitsIcon?.SetOnClickListener(this);
            
            
            navController = Navigation.FindNavController(View);
        }
    
        public override void OnPause()
        {
            base.OnPause();
            
            account?.SetOnClickListener(null);
            splitsIcon?.SetOnClickListener(null);
        }
        
        private void SetupTabSelection()
        {
            mTabLayout.TabSelected += (object sender, TabLayout.TabSelectedEventArgs args) =>
            {
                // Uses the tab position directly as the index into Sports. This holds because the
                // pager builds its pages from the same list.
                ISport sport = DataManager.Manager.Sports[args.Tab.Position];
                DataManager.Manager.PreferredSport = sport;
            };

            mTabLayout.TabReselected += (sender, args) =>
            {
                ISport sport = DataManager.Manager.Sports[args.Tab.Position];
                DataManager.Manager.PreferredSport = sport;
            };
            
            SelectPreferredSport();
        }
        
        private void SelectPreferredSport()
        {
            // Every sport is compared with the preferred one and the last match wins; with no
            // match, index 0 is used. Each entry must be a Sport for the casts to work. Example:
            // with three sports and the preferred one at index 2, the third tab is selected.
            int currentIndex = 0;
            for(int i = 0; i < DataManager.Manager.Sports.Count; i ++)
            {
                if (((Sport)DataManager.Manager.Sports[i]).Equals((Sport)DataManager.Manager.PreferredSport))
                {
                    currentIndex = i;
                }
            }
            
            // Falls back to the first tab when the match lies past the last tab.
            if (currentIndex > mTabLayout.TabCount - 1 || currentIndex < 0)
            {
                currentIndex = 0;
            }
            
            mTabLayout.GetTabAt(currentIndex).Select();
        }

        public void OnClick(View v)
        {
            // The tapped view's Tag decides where to navigate. Tags other than these two do
            // nothing.
            string tag = v.Tag.ToString();

            switch (tag)
            {
                case "account":
                    navController.Navigate(Resource.Id.menu_login);
                    break;
                
                case "splits":
                    navController.Navigate(Resource.Id.menu_splits);
                    break;
            }
        }
    }
}
