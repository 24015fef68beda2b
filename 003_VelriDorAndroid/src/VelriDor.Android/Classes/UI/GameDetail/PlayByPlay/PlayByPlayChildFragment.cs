/*
 * Shows the plays of one game period, read from a view model shared with the hosting activity. The
 * period travels in the fragment arguments so it is still known after the system re-creates the
 * fragment. In OnResume the fragment observes two live data sources, and OnChanged tells the
 * updates apart by payload type: an odds update only swaps the game on the adapter, while a plays
 * dictionary update takes this period's list. The adapter is built on the first dictionary update,
 * and OnViewCreated reattaches it whenever the view is rebuilt after that.
 */
using System.Collections.Generic;
using AndroidX.Fragment.App;
using Android.OS;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;
using AndroidX.Lifecycle;
using Android.Util;
using JallaTra.Core.Data;
using Android.Runtime;
using Java.Lang;

namespace VelriDor.Android.Classes.UI.GameDetail.PlayByPlay
{
    public class PlayByPlayChildFragment : Fragment, IObserver
    {
        private GameDetailViewModel viewModel;
        private RecyclerView playsRecycler;
        private PlaysAdapter playsAdapter;
        private int period;
       
        public static PlayByPlayChildFragment NewInstance(int period)
        {
            // The period is set on the field and also written to the arguments; OnCreate prefers
            // the argument and falls back to the field.
            var fragment = new PlayByPlayChildFragment { period = period };
            var args = new Bundle();
            args.PutInt("period", period);
            fragment.Arguments = args;
            return fragment;
        }
        
        public override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // When the system re-creates the fragment, the field keeps its default, so the bundle
            // is the only source of the period.
            period = Arguments?.GetInt("period", period) ?? period;
            // The provider is scoped to the activity, so sibling fragments get the same view model
            // instance.
            viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;
        }

        public override global::Android.Views.View OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, global::Android.OS.Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.child_fragment_layout, container, false);
        }

        public override void OnViewCreated(global::Android.Views.View view, global::Android.OS.Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            playsRecycler = view.FindViewById<RecyclerView>(Resource.Id.play_by_play_recycler_view);
            // The adapter exists only after the first dictionary update, so a rebuilt view is
            // wired here only when data has already arrived.
            if (this.playsAdapter != null)
                SetupPlayRecycler();
        }

        public override void OnResume()
        {
            base.OnResume();
            // LiveData ignores a repeat Observe call with the same owner and observer, so
            // subscribing on every resume does not add duplicates.
            viewModel?.playsDictionary.Observe(this, this);
            viewModel?.singleGameOdds.Observe(this, this);
        }

        private void SetupPlayRecycler()
        {
            this.playsAdapter.oddsGame = this.viewModel.GetSaoGame();
            playsRecycler.SetAdapter(this.playsAdapter);
            playsRecycler.AddItemDecoration(new DividerItemDecoration(Activity, DividerItemDecoration.Vertical));
            playsRecycler.SetLayoutManager(new LinearLayoutManager(Activity));
        }

        public void OnChanged(Java.Lang.Object? p0)
        {
            if (p0 is SingleGameOdds odds) {
                EventLogger.Logger.logEvent("play_by_play_odds_game_updated", null, null);
                if (this.playsAdapter != null)
                    this.playsAdapter.oddsGame = odds.oddsGame;
                return;
            }

            if (p0 is not JavaDictionary<int, List<SAOPlay>> dictionary)
                return;

            EventLogger.Logger.logEvent("play_by_play_game_dictionary_updated", null, null);
            var go = new List<SAOPlay>();
            // A missing key or a null value both give an empty list, so the adapter is still built
            // with no rows.
            if (!dictionary.TryGetValue(period, out go) || go == null)
                go = new List<SAOPlay>();
            // Copying keeps the reverse and the adapter's use of the list from changing the list
            // held in the view model's dictionary.
            go = new List<SAOPlay>(go);
            if (this.playsAdapter == null)
            {
                // The list is reversed only when the adapter is first built; SetPlays in the else
                // branch gets it in dictionary order.
                go.Reverse();
                this.playsAdapter = new PlaysAdapter(this.Activity, go);
                SetupPlayRecycler();
            }
            else
            {
                playsAdapter.SetPlays(go);
            }
            
        }
    }
}
