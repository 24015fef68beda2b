/*
 * Shows one sport's expert picks in a list, with pickers for bet type, expert and sort order. The
 * sport given to NewInstance is copied into a view model that ViewModelProvider keeps for this
 * fragment. Views are bound in OnViewCreated. Each OnResume loads games into the adapter, asks the
 * view model for non-futures picks and observes its loading and picks live data; OnPause detaches
 * both observers. OnChanged tells the two streams apart by value type: a Boolean toggles the
 * progress bar, and anything else redraws the list or the empty view. Tapping an odds card opens a
 * bottom sheet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.BottomSheet;
using JallaTra.Core.Models;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace VelriDor.Android.Classes.UI.ExpertPicks
{
    public class SportPicksFragment : Fragment, IObserver, ExpertPicksAdapter.IShowOddsListener
    {
        private ISport sport;
        private SportPicksViewModel viewModel;
        private ExpertPicksAdapter adapter;
        private RecyclerView recyclerView;
        private ProgressBar progressBar;
        private LinearLayout noPicksView;
        private TextView filterBetLabel, filterExpertLabel, sortBy;

        /// <summary>
        /// The sport is kept in a field rather than in arguments, so it exists only on the instance
        /// that NewInstance creates.
        /// </summary>
        public static SportPicksFragment NewInstance(ISport sport) => new SportPicksFragment { sport = sport };

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            viewModel = new ViewModelProvider(this).Get(Java.Lang.Class.FromType(typeof(SportPicksViewModel))) as SportPicksViewModel;
            // After a configuration change the recreated fragment has a null sport, while the
            // surviving view model still holds the sport it was given, hence the null check.
            if (viewModel != null && sport != null) viewModel.sport = sport;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) =>
            inflater.Inflate(Resource.Layout.expert_picks_list_fragment, container, false);

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // The progress bar is looked up in the host activity's layout rather than this view,
            // so it may be null and is checked in OnChanged.
            progressBar = Activity.FindViewById<ProgressBar>(Resource.Id.progressbar);
            noPicksView = view.FindViewById<LinearLayout>(Resource.Id.no_picks);
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.expert_picks_recycler);
            filterBetLabel = view.FindViewById<TextView>(Resource.Id.filter_bet_type_label);
            filterExpertLabel = view.FindViewById<TextView>(Resource.Id.filter_expert_label);
            sortBy = view.FindViewById<TextView>(Resource.Id.sort_by_text_view);
            // Choosing a filter updates its label and the view model field, then FilterPicks(null)
            // filters again while keeping the current sort.
            view.FindViewById<FrameLayout>(Resource.Id.bet_type_frame).Click += (s, e) =>
                ShowPicker("Filter Bet Types", viewModel.betCategories, item => { filterBetLabel.Text = item; viewModel.betCategoryFilter = item; viewModel.FilterPicks(null); });
            view.FindViewById<FrameLayout>(Resource.Id.expert_filter_frame).Click += (s, e) =>
                ShowPicker("Filter Experts", viewModel.experts, item => { filterExpertLabel.Text = item; viewModel.expertFilter = item; viewModel.FilterPicks(null); });
            // A sort choice passes its name, which FilterPicks stores as the new sort; the bet and
            // expert filters stay as they are.
            view.FindViewById<FrameLayout>(Resource.Id.sort_by_frame).Click += (s, e) =>
                ShowPicker("Sort By", viewModel.sortParamz, item => { sortBy.Text = item; viewModel.FilterPicks(item); });
            // Whether product 1000 is owned is read once, when the view is created, and passed to
            // the adapter.
            adapter = new ExpertPicksAdapter(Activity, null, this, DataManager.Manager.hasProductWithId(1000, null), false, null, false);
            recyclerView.SetAdapter(adapter);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            recyclerView.AddItemDecoration(new DividerItemDecoration(Activity, DividerItemDecoration.Vertical));
        }

        public override async void OnResume()
        {
            base.OnResume();
            // The screen path uses the lower-cased hashtag, so hashtag "NFL" logs "/picks/nfl". A
            // missing view model or sport logs "/picks/".
            EventLogger.Logger.setCurrentScreen(Activity, $"/picks/{viewModel?.sport?.Hashtag?.ToLower()}");
            if (viewModel == null) return;
            viewModel.isLoading.Observe(this, this);
            // The adapter already exists here because OnViewCreated runs before OnResume. Games
            // and picks are fetched again on every resume.
            var games = await viewModel.LoadGames();
            adapter.games = games.ToList();
            viewModel.SetExpertPicks(isFutures: false);
            viewModel.expertPicks.Observe(this, this);
        }

        public override void OnPause()
        {
            base.OnPause();
            viewModel?.expertPicks.RemoveObserver(this);
            viewModel?.isLoading.RemoveObserver(this);
        }

        public void OnChanged(Java.Lang.Object p0)
        {
            // isLoading posts Java Booleans, so a Boolean means the loading state changed and any
            // other value means the picks changed.
            if (p0 is Java.Lang.Boolean loading)
            {
                if (progressBar != null) progressBar.Visibility = loading.BooleanValue() ? ViewStates.Visible : ViewStates.Gone;
                return;
            }
            // The observed value is ignored, and the current picks are read back from the view
            // model. With none, the empty view shows and the list hides.
            var picks = viewModel?.GetExpertPicks();
            var any = picks != null && picks.Count > 0;
            noPicksView.Visibility = any ? ViewStates.Gone : ViewStates.Visible;
            recyclerView.Visibility = any ? ViewStates.Visible : ViewStates.Gone;
            // With no picks, the adapter keeps whatever it last showed; only the list is hidden.
            if (any) adapter.SetPicks(picks);
        }

        public void OnShowCard(SAOMarketOddsData saoMarketOddsData, SAOOddsCompareExpertPick saoOddsCompareExpertPick) =>
            ExpertPickBottomSheetFragment.NewInstance(saoMarketOddsData, saoOddsCompareExpertPick).Show(ChildFragmentManager, "ODDS_BOTTOM_SHEET");

        /// <summary>
        /// Builds one tappable, centred row per item; a tap runs the callback with that item and
        /// closes the sheet. The layout values -1 and -2 make each row full width with its height
        /// wrapped.
        /// </summary>
        private void ShowPicker(string title, IEnumerable<string> items, Action<string> picked)
        {
            var dialog = new BottomSheetDialog(Activity);
            dialog.SetContentView(Resource.Layout.simple_single_item_picker);
            var itemsLayout = dialog.FindViewById<LinearLayout>(Resource.Id.items);
            var titleView = dialog.FindViewById<TextView>(Resource.Id.title);
            if (titleView != null) titleView.Text = title;
            foreach (var item in items)
            {
                var textView = new TextView(Activity) { Gravity = GravityFlags.Center, Text = item };
                textView.SetTextColor(global::Android.Graphics.Color.ParseColor("#E9802B"));
                textView.SetPadding(0, 50, 0, 50);
                textView.Click += (s, e) => { picked(item); dialog.Dismiss(); };
                itemsLayout?.AddView(textView);
                textView.LayoutParameters = new LinearLayout.LayoutParams(-1, -2);
            }
            dialog.Show();
        }
    }
}
