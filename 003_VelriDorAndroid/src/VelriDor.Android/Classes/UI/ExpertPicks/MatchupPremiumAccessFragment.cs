/*
 * Builds a tabbed premium area for a matchup. MatchupPremiumParentFragment hosts a ViewPager2 with
 * three pages: picks access, trends and powerline. The first page, MatchupPremiumAccessFragment,
 * watches the shared GameDetailViewModel's hasAccessToPicks LiveData and, on each change, fills
 * its child container with either the picks list or a buy-premium screen. The pager adapter and
 * tab mediator exist only between the parent's OnResume and OnPause.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using VelriDor.Android.Classes.UI.GameDetail;
using JallaTra.Core.Models;
using AndroidX.Lifecycle;
using VelriDor.Android.Classes.UI.Powerline;
using VelriDor.Android.Classes.UI.Trends;
using Google.Android.Material.Tabs;
using AndroidX.ViewPager2.Adapter;
using AndroidX.ViewPager2.Widget;
using AndroidX.RecyclerView.Widget;
using System.Numerics;
using VelriDor.Android.Classes.UI.Premium;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace VelriDor.Android.Classes.UI.ExpertPicks
{
    public class MatchupPremiumAccessFragment : Fragment, IObserver
    {
        GameDetailViewModel viewModel;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The provider is scoped to the activity, so this is the same view model instance the
            // picks fragment and other game-detail screens read.
            viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_buy_premium, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
        }

        public override void OnResume()
        {
            base.OnResume();
            // Without a loaded game nothing is observed, and the child container stays empty until
            // a later resume finds a game.
            if (viewModel?.game?.saoGame == null)
                return;
            // Observing here and removing in OnPause means child transactions are only committed
            // while resumed; LiveData also delivers its current value to a newly active observer,
            // so SetFragment runs on each resume once a value exists.
            viewModel?.hasAccessToPicks.Observe(this, this);
        }

        public override void OnPause()
        {
            base.OnPause();
            viewModel?.hasAccessToPicks.RemoveObserver(this);
        }

        private void SetFragment()
        {
            // Access is a purchase of product 1000 under "<lowercased hashtag>/<game id>", or free
            // picks; the single `|` evaluates both checks every time.
            var has = DataManager.Manager.hasProductWithId(1000, DataManager.Manager.PreferredSport.Hashtag.ToLower() + "/" + viewModel.game.saoGame?.id);
            var has2 = viewModel.AreThereFreePicks();
            // Replace removes whatever child was in the container, so switching between picks and
            // the buy screen never stacks fragments.
            if (has | has2)
                ChildFragmentManager.BeginTransaction().Replace(Resource.Id.matchup_buy_premium_fragment_layout, MatchupPicksFragment.NewInstance(DataManager.Manager.PreferredSport)).Commit();
            else
                ChildFragmentManager.BeginTransaction().Replace(Resource.Id.matchup_buy_premium_fragment_layout, new MatchupBuyPremiumFragment()).Commit();

        }

        /// <summary>
        /// The emitted value is ignored; access is recomputed from the data manager and view model.
        /// </summary>
        public void OnChanged(Java.Lang.Object p0)
        {
            SetFragment();
        }
    }

    /// <summary>
    /// Page order here must match the titles in MatchupPremiumParentFragment.OnConfigureTab, since
    /// both are keyed by position.
    /// </summary>
    public class MatchupPremiumFragmentPager : FragmentStateAdapter
    {

        public MatchupPremiumFragmentPager(Fragment fragment) : base(fragment)
        {
        }

        /// <summary>
        /// Fixed at three, so CreateFragment is only asked for positions 0 to 2.
        /// </summary>
        public override int ItemCount => 3;

        public override Fragment CreateFragment(int position)
        {

#pragma warning disable CS0612
            switch (position)
            {
                case 0:
                    var fragment1 = new MatchupPremiumAccessFragment();
                    return fragment1;
                case 1:
                    var fragment2 = new TrendsFragment();
                    return fragment2;
                case 2:
                    var fragment3 = new PowerlineFragment();
                    return fragment3;
                // Positions outside 0 to 2 get an empty fragment instead of an exception.
                default:
                    var fragment = new Fragment();
                    return fragment;
            }
        }
    }

    public class MatchupPremiumParentFragment : Fragment, TabLayoutMediator.ITabConfigurationStrategy
    {
        TabLayout tabLayout;
        ViewPager2 viewPager;
        TabLayoutMediator tabMediator;
        MatchupPremiumFragmentPager pagerAdapter;


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_matchup_premium_tabs, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // The adapter is created once per view but only assigned to the pager in OnResume.
            pagerAdapter = new MatchupPremiumFragmentPager(this);
            tabLayout = view.FindViewById<TabLayout>(Resource.Id.collapsing_slidingTabs);
            viewPager = view.FindViewById<ViewPager2>(Resource.Id.fragment_collapsing_viewPager);
        }

        public override void OnResume()
        {
            base.OnResume();
            viewPager.Adapter = pagerAdapter;
            // A fresh mediator is built on every resume because OnPause detaches the previous one;
            // the two true arguments are auto-refresh and smooth-scroll, and attaching needs the
            // adapter set on the line above.
            tabMediator = new TabLayoutMediator(tabLayout, viewPager, true, true, this);
            if (viewPager.Adapter != null)
                tabMediator.Attach();
        }

        public override void OnPause()
        {
            base.OnPause();
            // Detaching before clearing the adapter undoes OnResume in reverse order, leaving
            // nothing linked to the tab layout while paused.
            tabMediator?.Detach();
            if (viewPager != null)
                viewPager.Adapter = null;
        }

        public void OnConfigureTab(TabLayout.Tab tab, int position)
        {
            // Titles follow the pager's page order; a position outside 0 to 2 leaves the tab
            // without text.
            switch (position)
            {
                case 0:
                    tab.SetText("Picks");
                    break;
                case 1:
                    tab.SetText("Trends");
                    break;
                case 2:
                    tab.SetText("Powerline");
                    break;
                default:
                    break;
            }
        }
    }
}
