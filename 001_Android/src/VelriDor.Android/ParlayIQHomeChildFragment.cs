/*
 * Shows one category of suggested picks, such as top picks or touchdowns, taken from a
 * ParlayViewModel scoped to the activity, so every page and the host fragment share it. The header
 * string given to NewInstance chooses which view model getter fills the list, and the sort buttons
 * choose the sort mode passed to that getter. While the fragment is resumed it watches the view
 * model's bet slip data and refills the list on each change, so chosen bets stay marked. Taps on
 * picks come back through PropsSelected and go straight to the view model.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Badge;
using JallaTra.Core.Models;
using SharedParlayIQ;
using String = System.String;

namespace VelriDor.Android
{
    public class ParlayIQHomeChildFragment : Fragment, View.IOnClickListener, ParlayMarketsFragment.IParlayOddsSelected, IObserver
    {
        
        /// <summary>
        /// SetPicksData matches the header against these strings, so a header that equals none of
        /// them leaves the list empty.
        /// </summary>
        public const String HEADER_TOP_PICKS = "Top Picks";
        public const String HEADER_TOUCHDOWNS = "Touchdowns";
        public const String HEADER_GAME_LINES = "Game Lines";
        public const String HEADER_POINT = "Points";
        public const String HEADER_PTS_RB_ASSISTS = "PTS + REB + ASSISTS";
        public const string HEADER_STRIKEOUTS = "Strikeouts";

        private ParlayViewModel viewModel;

        private String header;
        
        /// <summary>
        /// Passed unchanged to the view model getters; only "SORT_PERCENT" and "SORT_EDGE" are set
        /// here.
        /// </summary>
        private String sortMode; 
        
        private RecyclerView recyclerView;
        private TextView headerLabel, sortPercent, sortEdge;
        private LinearLayout noSims;
        private ProgressBar progressBar;

        private ParlaySuggestionsAdapter adapter;

        public static ParlayIQHomeChildFragment NewInstance(String header)
        {
            // The header is stored both in the field and in the arguments Bundle; the Bundle copy
            // is what remains when Android recreates the fragment without calling NewInstance.
            var f = new ParlayIQHomeChildFragment { header = header };
            var args = new Bundle();
            args.PutString("header", header);
            f.Arguments = args;
            return f;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Falls back to the field when Arguments or its "header" entry is missing.
            header = Arguments?.GetString("header") ?? header;
            viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(ParlayViewModel))) as ParlayViewModel;
            // Matches the sort button selected in OnViewCreated.
            sortMode = "SORT_PERCENT";
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_parlay_iq_home_child, container, false);
        }

        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Looked up in the activity's layout, not in this fragment's view.
            progressBar = Activity.FindViewById<ProgressBar>(Resource.Id.progressbar);
            noSims = view.FindViewById<LinearLayout>(Resource.Id.no_sims);
            
            headerLabel = view.FindViewById<TextView>(Resource.Id.header);
            sortEdge = view.FindViewById<TextView>(Resource.Id.sort_edge);
            sortPercent = view.FindViewById<TextView>(Resource.Id.sort_percent);
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recycler);

            sortEdge.SetOnClickListener(this);
            sortPercent.SetOnClickListener(this);

            sortPercent.Selected = true;
            
            headerLabel.Text = header;
            
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            adapter = new ParlaySuggestionsAdapter(Activity, this, null, true, false);
            recyclerView.SetAdapter(adapter);
            recyclerView.AddItemDecoration(new DividerItemDecoration(Activity, DividerItemDecoration.Vertical));

            // Data may not be loaded yet when the view is created; in that case the empty notice
            // shows until OnChanged sees props.
            if (viewModel.allProps.Count > 0)
            {
                noSims.Visibility = ViewStates.Gone;
                SetPicksData();
            }
            else
            {
                noSims.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Each case passes the current selections too, so the adapter can mark picks already on
        /// the bet slip.
        /// </summary>
        private void SetPicksData()
        {
            switch (header)
            {
                case HEADER_TOP_PICKS:
                    adapter.SetData(viewModel.GetTopPicks(this.sortMode), viewModel.selectedParlayMarkets, null);
                    break;
                
                case HEADER_TOUCHDOWNS:
                    adapter.SetData(viewModel.GetTouchdownPicks(this.sortMode), viewModel.selectedParlayMarkets, null);
                    break;
                
                case HEADER_GAME_LINES:
                    adapter.SetData(viewModel.GetGameLinePicks(this.sortMode), viewModel.selectedParlayMarkets, null);
                    break;
                
                case HEADER_POINT:
                    adapter.SetData(viewModel.GetPointsPicks(this.sortMode), viewModel.selectedParlayMarkets, null);
                    break;
                
                case HEADER_PTS_RB_ASSISTS:
                    adapter.SetData(viewModel.GetPointsReboundsAssistsPicks(this.sortMode), viewModel.selectedParlayMarkets, null);
                    break;
                case HEADER_STRIKEOUTS:
                    adapter.SetData(viewModel.GetStrikeoutPicks(this.sortMode), viewModel.selectedParlayMarkets, null);
                    break;
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // Observing only between OnResume and OnPause keeps refills to the visible page;
            // OnChanged ignores the value it gets and reads the view model again.
            viewModel.betSlipData.Observe(this, this);
        }

        public override void OnPause()
        {
            base.OnPause();
            viewModel.betSlipData.RemoveObserver(this);
        }

        public void OnClick(View v)
        {
            // A tag other than the two sort modes keeps the current mode but still rebuilds the
            // list below.
            switch (v?.Tag?.ToString())
            {
                case "SORT_PERCENT":
                    sortPercent.Selected = true;
                    sortEdge.Selected = false;

                    sortMode = "SORT_PERCENT";
                    break;
                case "SORT_EDGE":
                    sortPercent.Selected = false;
                    sortEdge.Selected = true;

                    sortMode = "SORT_EDGE";
                    break;
            }

            SetPicksData();
        }

        public void PropsSelected(SAOParlayMarket saoParlayMarket)
        {
            // The selection is updated first so the bet slip text is rebuilt from the new state.
            viewModel.PropSelected(saoParlayMarket);
            viewModel.setupBetslipText(null, null);
        }

        public void RemovePropToParlayBet()
        {}
        
        /// <summary>
        /// Runs SetPicksData again for each bet slip change, even when the props are unchanged.
        /// </summary>
        public void OnChanged(Java.Lang.Object p0)
        {
            if (viewModel.allProps.Count > 0)
            {
                noSims.Visibility = ViewStates.Gone;
                SetPicksData();
            }
            else
            {
                noSims.Visibility = ViewStates.Visible;
            }
        }

    }
}
