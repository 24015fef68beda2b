/*
 * Shows up to three parlay suggestions on the home screen, ranked by expected value, using the
 * HomeViewModel owned by the parent fragment. The view model is fetched in OnCreate and the views
 * in OnViewCreated. The suggestions LiveData and the click listeners are attached in OnResume and
 * detached in OnPause, so updates and taps are handled only while the fragment is resumed. Each
 * non-empty update rebuilds the list, using getOdds to rank it, and a tap opens the full parlay
 * markets screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.Navigation;
using AndroidX.RecyclerView.Widget;
using DataManager = JallaTra.Core.Data.DataManager;
using static VelriDor.Android.Classes.UI.Home.Models.HomeViewItems;
using JallaTra.Core.Models;
using Firebase.Crashlytics;

namespace VelriDor.Android.Classes.UI.Home.Widgets
{
    public class ParlayIQSuggestionsHomeFragment : Fragment, IObserver, ParlayMarketsFragment.IParlayOddsSelected, View.IOnClickListener
    {
        RecyclerView recyclerView;
        ParlaySuggestionsAdapter adapter;
        private ImageView oddsIcon;
        private TextView navText;
        private ImageView arrow;
        private NavController navController;
        private HomeViewModel viewModel = new HomeViewModel();

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Scoping the provider to the parent fragment gives this widget the same HomeViewModel
            // instance as the parent and any other child that uses that owner; the instance from
            // the field initializer is replaced here.
            this.viewModel = new ViewModelProvider(RequireParentFragment()).Get(Java.Lang.Class.FromType(typeof(HomeViewModel))) as HomeViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.parlay_iq_suggestions_home_fragment, container, attachToRoot: false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            oddsIcon = view.FindViewById<ImageView>(Resource.Id.odds_icon);
            navText = view.FindViewById<TextView>(Resource.Id.nav_text);
            arrow = view.FindViewById<ImageView>(Resource.Id.arrow);
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.suggestions_recycler);

            if (Activity != null)
                navController = Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment);
        }

        public override void OnResume()
        {
            base.OnResume();

            // While the fragment is resumed, LiveData also delivers its current value when the
            // observer attaches, so the list is rebuilt on each resume if data exists.
            viewModel.suggestionsData.Observe(this, this);

            oddsIcon.SetOnClickListener(this);
            navText.SetOnClickListener(this);
            arrow.SetOnClickListener(this);
        }

        public override void OnPause()
        {
            base.OnPause();

            viewModel.suggestionsData.RemoveObserver(this);

            oddsIcon.SetOnClickListener(null);
            navText.SetOnClickListener(null);
            arrow.SetOnClickListener(null);
        }

        public void OnChanged(Java.Lang.Object p0)
        {
            // Other payload types and empty lists are ignored, and the rows already shown stay as
            // they are.
            if (p0 is Suggestions suggestions && suggestions.suggestions.Count > 0)
            {
                SetupSuggestionsRecycler(suggestions.suggestions);
            }
        }

        private void SetupSuggestionsRecycler(List<SAOParlayMarket> saoParlayMarkets)
        {
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            // A new adapter is created on every update, so rows from the previous update are
            // dropped, not merged.
            adapter = new ParlaySuggestionsAdapter(Activity, this, null, true, false);
            recyclerView.SetAdapter(adapter);
            // This check stops repeated updates from adding another divider each time.
            if (recyclerView.ItemDecorationCount == 0)
                recyclerView.AddItemDecoration(new DividerItemDecoration(Activity, (int)Orientation.Vertical));

            // Sorts by getEVFloat of each entry's odds and percent, highest first, then keeps the
            // top three. For example, scores 0.30, 0.05, 0.12, 0.08, 0.20 become 0.30, 0.20, 0.12.
            // ToList builds a new list, so the caller's list keeps its order.
            saoParlayMarkets = saoParlayMarkets.OrderByDescending(arg => DataManager.Manager.getEVFloat(getOdds(arg), arg.percent)).ToList();
            if (saoParlayMarkets.Count > 3)
            {
                saoParlayMarkets.RemoveRange(3, saoParlayMarkets.Count - 3);
            }

            adapter.SetData(saoParlayMarkets, null, null);
        }

        public float getOdds(SAOParlayMarket prop)
        {
            try
            {
                if (prop?.side == null) return 0;

                // Game lines that are not totals read home or away odds; totals and every other
                // type read over or under. For example, stat spread with side home returns
                // odds.home. Any side other than home or over falls to away or under.
                if (prop != null && prop.odds?.stat != null && prop?.type == "game_line" && !prop.odds.stat.Equals("total"))
                {
                    return prop.side.Equals("home") ? (float)(prop?.odds?.home) : (float)(prop?.odds?.away);
                }
                else
                {
                    return prop.side.Equals("over") ? (float)(prop?.odds?.over) : (float)(prop?.odds?.under);
                }
            }
            catch (InvalidOperationException ex)
            {
                // This branch runs when the chosen odds value, or odds itself, is null, because
                // casting a null nullable to float throws InvalidOperationException. The odds id
                // is logged as context before the exception is recorded, and the entry is then
                // ranked with odds of 0.
                if (prop != null && prop.odds?.id != null)
                {
                    FirebaseCrashlytics.Instance.Log(prop?.odds?.id);
                }

                if (ex != null && ex.Message != null)
                {
                    FirebaseCrashlytics.Instance.RecordException(new Java.Lang.Throwable(ex.Message));
                }
                return 0;
            }
        }


        /// <summary>
        /// These interface callbacks have empty bodies, so these events have no effect in this
        /// widget.
        /// </summary>
        public void PropsSelected(SAOParlayMarket saoParlayMarket)
        {
        }

        public void RemovePropToParlayBet()
        {
        }

        public void OnClick(View v)
        {
            navController.Navigate(Resource.Id.action_suggestionsHomeFragment_to_parlayMarketsFragment);
        }
    }
}
