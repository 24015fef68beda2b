/*
 * Checks DataManager's rules for picking the best book per side for moneylines, spreads, totals,
 * futures and golf, along with implied odds, expected value, game status text and ordinal
 * suffixes. Each case is built from a comparison map keyed by lowercase book slugs.
 */
using System.Collections.Generic;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using Xunit;

namespace VelriDor.Tests.Data
{
    // The rules the odds screens colour and sort by.
    public class OddsRulesTests
    {
        /// <summary>
        /// These books carry only an id and a name, yet results resolve keys like "betmgm" to
        /// "BetMGM".
        /// </summary>
        static readonly List<SAOBookObject> Books = new List<SAOBookObject>
        {
            new SAOBookObject { id = 1, name = "FanDuel" }, new SAOBookObject { id = 20, name = "DraftKings" }, new SAOBookObject { id = 2, name = "BetMGM" },
        };

        /// <summary>
        /// Builds a line that holds only its comparison map; a repeated book key overwrites the
        /// earlier one.
        /// </summary>
        static SAOOdds Line(params (string book, SAOOdds odds)[] books)
        {
            var line = new SAOOdds { comparison = new Dictionary<string, SAOOdds>() };
            foreach (var (book, odds) in books) line.comparison[book] = odds;
            return line;
        }

        [Fact]
        public void BestMoneylineIsTheHighestPricePerSide()
        {
            // Away's best is the highest price, +125 at BetMGM (topBook). Home's best is -130 at
            // DraftKings (bottomBook), the least negative.
            var line = Line(("fanduel", new SAOOdds { away = 120, home = -140 }), ("draftkings", new SAOOdds { away = 115, home = -130 }), ("betmgm", new SAOOdds { away = 125, home = -150 }));
            var best = new DataManager().getBestOddsList(line, Books, "moneyline");
            Assert.Equal("BetMGM", best.topBook.name);
            Assert.Equal("DraftKings", best.bottomBook.name);
            // With true, DraftKings' home -130 counts as best; with false, its away 115 loses to
            // BetMGM's 125.
            Assert.True(new DataManager().isBestMoneyline(line.comparison, line.comparison["draftkings"], true));
            Assert.False(new DataManager().isBestMoneyline(line.comparison, line.comparison["draftkings"], false));
        }

        [Fact]
        public void BestSpreadTakesMorePointsBeforePrice()
        {
            // Home is favoured at both books, so away is best taking 3.5 at FanDuel and home is
            // best laying only 3 at DraftKings, whatever the prices.
            var line = Line(("fanduel", new SAOOdds { favorite = "home", value = 3.5, away = -115, home = -105 }),
                            ("draftkings", new SAOOdds { favorite = "home", value = 3, away = -105, home = -115 }));
            var best = new DataManager().getBestOddsList(line, Books, "spread");
            Assert.Equal("FanDuel", best.topBook.name);
            Assert.Equal("DraftKings", best.bottomBook.name);
        }

        [Fact]
        public void BestTotalIsTheLowerOverAndTheHigherUnder()
        {
            // The best over is the lower total, 44.5 at FanDuel (topBook); the best under is the
            // higher total, 45.5 at BetMGM (bottomBook), which isBestTotal confirms with false.
            var line = Line(("fanduel", new SAOOdds { value = 44.5, over = -110, under = -110 }), ("betmgm", new SAOOdds { value = 45.5, over = -105, under = -115 }));
            var manager = new DataManager();
            var best = manager.getBestOddsList(line, Books, "total");
            Assert.Equal("FanDuel", best.topBook.name);
            Assert.Equal("BetMGM", best.bottomBook.name);
            Assert.True(manager.isBestTotal(line.comparison, line.comparison["betmgm"], false));
        }

        [Fact]
        public void BestFutureAndGolferPriceIsTheLongest()
        {
            // Futures compare the price held in over, so +500 at DraftKings beats +450.
            var future = Line(("fanduel", new SAOOdds { over = 450 }), ("draftkings", new SAOOdds { over = 500 }));
            var manager = new DataManager();
            Assert.Equal("DraftKings", manager.getBestFuturesOdds(future, Books, "moneyline").topBook.name);
            Assert.True(manager.isBestFuturesOdds(future.comparison, future.comparison["draftkings"]));
            var golfBooks = new Dictionary<string, SAOBookObject> { ["fanduel"] = Books[0], ["draftkings"] = Books[1] };
            // Golf uses a slug-keyed book map, and the longer price, 2200, wins, returned as the
            // key of bestbook.
            Assert.Equal("fanduel", manager.getBestGolfOdds(Line(("fanduel", new SAOOdds { over = 2200 }), ("draftkings", new SAOOdds { over = 1800 })).comparison, golfBooks).bestbook.Key);
        }

        [Fact]
        public void ImpliedOddsAndExpectedValue()
        {
            var manager = new DataManager();
            // A probability of 0.25 gives (0.75/0.25)×100, or "+300". A probability of 0.6 gives
            // −(0.6/0.4)×100, or "-150".
            Assert.Equal("+300", manager.getImplied(0.25));
            Assert.Equal("-150", manager.getImplied(0.6));
            // At +150 with a 50% chance, the value is 0.5×1.5 − 0.5×1 = 0.25, shown as "+25.0%
            // EV". At -150 with 54%, it is 0.54×0.667 − 0.46 ≈ −0.10, or −10.
            Assert.Equal("+25.0% EV", manager.getEVPercent(150, 50));
            Assert.Equal(-10f, manager.getEVFloat(-150, 54), 1);
        }

        [Fact]
        public void GameStatusAndOrdinals()
        {
            var manager = new DataManager();
            // A postgame status with period "ot" reads "Final/OT". A live status uses the ordinal
            // period plus the clock, or half plus inning for baseball. Pregame gives an empty
            // string.
            Assert.Equal("Final/OT", manager.getGameStatus(new SAOStatus { state = "postgame", period = "ot" }));
            Assert.Equal("2nd 10:32", manager.getGameStatus(new SAOStatus { state = "live", period = "2", time = "10:32" }));
            Assert.Equal("Top 5th", manager.getGameStatus(new SAOStatus { state = "live", inning = 5, half = "top" }));
            Assert.Equal("", manager.getGameStatus(new SAOStatus { state = "pregame" }));
            // The teens take "th" (11th), while 22 and 101 take "nd" and "st" from their last
            // digit.
            Assert.Equal("11th", manager.getRankEnding(11));
            Assert.Equal("22nd", manager.getRankEnding(22));
            Assert.Equal("101st", manager.getRankEnding(101));
        }
    }
}
