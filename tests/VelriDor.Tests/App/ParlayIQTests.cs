/*
 * Tests ParlayIQ, opened from the home screen's View All Suggestions. It covers switching sport,
 * adding suggested legs and market lines to a shared bet slip, premium picks behind the purchase
 * check, and leaving out legs that are already decided. Data copies PicksTests.Data, swaps in
 * three games and adds per-game simulated chances, which the slip multiplies into a combined
 * chance and a fair price. Each test starts from OpenParlayIQ, and the premium tests change
 * ownership through BillingStandIn.
 */
using System.Collections.Generic;
using Android.Host;
using JallaTra.Core.Data;
using Xunit;

namespace VelriDor.Tests.App
{
    /// <summary>
    /// Runs in the shared collection with the other app tests because DataManager.Manager is
    /// static.
    /// </summary>
    [Collection("data folder")]
    public class ParlayIQTests
    {
        // PicksTests' games, odds and props with ParlayIQ's simulated chances; BOS @ NYK has started and its away moneyline is already sure (100%).
        static readonly Dictionary<string, string> Data = new Dictionary<string, string>(PicksTests.Data)
        {
            ["games"] = @"[{""id"":1002,""sport"":""nfl"",""day"":0,""time"":""18:00"",""away"":""PHI"",""home"":""DAL"",""state"":""pregame""},{""id"":2001,""sport"":""nba"",""day"":0,""time"":""23:30"",""away"":""NYK"",""home"":""BOS"",""state"":""pregame""},
                {""id"":2004,""sport"":""nba"",""day"":0,""time"":""00:10"",""away"":""BOS"",""home"":""NYK"",""state"":""live""}]",
            ["parlay"] = @"[{""game"":1002,""stat"":""spread"",""probability"":{""away"":0.47,""home"":0.53}},{""game"":1002,""stat"":""total"",""probability"":{""over"":0.57,""under"":0.43}},
                {""game"":1002,""stat"":""passing yards"",""player"":101,""probability"":{""over"":0.61,""under"":0.39}},{""game"":2001,""stat"":""moneyline"",""probability"":{""away"":0.3,""home"":0.7}},
                {""game"":2004,""stat"":""moneyline"",""probability"":{""away"":1.0,""home"":0.0}}]",
        };

        /// <summary>
        /// Launches, onboards and taps the home widget, leaving the device on ParlayIQ with NFL
        /// selected.
        /// </summary>
        static Device OpenParlayIQ(Phone phone)
        {
            var device = phone.Start();
            Phone.Onboard(device);
            device.Tap("View All Suggestions");
            return device;
        }

        [Fact]
        public void TheHomeWidgetOpensParlayIQWhoseSportSelectSwitchesItsGames()
        {
            using var phone = new Phone(Data);
            var device = OpenParlayIQ(phone);
            string screen = device.Screen();
            Assert.Contains("sport_label TextView \"NFL\"", screen);
            Assert.Contains("game TextView \"PHI @ DAL\"", screen);
            Assert.Contains("header TextView \"Top Picks\"", screen);
            Assert.Contains("bet_title TextView \"J. Hurts\"", screen);

            device.Tap("sport_label");
            Assert.Contains("TextView \"Select a Sport\"", device.Screen());
            device.Tap("NBA");
            screen = device.Screen();
            Assert.Contains("sport_label TextView \"NBA\"", screen);
            Assert.Contains("game TextView \"NYK @ BOS\"", screen);
            Assert.DoesNotContain("PHI @ DAL", screen);
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void AGamesSuggestionsGoToTheBetSlipWithTheirCombinedChanceAndOddsAndTheSlipIsShared()
        {
            using var phone = new Phone(Data);
            var device = OpenParlayIQ(phone);
            device.Tab("PHI @ DAL");
            string screen = device.Screen();
            // With an empty slip, every simulation counts.
            Assert.Contains("10000/10000 simulations", screen);

            device.Tap("parlay_prop");     // J. Hurts over, 61%
            device.Tap("parlay_prop", 3);  // PHI spread, 47%
            screen = device.Screen();
            Assert.Contains("prop_count TextView \"2\"", screen);
            // 0.61 × 0.47 = 0.2867, so 2867 of 10000 simulations; 28.67 is shown as 28.
            Assert.Contains("2867/10000 simulations", screen);
            Assert.Contains("the selected picks cover 28% of the time.", screen);
            // Fair American odds for 0.2867: 1 / 0.2867 ≈ 3.488 decimal, and (3.488 − 1) × 100 ≈
            // +249.
            Assert.Contains("sportsbooks should offer +249 on this parlay.", screen);

            // Removing the spread leg leaves the 61% pick: 0.61 / 0.39 × 100 ≈ 156, shown as -156
            // because that side is favoured.
            device.Tap("checkmark", 1);
            screen = device.Screen();
            Assert.Contains("prop_count TextView \"1\"", screen);
            Assert.Contains("sportsbooks should offer -156 on this parlay.", screen);

            device.Tap("Share");
            Assert.Contains("would open: android.intent.action.SEND", device.Screen());
            // The shared link names only the leg still in the slip, with the space in the stat
            // turned into a hyphen.
            Assert.Contains("marketId[0]=42.nfl.1002.101.passing-yards&selectionId[0]=nfl.1002.101.passing-yards.over&shareBetId=", device.Screen());
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void TheMarketsListAGamesLinesAndPlayerPropsAndAddsThemToTheSlip()
        {
            using var phone = new Phone(Data);
            var device = OpenParlayIQ(phone);
            device.Tab("PHI @ DAL");
            device.Tab("Game Lines");
            string screen = device.Screen();
            Assert.Contains("away_team TextView \"PHI\"", screen);
            // The total row lists UNDER on the home side, with the first book's 44.5 line.
            Assert.Contains("home_team TextView \"UNDER\"", screen);
            Assert.Contains("odds TextView \"u44.5\"", screen);
            device.Tap("left_bet");        // PHI spread
            device.Tap("right_bet", 1);    // total under
            screen = device.Screen();
            // Both game lines go into the same slip that the suggestions use, and the count
            // carries across tabs: the prop below makes 3.
            Assert.Contains("prop_count TextView \"2\"", screen);
            Assert.Contains("bet_type TextView \"spread\"", screen);
            Assert.Contains("bet_type TextView \"total\"", screen);

            device.Tab("Player Props");
            screen = device.Screen();
            Assert.Contains("bet_title TextView \"J. Hurts\"", screen);
            Assert.Contains("odds TextView \"o224.5\"", screen);
            device.Tap("left_bet");
            Assert.Contains("prop_count TextView \"3\"", device.Screen());
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void AGamesPremiumPicksStayBehindThePurchaseCheckAndTheBuyEndsUnpaid()
        {
            using var phone = new Phone(Data);
            var device = OpenParlayIQ(phone);
            device.Tab("PHI @ DAL");
            device.Tab("$ Picks");
            Assert.Contains("teaser_pick ImageView [piq_sales_nfl]", device.Screen());
            device.Tap("teaser_text");
            string screen = device.Screen();
            // The buy only opens the purchase flow and nothing completes it, so the teaser stays
            // and the premium product is not owned.
            Assert.Contains("would open: Google Play purchase " + DataManager.PREMIUM_MONTHLY_SKU, screen);
            Assert.Contains("teaser_text TextView", screen);
            Assert.False(DataManager.Manager.hasProductWithId(DataManager.PREMIUM_PRODUCT_ID));
        }

        [Fact]
        public void WithPremiumAGamesPicksShowTheirEVAndOpenTheExpertsAnalysis()
        {
            using var phone = new Phone(Data);
            var device = phone.Start();
            Phone.Onboard(device);
            // Ownership is set before ParlayIQ opens, so the $ Picks tab shows the premium view
            // instead of the teaser.
            BillingStandIn.SetOwnedForTest(DataManager.PREMIUM_MONTHLY_SKU);
            device.Tap("View All Suggestions");
            device.Tab("PHI @ DAL");
            device.Tab("$ Picks");
            string screen = device.Screen();
            Assert.Contains("ev_percent TextView \"+14.0% EV\"", screen);
            Assert.Contains("pick_count_label TextView \"1 Expert pick\"", screen);
            // Read opens the analysis of pick 501, the free spread pick on game 1002.
            device.Tap("Read");
            screen = device.Screen();
            Assert.Contains("pick_title TextView \"Cowboys cover at home\"", screen);
            Assert.Contains("analysis TextView \"Dallas keeps it close.", screen);
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void ALegAlreadySureIsNotSuggestedForAGameUnderWay()
        {
            using var phone = new Phone(Data);
            var device = OpenParlayIQ(phone);
            // Game 2004 is live and its away moneyline has a chance of 1.0, so the NBA list must
            // not offer it at 100%.
            device.Tap("nba_label");
            Assert.DoesNotContain("ev_percent TextView \"100%\"", device.Screen());
            device.Tab("BOS @ NYK");
            string screen = device.Screen();
            // On that game, only the home side, NYK, is listed, at 0.
            Assert.Contains("bet_title TextView \"NYK\"", screen);
            Assert.Contains("percent TextView \"0\"", screen);
            Assert.DoesNotContain("percent TextView \"100\"", screen);
            Assert.Empty(device.Crashes);
        }
    }
}
