/*
 * Shows a team's upcoming games, using the same TeamProfileViewModel that the activity shares with
 * GameResultsFragment. OnCreate fetches the view model, and OnViewCreated finds the recycler and
 * the navigation controller. OnResume creates a fresh adapter tagged with the preferred sport and
 * starts observing the scheduled games live data, whose updates go through OnChanged into the
 * adapter. A tapped game is serialized to JSON together with the preferred sport and passed in a
 * bundle to the game detail destination.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.Games;
using Newtonsoft.Json;
using AndroidX.Navigation.Fragment;

namespace VelriDor.Android.Classes.UI.Teams;
using AndroidX.Fragment.App;
using Class = Java.Lang.Class;


public class ScheduledGamesFragment : Fragment, IObserver, IOnGameClickedListener, IOnStarClickedListener
{
    private TeamProfileViewModel viewModel;
    private RecyclerView recycler;
    private ScoresAdapter gamesAdapter;
    private global::AndroidX.Navigation.NavController navController;
    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        
        // The provider is scoped to the activity, so this fragment and the results fragment read
        // from one shared view model.
        viewModel = new ViewModelProvider(RequireActivity()).Get(Class.FromType(typeof(TeamProfileViewModel))) as TeamProfileViewModel; 
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) 
        => inflater.Inflate(Resource.Layout.fragment_list, container, false);

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        
        recycler = view.FindViewById<RecyclerView>(Resource.Id.baseRecycler);
        navController = global::AndroidX.Navigation.Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment);
    }

    public override void OnResume()
    {
        base.OnResume();

        // Product id 1000 is checked on each resume, so the list reflects the subscription state
        // at the time the screen reappears.
        var isSubscribed = DataManager.Manager.hasProductWithId(1000);
        // Unlike the results list, this adapter also receives the preferred sport at construction.
        gamesAdapter = new ScoresAdapter(Activity, isSubscribed, this, this)
        {
            sport = DataManager.Manager.PreferredSport
        };
        
        // The divider is added only while none exists, so resuming many times still leaves one
        // divider.
        if (recycler?.ItemDecorationCount == 0)
            recycler.AddItemDecoration(new DividerItemDecoration(recycler.Context, DividerItemDecoration.Vertical));
        recycler?.SetAdapter(gamesAdapter);
        recycler?.SetLayoutManager(new LinearLayoutManager(Activity));
        viewModel.scheduledGamesLiveData.Observe(this, this);
    }

    public void OnChanged(Java.Lang.Object? p0)
    {
        // Payloads that are not a JavaList of GameCategory, null included, leave the current list
        // unchanged.
        if (p0 is global::Android.Runtime.JavaList<GameCategory> games)
        {
            gamesAdapter?.SetGames(games);
        }
    }

    public void OnGameClicked(SAOGame saoGame)
    {
        if (saoGame == null) return;
        
        var saoGameStr = JsonConvert.SerializeObject(saoGame);
        var sport = JsonConvert.SerializeObject(DataManager.Manager.PreferredSport);
        var bundle = new Bundle();
        bundle.PutString("SPORT_DETAIL", sport);
        bundle.PutString("GAME_DETAIL", saoGameStr);
        navController.Navigate(Resource.Id.gameDetailFragment, bundle);
    }

    public void OnStarClicked(int pos, SAOGame saoGame)
    {
    }
}
