/*
 * Shows the parlay markets of one game in a vertical list and passes the user's picks to a view
 * model shared across the activity. NewInstance sets the odds and game directly on the new
 * instance and also stores them as JSON in the arguments. When Android recreates the fragment,
 * those fields are null, so OnCreate restores them from that JSON. The adapter calls back into
 * PropsSelected, which updates the shared selection. While the fragment is resumed, each bet-slip
 * change refills the adapter.
 */
using System.Collections.Generic;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using Android.OS;
using Android.Views;
using JallaTra.Core.Models;
using Newtonsoft.Json;
using SharedParlayIQ;
using static VelriDor.Android.ParlayMarketsFragment;

namespace VelriDor.Android
{
    public class ParlayMarketsFragment : Fragment, IParlayOddsSelected, IObserver
    {
        public interface IParlayOddsSelected
        {
            void PropsSelected(SAOParlayMarket saoParlayMarket);
            void RemovePropToParlayBet();
        }

        private List<SAOOdds> odds = new();
        private SAOGame game;
        private RecyclerView recyclerView;
        private ParlayViewModel viewModel;
        private ParlayMarketsAdapter adapter;
        public static ParlayMarketsFragment NewInstance(List<SAOOdds> odds, SAOGame game)
        {
            var args = new Bundle();
            args.PutString("ODDS_DETAIL", JsonConvert.SerializeObject(odds, Utils.DefaultSerializerSettings));
            args.PutString("GAME_DETAIL", JsonConvert.SerializeObject(game, Utils.DefaultSerializerSettings));
            var frag = new ParlayMarketsFragment
            {
                odds = odds,
                game = game,
                Arguments = args
            };

            return frag;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (game == null)
            {
                // A missing argument falls back to the JSON text "null", so the field ends up null
                // instead of throwing.
                odds = JsonConvert.DeserializeObject<List<SAOOdds>>(Arguments?.GetString("ODDS_DETAIL") ?? "null", Utils.DefaultSerializerSettings);
                game = JsonConvert.DeserializeObject<SAOGame>(Arguments?.GetString("GAME_DETAIL") ?? "null", Utils.DefaultSerializerSettings);
            }
            // Scoping the provider to the activity returns one shared view model instance, so
            // selections made here stay visible to other screens of the same activity.
            viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(ParlayViewModel))) as ParlayViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_parlay_markets, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recycler);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            adapter = new ParlayMarketsAdapter(Activity, this);
            recyclerView.AddItemDecoration(new DividerItemDecoration(Activity, DividerItemDecoration.Vertical));
            recyclerView.SetAdapter(adapter);

            // OnCreate has already run, so the odds, game and view model are set by this point.
            adapter.SetData(odds, viewModel.selectedParlayMarkets, game);
        }

        public override void OnResume()
        {
            base.OnResume();
            // Observing starts on resume and stops on pause, so OnChanged only touches the adapter
            // while the view exists.
            viewModel.betSlipData.Observe(this, this);
        }

        public override void OnPause()
        {
            base.OnPause();
            viewModel.betSlipData.RemoveObserver(this);
        }

        public void PropsSelected(SAOParlayMarket saoParlayMarket)
        {
            viewModel.PropSelected(saoParlayMarket);
            // The bet-slip text is rebuilt right after the selection changes, so it reflects the
            // new pick.
            viewModel.setupBetslipText(game, viewModel.root);
        }

        public void RemovePropToParlayBet()
        {
        }

        public void OnChanged(Java.Lang.Object p0)
        {
            // The changed value is ignored; the whole selection is read again from the view model.
            adapter.SetData(odds, viewModel.selectedParlayMarkets, game);
        }
    }
}
