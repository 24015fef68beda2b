/*
 * Shows the plays of a game's possessions in a list, fed by the shared game-detail view model.
 * OnCreate gets the activity-scoped view model and OnViewCreated wires the list to a
 * PossessionAdapter. While the fragment is resumed it observes singleGameOdds, and each new
 * SingleGameOdds value rebuilds the possessions. A live game shows only its latest possession; any
 * other game shows what the data manager returns as scoring plays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using AndroidX.Lifecycle;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.GameDetail.Possession;
using AndroidX.RecyclerView.Widget;
using Android.Runtime;
using AndroidX.Fragment.App;
using VelriDor.Android.Classes.UI.GameDetail.PlayByPlay;

namespace VelriDor.Android.Classes.UI.GameDetail.ScoringPlays {
    public class NFLScoringPlaysFragment: AndroidX.Fragment.App.Fragment, IObserver {
        GameDetailViewModel viewModel;
        RecyclerView recyclerView;
        PossessionAdapter playsAdapter;

        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);

            // Scoped to the activity, so this fragment shares one view model instance with the
            // parent summary fragment and its sibling fragments.
            viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            var view = inflater.Inflate(Resource.Layout.fragment_nfl_scoring_plays, container, false);

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState) {
            base.OnViewCreated(view, savedInstanceState);

            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.listRecentPlays);
            playsAdapter = new PossessionAdapter(Activity);
            if(recyclerView == null)
                return;

            // showPlays is read only once, here, so the parent must set it on the view model
            // before this view is created; GameSummaryFragment does that just before committing
            // this fragment.
            playsAdapter.showPlays = viewModel.showPlays;
            recyclerView.SetAdapter(playsAdapter);
            recyclerView.AddItemDecoration(new DividerItemDecoration(recyclerView.Context, DividerItemDecoration.Vertical));
            recyclerView.SetLayoutManager(new LinearLayoutManager(recyclerView.Context));
        }

        public override void OnResume() {
            base.OnResume();

            // The fragment is both lifecycle owner and observer, and with the removal in OnPause,
            // updates arrive only while it is resumed.
            viewModel.singleGameOdds.Observe(this, this);
        }

        public override void OnPause() {
            base.OnPause();

            viewModel.singleGameOdds.RemoveObserver(this);
        }

        private void SetupLatestPossession() {
            var game = (viewModel.singleGameOdds.Value as SingleGameOdds)?.oddsGame;

            // A null game, a null list or an empty list leaves the adapter showing whatever it
            // held before.
            if(game?.possessions == null || game.possessions?.Count <= 0)
                return;

            var possessions = new List<Possessions>();
            List<SAOPossession> lastPossessions = null;
            if(viewModel.IsLive()) {
                // With five possessions, TakeLast(1) yields a one-item list holding the fifth, and
                // that possession's plays are reversed in place through the view model helper.
                lastPossessions = game.possessions.TakeLast(1).ToList();
                GameDetailViewModel.ReversePlaysOnce(lastPossessions[0].plays);
            } else {
                lastPossessions = DataManager.Manager.getScoringPlays(game.possessions);
            }

            if(lastPossessions == null || lastPossessions.Count == 0)
                return;
            //remove pitcher plays
            foreach (var play in lastPossessions[0].plays.ToList().Where(PlayItemView.IsPitcher)) {
                // Removal runs over a ToList snapshot, so changing plays during the loop does not
                // invalidate the enumerator; only the first possession is filtered.
                lastPossessions[0].plays.Remove(play);
            }
            possessions.AddRange(lastPossessions.Select(possession => new Possessions() { possessions = possession }));

            SetupPossessionRecycler(new JavaList<SAOPossession>(lastPossessions));
        }

        private void SetupPossessionRecycler(JavaList<SAOPossession> possession) {
            // The adapter receives a fresh List copy rather than the JavaList passed in.
            playsAdapter.SetPossessions(new List<SAOPossession>(possession));
        }

        public void OnChanged(Java.Lang.Object p0) {
            if(p0 is SingleGameOdds) {
                SetupLatestPossession();
            }
        }
    }
}
