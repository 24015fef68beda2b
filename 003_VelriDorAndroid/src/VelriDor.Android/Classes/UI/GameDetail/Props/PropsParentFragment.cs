/*
 * Hosts the props screen: a tab layout over a ViewPager2 whose two pages come from
 * PropsPagerAdapter. The adapter and the TabLayoutMediator that links tabs to pages are built on
 * every resume and torn down on every pause, so the pager holds an adapter only while the fragment
 * is resumed. OnConfigureTab names each tab by position, matching the adapter's page order.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;

using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.ViewPager2.Widget;

using Google.Android.Material.Tabs;

using JallaTra.Core.Data;
using JallaTra.Core.Models;

using VelriDor.Android.Classes.UI.GameDetail.Props.PlayerProps;
using VelriDor.Android.Classes.UI.GameDetail.Props.TeamProps;

namespace VelriDor.Android.Classes.UI.GameDetail.Props;

public class PropsParentFragment : Fragment, TabLayoutMediator.ITabConfigurationStrategy
{
    private GameDetailViewModel viewModel;

    private PropsPagerAdapter propsPagerAdapter;
    private ViewPager2 viewPager;
    private TabLayout propsTabLayout;
    private TabLayoutMediator tabMediator;
    private SAOGame SAOGame;

    public static PropsParentFragment NewInstance(SAOGame SAOGame)
    {
        return new PropsParentFragment()
        {
            SAOGame = SAOGame
        };
    }

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        viewModel = (new ViewModelProvider(RequireActivity())).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        return inflater.Inflate(Resource.Layout.fragment_props_parent, container, false);
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        propsTabLayout = view.FindViewById<TabLayout>(Resource.Id.propsTabLayout);
        viewPager = view.FindViewById<ViewPager2>(Resource.Id.viewPager);
    }

    public override void OnResume()
    {
        base.OnResume();

        // A new adapter is made on each resume because OnPause clears the previous one from the
        // pager.
        propsPagerAdapter = new PropsPagerAdapter(this);

        viewPager.Adapter = propsPagerAdapter;
        // Swiping is off, so pages change only when a tab is tapped.
        viewPager.UserInputEnabled = false;

        // The two true flags turn on tab auto refresh when the adapter's data changes and smooth
        // scrolling on tab selection. This fragment supplies the titles.
        tabMediator = new TabLayoutMediator(propsTabLayout, viewPager, true, true, this);
        tabMediator.Attach();
    }

    public override void OnPause()
    {
        base.OnPause();

        // The mediator is detached before the adapter is cleared. The tabs are linked again by a
        // new mediator on the next resume.
        tabMediator.Detach();
        viewPager.Adapter = null;
    }

    public void OnConfigureTab(TabLayout.Tab tab, int position)
    {                
        switch (position)
        {
            case 0:
                tab.SetText("Team Props");
                break;
            case 1:
                tab.SetText("Player Props");
                break;
        }
    }
}
