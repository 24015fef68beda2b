/*
 * Shows a game's line movements as a tabbed pager of spread, total and moneyline chart fragments,
 * above a list of past movement rows. The game comes in through NewInstance, and OnViewCreated
 * builds the pager from it. On every resume the fragment attaches the list adapter and registers
 * itself as an observer of the game live data on the activity-scoped view model. Each change to
 * that live data pushes the game's movements into the list adapter on the UI thread.
 * LineMovementsPagerAdapter maps the three tab positions to their child fragments and tab titles.
 */
using Android.Content;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.GameDetail.LineMovements.Spread;
using VelriDor.Android.Classes.UI.GameDetail.LineMovements.Total;
using System;
using Android.Gms.Extensions;
using Android.OS;
using Android.Runtime;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.Activity;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.Interpolator.View.Animation;
using AndroidX.Preference;
using AndroidX.ViewPager2.Widget;
using Firebase;
using Google.Android.Material.FloatingActionButton;
using Google.Android.Material.TextField;
using OxyPlot;
using OxyPlot.Series;
using Java.Lang;
using System.ComponentModel.Design;
using VelriDor.Android.Classes.UI.GameDetail.LineMovements.Moneyline;

namespace VelriDor.Android.Classes.UI.GameDetail.LineMovements
{
    public class LineMovementsFragment : Fragment, IObserver
    {
        /// <summary>
        /// Shared with the host activity and its other fragments, because the provider is scoped to
        /// RequireActivity in OnCreate.
        /// </summary>
        private GameDetailViewModel viewModel;
        private TabLayout betTypeTabs;
        private TabLayout teamsTabs;
        private TextView openValue;
        private TextView currentValue;
        private FrameLayout plotview;
        private ViewPager viewPager;
        private RecyclerView recycler;
        /// <summary>
        /// Created once in SetLineMovementHistory and kept across resumes, so OnChanged always has
        /// an adapter to fill once OnResume has run.
        /// </summary>
        private LineMovementsAdapter adapter;
        /// <summary>
        /// Set only by NewInstance as a plain field, not through the fragment arguments, and handed
        /// to the pager in OnViewCreated.
        /// </summary>
        private SAOGame game;


        public static LineMovementsFragment NewInstance(SAOGame game)
        {
            return new LineMovementsFragment
            {
                game = game
            };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_game_detail_line_movements, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // The pager must be found before SetUpMovementGraph runs, because that method assigns
            // its adapter and links the tabs to it.
            viewPager = view.FindViewById<ViewPager>(Resource.Id.view_pager);
            betTypeTabs = view.FindViewById<TabLayout>(Resource.Id.gameDetail_lineMovement_betTypeTabs);
            recycler = view.FindViewById<RecyclerView>(Resource.Id.lineMovementsList);
            SetUpMovementGraph(game);
        }

        public override void OnResume()
        {
            base.OnResume();

            if (Activity != null)
            {
                // Null parts of the chain add nothing to the concatenated screen name, so a
                // missing sport or state leaves empty path segments.
                EventLogger.Logger?.setCurrentScreen(Activity, "matchup/" + viewModel?.sport?.Hashtag?.ToLower() + "/movements/" + viewModel?.game?.saoGame?.state?.ToLower());
            }
            
            SetLineMovementHistory();
            // The fragment is both the lifecycle owner and the observer, so updates arrive only
            // while its lifecycle is active.
            viewModel.gameLiveData.Observe(this, this);
        }

        private void SetUpMovementGraph(SAOGame game)
        {
            // This local pager adapter is distinct from the adapter field, which holds the
            // movement list adapter. It uses ChildFragmentManager because the chart pages are
            // nested fragments.
            LineMovementsPagerAdapter adapter = new LineMovementsPagerAdapter(ChildFragmentManager, game);
            viewPager.Adapter = adapter;
            // The tabs take their labels from the pager adapter's GetPageTitleFormatted.
            betTypeTabs.SetupWithViewPager(viewPager);
        }


        void SetLineMovementHistory()
        {
            if(adapter == null)
            {
                adapter = new LineMovementsAdapter();
            }
            recycler.SetAdapter(adapter);
            recycler.SetLayoutManager(new LinearLayoutManager(Activity));
            // SetLineMovementHistory runs on every resume, so this check keeps a second divider
            // from being stacked on each return to the screen.
            if (recycler.ItemDecorationCount == 0)
                recycler.AddItemDecoration(new DividerItemDecoration(Activity, DividerItemDecoration.Vertical));
        }
        #region Actions

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Removes everything the base call wrote, including any child fragment state, so
            // nothing from this fragment is restored from the bundle.
            outState.Clear();
            global::Android.Util.Log.Debug(Class.SimpleName, "outState cleared");
        }

        // Live Data Observe

        public void OnChanged(Java.Lang.Object p0)
        {
            // Reads the current value from the live data rather than the p0 argument, and ignores
            // any value that is not a Game.
            var sampleViewModel = viewModel.gameLiveData.Value;

            if (sampleViewModel is Game game)
            {
                EventLogger.Logger.logEvent("movements_updated", null, null);
                Activity.RunOnUiThread(() =>
                {
                    // The adapter receives the whole game alongside its movements so each row can
                    // show team logos, names and colors.
                    adapter.SetMovements(game.saoGame.odds.movements, game.saoGame);

                });
            }
        }

        #endregion
    }


    public class LineMovementsPagerAdapter : FragmentPagerAdapter
    {
        SAOGame game;

        public LineMovementsPagerAdapter(FragmentManager fm, SAOGame game) : base(fm) { this.game = game; }

        /// <summary>
        /// Must match the number of cases in GetItem and GetPageTitleFormatted. Positions outside 0
        /// to 2 yield null from both.
        /// </summary>
        public override int Count => 3;

        public override Fragment GetItem(int position)
        {
            switch (position)
            {
                case 0:
                    return SpreadMovementFragment.NewInstance(game);
                case 1:
                    return TotalMovementFragment.NewInstance(game);
                case 2:
                    return MoneylineMovementFragment.NewInstance(game);
                default:
                    return null;
            }
        }
        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            switch (position)
            {
                case 0:
                    return new Java.Lang.String("Spread");
                case 1:
                    return new Java.Lang.String("Total");
                case 2:
                    return new Java.Lang.String("Moneyline");
                default:
                    return null;
            }
        }
    }
}
