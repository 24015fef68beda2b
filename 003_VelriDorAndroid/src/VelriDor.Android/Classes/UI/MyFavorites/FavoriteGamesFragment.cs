/*
 * Shows the signed-in user's favorite games for one sport, or for all sports when the sport is
 * null, as a list the user can pull to refresh. It gets its FavoritesViewModel from the parent
 * fragment, so it shares data with the props tab. It listens to the view model's games LiveData
 * only between OnResume and OnPause. Each update goes through UpdateGames, which either fills the
 * adapter or shows the empty-state star and directions. Tapping a game opens game detail with JSON
 * arguments, tapping a star hands removal to the view model, and the login button opens the login
 * screen.
 */
using System;
using System.Threading.Tasks;
using Android;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.Navigation;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Google.Android.Material.Snackbar;
using Newtonsoft.Json;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using JallaTra.Core.Networking;
using VelriDor.Android.Classes.UI.GameDetail;
using VelriDor.Android.Classes.UI.Games;
using VelriDor.Android.Classes.UI.GameDetail.Props.PlayerProps;
using VelriDor.Android.Classes.UI.StickyHeader;
using static System.Net.Mime.MediaTypeNames;
using static Android.Icu.Text.CaseMap;

namespace VelriDor.Android.Classes.UI.MyFavorites {
    /// <summary>
    /// One instance serves as the LiveData observer, the game and star tap listener, the refresh
    /// listener and the login click listener, so the adapter and the views all call back into it.
    /// </summary>
    public class FavoriteGamesFragment : AndroidX.Fragment.App.Fragment, IObserver, IOnGameClickedListener, IOnStarClickedListener,
        SwipeRefreshLayout.IOnRefreshListener, global::Android.Views.View.IOnClickListener {
        FavoritesViewModel viewModel;
        RecyclerView recyclerView;
        ScoresAdapter adapter;
        /// <summary>
        /// A null sport means all sports. It is copied into the adapter, and it decides the second
        /// argument of GetData, which is true exactly when it is null.
        /// </summary>
        ISport sport;
        ImageView star;
        TextView directions;
        Button loginButton;
        NavController navController;
        SwipeRefreshLayout swipeRefresh;

        /// <summary>
        /// The sport is kept only in a field, not in the arguments bundle. If Android recreates
        /// this fragment from saved state, the new instance therefore has a null sport.
        /// </summary>
        public static FavoriteGamesFragment NewInstance(ISport sport) {
            return new FavoriteGamesFragment() { sport = sport };
        }

        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            // The view model is scoped to ParentFragment. That is the FavoritesChildFragment whose
            // pager adapter created this page, so this tab gets the instance that parent loads
            // data into.
            var provider = new ViewModelProvider(ParentFragment);
            var vm = provider.Get(Java.Lang.Class.FromType(typeof(FavoritesViewModel)));
            viewModel = vm as FavoritesViewModel;
        }

        public override global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            return inflater.Inflate(Resource.Layout.fragment_favorites_games, container, false);
        }

        public override void OnViewCreated(global::Android.Views.View view, Bundle savedInstanceState) {
            base.OnViewCreated(view, savedInstanceState);
            // The controller comes from the activity's nav host, not from this fragment, which
            // sits inside a ViewPager2 page.
            navController = Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment);
            swipeRefresh = view.FindViewById<SwipeRefreshLayout>(Resource.Id.refresh_lo);
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.fragment_child_recyclerview);
            loginButton = view.FindViewById<Button>(Resource.Id.fragment_child_my_favorites_login);
            loginButton.SetOnClickListener(this);

            // The adapter's player-props flag is read once, here, from whether DataManager reports
            // a product with id 1000. It does not change until the view is created again.
            var hasPlayerProps = DataManager.Manager.hasProductWithId(1000);
            adapter = new ScoresAdapter(base.Activity, hasPlayerProps, this, this) { sport = this.sport };
            Log.Debug(Class.SimpleName, $"setting up game list");
            // Empties the recycled-view pool so that no cached holders from an earlier view are
            // handed out again.
            recyclerView?.GetRecycledViewPool()?.Clear();

            // The new adapter is attached only when the list has none yet. The layout manager
            // below follows the same rule.
            if (recyclerView.GetAdapter() == null) {
                recyclerView.SetAdapter(adapter);
            }

            if (recyclerView.GetLayoutManager() == null) {
                recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            }

            star = view.FindViewById<ImageView>(Resource.Id.no_favorites_star);
            directions = view.FindViewById<TextView>(Resource.Id.fragment_my_favorites_directions);
            // This must run after navController is assigned, because it may navigate straight to
            // game detail.
            CheckParentFragmentBundle();
            SetLoginVisibility();
        }

        public override void OnResume() {
            base.OnResume();
            // LiveData sends its current value to an observer that becomes active, so the list is
            // redrawn from the latest data after every resume.
            viewModel.favoriteGamesData.Observe(this, this);
            // The refresh listener is also registered only while resumed. Refreshing is reset so a
            // spinner left by a refresh that ended at pause does not stay on screen.
            swipeRefresh.SetOnRefreshListener(this);
            if (swipeRefresh != null) {
                swipeRefresh.Refreshing = false;
            }
            SetLoginVisibility();
        }

        public override void OnPause() {
            base.OnPause();
            viewModel.favoriteGamesData.RemoveObserver(this);
            swipeRefresh.SetOnRefreshListener(null);
            if (swipeRefresh != null) {
                swipeRefresh.Refreshing = false;
            }
        }

        /// <summary>
        /// Any value that is not a JavaList of GameCategory, including null, is ignored.
        /// </summary>
        public void OnChanged(Java.Lang.Object p0) {
            if (p0 is global::Android.Runtime.JavaList<GameCategory> categories) {
                UpdateGames(categories);
            }
        }

        /// <summary>
        /// Reads the activity's intent extras. When DESTINATION_KEY is exactly "favorites", it
        /// opens game detail with the sport hashtag and matchup id as plain strings, unlike
        /// OnGameClicked, which passes JSON.
        /// </summary>
        private void CheckParentFragmentBundle() {
            var intent = Activity.Intent;

            if (intent != null) {
                string destination = intent.GetStringExtra("DESTINATION_KEY");
                string hashtag = intent.GetStringExtra("SPORT_HASHTAG_KEY");
                string matchupID = intent.GetStringExtra("MATCH_UP_ID_KEY");
                string eventType = intent.GetStringExtra("PUSH_EVENT_KEY");
                if (destination != null && destination.Equals("favorites")) {
                    Bundle bundle = new Bundle();
                    bundle.PutString("SPORT_DETAIL", hashtag);
                    bundle.PutString("GAME_DETAIL", matchupID);
                    Log.Debug(Class.SimpleName, "");
                    // Swaps in an empty intent so these extras cannot start the same navigation
                    // again the next time the view is created.
                    Activity.Intent = new Intent();
                    navController.Navigate(Resource.Id.navigation_game_detail, bundle);
                }
            }
        }

        /// <summary>
        /// The login button is visible exactly when DataManager has no current user.
        /// </summary>
        private void SetLoginVisibility() {
            if (DataManager.Manager.thisUser == null) {
                loginButton.Visibility = ViewStates.Visible;
            } else {
                loginButton.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Picks one of two states on the UI thread. The list is shown only when there is at least
        /// one category and a user is signed in. A null list, an empty list or a signed-out user
        /// all show the star and directions instead.
        /// </summary>
        private void UpdateGames(global::Android.Runtime.JavaList<GameCategory> games) {
            try {
                Activity.RunOnUiThread(() => {
                    if (games != null) {
                        if (games.Count > 0 && DataManager.Manager.thisUser != null) {
                            recyclerView.Visibility = ViewStates.Visible;
                            directions.Visibility = ViewStates.Gone;
                            star.Visibility = ViewStates.Gone;
                            adapter?.SetGames(games);
                            SetLoginVisibility();
                        } else {
                            recyclerView.Visibility = ViewStates.Gone;
                            directions.Visibility = ViewStates.Visible;
                            star.Visibility = ViewStates.Visible;
                            SetLoginVisibility();
                        }
                    } else {
                        recyclerView.Visibility = ViewStates.Gone;
                        directions.Visibility = ViewStates.Visible;
                        star.Visibility = ViewStates.Visible;
                        SetLoginVisibility();
                    }
                });
            } catch (IndexOutOfRangeException e) {
                Console.WriteLine(e);
            } catch (Java.Lang.IndexOutOfBoundsException e) {
                Console.WriteLine(e);
            } catch (ArgumentException e) {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// A null game is ignored. Otherwise the game and the DataManager sport matching its sport
        /// field are serialized to JSON under SPORT_DETAIL and GAME_DETAIL for the detail screen.
        /// </summary>
        public void OnGameClicked(SAOGame saoGame) {
            if (saoGame == null) {
                return;
            }

            var serializedGame = JsonConvert.SerializeObject(saoGame);
            var serializedSport = JsonConvert.SerializeObject(DataManager.Manager.GetSport(saoGame.sport));

            Bundle args = new Bundle();
            args.PutString("SPORT_DETAIL", serializedSport);
            args.PutString("GAME_DETAIL", serializedGame);
            navController.Navigate(Resource.Id.navigation_game_detail, args);
        }

        /// <summary>
        /// Removal goes to the shared view model, which the props tab also uses. Only the game is
        /// passed on, not the position, and the adapter is not touched here.
        /// </summary>
        public void OnStarClicked(int pos, SAOGame saoGame) {
            this.viewModel.RemoveGame(saoGame);
        }

        /// <summary>
        /// GetData runs on a thread-pool thread so the swipe gesture does not block the UI. After
        /// the await, execution returns to the UI thread to clear the spinner. A
        /// NullReferenceException from the load also clears the spinner and shows a short snackbar.
        /// </summary>
        public async void OnRefresh() {
            try {
                await Task.Run(() => {
                    this.viewModel.GetData(sport, this.sport == null);
                });
                swipeRefresh.Refreshing = false;
            } catch (NullReferenceException) {
                swipeRefresh.Refreshing = false;
                Snackbar.Make(this.View, "Error Refreshing Data", Snackbar.LengthShort).Show();
            }
        }

        /// <summary>
        /// Only the login button registers this listener, so every click opens the login screen.
        /// </summary>
        public void OnClick(global::Android.Views.View v) {
            navController.Navigate(Resource.Id.navigation_login);
        }
    }
}
