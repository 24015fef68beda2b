/*
 * Shows one sport's betting splits as a list inside the parent splits pager. NewInstance stores
 * the sport. OnCreate gives it to a ViewModel scoped to this fragment, falling back to
 * DataManager's preferred sport when it is null. OnViewCreated wires a SplitsRecyclerAdapter into
 * the RecyclerView. Each resume copies the parent's current bet type, subscribes to its tabClicked
 * event, observes the loading flag and asks the ViewModel for data, and OnPause undoes the
 * subscription and the observation. Both loading changes and tab clicks end in adapter.SetSplits
 * with the current bet type, run on the UI thread.
 */
using Android.OS;
using Android.Views;
using AndroidX.Core.Location;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.Odds;
using System;
using FA = Android.App;

namespace VelriDor.Android.Classes.UI.Splits
{
    public class SplitsChildFragment : AndroidX.Fragment.App.Fragment, AndroidX.Lifecycle.IObserver
    {
        private OddsComparisonViewModel viewModel;
        private ISport sport;
        /// <summary>
        /// Starts as "spread". It is overwritten from the parent's betType on resume and by each
        /// tab click, then passed to the adapter unchanged.
        /// </summary>
        private string betType = "spread";
        private RecyclerView recyclerView;
        private global::Android.Widget.ProgressBar progressBar;
        private SplitsRecyclerAdapter adapter;

        /// <summary>
        /// The sport is kept only in a field, not in the arguments bundle. When it is null,
        /// OnCreate uses the preferred sport instead.
        /// </summary>
        public static SplitsChildFragment NewInstance(ISport sport)
        {
            return new SplitsChildFragment
            {
                sport = sport
            };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // ViewModelProvider(this) scopes the ViewModel to this fragment, so each sport page
            // holds its own instance and its own sport.
            viewModel = new ViewModelProvider(this).Get(Java.Lang.Class.FromType(typeof(OddsComparisonViewModel))) as OddsComparisonViewModel;
            if (viewModel != null)
            {
                viewModel.sport = sport ?? DataManager.Manager.PreferredSport;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_splits_child, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The progress bar is looked up in the hosting activity's layout rather than in this
            // fragment's view.
            progressBar = Activity.FindViewById<global::Android.Widget.ProgressBar>(Resource.Id.progressbar);

            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.splits_recyclerView);

            adapter = new SplitsRecyclerAdapter(Activity);
            // The adapter is created before this check, so OnTabClicked and OnChanged still have
            // an adapter to call when the list view is absent.
            if(recyclerView == null)  { return; }
            recyclerView.SetAdapter(adapter);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));


        }

        public override void OnResume()
        {
            base.OnResume();

            if(ParentFragment is SplitsFragment splitsFragment)
            {
                betType = splitsFragment.betType;
                // The handler is added on every resume and removed in OnPause, so there is one
                // subscription while the page is visible.
                splitsFragment.tabClicked += OnTabClicked;
            }

            if(viewModel != null)
            {
                viewModel.isLoading?.Observe(this, this);
                viewModel.getData();
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            if(ParentFragment is SplitsFragment splitsFragment)
            {
                splitsFragment.tabClicked -= OnTabClicked;
            }
            viewModel.isLoading.RemoveObserver(this);
        }

        private void OnTabClicked(string type)
        {
            betType = type;
            // Posts the adapter update to the UI thread and reuses the games and houses the
            // ViewModel already holds; no new fetch is made.
            Activity?.RunOnUiThread(() =>
            {
                adapter.SetSplits(betType, viewModel.oddsGames, viewModel.houses);
            });
        }

        public void OnChanged(Java.Lang.Object value)
        {
            // Only Boolean values go on. The flag's value itself is not read; ShouldShowLoading
            // makes the decision.
            if(!(value is Java.Lang.Boolean isLoadingBool))
            {
                return;
            }

            if(viewModel != null && viewModel.ShouldShowLoading())
            {
                Activity?.RunOnUiThread(() =>
                {
                    if(progressBar != null)
                    {
                        progressBar.Visibility = ViewStates.Visible;
                    }
                });
            }
            else
            {
                // Once loading is over, the bar is hidden and the list is rebuilt from the loaded
                // data for the current bet type.
                Activity?.RunOnUiThread(() =>
                {
                    if(progressBar != null)
                    {
                        progressBar.Visibility = ViewStates.Gone;
                    }

                    adapter.SetSplits(betType, viewModel.oddsGames, viewModel.houses);
                        
                });
            }
        }
    }
}
