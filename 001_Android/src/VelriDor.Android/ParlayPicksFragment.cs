/*
 * Shows the premium-pick markets for one game in a list. From a SAOParlayIQRoot it builds one
 * SAOParlayMarket entry per side of every game line, team prop and player prop, keeps that build
 * as firstList, and filters and orders a working list. When the view is created it builds from the
 * original root and keeps the firstList entries that match a premium pick for the game. It binds
 * them to a ParlayPicksAdapter with the selections and premium picks held in the activity-scoped
 * ParlayViewModel. Tapping a row's expert analysis opens a detail fragment on top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using JallaTra.Core.Models;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using AndroidX.Lifecycle;
using AndroidX.Navigation;
using AndroidX.ViewPager2.Widget;
using Android.Preferences;


namespace VelriDor.Android
{
    public class ParlayPicksFragment : Fragment, ParlayMarketsFragment.IParlayOddsSelected, ParlayPicksFragment.IOnExpertAnalysisClicked
    {
        private ParlayViewModel viewModel;
        private RecyclerView recyclerView;

        private List<SAOParlayMarket> parlayMarkets = new List<SAOParlayMarket>();
        /// <summary>
        /// Entries built from originalRoot before sorting. It serves as the adapter's baseline and
        /// as the source for GetParlayMarketsForEvent.
        /// </summary>
        public List<SAOParlayMarket> firstList = new List<SAOParlayMarket>();
        SAOGame game;
        SAOParlayIQRoot root;
        SAOParlayIQRoot originalRoot;

        /// <summary>
        /// The root is stored twice so SetupSuggestions can tell a build from the starting root,
        /// which refreshes firstList, from a build from any other root.
        /// </summary>
        public static ParlayPicksFragment NewInstance(SAOParlayIQRoot saoParlayIqRoot, SAOGame gameId)
        {
            return new ParlayPicksFragment()
            {
                game = gameId, originalRoot = saoParlayIqRoot, root = saoParlayIqRoot
            };

        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Scoped to the activity, so every fragment of that activity asking for
            // ParlayViewModel gets the same selections and premium picks.
            viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(ParlayViewModel))) as ParlayViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(SharedParlayIQ.Resource.Layout.fragment_parlay_picks, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            recyclerView = view.FindViewById<RecyclerView>(SharedParlayIQ.Resource.Id.recycler);
            // Must run before GetParlayMarketsForEvent, which reads the firstList built here.
            SetupSuggestions(originalRoot, true);
            // Without a game no adapter is attached and the list stays empty.
            if (game != null)
            {
                var studyProActPicksForEvent = GetParlayMarketsForEvent(game);
                var picks = GetPicksForEvent();
                // The game's premium-pick entries serve both as the adapter's baseline and as its
                // rows.
                var adapter = new ParlayPicksAdapter(Activity, this, this, studyProActPicksForEvent, false, false);
                recyclerView.SetAdapter(adapter);
                recyclerView.AddItemDecoration(new DividerItemDecoration(Activity, LinearLayoutManager.Vertical));
                recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
                adapter.SetData(studyProActPicksForEvent, viewModel.selectedParlayMarkets, game, picks);
            }
        }

        public override void OnResume()
        {
            base.OnResume();
        }
        /// <summary>
        /// Leaves parlayMarkets empty when root is null.
        /// </summary>
        void SetupSuggestions(SAOParlayIQRoot root, bool sortByPercent = true)
        {
            parlayMarkets.Clear();
            var rootMarkets = new List<SAOParlayMarket>();
            if (root == null)
            {
                return;
            }
            if (root?.markets?.current != null)
            {
                // Only totals, spreads and moneylines give entries, and a current market with any
                // other stat is skipped. Each yields two entries: over and under for totals, home
                // and away for the others.
                foreach (var market in root?.markets?.current)
                {
                    if (market.stat.Equals("total"))
                    {
                        var odds = new SAOParlayMarket();
                        var under = new SAOParlayMarket();
                        odds.odds = market;
                        odds.type = "game_line";
                        odds.side = "over";
                        // Parity times 100, truncated toward zero by the cast: 0.634 gives 63. A
                        // missing parity or side gives 0.
                        odds.percent = (long)(market?.parity?.over * 100 ?? 0);
                        odds.game = game;
                        rootMarkets.Add(odds);
                        under.odds = market;
                        under.type = "game_line";
                        under.side = "under";
                        under.percent = (long)(market?.parity?.under * 100 ?? 0);
                        under.game = game;
                        rootMarkets.Add(under);
                    }
                    else if (market.stat.Equals("spread"))
                    {
                        var odds = new SAOParlayMarket();
                        var away = new SAOParlayMarket();
                        odds.odds = market;
                        odds.type = "game_line";
                        odds.side = "home";
                        odds.percent = (long)(market?.parity?.home * 100 ?? 0);
                        odds.game = game;
                        rootMarkets.Add(odds);
                        away.odds = market;
                        away.type = "game_line";
                        away.side = "away";
                        away.percent = (long)(market?.parity?.away * 100 ?? 0);
                        away.game = game;
                        rootMarkets.Add(away);

                    }
                    else if (market.stat.Equals("moneyline"))
                    {
                        var odds = new SAOParlayMarket();
                        var away = new SAOParlayMarket();
                        odds.odds = market;
                        odds.type = "game_line";
                        odds.side = "home";
                        odds.percent = (long)(market?.parity?.home * 100 ?? 0);
                        odds.game = game;
                        rootMarkets.Add(odds);
                        away.odds = market;
                        away.type = "game_line";
                        away.side = "away";
                        away.percent = (long)(market?.parity?.away * 100 ?? 0);
                        away.game = game;
                        rootMarkets.Add(away);
                    }
                }
            }
            if (root?.markets?.teamProps != null)
            {
                foreach (var teamProp in root?.markets?.teamProps)
                {
                    var over = new SAOParlayMarket();
                    var under = new SAOParlayMarket();
                    over.odds = teamProp;
                    over.type = "team_prop";
                    over.side = "over";
                    over.percent = (long)(teamProp?.parity?.over * 100 ?? 0);
                    over.game = game;
                    rootMarkets.Add(over);
                    // The over entry is always added, and the under entry only when the prop has
                    // an under price; the same holds for player props below.
                    if (teamProp.under != null)
                    {
                        under.odds = teamProp;
                        under.type = "team_prop";
                        under.side = "under";
                        under.percent = (long)(teamProp?.parity?.under * 100 ?? 0);
                        under.game = game;
                        rootMarkets.Add(under);
                    }
                }
            }
            if (root?.markets?.playerProps != null)
            {
                foreach (var player_prop in root?.markets?.playerProps)
                {
                    var over = new SAOParlayMarket();
                    var under = new SAOParlayMarket();
                    over.odds = player_prop;
                    over.type = "player_prop";
                    over.side = "over";
                    over.percent = (long)(player_prop?.parity?.over * 100 ?? 0);
                    over.game = game;
                    rootMarkets.Add(over);
                    if (player_prop.under != null)
                    {
                        under.odds = player_prop;
                        under.type = "player_prop";
                        under.side = "under";
                        under.percent = (long)(player_prop?.parity?.under * 100 ?? 0);
                        under.game = game;
                        rootMarkets.Add(under);
                    }
                }
            }
            // firstList takes this same list object, so the RemoveAll below also drops entries
            // from it. The sorts below build new lists and leave firstList in build order.
            if (originalRoot == root)
            {
                firstList = rootMarkets;
            }

            // A side rated exactly 100 is dropped unless the user has already selected it.
            rootMarkets.RemoveAll(arg => arg.percent == 100 && !checkBet(arg));
            if (sortByPercent)
            {
                rootMarkets = rootMarkets?.OrderByDescending(arg => arg.percent)?.ToList();
            }
            else if (firstList != null && firstList.Count > 0 && viewModel.selectedParlayMarkets.Count > 0)
            {
                // Orders by rise against firstList when a baseline and at least one selection
                // exist. Entries absent from the baseline rank as -1.
                rootMarkets = rootMarkets.OrderByDescending(arg => getPercentChange(arg)).ToList();
            }
            else
            {
                // Otherwise orders by the expected value DataManager computes from the side's
                // price and percent.
                rootMarkets = rootMarkets.OrderByDescending(arg => DataManager.Manager.getEVFloat(getOdds(arg), arg.percent)).ToList();
            }
            parlayMarkets = rootMarkets;
        }


        /// <summary>
        /// Current percent minus the percent in firstList for the same odds id and side, e.g. 62 −
        /// 55 = 7. Returns -1 when there is no match.
        /// </summary>
        public long getPercentChange(SAOParlayMarket prop)
        {
            var firstProp = firstList.Where(arg => arg.odds.id == prop.odds.id && arg.side.Equals(prop.side))?.ToList();
            if (firstProp != null && firstProp.Count > 0)
            {
                return prop.percent - firstProp[0].percent;
            }
            return -1;
        }
        /// <summary>
        /// Picks the price for the entry's side: home or away for spreads and moneylines, over or
        /// under for totals and all props. A null price makes Value throw
        /// InvalidOperationException.
        /// </summary>
        public float getOdds(SAOParlayMarket prop)
        {
            if (prop.type.Equals("game_line") && !prop.odds.stat.Equals("total"))
            {
                if (prop.side.Equals("home"))
                {
                    return (prop?.odds?.home).Value;
                }
                return (prop?.odds?.away).Value;
            }
            if (prop.side.Equals("over"))
            {
                return (prop?.odds?.over).Value;
            }
            return (prop?.odds?.under).Value;
        }
        /// <summary>
        /// True when the view model's selections hold an entry with the same odds id and side.
        /// </summary>
        public bool checkBet(SAOParlayMarket prop)
        {
            var checkForSameBet = false;
            if (viewModel.selectedParlayMarkets.Where(arg => arg.odds.id.Equals(prop.odds.id) && arg.side.Equals(prop.side)).ToList().Count == 0)
            {
                checkForSameBet = false;
            }
            else
            {
                checkForSameBet = true;
            }
            return checkForSameBet;
        }

        /// <summary>
        /// Returns the firstList entries that match one of the game's premium picks by market id
        /// and side, in firstList order. Returns an empty list when game is null.
        /// </summary>
        public List<SAOParlayMarket> GetParlayMarketsForEvent(SAOGame game)
        {
            if (game == null)
            {
                return new List<SAOParlayMarket>();
            }
            var picks = viewModel.premiumPicks.Where(arg => arg.market.event_id.Equals(game.id)).ToList();
            return firstList.Where(arg1 => picks.Any(arg2 =>
                    arg1.odds.id.Equals(arg2.market.id) && arg1.side.Equals(arg2.side)))
                .ToList();
        }
        /// <summary>
        /// Premium picks whose market event id equals the fragment's game id.
        /// </summary>
        public List<SAOPremiumPick> GetPicksForEvent()
        {
            return viewModel.premiumPicks.Where(arg => arg.market.event_id.Equals(game.id)).ToList();
        }
        public void PropsSelected(SAOParlayMarket saoParlayMarket)
        {
            GetPicksForEvent().Where(arg => saoParlayMarket.odds.id.Equals(arg.market.id) && saoParlayMarket.side.Equals(arg.side))?.ToList();
        }

        public void RemovePropToParlayBet()
        {

        }

        public void OnExpertAnalysisClicked(List<SAOPremiumPick> pick)
        {
            var parlayPickDetailFragment = ParlayPickDetailFragment.NewInstance(pick, game);
            // Add keeps this fragment beneath the detail view, and the back stack entry lets Back
            // close the detail again.
            Activity.SupportFragmentManager.BeginTransaction().Add(SharedParlayIQ.Resource.Id.tutorial_frame, parlayPickDetailFragment).AddToBackStack("").Commit();

        }

        /// <summary>
        /// Callback that adapter rows use to pass on the premium picks behind a tapped expert
        /// analysis view.
        /// </summary>
        public interface IOnExpertAnalysisClicked
        {
            void OnExpertAnalysisClicked(List<SAOPremiumPick> pick);

        }
    }
}
