/*
 * Shows the team props of one category key in a list. The key arrives through NewInstance, is
 * stored in the fragment arguments and is read back in OnCreate. When the view is created, the
 * list gets a PlayerPropsAdapter built from the game's books, and the fragment starts observing
 * the shared team props map. On resume and on each map change, it looks up its key, groups that
 * list through the view model and hands the result to the adapter. Tapping for odds opens an
 * expert pick bottom sheet.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;

using Android.Views;

using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager.Widget;

using JallaTra.Core.Data;
using JallaTra.Core.Models;

using VelriDor.Android.Classes.UI.ExpertPicks;
using VelriDor.Android.Classes.UI.GameDetail.Props.PlayerProps;


namespace VelriDor.Android.Classes.UI.GameDetail.Props.TeamProps;

public class TeamPropsFragment : AndroidX.Fragment.App.Fragment, IObserver, ExpertPicksAdapter.IShowOddsListener
{
    private GameDetailViewModel viewModel;
    private RecyclerView recyclerView;
    private PlayerPropsAdapter adapter;
    private string propKey;

    /// <summary>
    /// Read once when the instance is constructed, from the data manager's preferred sport, and
    /// passed to the adapter.
    /// </summary>
    private string sport = DataManager.Manager.PreferredSport.Hashtag;

    public static TeamPropsFragment NewInstance(string propCategory)
    {
        var args = new Bundle();
        args.PutString("propKey", propCategory);

        return new TeamPropsFragment()
        {
            propKey = propCategory,
            Arguments = args
        };
    }

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        // Arguments take priority so the key survives recreation by the fragment manager, which
        // builds the fragment without NewInstance and so without the field.
        propKey = Arguments?.GetString("propKey") ?? propKey;

        viewModel = (new ViewModelProvider(RequireActivity())).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        return inflater.Inflate(Resource.Layout.fragment_team_props, container, false);
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        recyclerView = view.FindViewById<RecyclerView>(Resource.Id.playerPropsRecycler);

        var books = this.viewModel.GetGameBooks();

        this.adapter = new PlayerPropsAdapter(books, this)
        {
            sport = sport,
            game = viewModel?.GetSaoGame()
        };

        recyclerView?.SetAdapter(adapter);
        recyclerView?.SetLayoutManager(new LinearLayoutManager(recyclerView.Context));
        recyclerView?.AddItemDecoration(new DividerItemDecoration(Activity, DividerItemDecoration.Vertical));

        // Observed with the fragment itself as lifecycle owner. OnResume registers the same
        // observer again, and OnDestroyView removes it.
        viewModel?.teamPropsDictionary.Observe(this, this);
    }

    public override void OnResume()
    {
        base.OnResume();
        
        if (Activity != null)
        {
            var sport = viewModel?.sport?.Hashtag?.ToLower();
            var gameState = viewModel?.game?.saoGame?.state?.ToLower();
            
            EventLogger.Logger?.setCurrentScreen(Activity, $"matchup/{sport}/teamprops/{gameState}");   
        }

        // Applies any map already present, so the list fills without waiting for a change. Unlike
        // OnChanged, this path also passes an empty list on.
        if (viewModel.teamPropsDictionary.Value != null)
        {
            if (viewModel.teamPropsDictionary.Value is JavaDictionary odds)
            {
                var props = odds[propKey] as List<SAOOdds>;

                if (props != null)
                {
                    var catProps = viewModel.GetCategorizedTeamProps(props);

                    this.adapter?.SetProps(catProps);
                }
            }
        }
        
        global::Android.Util.Log.Debug(this.Class.SimpleName, "setting up team props observer");
        viewModel?.teamPropsDictionary.Observe(this, this);
    }

    public override void OnDestroyView()
    {
        base.OnDestroyView();
        
        viewModel?.teamPropsDictionary.RemoveObserver(this);
    }

    public override void OnSaveInstanceState(Bundle outState)
    {
        base.OnSaveInstanceState(outState);
        // Clears everything the base call saved, so nothing from outState is restored. The prop
        // key still comes back through Arguments.
        outState.Clear();
        global::Android.Util.Log.Debug(this.Class.SimpleName, "outState cleared");
    }

    public void OnChanged(Java.Lang.Object p0)
    {
        if (p0 is JavaDictionary dict)
        {
            var props = dict[propKey] as List<SAOOdds>;

            // An empty or missing list is ignored, so the previous props stay on screen.
            if (props != null && props.Count > 0)
            {
                EventLogger.Logger.logEvent("team_props_updated");
                var catProps = viewModel.GetCategorizedTeamProps(props);

                this.adapter?.SetProps(catProps);
            }
        }
    }

    public void OnShowCard(SAOMarketOddsData saoMarketOddsData, SAOOddsCompareExpertPick saoOddsCompareExpertPick)
    {
        // Shown on the child fragment manager, so the sheet belongs to this fragment.
        ExpertPickBottomSheetFragment
            .NewInstance(saoMarketOddsData, saoOddsCompareExpertPick)
            .Show(this.ChildFragmentManager, "ODDS_BOTTOM_SHEET");
    }
}
