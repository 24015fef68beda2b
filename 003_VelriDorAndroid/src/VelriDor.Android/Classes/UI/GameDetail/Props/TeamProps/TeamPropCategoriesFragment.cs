/*
 * Shows team props as a tab strip over a ViewPager, with one page per prop category key. On resume
 * it logs the screen, builds the pager from whatever map the shared GameDetailViewModel already
 * holds, observes that map and asks the view model to build it on a background task. Each change
 * to the map rebuilds the pager from the map's current keys. Observation stops on pause.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Lifecycle;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.GameDetail.Props;
using VelriDor.Android.Classes.UI.GameDetail.Props.PlayerProps;

namespace VelriDor.Android.Classes.UI.GameDetail.Props.TeamProps;

public class TeamPropCategoriesFragment : AndroidX.Fragment.App.Fragment, IObserver
{
    private GameDetailViewModel viewModel;
    private List<SAOOdds> odds;

    private TabLayout propCategoryTabs;
    private ViewPager propViewPager;
    private TeamPropsViewPager teamPropsPagerAdapter;  

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        viewModel = (new ViewModelProvider(RequireActivity())).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        return inflater.Inflate(Resource.Layout.fragment_team_prop_category, container, false);
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        propCategoryTabs = view.FindViewById<TabLayout>(Resource.Id.propCategoryTabs);
        propViewPager = view.FindViewById<ViewPager>(Resource.Id.propViewPager);
    }

    public override void OnResume()
    {
        base.OnResume();
        
        if (Activity != null)
        {
            // Both path parts are lowercased and null-safe. A missing part leaves an empty segment
            // in the logged screen path.
            var sport = viewModel?.sport?.Hashtag?.ToLower();
            var gameState = viewModel?.game?.saoGame?.state?.ToLower();
            
            EventLogger.Logger?.setCurrentScreen(Activity, $"matchup/{sport}/teamprops/{gameState}");   
        }

        // This runs before the map is built, so on a first visit it may find no value and leave
        // the pager empty until OnChanged fires.
        this.SetupViewPager();

        viewModel.teamPropsDictionary.Observe(this, this);

        // The map is built off the UI thread. Any later update to teamPropsDictionary reaches this
        // fragment through the observer registered above.
        Task.Run(() =>
        {
            viewModel.BuildTeamPropsMap();
        });
    }

    public override void OnPause()
    {
        base.OnPause();

        viewModel.teamPropsDictionary.RemoveObserver(this);
    }

    void SetupViewPager()
    {
        // Nothing happens unless the value is a JavaDictionary. A null value leaves the current
        // adapter in place.
        if (viewModel.teamPropsDictionary.Value is JavaDictionary teamPropsDictionary)
        {
            var keys = new List<string>();

            //Create a new list of all the prop category keys
            foreach (var key in teamPropsDictionary.Keys)
            {
                keys.Add(key as string);
            }

            // A fresh adapter is made on every call, so the pages match the current key set.
            // SetupWithViewPager then takes the tab titles from the adapter, which are the keys
            // themselves.
            teamPropsPagerAdapter = new TeamPropsViewPager(ChildFragmentManager, keys);
        
            propViewPager.Adapter = teamPropsPagerAdapter;
        
            propCategoryTabs.SetupWithViewPager(propViewPager);
        }
    }

    public void OnChanged(Java.Lang.Object p0)
    {
        EventLogger.Logger.logEvent("team_props_category_pager_updated");
        SetupViewPager();
    }
}
