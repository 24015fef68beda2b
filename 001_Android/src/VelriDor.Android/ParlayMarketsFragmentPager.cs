/*
 * Supplies the five pages of a ViewPager2 for one game, keyed by title: suggestions, three market
 * lists and picks access. CreateFragment matches on the page title, so the titles added in the
 * constructor and the case labels must stay identical; an unmatched title yields a blank Fragment.
 */
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Adapter;
using JallaTra.Core.Models;
using System.Collections.Generic;

namespace VelriDor.Android
{
    public class ParlayMarketsFragmentPager : FragmentStateAdapter
    {
        public readonly List<string> markets = new List<string>();
        SAOParlayIQMarkets parlayMarkets;
        SAOGame game;
        SAOParlayIQRoot root;
        public ParlayMarketsFragmentPager(Fragment fragment, SAOParlayIQRoot root, SAOGame game) : base(fragment)
        {
            this.game = game;
            // root must be non-null here; markets may be null, in which case the three market
            // pages receive a null odds list.
            parlayMarkets = root.markets;
            this.root = root;
            markets.Clear();
            markets.Add("Suggestions");
            markets.Add("Game Lines");
            markets.Add("Team Props");
            markets.Add("Player Props");
            markets.Add("$ Picks");
        }

        public override int ItemCount => markets == null ? 0 : markets.Count;

        public override Fragment CreateFragment(int postion)
        {
            switch (markets[postion])
            {
                case "Suggestions":
                    return ParlaySuggestionsFragment.NewInstance(root, game);
                case "Game Lines":
                    // Game lines, team props and player props reuse one fragment type and differ
                    // only in which odds list they receive.
                    return ParlayMarketsFragment.NewInstance(parlayMarkets?.current, game);
                case "Team Props":
                    return ParlayMarketsFragment.NewInstance(parlayMarkets?.teamProps, game);
                case "Player Props":
                    return ParlayMarketsFragment.NewInstance(parlayMarkets?.playerProps, game);
                case "$ Picks":
                    return ParlayPicksAccessFragment.NewInstance(root, game);
                default:
                    break;
            }

            return new Fragment();
        }
    }
}
