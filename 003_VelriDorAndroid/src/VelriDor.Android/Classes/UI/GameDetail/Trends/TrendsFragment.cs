/*
 * Shows three trend bars for a game (money line, spread and total), built from the game and its
 * books held in a view model shared with the host activity. The bars are drawn once the view
 * exists if a game is already loaded, and rebuilt whenever the games live data reports a change
 * while the fragment is resumed.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using JallaTra.Core.Models;
using System;

namespace VelriDor.Android.Classes.UI.GameDetail.Trends
{
    public class TrendsFragment : Fragment, IObserver
    {
        private GameDetailViewModel viewModel;
        private LinearLayout trendHolder;
        private SAOGame game;

        public static TrendsFragment NewInstance(SAOGame game)
        {
            return new TrendsFragment
            {
                game = game
            };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Scoping to the activity rather than this fragment gives each fragment of that
            // activity the same GameDetailViewModel, so game data loaded elsewhere is visible
            // here.
            viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
          Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.layout_trends_bars, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            trendHolder = view.FindViewById<LinearLayout>(Resource.Id.trendHolder);

            // Until a game is loaded no bars are drawn; the first live data change after resume
            // builds them.
            if (viewModel.GetSAOGame() != null)
            {
                SetTrendBars();
            }
        }

        public override void OnResume()
        {
            base.OnResume();

            // Observing only from resume to pause keeps updates from reaching the view while the
            // fragment is not in the foreground.
            viewModel.liveDataGames.Observe(this, this);
        }

        public override void OnPause()
        {
            base.OnPause();

            viewModel.liveDataGames.RemoveObserver(this);
        }

        private void SetTrendBars()
        {
            // Clearing first keeps repeated rebuilds from stacking duplicate bars.
            trendHolder.RemoveAllViews();

            TrendBar.TrendBar mlTrends = new TrendBar.TrendBar(Activity);
            mlTrends.SetMoneyLineData(viewModel.GetSAOGame(), viewModel.GetGameBooks());

            trendHolder.AddView(mlTrends);

            TrendBar.TrendBar spreadTrends = new TrendBar.TrendBar(Activity);
            spreadTrends.SetSpreadData(viewModel.GetSAOGame(), viewModel.GetGameBooks());

            trendHolder.AddView(spreadTrends);

            TrendBar.TrendBar totalTrends = new TrendBar.TrendBar(Activity);
            totalTrends.SetTotalData(viewModel.GetSAOGame(), viewModel.GetGameBooks());

            trendHolder.AddView(totalTrends);
        }

        public void OnChanged(Java.Lang.Object p0)
        {
            SetTrendBars();
        }
    }
}
