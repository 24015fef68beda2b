/*
 * Hosts two team tabs over a ViewPager2 whose pages are BoxScoreChildFragment instances from
 * BoxScorePagerAdapter. Position 0 is the away team and position 1 is the home team. The adapter
 * and TabLayoutMediator are attached in OnResume and torn down in OnPause, so those two calls must
 * stay paired. Tab titles are read from the shared view model's game when the mediator calls
 * OnConfigureTab for each page.
 */
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Tabs;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.GameDetail.BoxScore;

public class BoxScoreFragment : Fragment, TabLayoutMediator.ITabConfigurationStrategy
{
    private GameDetailViewModel viewModel;
    
    private SAOGame? game;
    private bool isAway = true;
    
    private TabLayout teamTabs;
    private ViewPager2 viewPager;
    private BoxScorePagerAdapter boxScorePagerAdapter;
    private TabLayoutMediator tabMediator;

    public static BoxScoreFragment NewInstance(SAOGame? game)
    {
        var view = new BoxScoreFragment
        {
            game = game,
        };
        return view;
    }

    public override void OnCreate(Bundle? savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        // Same activity-scoped instance the child fragments use, so tab titles and page contents
        // describe the same game.
        viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;
    }
    
    public override View OnCreateView(LayoutInflater inflater,
        ViewGroup container, Bundle? savedInstanceState)
    {
        return inflater.Inflate(Resource.Layout.box_score_tabs, container, false);
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        teamTabs = view.FindViewById<TabLayout>(Resource.Id.team_tabs);
        viewPager = view.FindViewById<ViewPager2>(Resource.Id.team_view_pager);

        // Created once per view; OnResume only rebuilds it if it is still null.
        boxScorePagerAdapter = new BoxScorePagerAdapter(this);
    }

    public override void OnResume()
    {
        base.OnResume();

        teamTabs.TabMode = TabLayout.ModeFixed;
        if (boxScorePagerAdapter == null)
        {
            boxScorePagerAdapter = new BoxScorePagerAdapter(this);

        }
        viewPager.Adapter = boxScorePagerAdapter;
        if (tabMediator == null)
        {
            // The mediator is built once and reused. It is attached on every resume and detached
            // on every pause, because TabLayoutMediator throws if Attach runs while it is already
            // attached.
            tabMediator = new TabLayoutMediator(teamTabs, viewPager, true, true, this);
        }
        // Attaching requires the pager to already have an adapter, which is why the adapter
        // assignment comes first.
        tabMediator.Attach();



    }

    public override void OnPause()
    {
        base.OnPause();
        tabMediator.Detach();
        // Detaching the mediator and clearing the adapter lets OnResume set both up again from
        // scratch.
        viewPager.Adapter = null;
    }

    public void OnConfigureTab(TabLayout.Tab tab, int position)
    {
        var game = viewModel.game.saoGame;
        switch (position)
        {
            case 0:
                // When the preferred sport id is 7 or 8 the tab shows the team hashtag; every
                // other sport shows the mascot.
                if (DataManager.Manager.PreferredSport.Id == 7 || DataManager.Manager.PreferredSport.Id == 8)
                {
                    tab.SetText(game.away.hashtag);
                }
                else
                {
                    tab.SetText(game.away.mascot);
                }
                break;
            case 1:
                if (DataManager.Manager.PreferredSport.Id == 7 || DataManager.Manager.PreferredSport.Id == 8)
                {
                    tab.SetText(game.home.hashtag);
                }
                else
                {
                    tab.SetText(game.home.mascot);
                }
                break;
        }
    }
}
