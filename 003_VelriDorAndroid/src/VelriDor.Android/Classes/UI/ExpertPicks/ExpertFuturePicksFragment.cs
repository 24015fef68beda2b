/*
 * Shows the futures expert picks for one sport as a list, driven by a fragment-scoped
 * SportPicksViewModel. OnCreate gives the view model the sport passed to NewInstance and registers
 * with a BillingManager for free-trial and purchase callbacks. OnViewCreated binds the views and
 * builds the adapter. OnResume then observes the loading flag, awaits the games, hands them to the
 * adapter, requests the futures picks and observes them. OnChanged serves both observed values: it
 * toggles the progress bar and swaps between the list and the empty view. Tapping a pick's odds
 * opens ExpertPickBottomSheetFragment as a child dialog.
 */
using System;
using AndroidX.Fragment.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using AndroidX.AppCompat.App;
using Google.Android.Material.BottomSheet;
using Java.Lang;
using JallaTra.Core.Models;
using System.Linq;
using Exception = System.Exception;
using VelriDor.Android.Billing;
using DividerItemDecoration = AndroidX.RecyclerView.Widget.DividerItemDecoration;
using Debug = System.Diagnostics.Debug;

namespace VelriDor.Android.Classes.UI.ExpertPicks
{
	/// <summary>
	/// Implements IObserver so the fragment itself can observe both the isLoading and expertPicks
	/// LiveData, which share one OnChanged handler.
	/// </summary>
	public class ExpertFuturePicksFragment : Fragment, IObserver, BillingManager.IHasFreeTrialListener, ExpertPicksAdapter.IShowOddsListener, View.IOnClickListener, BillingManager.IProductPurchasedListener
	{
		/// <summary>
		/// Lives in the activity's layout, not in this fragment's view, so it may be null.
		/// </summary>
		private ProgressBar progressBar;
		private RecyclerView recyclerView;
		private ExpertPicksAdapter adapter;
		/// <summary>
		/// Set only by NewInstance as a plain field, not through fragment arguments; when it is
		/// null, OnCreate leaves the view model's sport as it was.
		/// </summary>
		private ISport sport;
		private SportPicksViewModel viewModel;

		private BillingManager billingManager;
		private TextView filterBetLabel, filterExpertLabel, sortBy;
		private LinearLayout noPicksView;
		private FrameLayout betTypeFrame, sortByFrame, expertFilterFrame;

		public static ExpertFuturePicksFragment NewInstance(ISport sport)
		{
			ExpertFuturePicksFragment fragment = new ExpertFuturePicksFragment { sport = sport };
			return fragment;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			// A ViewModelProvider owned by this fragment returns the same view model instance
			// across configuration changes, so previously set filters and sport carry over.
			viewModel = new ViewModelProvider(this).Get(Class.FromType(typeof(SportPicksViewModel))) as SportPicksViewModel;
			if (viewModel != null && sport != null)
			{
				viewModel.sport = sport;
			}

			// With any host other than MainActivity, the method returns here, and this fragment
			// registers no billing listeners, so hasFreeTrial never updates the view model from
			// here.
			if (Activity is not MainActivity activity)
			{
				return;
			}

			billingManager = activity.billingManager;
			if (billingManager == null)
			{
				// MainActivity may not have created its manager yet, so a new one is bound to the
				// host activity in that case.
				billingManager = new BillingManager(Activity as AppCompatActivity);
			}

			billingManager.SetFreeTrialListener(this);
			billingManager.SetProductPurchasedListener(this);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			return inflater.Inflate(Resource.Layout.expert_picks_list_fragment, container, attachToRoot: false);
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);

			progressBar = Activity.FindViewById<ProgressBar>(Resource.Id.progressbar);
			noPicksView = view.FindViewById<LinearLayout>(Resource.Id.no_picks);
			betTypeFrame = view.FindViewById<FrameLayout>(Resource.Id.bet_type_frame);
			sortByFrame = view.FindViewById<FrameLayout>(Resource.Id.sort_by_frame);
			expertFilterFrame = view.FindViewById<FrameLayout>(Resource.Id.expert_filter_frame);
			recyclerView = view.FindViewById<RecyclerView>(Resource.Id.expert_picks_recycler);

			filterBetLabel = view.FindViewById<TextView>(Resource.Id.filter_bet_type_label);
			filterExpertLabel = view.FindViewById<TextView>(Resource.Id.filter_expert_label);
			sortBy = view.FindViewById<TextView>(Resource.Id.sort_by_text_view);

			// The premium flag is read once, here, and passed to the adapter; a purchase made
			// later is not seen by this adapter until the view is rebuilt.
			bool isPremiumUser = DataManager.Manager.hasProductWithId(1000, null);
			adapter = new ExpertPicksAdapter(Activity, null, this, isPremiumUser, false, null, false);

			// The adapter is created before this check, so OnResume can still assign adapter.games
			// when the layout lacks the recycler.
			if (recyclerView == null)
			{
				return;
			}

			recyclerView.SetAdapter(adapter);
			recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
			recyclerView.AddItemDecoration(new DividerItemDecoration(Activity, DividerItemDecoration.Vertical));
		}

		/// <summary>
		/// Because the method is async void, everything after the await runs once LoadGames
		/// finishes. The picks are therefore requested only after adapter.games is filled, so picks
		/// reaching the adapter can be matched against games.
		/// </summary>
		public async override void OnResume()
		{
			base.OnResume();

			EventLogger.Logger.setCurrentScreen(Activity, $"/premium/{viewModel?.sport?.Hashtag?.ToLower()}");
			if (viewModel != null)
			{
				viewModel.isLoading.Observe(this, this);
				var list = await viewModel.LoadGames();
				adapter.games = list.ToList();

				// Passing isFutures: true makes this list request futures picks rather than game
				// picks.
				viewModel.SetExpertPicks(isFutures: true);
				viewModel.expertPicks.Observe(this, this);
			}

			// The filter and sort controls are hidden on every resume, so this futures list always
			// shows picks unfiltered by these frames.
			expertFilterFrame.Visibility = ViewStates.Gone;
			sortByFrame.Visibility = ViewStates.Gone;
			betTypeFrame.Visibility = ViewStates.Gone;
		}

		public override void OnPause()
		{
			base.OnPause();

			// Detaches the picks observer; the next OnResume attaches it again and reloads the
			// games.
			viewModel.expertPicks.RemoveObserver(this);
		}

		/// <summary>
		/// p0 is a Boolean only when isLoading changes. For either source, the picks are re-read
		/// from the view model instead of from p0. Example: isLoading turns true while no picks are
		/// loaded, so the progress bar shows and the empty view replaces the list.
		/// </summary>
		public void OnChanged(Java.Lang.Object p0)
		{
			if (p0 is Java.Lang.Boolean)
			{
				SetProgressBar((bool)p0);
			}

			EventLogger.Logger.logEvent("sport_picks_updated", null, null);
			var expertPicks = viewModel?.GetExpertPicks();
			if (expertPicks != null && expertPicks.Count > 0)
			{
				noPicksView.Visibility = ViewStates.Gone;
				recyclerView.Visibility = ViewStates.Visible;
				adapter?.SetPicks(expertPicks);
			}
			else
			{
				noPicksView.Visibility = ViewStates.Visible;
				recyclerView.Visibility = ViewStates.Gone;
			}
		}

		/// <summary>
		/// Guards against the activity layout having no progress bar.
		/// </summary>
		private void SetProgressBar(bool isLoading)
		{
			if (progressBar == null)
			{
				return;
			}

			progressBar.Visibility = isLoading ? ViewStates.Visible : ViewStates.Gone;
		}

		public void hasFreeTrial(bool doesIt)
		{
			viewModel.hasFreeTrial = doesIt;
		}

		/// <summary>
		/// The trial length is ignored; only the flag reaches the view model.
		/// </summary>
		public void hasFreeTrial(bool doesIt, int numberOfDays)
		{
			viewModel.hasFreeTrial = doesIt;
		}

		/// <summary>
		/// Using ChildFragmentManager ties the sheet's lifetime to this fragment; the tag names it
		/// within that manager.
		/// </summary>
		public void OnShowCard(SAOMarketOddsData saoMarketOddsData, SAOOddsCompareExpertPick saoOddsCompareExpertPick)
		{
			ExpertPickBottomSheetFragment bottomSheetFragment = ExpertPickBottomSheetFragment.NewInstance(saoMarketOddsData, saoOddsCompareExpertPick);
			bottomSheetFragment.Show(ChildFragmentManager, "ODDS_BOTTOM_SHEET");
		}

		/// <summary>
		/// Builds one tappable row per entry in viewModel.sortParamz. A tap copies the entry into
		/// the sort label, passes it to FilterPicks and closes the dialog. Each lambda captures its
		/// own loop value, so every row sorts by its own category.
		/// </summary>
		private void ShowSortByBottomSheet()
		{
			var dialog = new BottomSheetDialog(Activity);
			dialog.SetContentView(Resource.Layout.simple_single_item_picker);

			var itemsLayout = dialog.FindViewById<LinearLayout>(Resource.Id.items);
			var title = dialog.FindViewById<TextView>(Resource.Id.title);

			if (title != null)
			{
				title.Text = "Sort By";
			}

			foreach (string sortCategory in viewModel.sortParamz)
			{
				// -1 and -2 are MATCH_PARENT width and WRAP_CONTENT height.
				var layoutParams = new LinearLayout.LayoutParams(-1, -2);
				var textView = new TextView(Activity)
				{
					Gravity = GravityFlags.Center
				};

				textView.SetTextColor(global::Android.Graphics.Color.ParseColor("#E9802B"));
				textView.Text = sortCategory;
				textView.SetPadding(0, 50, 0, 50);
				textView.Click += (sender, args) =>
				{
					sortBy.Text = sortCategory;
					viewModel.FilterPicks(sortCategory);
					dialog.Dismiss();
				};

				// If the picker layout has no items container, rows are built but never shown.
				itemsLayout?.AddView(textView);
				textView.LayoutParameters = layoutParams;
			}

			dialog.Show();
		}

		/// <summary>
		/// Lists viewModel.betCategories. A tap stores the choice in betCategoryFilter before
		/// calling FilterPicks(null), so the stored filter is already set when filtering runs, and
		/// no sort name is passed.
		/// </summary>
		private void ShowBetTypeBottomSheet()
		{
			var dialog = new BottomSheetDialog(Activity);
			dialog.SetContentView(Resource.Layout.simple_single_item_picker);

			var itemsLayout = dialog.FindViewById<LinearLayout>(Resource.Id.items);
			var title = dialog.FindViewById<TextView>(Resource.Id.title);

			if (title != null)
			{
				title.Text = "Filter Bet Types";
			}

			foreach (string betCategory in viewModel.betCategories)
			{
				var layoutParams = new LinearLayout.LayoutParams(-1, -2);
				var textView = new TextView(Activity)
				{
					Gravity = GravityFlags.Center
				};

				textView.SetTextColor(global::Android.Graphics.Color.ParseColor("#E9802B"));
				textView.Text = betCategory;
				textView.SetPadding(0, 50, 0, 50);
				textView.Click += (sender, args) =>
				{
					filterBetLabel.Text = betCategory;
					viewModel.betCategoryFilter = betCategory;
					viewModel.FilterPicks(null);

					dialog.Dismiss();
				};

				itemsLayout?.AddView(textView);
				textView.LayoutParameters = layoutParams;
			}

			dialog.Show();
		}

		/// <summary>
		/// Works like the bet-type picker, but stores the chosen name in viewModel.expertFilter.
		/// </summary>
		private void ShowExpertFilterBottomSheet()
		{
			var dialog = new BottomSheetDialog(Activity);
			dialog.SetContentView(Resource.Layout.simple_single_item_picker);

			var itemsLayout = dialog.FindViewById<LinearLayout>(Resource.Id.items);
			var title = dialog.FindViewById<TextView>(Resource.Id.title);

			if (title != null)
			{
				title.Text = "Filter Experts";
			}

			foreach (string expert in viewModel.experts)
			{
				var layoutParams = new LinearLayout.LayoutParams(-1, -2);
				var textView = new TextView(Activity)
				{
					Gravity = GravityFlags.Center
				};

				textView.SetTextColor(global::Android.Graphics.Color.ParseColor("#E9802B"));
				textView.Text = expert;
				textView.SetPadding(0, 50, 0, 50);
				textView.Click += (sender, args) =>
				{
					filterExpertLabel.Text = expert;
					viewModel.expertFilter = expert;
					viewModel.FilterPicks(null);

					dialog.Dismiss();
				};

				itemsLayout?.AddView(textView);
				textView.LayoutParameters = layoutParams;
			}

			dialog.Show();
		}

		public void OnClick(View v)
		{
		}

		public void ItemPurchaseVerified(bool successful)
		{
		}
	}
}
