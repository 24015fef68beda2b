/*
 * Renders the prop comparison tab from the parent profile's ViewModel. Each time oddsData delivers
 * an Odds value, OnChanged rebuilds three lists: per-book odds rows, the player's prop lines with
 * projections, and a horizontal strip of books. Observation starts in OnResume and is tied to this
 * fragment's lifecycle.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using Java.Lang;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.Odds;

namespace VelriDor.Android.Classes.UI.Player.PlayerPropCompare
{
    public class PlayerPropCompareFragment : Fragment, IObserver
    {
        private PlayerProfileViewModel viewModel;
        private RecyclerView propRecycler, houseRecycler, oddsRecycler;
        private PlayerPropComparisonAdapter playerPropComparisonAdapter;
        private PlayerPropOddsAdapter oddsRecyclerViewAdapter;


        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The parent fragment is the ViewModel store owner, so this tab shares the instance
            // PlayerProfileFragment filled; ViewPager2 hosts the tab pages as that fragment's
            // child fragments.
            viewModel = new ViewModelProvider(ParentFragment).Get(Class.FromType(typeof(PlayerProfileViewModel))) as PlayerProfileViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_player_prop_compare, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            propRecycler = view.FindViewById<RecyclerView>(Resource.Id.prop_compare_recyclerview);
            oddsRecycler = view.FindViewById<RecyclerView>(Resource.Id.odds_recyclerview);
            houseRecycler = view.FindViewById<RecyclerView>(Resource.Id.bookObject_recyclerview);

        }

        public override void OnResume()
        {
            base.OnResume();

            // LiveData gives the latest value to a newly active observer, so odds posted before
            // this tab existed still arrive.
            viewModel.oddsData.Observe(this, this);
        }

        private void SetupHousesRecycler(List<SAOBookObject> houses)
        {
            // Null books skip the strip and leave any earlier adapter in place.
            if (houses == null)
            {
                return;
            }
            var adapter = new HouseRecyclerViewAdapter(Activity, houses);
            houseRecycler.SetAdapter(adapter);
            // Orientation 0 is horizontal, which lays the books out in a single row.
            houseRecycler.SetLayoutManager(new LinearLayoutManager(Activity, 0, false));
        }

        private void SetupPropRecycler(List<SAOOdds> odds)
        {
            playerPropComparisonAdapter = new PlayerPropComparisonAdapter(odds);
            propRecycler.SetAdapter(playerPropComparisonAdapter);
            var layoutManager = new LinearLayoutManager(Activity);
            propRecycler.SetLayoutManager(layoutManager);
            // Each Odds value replaces the adapters, but dividers are added only once so they
            // don't stack on repeated updates.
            if (propRecycler.ItemDecorationCount == 0)
                propRecycler.AddItemDecoration(new DividerItemDecoration(Activity, DividerItemDecoration.Vertical));
        }

        private void SetupOddsRecycler(List<SAOOdds> odds, Dictionary<string, SAOBookObject> houses)
        {
            oddsRecyclerViewAdapter = new PlayerPropOddsAdapter(Activity, houses, odds);
            oddsRecycler.SetAdapter(oddsRecyclerViewAdapter);
            oddsRecycler.SetLayoutManager(new LinearLayoutManager(Activity));
            if (oddsRecycler.ItemDecorationCount == 0)
                oddsRecycler.AddItemDecoration(new DividerItemDecoration(Activity, DividerItemDecoration.Vertical));
        }

        public void OnChanged(Java.Lang.Object p0)
        {
            if (p0 is global::VelriDor.Android.Odds odds)
            {
                // The odds rows need both the props and the book dictionary, while the books strip
                // takes the dictionary's values as a list.
                SetupOddsRecycler(odds.odds, odds.houses);
                SetupPropRecycler(odds.odds);
                SetupHousesRecycler(odds.houses.Values.ToList());
            }
        }
    }
}
