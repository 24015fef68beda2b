/*
 * Hosts the odds screen's tab bar and view pager. It fills the pager with a
 * CurrentFutureOddsFragmentPager for the sport given to NewInstance, then links the tabs to the
 * pager so the tab titles come from the pager's page titles.
 */
using Android.Runtime;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using Google.Android.Material.Tabs;
using Java.Lang;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Odds;

public class OddsChildFragment : Fragment
{
    private OddsComparisonViewModel viewModel;

    private ISport sport;

    private TabLayout tabLayout;

    private AndroidX.ViewPager.Widget.ViewPager viewPager;

    private CurrentFutureOddsFragmentPager currentFutureOddsFragmentPager;

    public static OddsChildFragment NewInstance(ISport sport)
    {
        return new OddsChildFragment { sport = sport };
    }

    public override void OnCreate(global::Android.OS.Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        // This is scoped to this fragment. CompareOddsChildFragment uses its own
        // ViewModelProvider(this), so the two fragments hold separate view model instances.
        viewModel = new ViewModelProvider(this).Get(Class.FromType(typeof(OddsComparisonViewModel))) as OddsComparisonViewModel;
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, global::Android.OS.Bundle savedInstanceState)
    {
        return inflater.Inflate(Resource.Layout.fragment_child_odds, container, false);
    }

    public override void OnViewCreated(View view, global::Android.OS.Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        tabLayout = view.FindViewById<TabLayout>(Resource.Id.odds_tabLayout);
        viewPager = view.FindViewById<AndroidX.ViewPager.Widget.ViewPager>(Resource.Id.oddsTesterViewPager);
        // Uses ChildFragmentManager because the pages are fragments nested inside this one.
        currentFutureOddsFragmentPager = new CurrentFutureOddsFragmentPager(base.ChildFragmentManager, sport);
        if (viewPager != null)
        {
            viewPager.Adapter = currentFutureOddsFragmentPager;
            // Tabs are linked only when the pager was found; SetupWithViewPager makes one tab per
            // page from GetPageTitleFormatted.
            tabLayout?.SetupWithViewPager(viewPager);
        }
    }
}
