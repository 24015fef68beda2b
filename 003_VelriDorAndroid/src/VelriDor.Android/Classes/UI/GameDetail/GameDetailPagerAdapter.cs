/*
 * Supplies a ViewPager2 with one fragment per tab of a game's detail screen. The constructors pick
 * the tab title lists from the preferred sport, and both ItemCount and CreateFragment check
 * whether the game's state is "pregame" (case-insensitive) to choose between the pregame and
 * in-game list. The title at the requested position then decides which fragment is built, so
 * reordering a list reorders the pages. The game object, and the shortcut listener when one was
 * given, are handed to the fragments that take them.
 */
using Android.Content;
using VelriDor.Android.Classes.UI.ExpertPicks;
using VelriDor.Android.Classes.UI.GameDetail.BookComparison;
using VelriDor.Android.Classes.UI.GameDetail.BoxScore;
using VelriDor.Android.Classes.UI.GameDetail.LineMovements;
using VelriDor.Android.Classes.UI.GameDetail.PlayByPlay;
using VelriDor.Android.Classes.UI.GameDetail.Possession;
using VelriDor.Android.Classes.UI.GameDetail.Preview;
using VelriDor.Android.Classes.UI.GameDetail.Props;
using VelriDor.Android.Classes.UI.GameDetail.Props.GameProps;
using VelriDor.Android.Classes.UI.GameDetail.Summary;
using VelriDor.Android.Classes.UI.GameDetail.Trends;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.ViewPager2.Adapter;
using Java.Lang;
using JallaTra.Core.Models;
using Object = System.Object;
using JavaObject = Java.Lang.Object;
using System;
using System.Linq;
using Android.OS;
using Android.Runtime;
using AndroidX.ViewPager.Widget;
using AndroidX.ViewPager2.Widget;
using System.Collections.Generic;



namespace VelriDor.Android.Classes.UI.GameDetail;
public class GameDetailPagerAdapter : FragmentStateAdapter
{

    /// <summary>
    /// Only the second constructor sets this; with the first constructor it stays null and
    /// PreviewFragment receives null.
    /// </summary>
    private IShortcutClickListener shortcutListener;
    private SAOGame game;

    public bool areEventPicksEligibleForSale;
    /// <summary>
    /// These defaults stay in effect for any sport the constructors' switch doesn't match. The MLB,
    /// NHL and NBA cases replace both lists, dropping LINES and putting MOVEMENTS before $ PICKS.
    /// </summary>
    public List<string> pregameTabs = new List<string> { "PREVIEW", "ODDS", "SPLITS", "$ PICKS", "LINES", "PROPS","MOVEMENTS" };
    public List<string> ingameTabs = new List<string> { "GAME", "ODDS", "$ PICKS", "BOXSCORE", "PLAY BY PLAY", "MOVEMENTS", "LINES", "PROPS" };

    public GameDetailPagerAdapter(Fragment fragment, SAOGame game) : base(fragment)
    {
        this.game = game;
        // The sport is read once here to fix the tab lists, but CreateFragment reads it again when
        // building play-by-play pages.
        switch (DataManager.Manager.PreferredSport.Id)
        {
            case (int)SAOCategory.MLB:
                pregameTabs = new List<string> { "PREVIEW", "ODDS", "SPLITS", "MOVEMENTS", "$ PICKS", "PROPS" };
                ingameTabs = new List<string> { "GAME", "ODDS", "BOXSCORE", "PLAY BY PLAY", "MOVEMENTS", "$ PICKS", "PROPS" };
                break;
            case (int)SAOCategory.NHL:
            case (int)SAOCategory.NBA:
                pregameTabs = new List<string> { "PREVIEW", "ODDS", "SPLITS", "MOVEMENTS", "$ PICKS" };
                ingameTabs = new List<string> { "GAME", "ODDS", "BOXSCORE", "PLAY BY PLAY", "MOVEMENTS", "$ PICKS" };
                break;
        }
    }

    public GameDetailPagerAdapter(FragmentManager fm, Lifecycle lifecycle, SAOGame game, IShortcutClickListener shortcutListener) : base(fm, lifecycle)
    {
        this.game = game;
        this.shortcutListener = shortcutListener;
        switch (DataManager.Manager.PreferredSport.Id)
        {
            case (int)SAOCategory.MLB:
                pregameTabs = new List<string> { "PREVIEW", "ODDS", "SPLITS", "MOVEMENTS", "$ PICKS", "PROPS" };
                ingameTabs = new List<string> { "GAME", "ODDS", "BOXSCORE", "PLAY BY PLAY", "MOVEMENTS", "$ PICKS", "PROPS" };
                break; 
            case (int)SAOCategory.NHL:
            case (int)SAOCategory.NBA:
                pregameTabs = new List<string> { "PREVIEW", "ODDS", "SPLITS", "MOVEMENTS", "$ PICKS" };
                ingameTabs = new List<string> { "GAME", "ODDS", "BOXSCORE", "PLAY BY PLAY", "MOVEMENTS", "$ PICKS" };
                break;
        }
    }

    public override int ItemCount
    {
        get
        {
            // A null state counts as in-game. This test must match the one in CreateFragment, or
            // the page count and the list being indexed would disagree.
            if (game.state is not null && game.state.ToLower().Equals("pregame")) return pregameTabs.Count;
            else return ingameTabs.Count;
        }
    }
    
    public override Fragment CreateFragment(int position)
    {
        if (game.state is not null && game.state.ToLower().Equals("pregame"))
        {
            // The position indexes the same list whose Count ItemCount returned, so it stays in
            // range as long as the game's state doesn't change between the two calls.
            switch (pregameTabs[position])
            {
                case "PREVIEW":
                    return new PreviewFragment(shortcutListener);
                case "LINES":
                    return new GamePropsCategoriesFragment();
                case "SPLITS":
                    return TrendsFragment.NewInstance(game);
                case "ODDS":
                    return GameBookComparisonFragment.NewInstance(game);
                case "PROPS":
                    return PropsParentFragment.NewInstance(game);
                case "MOVEMENTS":
                    return LineMovementsFragment.NewInstance(game);
                case "% BET":
                    return TrendsFragment.NewInstance(game);
                case "$ PICKS":
                    return new MatchupPremiumParentFragment();
            }
        }
        else
        {
            switch (ingameTabs[position])
            {
                case "GAME":
                    // The same game instance is passed for both arguments.
                    return GameSummaryFragment.NewInstance(game, game);
                case "BOXSCORE":
                    return BoxScoreFragment.NewInstance(game);
                case "PLAY BY PLAY":
                    // For NFL and NCAAF the tab shows possessions, for the other listed sports a
                    // play-by-play fragment, and for any other sport an empty Fragment.
                    switch (DataManager.Manager.PreferredSport.Id)
                    {
                        case (long)SAOCategory.NFL:
                        case (long)SAOCategory.NCAAF:
                            List<Possessions> possessions = new();
                            // A null game or null possessions leaves the list empty instead of
                            // throwing. Each possession is wrapped in a Possessions object, and
                            // the list is copied into a JavaList for the fragment.
                            if (game?.possessions != null) possessions.AddRange(game.possessions.Select(possession => new Possessions { possessions = possession }));
                            return PossessionFragment.NewInstance(new JavaList<Possessions>(possessions), new SingleGameOdds{ oddsGame = game });
                        case (long)SAOCategory.NCAAB:
                        case (long)SAOCategory.MLB:
                        case (long)SAOCategory.NBA:
                        case (long)SAOCategory.NHL:
                            return PlayByPlayFragment.NewInstance();
                    }
                    return new Fragment();
                case "ODDS":
                    return GameBookComparisonFragment.NewInstance(game);
                case "PROPS":
                    return PropsParentFragment.NewInstance(game);
                case "LINES":
                    return new GamePropsCategoriesFragment();
                case "MOVEMENTS":
                    return LineMovementsFragment.NewInstance(game);
                case "$ PICKS":
                    return new MatchupPremiumParentFragment();
            }
        }
        // Reached only when the tab title matches none of the switch cases, for example a title
        // added to a list without a matching case.
        return null;
    }
}
