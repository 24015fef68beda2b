/*
 * Hosts the game-line category tabs. It inflates a layout holding a TabLayout and a ViewPager,
 * installs a GamePropCategoryViewPager built on the child fragment manager, and links the tabs to
 * it, so each tab title comes from the pager's page titles. The pager is set up once the view
 * exists. It is set up again on resume if the adapter is missing or the pager has no child views.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.ViewPager.Widget;
using FragmentPagerAdapter = AndroidX.Fragment.App.FragmentPagerAdapter;
using Google.Android.Material.Tabs;
using JallaTra.Core.Models;
using View = Android.Views.View;

namespace VelriDor.Android.Classes.UI.GameDetail.Props.GameProps
{
    public class GamePropsCategoriesFragment : Fragment
    {
        GameDetailViewModel viewModel;
        List<SAOOdds> odds;
        TabLayout propCategoryTabs;
        ViewPager propViewPager;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Scoped to the activity, so this is the same GameDetailViewModel instance that the
            // page fragments obtain.
            viewModel =
                new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel)))
                    as GameDetailViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.game_prop_category_fragment, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            propCategoryTabs = view.FindViewById<TabLayout>(Resource.Id.tabs);
            if (propCategoryTabs != null)
            {
                // Fixed mode spreads all tabs across the available width instead of letting them
                // scroll.
                propCategoryTabs.TabMode = TabLayout.ModeFixed; 
            }
            propViewPager = view.FindViewById<ViewPager>(Resource.Id.propFragmentViewPager);
            SetupViewPager();
        }

        public override void OnResume()
        {
            base.OnResume();
            // A full rebuild happens only when the pager has lost its adapter or shows no pages.
            // Otherwise the existing pages are kept as they are.
            if (propViewPager.Adapter == null || propViewPager.ChildCount == 0)
            {
                SetupViewPager();
            }
        }

        void SetupViewPager()
        {
            
            // ChildFragmentManager is used because the page fragments are nested inside this
            // fragment and follow its lifecycle.
            GamePropCategoryViewPager pager = new GamePropCategoryViewPager(ChildFragmentManager);
            
            propViewPager.Adapter = pager;
            propCategoryTabs.SetupWithViewPager(propViewPager);
        }
    }
}
