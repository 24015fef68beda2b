/*
 * Shows the player props of one prop type as a grouped list with sticky headers, kept in step with
 * the props dictionary LiveData of its view model. NewInstance stores the dictionary, sport and
 * prop type before the lifecycle runs. OnCreate picks the view model, OnViewCreated builds the
 * PlayerPropsAdapter, and OnResume starts observing and fills the list from any value already
 * present. OnChanged regroups each change off the UI thread; a search submission replaces the list
 * with matches, and losing search focus restores the full list. The toolbar star shows a favorites
 * count, opens favorites on click, and is refreshed whenever a row's star is clicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.Navigation;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Google.Android.Material.Tabs;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using Xamarin.Essentials;
using VelriDor.Android.Classes.UI.Games;
using VelriDor.Android.Classes.UI.PropCast;
using Android.Runtime;
using Kotlin.Text;
using Java.Lang;
using Task = System.Threading.Tasks.Task;
using SearchView = AndroidX.AppCompat.Widget.SearchView;

namespace VelriDor.Android.Classes.UI.GameDetail.Props.PlayerProps
{
    public class PlayerPropsFragment : Fragment, IObserver, SearchView.IOnQueryTextListener,
        View.IOnFocusChangeListener, SwipeRefreshLayout.IOnRefreshListener, View.IOnClickListener,
        IOnStarClickedListener
    {
        private GameDetailViewModel viewModel;
        
        private PlayerPropsAdapter  adapter;
        
        /// <summary>
        /// Set only through NewInstance and used only to seed the PropCast view model in OnCreate;
        /// a fragment created without NewInstance has it null.
        /// </summary>
        private Dictionary<string, List<SAOOdds>> propsDictionary;

        private RecyclerView     recyclerView;
        private ProgressBar progressBar;
        private SwipeRefreshLayout swipeRefresh;
        /// <summary>
        /// Key into the props dictionary for the rows shown here; while it is null, OnResume and
        /// OnChanged put nothing into the list.
        /// </summary>
        private string propType;
        /// <summary>
        /// Read from the preferred sport when the instance is created; NewInstance overwrites it.
        /// </summary>
        private string sport = DataManager.Manager.PreferredSport.Hashtag;

        private IMenuItem favoriteStar;
        private NavController navController;
        
        public static PlayerPropsFragment NewInstance(Dictionary<string, List<SAOOdds>> propsDictionary, string sport, string propType = null)
        {
            var playerPropsFragment = new PlayerPropsFragment
            {
                propsDictionary = propsDictionary,
                sport = sport,
                propType = propType
            };

            return playerPropsFragment;
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // Found in the activity's view hierarchy, because this fragment's own view does not
            // exist yet at attach time.
            progressBar = Activity.FindViewById<ProgressBar>(Resource.Id.progressbar);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            HasOptionsMenu = true;
            
            viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;

            // Inside a PropCast child, a fragment-scoped PropCastViewModel replaces the
            // activity-scoped one, and the dictionary from NewInstance is posted to it as a
            // PropCastModel. PostValue delivers on the main thread later, and the value reaches
            // OnChanged once the fragment observes in OnResume.
            if (ParentFragment is PropCastChildFragment)
            {
                viewModel = new ViewModelProvider(this).Get(Java.Lang.Class.FromType(typeof(PropCastViewModel))) as PropCastViewModel;
                viewModel?.playerPropsDictionary.PostValue(new PropCastModel(propsDictionary));
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.player_props_fragment, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.playerPropsRecyclerView);
            swipeRefresh = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipe_refresh);
            swipeRefresh.SetOnRefreshListener(this);
            
            var books   = new List<SAOOdds>();
            
            // The fragment acts as the star listener, so a row's star click reaches OnStarClicked.
            // odds starts as an empty list until OnChanged replaces it with all player props.
            adapter = new PlayerPropsAdapter(Activity, this)
            {
                sport = sport,
                game = viewModel?.GetSaoGame(),
                odds  = books
            };

            recyclerView.SetAdapter(adapter);
            recyclerView.SetLayoutManager(new LinearLayoutManager(recyclerView.Context));
            // The sticky header decoration calls back into the adapter's IStickyHeader members to
            // find and draw the header for the top row.
            recyclerView.AddItemDecoration(new Classes.UI.StickyHeader.HeaderItemDecoration(adapter));
            recyclerView.AddItemDecoration(new DividerItemDecoration(Activity, LinearLayoutManager.Vertical));

            if (Activity != null)
            {
                EventLogger.Logger?.setCurrentScreen(Activity, "matchup/" + viewModel?.sport?.Hashtag?.ToLower() + "/playerprops/" + viewModel?.game?.saoGame?.state?.ToLower());
            }
        }

        public override void OnResume()
        {
            base.OnResume();

            // Looked up once and kept for the favorites navigation in OnClick.
            if(navController == null)
            {
                navController = Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment);
            }

            viewModel?.playerPropsDictionary.Observe(this, this);

            // Fills the list right away from a value that is already present; observing above also
            // hands that value to OnChanged, which regroups it in the background.
            if (viewModel.playerPropsDictionary.Value != null)
            {
                var propsModel = viewModel.playerPropsDictionary.Value as PropCastModel;
                var propsDictionary = propsModel?.props;
                var keys = propsDictionary?.Keys?.ToList();

                // No keys means no prop types are loaded, so the list is left as it is.
                if (keys == null || keys.Count <= 0)
                {
                    return;
                }

                List<SAOOdds> propsList = new List<SAOOdds>();
                List <PlayerPropCategories> groupedProps = new List<PlayerPropCategories>();

                // If props are categorized already, just set them to the adapter
                if (propType != null)
                {
                    // A missing key leaves propsList null, and the list is left unchanged.
                    propsDictionary.TryGetValue(propType, out propsList);

                    if (propsList != null)
                    {
                        groupedProps = viewModel.GetCategorizedPlayerProps(propsList);
                        adapter?.SetProps(groupedProps);
                        return;
                    }
                }
            }
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            viewModel?.playerPropsDictionary.RemoveObserver(this);
            // Detaches this fragment from the refresh layout of the view being destroyed. The
            // observer removal is repeated in OnDestroy, where removing an absent observer has no
            // effect.
            swipeRefresh.SetOnRefreshListener(null);
        }

        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);
            var searchBar = menu?.FindItem(Resource.Id.actionSearch);

            // A menu without a search item skips wiring both the search view and the favorites
            // star.
            if (searchBar == null)
            {
                return;
            }

            var searchBarView = searchBar.ActionView as SearchView;
            searchBarView.SetOnQueryTextListener(this);
            searchBarView.SetOnQueryTextFocusChangeListener(this); 
            
            favoriteStar = menu.FindItem(Resource.Id.actionFavoriteStar);
            favoriteStar.ActionView.SetOnClickListener(this);
            UpdateFavoritesButton();
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
           base.OnSaveInstanceState(outState);
           // Clearing after the base call drops everything saved for this fragment, so nothing is
           // restored from the bundle later.
           outState.Clear();
        }

        private void UpdateFavoritesButton()
        {
            if (favoriteStar == null)
            {
                return;
            }
            // The count is read on the calling thread and the badge is set on the UI thread. With
            // 3 favorites the badge shows 3; with 0 it is hidden.
            var counter = favoriteStar.ActionView?.FindViewById<TextView>(Resource.Id.favoriteIconCounter);
            var count = DataManager.Manager.getNumFavorites();
            Activity.RunOnUiThread(new Action(() =>
            {
                if(count > 0)
                {
                    counter.Text = count.ToString();
                    counter.Visibility = ViewStates.Visible;
                }
                else
                {
                    counter.Visibility = ViewStates.Gone;
                }
            }));
        }

        public async void OnChanged(Java.Lang.Object p0)
        {
            var TAG = this.Class.SimpleName;
            global::Android.Util.Log.Debug(TAG, "player props changed");

            // To be raised when props are fetched
            if (!(p0 is PropCastModel))
            {
                return;
            }

            var propsDictionary = (p0 as PropCastModel).props;

            if (propType != null)
            {
                // Only a non-empty entry for propType triggers a rebuild; a missing or empty entry
                // leaves the current rows on screen.
                propsDictionary.TryGetValue(propType, out var categorizedProps);

                if (categorizedProps != null && categorizedProps.Count > 0)
                {
                    global::Android.Util.Log.Debug(TAG, "player_props_updated");
                    EventLogger.Logger.logEvent("player_props_updated", null, null);

                    // Show the progress bar while re-organizing items
                    Activity?.RunOnUiThread(new Action(() =>
                    {
                        progressBar.Visibility = ViewStates.Visible;
                    }));
                    var allPlayerProps = new List<SAOOdds>();
                    var groupedProps = new List<PlayerPropCategories>();
                    // All player props and the grouped rows are computed on the thread pool, and
                    // the adapter is touched only afterwards on the UI thread.
                    await Task.Run(() =>
                    {
                        allPlayerProps = viewModel?.GetAllPlayerProps();
                        groupedProps = viewModel.GetCategorizedPlayerProps(categorizedProps);
                    });
                    Activity?.RunOnUiThread(new Action(() =>
                    {
                        // The progress bar is hidden and the list made visible in the same UI pass
                        // that swaps in the new odds and rows.
                        progressBar.Visibility = ViewStates.Gone;
                        recyclerView.Visibility = ViewStates.Visible;
                        adapter.odds = allPlayerProps;
                        adapter?.SetProps(groupedProps);
                    }));
                }
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            viewModel?.playerPropsDictionary.RemoveObserver(this);
        }

        public bool OnQueryTextChange(string newText)
        {
            // Returning true marks each keystroke as handled, so the rows are filtered only on
            // submit.
            return true;
        }

        public bool OnQueryTextSubmit(string newText)
        {
            // Replaces the rows with the grouped search matches for the current prop type;
            // returning false lets the SearchView run its default submit handling.
            var newProps = viewModel.SearchProps(propType, newText);
            var groupedProps = viewModel.GetCategorizedPlayerProps(newProps);
            adapter?.SetProps(groupedProps);
            return false;
        }

        public void OnFocusChange(View v, bool hasFocus)
        {
            // On losing focus, the full cached list for propType is regrouped and shown again,
            // undoing a search. Without a cached value or a matching key, nothing changes.
            if (!hasFocus)
            {

               var propsDictionary = (viewModel.playerPropsDictionary.Value as PropCastModel)?.props;
                
                if (propsDictionary == null || !propsDictionary.TryGetValue(propType, out var cachedProps))
                {
                    return;
                }

                var groupedProps = viewModel.GetCategorizedPlayerProps(cachedProps);
                adapter?.SetProps(groupedProps);
            }
        }

        public async void OnRefresh()
        {
            // When offline, the spinner is stopped at once and nothing is loaded.
            if (Utils.IsNetworkOnline(Activity))
            {
                global::Android.Util.Log.Debug(Class.SimpleName, "refreshing data");
                try
                {
                    // LoadGames runs on the thread pool and only a cancellation is caught and
                    // logged; the finally block stops the spinner whether the load succeeds or
                    // throws.
                    await Task.Run(() => viewModel?.LoadGames(false));
                }
                catch (System.Threading.Tasks.TaskCanceledException e)
                {
                    System.Console.WriteLine(e);
                }
                finally
                {
                    swipeRefresh.Refreshing = false;
                }
            }
            else
            {
                swipeRefresh.Refreshing = false;
            }
        }

        public void OnClick(View v)
        {
            // A click on the favorites star's action view opens the favorites destination through
            // the controller cached in OnResume.
            navController.Navigate(Resource.Id.navigation_favorites);
        }

        public void OnStarClicked(int pos, SAOGame saoGame)
        {
            // A row's star click can change the favorites count, so the toolbar badge is
            // recounted.
            UpdateFavoritesButton();
        }
    }
}
