/*
 * Lists a game's scoring plays under the two teams' hashtags, fed by the shared game-detail view
 * model. The fragment observes scoringPlaysDictionary from OnResume. On each change it pulls
 * GetScoringPlays into a PlaysAdapter, creating the adapter and wiring the recycler the first
 * time.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.GameDetail.PlayByPlay;

namespace VelriDor.Android.Classes.UI.GameDetail.ScoringPlays
{
    public class ScoringPlaysFragment : AndroidX.Fragment.App.Fragment, IObserver
    {
        GameDetailViewModel viewModel;
        RecyclerView playsRecycler;
        PlaysAdapter playsAdapter;
        TextView homeTeam;
        TextView awayTeam;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_scoring_plays, container, false);

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            playsRecycler = view.FindViewById<RecyclerView>(Resource.Id.playsRecycler);
            homeTeam = view.FindViewById<TextView>(Resource.Id.homeShortInfo);
            awayTeam = view.FindViewById<TextView>(Resource.Id.awayShortInfo);
        }

        public override void OnResume()
        {
            base.OnResume();
            // If the LiveData already holds a value, OnChanged can run inside this call and create
            // the adapter, which the checks below then find.
            viewModel.scoringPlaysDictionary.Observe(this, this);
            // A missing link anywhere in game, saoGame or team leaves the label empty instead of
            // throwing.
            awayTeam.Text = viewModel?.game?.saoGame?.away?.hashtag ?? "";
            homeTeam.Text = viewModel?.game?.saoGame?.home?.hashtag ?? "";
            if (playsAdapter != null)
            {
                // The adapter outlives a recreated view, so a new recycler that has no adapter
                // gets the existing one attached instead of a fresh adapter.
                if (playsRecycler.GetAdapter() == null)
                    SetupPlayRecycler();
                return;
            }

            // With no data yet, an empty adapter keeps the list wired until OnChanged supplies
            // plays.
            playsAdapter = new PlaysAdapter((global::Android.App.Activity)Activity);
            SetupPlayRecycler();
        }

        private void SetupPlayRecycler()
        {
            playsRecycler.SetAdapter(playsAdapter);
            playsRecycler.AddItemDecoration(new DividerItemDecoration(Activity, DividerItemDecoration.Vertical));
            playsRecycler.SetLayoutManager(new LinearLayoutManager(playsRecycler.Context));
        }

        public void OnChanged(Java.Lang.Object p0)
        {
            // This happens when a value arrives during the Observe call in OnResume, before the
            // adapter exists; later changes only replace the plays.
            if(playsAdapter == null) {
                playsAdapter = new PlaysAdapter((global::Android.App.Activity)Activity, viewModel.GetScoringPlays());
                SetupPlayRecycler();

                return;
            }

            playsAdapter.SetPlays(viewModel.GetScoringPlays());
        }
    }
}
