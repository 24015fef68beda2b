/*
 * Shows an odds comparison for one sport as three synchronized lists: games down the side,
 * bookmakers across the top and an odds grid, with tabs choosing spread, total or money line.
 * OnCreate gets a fragment-scoped view model and gives it a sport. OnViewCreated looks up the
 * views. OnResume picks the starting bet type, wires the tab clicks, observes the view model's
 * loading flag and starts a fetch. Each loading change reaches OnChanged, which either shows the
 * progress bar or rebuilds the three lists from the view model's data. The betType field is
 * shared: OnResume and OnClick write it, and every new adapter is built with it.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Tabs;
using Java.Lang;
using JallaTra.Core.Data;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Odds;

public class CompareOddsChildFragment : Fragment, IObserver, View.IOnClickListener
{
    /// <summary>
    /// Obtained through ViewModelProvider(this), so it is scoped to this fragment rather than
    /// shared with the parent.
    /// </summary>
    private OddsComparisonViewModel viewModel;

    private ISport sport;

    private ImageView leftDivider;

    private ImageView rightDivider;

    private RecyclerView gameRecycler;

    private RecyclerView houseRecycler;

    private RecyclerView oddsRecycler;

    private HorizontalScrollView oddsScroller;

    private OddsRecyclerViewAdapter oddsRecyclerViewAdapter;

    private GameRecyclerViewAdapter gameRecyclerAdapter;

    private ProgressBar progressBar;

    private TabLayout tabLayout;

    private TabLayout.Tab spreadTab;

    private TabLayout.Tab totalTab;

    private TabLayout.Tab moneyLineTab;

    private Group oddsCompareGroup;

    /// <summary>
    /// One of "spread", "total" or "moneyline". OnResume sets it before any adapter is built, so it
    /// is non-null from then on.
    /// </summary>
    private string betType;

    /// <summary>
    /// The sport is kept on the instance only; OnCreate falls back to the preferred sport when it
    /// is null.
    /// </summary>
    public static CompareOddsChildFragment NewInstance(ISport sport)
    {
        return new CompareOddsChildFragment { sport = sport };
    }

    public override void OnCreate(global::Android.OS.Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        OddsComparisonViewModel oddsComparisonViewModel = new ViewModelProvider(this).Get(Java.Lang.Class.FromType(typeof(OddsComparisonViewModel))) as OddsComparisonViewModel;
        viewModel = oddsComparisonViewModel;
        if (oddsComparisonViewModel != null)
        {
            // The view model's getData reads sport.Hashtag and sport.Id, so it needs a sport
            // before OnResume calls it.
            oddsComparisonViewModel.sport = sport ?? DataManager.Manager.PreferredSport;
        }
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, global::Android.OS.Bundle savedInstanceState)
    {
        return inflater.Inflate(Resource.Layout.fragment_child_odds_comparison, container, false);
    }

    public override void OnViewCreated(View view, global::Android.OS.Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        houseRecycler = view.FindViewById<RecyclerView>(Resource.Id.cocFragment_recycler_house);
        gameRecycler = view.FindViewById<RecyclerView>(Resource.Id.cocFragment_recycler_games);
        oddsRecycler = view.FindViewById<RecyclerView>(Resource.Id.cocFragment_recycler_odds);
        oddsScroller = view.FindViewById<HorizontalScrollView>(Resource.Id.oddsScroller);
        leftDivider = view.FindViewById<ImageView>(Resource.Id.cocFragment_divider_left);
        rightDivider = view.FindViewById<ImageView>(Resource.Id.cocFragment_divider_right);
        tabLayout = view.FindViewById<TabLayout>(Resource.Id.cocFragment_tabLayout);
        oddsCompareGroup = view.FindViewById<Group>(Resource.Id.oddsCompareGroup);
        if (oddsCompareGroup != null)
        {
            // Stays hidden until OnChanged sees that loading has finished.
            oddsCompareGroup.Visibility = ViewStates.Gone;
        }
        if (tabLayout != null)
        {
            // Assumes the layout defines the tabs in this order: spread, total, money line.
            spreadTab = tabLayout.GetTabAt(0);
            totalTab = tabLayout.GetTabAt(1);
            moneyLineTab = tabLayout.GetTabAt(2);
        }
        // The progress bar belongs to the hosting activity, not to this fragment's view.
        progressBar = Activity.FindViewById<ProgressBar>(Resource.Id.progressbar);
    }

    public override void OnResume()
    {
        base.OnResume();
        EventLogger.Logger.setCurrentScreen(Activity, "/oddscompare/" + viewModel?.sport?.Hashtag?.ToLower());
        ISport iSport = sport;
        // Sport Id 2 or 4 starts on money line and every other sport starts on spread. This checks
        // the instance field, so a null sport always starts on spread, even when the view model
        // fell back to the preferred sport.
        if ((iSport == null || iSport.Id != 2) && (sport == null || sport.Id != 4))
        {
            betType = "spread";
            tabLayout.SelectTab(spreadTab);
        }
        else
        {
            betType = "moneyline";
            tabLayout.SelectTab(moneyLineTab);
        }
        // Clicks on the tab views go to OnClick. OnPause clears these listeners again.
        spreadTab.View.SetOnClickListener(this);
        totalTab.View.SetOnClickListener(this);
        moneyLineTab.View.SetOnClickListener(this);
        tabLayout.SetOnClickListener(this);
        // The fragment is both lifecycle owner and observer. OnChanged runs with the current value
        // once the fragment is active, and again on every posted value.
        viewModel?.isLoading?.Observe(this, this);
        viewModel?.getData();
    }

    public override void OnPause()
    {
        base.OnPause();
        // OnPause unsubscribes to match the Observe call in OnResume, so pause and resume cycles
        // do not stack observers.
        viewModel.isLoading.RemoveObserver(this);
        spreadTab.View.SetOnClickListener(null);
        totalTab.View.SetOnClickListener(null);
        moneyLineTab.View.SetOnClickListener(null);
    }

    /// <summary>
    /// Builds a new adapter on every load so that it starts with the current betType. The
    /// ItemDecorationCount check adds the vertical divider (orientation 1) only once, so repeated
    /// loads do not draw stacked dividers.
    /// </summary>
    private void SetupOddsRecycler(List<SAOBookObject> books, List<SAOGame> games)
    {
        if (games == null)
        {
            return;
        }
        oddsRecyclerViewAdapter = new OddsRecyclerViewAdapter(Activity, books, games, betType);
        oddsRecycler.SetAdapter(oddsRecyclerViewAdapter);
        LinearLayoutManager layoutManager = new LinearLayoutManager(Activity);
        oddsRecycler.SetLayoutManager(layoutManager);
        if (oddsRecycler.ItemDecorationCount == 0)
        {
            oddsRecycler.AddItemDecoration(new DividerItemDecoration(Activity, 1));
        }
    }

    private void SetupGamesRecycler(List<SAOGame> games)
    {
        if (games == null)
        {
            return;
        }
        // betType is copied in at construction; later changes reach the adapter through
        // UpdateBetType in OnClick.
        gameRecyclerAdapter = new GameRecyclerViewAdapter(games)
        {
            betType = betType
        };
        gameRecycler.SetAdapter(gameRecyclerAdapter);
        gameRecycler.SetLayoutManager(new LinearLayoutManager(Activity));
        if (gameRecycler.ItemDecorationCount == 0)
        {
            gameRecycler.AddItemDecoration(new DividerItemDecoration(Activity, 1));
        }
    }

    private void SetupHousesRecycler(List<SAOBookObject> houses)
    {
        if (houses != null)
        {
            HouseRecyclerViewAdapter adapter = new HouseRecyclerViewAdapter(Activity, houses);
            houseRecycler.SetAdapter(adapter);
            // Orientation 0 is horizontal, so the bookmakers run across as column headers above
            // the odds grid.
            houseRecycler.SetLayoutManager(new LinearLayoutManager(Activity, 0, reverseLayout: false));
        }
    }

    /// <summary>
    /// Only Boolean values matter here. The decision comes from the view model's current isLoading
    /// value through ShouldShowLoading, not from p0 itself. Both branches run their view changes on
    /// the UI thread.
    /// </summary>
    public void OnChanged(Java.Lang.Object p0)
    {
        if (!(p0 is Java.Lang.Boolean))
        {
            return;
        }
        if (viewModel != null && viewModel.ShouldShowLoading())
        {
            Activity?.RunOnUiThread(delegate
            {
                if (progressBar != null)
                {
                    progressBar.Visibility = ViewStates.Visible;
                }
                if (leftDivider != null)
                {
                    leftDivider.Visibility = ViewStates.Gone;
                }
                if (rightDivider != null)
                {
                    rightDivider.Visibility = ViewStates.Gone;
                }
                if (oddsCompareGroup != null)
                {
                    oddsCompareGroup.Visibility = ViewStates.Gone;
                }
            });
            return;
        }
        Activity?.RunOnUiThread(delegate
        {
            if (progressBar != null)
            {
                progressBar.Visibility = ViewStates.Gone;
            }
            if (leftDivider != null)
            {
                leftDivider.Visibility = ViewStates.Visible;
            }
            if (rightDivider != null)
            {
                rightDivider.Visibility = ViewStates.Visible;
            }
            if (oddsCompareGroup != null)
            {
                oddsCompareGroup.Visibility = ViewStates.Visible;
            }
            OddsComparisonViewModel oddsComparisonViewModel = viewModel;
            // Without games nothing is built. With games but no houses, only the games list is
            // filled; the houses and odds lists need both.
            if (oddsComparisonViewModel != null && oddsComparisonViewModel.oddsGames != null)
            {
                SetupGamesRecycler(viewModel.oddsGames);
                if (viewModel.houses != null)
                {
                    SetupHousesRecycler(viewModel.houses);
                    SetupOddsRecycler(viewModel.houses, viewModel.oddsGames);
                }
            }
        });
    }

    public void OnClick(View v)
    {
        // The match uses the tab's text in lower case. Clicks on the TabLayout itself are not a
        // TabView, so they give null and match no case.
        switch ((v as TabLayout.TabView)?.Tab?.Text?.ToLower())
        {
            case "spread":
                EventLogger.Logger.logEvent("spread_button_clicked");
                betType = "spread";
                oddsRecyclerViewAdapter?.BindSpread();
                break;
            case "total":
                EventLogger.Logger.logEvent("total_button_clicked");
                betType = "total";
                oddsRecyclerViewAdapter?.BindTotal();
                break;
            case "moneyline":
                EventLogger.Logger.logEvent("moneyline_button_clicked");
                betType = "moneyline";
                oddsRecyclerViewAdapter?.BindMoneyLine();
                break;
        }
        // This also runs when no case matched, and then resends the unchanged bet type to the game
        // rows.
        if (betType != null)
        {
            gameRecyclerAdapter?.UpdateBetType(betType);
        }
    }
}
