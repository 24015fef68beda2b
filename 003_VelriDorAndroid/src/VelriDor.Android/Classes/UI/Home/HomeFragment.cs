/*
 * Shows a home screen whose sections are filled with child fragments as view-model data arrives.
 * OnCreate gets a HomeViewModel scoped to this fragment. OnResume asks it to load data for the
 * sport passed to NewInstance and registers the fragment as the one observer on eight LiveData
 * streams. OnPause unregisters it and hides the activity's progress bar. OnChanged receives every
 * stream's values and sorts them by runtime type: a Boolean toggles the progress bar, and each
 * content type with a non-empty list swaps one container for a new child fragment.
 */
using System;
using Android.Gms.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.Navigation;
using AndroidX.Navigation.Fragment;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.Home.Models;
using VelriDor.Android.Classes.UI.Home.Widgets;
using Android.Net;
using Google.Android.Material.BottomNavigation;
using Java.Lang.Reflect;
using Android.Content;
using Fragment = AndroidX.Fragment.App.Fragment;
using Google.Android.Material.Dialog;
using Android.Provider;
using AndroidX.AppCompat.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Activity;


namespace VelriDor.Android.Classes.UI.Home
{
    public class HomeFragment : Fragment, IObserver
    {
        HomeViewModel viewModel;
        global::Android.Widget.ProgressBar progressBar;

        /// <summary>
        /// Set only by NewInstance and not written to a Bundle, so a fragment the framework
        /// re-creates has a null sport and OnResume skips the data request.
        /// </summary>
        JallaTra.Core.Models.ISport sport;

        public static HomeFragment NewInstance(JallaTra.Core.Models.ISport managerSport)
        {
            var fragment = new HomeFragment { sport = managerSport };
            return fragment;
        }

        public override void OnAttach(global::Android.Content.Context context)
        {
            base.OnAttach(context);
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // ViewModelProvider(this) scopes the view model to this fragment, so it survives
            // configuration changes but is not shared with other screens.
            viewModel =
                new ViewModelProvider(this).Get(Java.Lang.Class.FromType(typeof(HomeViewModel)))
                    as HomeViewModel;
            
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_home, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // The progress bar belongs to the activity layout, not this fragment's view, so other
            // screens that look it up by the same id use the same bar.
            progressBar = Activity?.FindViewById<ProgressBar>(Resource.Id.progressbar);
        }

        public override void OnResume()
        {
            base.OnResume();
            // try get data again if got nothing the first time
            if (sport != null)
            {
                // This runs on every resume, not only the first one, so coming back to the screen
                // requests the data again.
                viewModel.GetData(sport);   
            }
            
            // LiveData hands an active observer the latest value, so each resume sends the current
            // values through OnChanged again and rebuilds the child sections.
            viewModel.isLoading.Observe(this, this);
            viewModel.topGames.Observe(this, this);
            viewModel.futuresLiveData.Observe(this, this);
            viewModel.allBookData.Observe(this, this);
            viewModel.picksData.Observe(this, this);
            viewModel.suggestionsData.Observe(this, this);
            viewModel.propcastData.Observe(this, this);
            viewModel.splitsData.Observe(this, this);
        }

        public override void OnPause()
        {
            base.OnPause();
            // These removals match the Observe calls in OnResume, so each resume starts with
            // exactly one registration per stream.
            viewModel.isLoading.RemoveObserver(this);
            viewModel.topGames.RemoveObserver(this);
            viewModel.futuresLiveData.RemoveObserver(this);
            viewModel.allBookData.RemoveObserver(this);
            viewModel.picksData.RemoveObserver(this);
            viewModel.suggestionsData.RemoveObserver(this);
            viewModel.propcastData.RemoveObserver(this);
            viewModel.splitsData.RemoveObserver(this);

            // Hides the shared bar so it doesn't stay visible over the next screen while a load is
            // still running.
            progressBar.Visibility = ViewStates.Gone;
        }

        public void SetTopGame()
        {
        }

        #region Observer

        /// <summary>
        /// The same fragment observes all eight streams, so the type checks below are the only way
        /// to tell which stream sent a value. A value matches at most one branch.
        /// </summary>
        public void OnChanged(Java.Lang.Object? p0)
        {
            if (p0 is Java.Lang.Boolean loadingStatus)
            {
                if (loadingStatus.BooleanValue())
                {
                    if (progressBar != null)
                    {
                        progressBar.Visibility = ViewStates.Visible;
                    }
                }
                else
                {
                    if (progressBar != null)
                    {
                        progressBar.Visibility = ViewStates.Gone;
                    }
                }
            }

            // When we get our first data, thats the time to save the sport so we don't show the wrong screen on app open
            if (sport != null && NavHostFragment.FindNavController(this).CurrentDestination.Id == Resource.Id.odds_comparison_parent_fragment)
                DataManager.Manager.PreferredSport = sport;

            // Replace rather than Add, so a repeated value swaps in a fresh child instead of
            // stacking a second one in the container.
            if (p0 is Models.HomeViewItems.TopGames topGames)
            {
                if (topGames != null && topGames.games?.Count > 0)
                {
                    ChildFragmentManager.BeginTransaction()
                        .Replace(Resource.Id.top_game_fragment_container_view, new TopGameFragment()).Commit();
                }
            }

            if (p0 is FuturesWrapper futuresWrapper)
            {
                if (futuresWrapper != null && futuresWrapper.futures?.Count > 0)
                {
                    ChildFragmentManager.BeginTransaction()
                        .Replace(Resource.Id.futures_fragment_view, new FuturesHomeFragment()).Commit();   
                }
            }
            if (p0 is Models.HomeViewItems.BookOdds bookOdds)
            {
                var games = bookOdds.games;
                var books = bookOdds.books;
                // Both lists must be non-empty. If either is null or empty, the container keeps
                // whatever it showed before.
                if (games?.Count > 0 && books?.Count > 0)
                {
                    ChildFragmentManager.BeginTransaction()
                        .Replace(Resource.Id.best_odds_home_fragment_container_view, new BestOddsFragment()).Commit();   
                }
            }
            if (p0 is Models.HomeViewItems.Picks picks)
            {
                if (picks?.picks?.Count > 0)
                {
                    ChildFragmentManager.BeginTransaction()
                        .Replace(Resource.Id.top_picks_home_fragment_container_view, new TopPicksHomeFragment()).Commit();   
                }
            }

            if (p0 is Models.HomeViewItems.Suggestions suggestions)
            {
                if (suggestions?.suggestions?.Count > 0)
                {
                    ChildFragmentManager.BeginTransaction()
                        .Replace(Resource.Id.parlay_iq_home_fragment, new ParlayIQSuggestionsHomeFragment()).Commit();
                }
            }

            if (p0 is Models.HomeViewItems.Propcasts propcasts)
            {
                // A null at any level gives a null Count, and null > 0 is false, so the section is
                // skipped.
                if (propcasts?.props?.data?.props?.Count > 0)
                {
                    ChildFragmentManager.BeginTransaction()
                        .Replace(Resource.Id.props_home_fragment, new PropcastHomeFragment()).Commit();
                }
            }

            if (p0 is Models.HomeViewItems.Splits splits)
            {
                // The pattern match already makes splits non-null, so only its games list is
                // checked.
                if (splits.games?.Count > 0)
                {
                    ChildFragmentManager.BeginTransaction()
                        .Replace(Resource.Id.splits_home_fragment_container_view_tag, new SplitsHomeFragment()).Commit();
                }
            }
        }

        #endregion
    }
}
