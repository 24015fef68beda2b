/*
 * Lists the possessions of a game, taken from the view model shared with the activity. The adapter
 * is built when the view is created, then OnResume subscribes to the single-game odds data and
 * pushes the current possessions at once, so the list fills without waiting for an update.
 * OnChanged repeats the same update when new odds arrive, and OnPause removes the observer, so
 * updates come only while the fragment is resumed. Possessions are shown newest first by reversing
 * a copy of the game's list.
 */
using System;
using System.Linq;
using AndroidX.Fragment.App;
using Android.OS;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Data;
using AndroidX.Lifecycle;
using Android.Util;
using JallaTra.Core.Models;
using Java.Lang;
using Android.Views;
using VelriDor.Android.Classes.UI.GameDetail.PlayByPlay;

namespace VelriDor.Android.Classes.UI.GameDetail.Possession
{
    public class PossessionFragment : Fragment, IObserver
    {
        private GameDetailViewModel? viewModel;
        private global::Android.Runtime.JavaList<Possessions>? possessions;
        private SingleGameOdds? oddsGame;
        private RecyclerView recyclerView;
        private PossessionAdapter? adapter;
        private TextView homeTeam, awayTeam;

        public static PossessionFragment NewInstance(global::Android.Runtime.JavaList<Possessions>? possessions, SingleGameOdds? oddsGame) =>
            new PossessionFragment { possessions = possessions, oddsGame = oddsGame };

        public override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Scoped to the activity, so this fragment reads the same game state as the other
            // detail fragments.
            viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;
        }

        public override View? OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.child_fragment_layout, container, false);
        }

        public override void OnViewCreated(View view, Bundle? savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // These two labels show the team hashtags and are filled in OnResume.
            homeTeam = view.FindViewById<TextView>(Resource.Id.chartHomeTeamTv);
            awayTeam = view.FindViewById<TextView>(Resource.Id.chartAwayTeamTv);

            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.play_by_play_recycler_view);
            // A new adapter is built each time the view is created, before OnResume subscribes, so
            // updates always reach an attached adapter.
            SetupPossessionsAdapter();
        }

        private void SetupPossessionsAdapter()
        {
            this.adapter = new PossessionAdapter(this.Activity);
            
            this.adapter.oddsGame = this.viewModel.GetSAOGame();

            // Only preferred sport ids 1 and 7 turn on the expand animation in the rows.
            if (DataManager.Manager.PreferredSport.Id == 1L || DataManager.Manager.PreferredSport.Id == 7L)
                this.adapter.shouldAnimate = true;
            
            LinearLayoutManager linearLayoutManager = new LinearLayoutManager(this.Activity);
            recyclerView.SetAdapter(this.adapter);
            recyclerView.SetLayoutManager(linearLayoutManager);
            
            recyclerView.AddItemDecoration(new DividerItemDecoration(Activity, DividerItemDecoration.Vertical));
        }
       
        public override void OnResume()
        {
            base.OnResume();
            if (viewModel == null)
                return;

            // Paired with RemoveObserver in OnPause, so each resume adds the observer once again.
            viewModel.singleGameOdds.Observe(this, this);
            this.homeTeam.Text = this.viewModel?.game?.saoGame?.home?.hashtag ?? "";
            this.awayTeam.Text = this.viewModel?.game?.saoGame?.away?.hashtag ?? "";

            // With no game, the labels stay empty and the list is left as it was.
            if (this.viewModel?.game?.saoGame == null)
                return;

            this.adapter.oddsGame = this.viewModel?.game?.saoGame;
            Log.Debug(Class.SimpleName, "SingleGameOdds update");
            if (this.viewModel?.game?.saoGame?.possessions != null)
            {
                this.viewModel?.SetOddsGame(this.viewModel?.game?.saoGame);
                // ToList makes a copy, so the reverse does not reorder the game's own collection;
                // possessions A, B, C are shown as C, B, A.
                var possessions = this.viewModel.game.saoGame.possessions.ToList();
                possessions.Reverse();
                this.adapter?.SetPossessions(possessions);
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            // Balances the Observe call in OnResume.
            viewModel.singleGameOdds.RemoveObserver(this);
        }

        public void OnChanged(Java.Lang.Object? p0)
        {
            // Only the payload type is checked; the data itself is read from the view model's
            // game, not from the payload.
            if (p0 is not SingleGameOdds)
                return;

            if (this.viewModel?.game?.saoGame == null)
                return;

            this.adapter.oddsGame = this.viewModel?.game?.saoGame;

            Log.Debug(Class.SimpleName, "SingleGameOdds update");
            // The adapter's game is already updated by this point, even when there are no
            // possessions to show.
            if (this.viewModel?.game?.saoGame?.possessions == null)
                return;

            this.viewModel?.SetOddsGame(this.viewModel?.game?.saoGame);
            var possessions = this.viewModel.game.saoGame.possessions.ToList();
            possessions.Reverse();
            this.adapter?.SetPossessions(possessions);
        }
        
        
    }
}
