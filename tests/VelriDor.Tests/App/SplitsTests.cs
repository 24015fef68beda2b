/*
 * Drives the app on a simulated phone loaded with the fixed JSON in Data. It covers the all-splits
 * list, the Trends and Powerline tabs of the PHI @ DAL matchup, the unlock buttons and a premium
 * subscriber's view, and reads each rendered screen back as text to check view ids and values.
 * Each UI test builds its own Phone, starts it, runs Phone.Onboard, navigates, and ends by
 * asserting that no crash was recorded. The last test calls DataManager.getPowerline directly, so
 * it needs no device.
 */
using System.Collections.Generic;
using Android.Host;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using Xunit;

namespace VelriDor.Tests.App
{
    /// <summary>
    /// Joins the "data folder" collection, whose definition disables parallelization, so these
    /// tests never run alongside other tests that use the same data folder or device.
    /// </summary>
    [Collection("data folder")]
    public class SplitsTests
    {
        // Today's PHI @ DAL with splits, two trends and a Powerline rating; GB @ SF has no splits.
        static readonly Dictionary<string, string> Data = new Dictionary<string, string>
        {
            ["sports"] = @"[{""id"":1,""name"":""Football"",""hashtag"":""NFL"",""season_day"":-95}]",
            ["books"] = @"[{""id"":1,""order"":1,""name"":""FanDuel"",""slug"":""fanduel"",""icon"":""https://books.example/fanduel.png"",""color"":""#1493FF""},{""id"":20,""order"":2,""name"":""DraftKings"",""slug"":""draftkings"",""icon"":""https://books.example/draftkings.png"",""color"":""#53D337""}]",
            ["teams"] = @"[{""sport"":""nfl"",""id"":21,""key"":""PHI"",""hashtag"":""PHI"",""city"":""Philadelphia"",""mascot"":""Eagles"",""colors"":{""primary"":""#004C54"",""secondary"":""#A5ACAF""},""scoring"":{""ppg"":26.8,""oppg"":17.9}},
                {""sport"":""nfl"",""id"":6,""key"":""DAL"",""hashtag"":""DAL"",""city"":""Dallas"",""mascot"":""Cowboys"",""colors"":{""primary"":""#041E42"",""secondary"":""#869397""},""scoring"":{""ppg"":20.2,""oppg"":27.7}},
                {""sport"":""nfl"",""id"":9,""key"":""GB"",""hashtag"":""GB"",""city"":""Green Bay"",""mascot"":""Packers"",""colors"":{""primary"":""#041E42"",""secondary"":""#869397""}},{""sport"":""nfl"",""id"":25,""key"":""SF"",""hashtag"":""SF"",""city"":""San Francisco"",""mascot"":""49ers"",""colors"":{""primary"":""#041E42"",""secondary"":""#869397""}}]",
            ["games"] = @"[{""id"":1002,""sport"":""nfl"",""day"":0,""time"":""18:00"",""away"":""PHI"",""home"":""DAL"",""state"":""pregame""},{""id"":1003,""sport"":""nfl"",""day"":0,""time"":""21:00"",""away"":""GB"",""home"":""SF"",""state"":""pregame""}]",
            ["odds"] = @"[{""game"":1002,""book"":""fanduel"",""moneyline"":{""away"":-270,""home"":220},""spread"":{""favorite"":""away"",""value"":6.5,""away"":-110,""home"":-110},""total"":{""value"":44.5,""over"":-110,""under"":-110}},
                {""game"":1002,""book"":""draftkings"",""moneyline"":{""away"":-275,""home"":225},""spread"":{""favorite"":""away"",""value"":7.0,""away"":-115,""home"":-105},""total"":{""value"":45.0,""over"":-105,""under"":-115}},
                {""game"":1003,""book"":""fanduel"",""moneyline"":{""away"":135,""home"":-160},""spread"":{""favorite"":""home"",""value"":3.0,""away"":-110,""home"":-110},""total"":{""value"":48.0,""over"":-110,""under"":-110}}]",
            ["splits"] = @"[{""game"":1002,""market"":""spread"",""away"":0.64,""home"":0.36,""away$"":0.55,""home$"":0.45},{""game"":1002,""market"":""moneyline"",""away"":0.71,""home"":0.29,""away$"":0.62,""home$"":0.38},
                {""game"":1002,""market"":""total"",""over"":0.58,""under"":0.42,""over$"":0.49,""under$"":0.51}]",
            ["trends"] = @"[{""sport"":""nfl"",""team"":""DAL"",""type"":""O/U"",""description"":""at home"",""wins"":2,""losses"":5,""units"":-3.3},
                {""sport"":""nfl"",""team"":""PHI"",""type"":""spread"",""description"":""as road favorites"",""wins"":6,""losses"":1,""units"":4.7}]",
            ["powerline"] = @"[{""game"":1002,""favorite"":""away"",""line"":4.5}]",
        };

        /// <summary>
        /// Opens the games screen, picks the PHI @ DAL game, moves to its "$ PICKS" tab and then to
        /// the requested sub-tab. Each step opens the screen that the next step acts on. It returns
        /// the same device so a test can keep using it.
        /// </summary>
        static Device Matchup(Device device, string tab)
        {
            device.Menu("games_parent_fragment");
            // "Cowboys" only appears on game 1002, because GB @ SF uses the Packers and 49ers, so
            // this tap always opens PHI @ DAL.
            device.Tap("Cowboys");
            device.Tab("$ PICKS");
            device.Tab(tab);
            return device;
        }

        [Fact]
        public void SplitsShowEachGamesShareOfBetsAndMoneyPerSide()
        {
            using var phone = new Phone(Data);
            var device = phone.Start();
            Phone.Onboard(device);
            device.Tap("View All Splits");
            string screen = device.Screen();
            // Spread is the tab selected when the splits list opens.
            Assert.Contains("TabView \"spread\" (selected)", screen);
            Assert.Contains("awayTeam TextView \"PHI\"", screen);
            // PHI is the away favourite at 6.5, so its line shows signed negative.
            Assert.Contains("awayValue TextView \"-6.5\"", screen);
            // A split stored as a fraction renders as a whole percent: 0.64 becomes "64%".
            Assert.Contains("awayBetPercentage TextView \"64%\"", screen);
            Assert.Contains("homeBetPercentage TextView \"36%\"", screen);
            Assert.Contains("awayMoneyPercentage TextView \"55%\"", screen);
            Assert.Contains("homeMoneyPercentage TextView \"45%\"", screen);
            // The best line across books is taken per side. Away lays 6.5 at FanDuel rather than
            // 7.0 at DraftKings, and home takes +7 at DraftKings, with the whole-number 7.0 shown
            // as "+7".
            Assert.Contains("bestAwayValue TextView \"-6.5\"", screen);
            Assert.Contains("bestHomeValue TextView \"+7\"", screen);
            // GB @ SF has no entry in "splits", and on the spread tab its row shows "0%".
            Assert.Contains("awayTeam TextView \"GB\"", screen);
            Assert.Contains("awayBetPercentage TextView \"0%\"", screen);
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void TheBetTypeTabsTurnEveryRowToOverUnderOrMoneylineAndAGameWithoutSplitsShowsNone()
        {
            using var phone = new Phone(Data);
            var device = phone.Start();
            Phone.Onboard(device);
            device.Tap("View All Splits");
            device.Tap("total");
            string screen = device.Screen();
            // On the total tab the home column becomes OVER and the away column UNDER. So 58% is
            // over's 0.58 share of bets, and 51% is under's 0.51 share of money.
            Assert.Contains("homeTeam TextView \"OVER\"", screen);
            Assert.Contains("homeBetPercentage TextView \"58%\"", screen);
            Assert.Contains("awayMoneyPercentage TextView \"51%\"", screen);
            Assert.Contains("bestHomeLabel TextView \"BEST OVER\"", screen);
            // The best under is the higher total, 45.0 at DraftKings. The best over is the lower
            // total, 44.5 at FanDuel, so the DraftKings logo must not be on the over side.
            Assert.Contains("bestAwayBookLogo ImageView [https://books.example/draftkings.png]", screen);
            Assert.DoesNotContain("bestHomeBookLogo ImageView [https://books.example/draftkings.png]", screen);
            // GB @ SF's 48.0 total drops its trailing ".0".
            Assert.Contains("awayValue TextView \"48\"", screen);
            Assert.Contains("awayBetPercentage TextView \"0%\"", screen);

            device.Tap("moneyline");
            screen = device.Screen();
            // The moneyline tab shows FanDuel's -270 for PHI, and positive prices such as GB's 135
            // get a leading "+".
            Assert.Contains("awayValue TextView \"-270\"", screen);
            Assert.Contains("awayBetPercentage TextView \"71%\"", screen);
            Assert.Contains("homeMoneyPercentage TextView \"38%\"", screen);
            Assert.Contains("awayValue TextView \"+135\"", screen);
            // No "0%" appears anywhere on the moneyline tab. GB @ SF's missing splits are not
            // shown as zeros here, and none of game 1002's shares (71, 29, 62, 38) ends in 0.
            Assert.DoesNotContain("0%", screen);
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void TrendsShowTheFirstTrendAndLockTheRest()
        {
            using var phone = new Phone(Data);
            var device = phone.Start();
            Phone.Onboard(device);
            Matchup(device, "Trends");
            string screen = device.Screen();
            // A user with no purchase sees the buy button with only the first trend readable.
            Assert.Contains("buyButton TextView \"Unlock Trends\"", screen);
            // The expected text holds two spaces between "Bet" and "against", and the match is
            // literal.
            Assert.Contains("advice TextView \"Bet  against DAL\"", screen);
            // The record 2-5 is 2 of 7, or 0.2857, shown as 28%, so the percentage is cut rather
            // than rounded. The -3.3 units read as "units lost".
            Assert.Contains("analysis TextView \"Cowboys are 2-5 (28%) in O/U bets at home for -3.3 units lost\"", screen);
            // The second (PHI) trend still shows its bet type, but its analysis is hidden behind
            // the lock image.
            Assert.Contains("betType TextView \"Spread\"", screen);
            Assert.Contains("lockedTrend ImageView", screen);
            Assert.DoesNotContain("Eagles are", screen);
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void PowerlineShowsTheBettingAndScoringTableAndLocksItsRatings()
        {
            using var phone = new Phone(Data);
            var device = phone.Start();
            Phone.Onboard(device);
            Matchup(device, "Powerline");
            string screen = device.Screen();
            Assert.Contains("fragment_powerline_buybutton TextView \"Unlock Powerline\"", screen);
            foreach (var header in new[] { "Powerline Rating", "Betting", "Scoring" })
                Assert.Contains("partial_powerline_header_headerlabel TextView \"" + header + "\"", screen);
            // The betting row shows the FanDuel total 44.5 with an "o" prefix.
            Assert.Contains("home_value TextView \"o44.5\"", screen);
            // Scoring values come from the teams' "scoring" data: 26.8 is PHI's ppg and 27.7 is
            // DAL's oppg.
            Assert.Contains("away_value TextView \"26.8\"", screen);
            Assert.Contains("home_value TextView \"27.7\"", screen);
            Assert.Contains("away_lock ImageView", screen);
            // Removing the over total first leaves Powerline's own 4.5 line as the only thing that
            // could match, so this checks that the rating stays hidden while locked.
            Assert.DoesNotContain("4.5\"", screen.Replace("o44.5\"", ""));

            // Leaving the tab and coming back must not add a second copy of any header, so each
            // header must match exactly one line.
            device.Tab("Trends");
            device.Tab("Powerline");
            screen = device.Screen();
            foreach (var header in new[] { "Powerline Rating", "Betting", "Scoring" })
                Assert.Single(screen.Split('\n'), line => line.Contains("headerlabel TextView \"" + header + "\""));
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void UnlockingEndsUnpaidAndKeepsTheTrendsLocked()
        {
            using var phone = new Phone(Data);
            var device = phone.Start();
            Phone.Onboard(device);
            Matchup(device, "Trends");
            // The unlock tap reports the monthly SKU purchase that would open, and the trend stays
            // locked afterwards.
            device.Tap("Unlock Trends");
            string screen = device.Screen();
            Assert.Contains("would open: Google Play purchase " + DataManager.PREMIUM_MONTHLY_SKU, screen);
            Assert.Contains("lockedTrend ImageView", screen);

            device.Tab("Powerline");
            device.Tap("Unlock Powerline");
            screen = device.Screen();
            Assert.Contains("would open: Google Play purchase " + DataManager.PREMIUM_MONTHLY_SKU, screen);
            Assert.Contains("away_lock ImageView", screen);
            // After both unlock taps, no premium product is recorded for game "nfl/1002".
            Assert.False(DataManager.Manager.hasProductWithId(DataManager.PREMIUM_PRODUCT_ID, "nfl/1002"));
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void APremiumSubscriberSeesEveryTrendAndThePowerlineRatings()
        {
            using var phone = new Phone(Data);
            var device = phone.Start();
            Phone.Onboard(device);
            // Marks the monthly SKU as owned before navigating, so both tabs render unlocked.
            BillingStandIn.SetOwnedForTest(DataManager.PREMIUM_MONTHLY_SKU);
            Matchup(device, "Trends");
            string screen = device.Screen();
            // 6 of 7 is 0.857, shown as 85%, cut the same way as 28% above. The positive 4.7 units
            // read as "units won".
            Assert.Contains("analysis TextView \"Eagles are 6-1 (85%) in spread bets as road favorites for 4.7 units won\"", screen);
            Assert.DoesNotContain("lockedTrend", screen);
            Assert.DoesNotContain("Unlock Trends", screen);

            device.Tab("Powerline");
            screen = device.Screen();
            Assert.DoesNotContain("Unlock Powerline", screen);
            Assert.DoesNotContain("away_lock", screen);
            // Once unlocked, the Powerline rows show the home spread "+6.5" and a star rating.
            Assert.Contains("home_value TextView \"+6.5\"", screen);
            Assert.Contains("home_value TextView \"★★★★★\"", screen);
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void PowerlineStarsAreTheSidesPointsBeyondPowerlinesOwnLine()
        {
            var manager = new DataManager();
            var current = new SAOSet { spread = new SAOOdds { favorite = "away", value = 6.5 } };
            // The market has away favoured by 6.5 and Powerline has away by 4.5, so home gets 6.5
            // − 4.5 = 2 points beyond Powerline's line, and away gets 0.
            Assert.Equal(2, manager.getPowerline(current, "home", new SAOPowerlineData { favorite = "away", line = 4.5 }));
            Assert.Equal(0, manager.getPowerline(current, "away", new SAOPowerlineData { favorite = "away", line = 4.5 }));
            // Here Powerline favours home by 3 against the market's away by 6.5, which puts the
            // sides 9.5 points apart, and the expected result is 5.
            Assert.Equal(5, manager.getPowerline(current, "home", new SAOPowerlineData { favorite = "HOME", line = 3 }));
            // Either a null Powerline entry or a null current spread gives null rather than a
            // number.
            Assert.Null(manager.getPowerline(current, "home", null));
            Assert.Null(manager.getPowerline(new SAOSet { spread = null }, "home", new SAOPowerlineData { favorite = "away", line = 4.5 }));
        }
    }
}
