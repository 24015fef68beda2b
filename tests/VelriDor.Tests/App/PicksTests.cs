/*
 * Covers expert picks: a matchup's picks tab with its upsell, the premium Picks screen per sport
 * and bet type with odds at each book, the free-trial artwork on the buy screen, and how a Play
 * subscription maps to the premium product. Data is internal so that ParlayIQTests can build on
 * it. It holds picks 501 and 503 on game 1002, pick 502 on game 2001, and the futures pick 504,
 * which has no game. Ownership and trials are set through BillingStandIn's static test hooks,
 * which the last test resets in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.Host;
using JallaTra.Core.Data;
using Xunit;

namespace VelriDor.Tests.App
{
    /// <summary>
    /// In the shared collection, the static manager, the billing state and the data folder are
    /// never used by two tests at once.
    /// </summary>
    [Collection("data folder")]
    public class PicksTests
    {
        /// <summary>
        /// Short alias for the monthly SKU used by the purchase and ownership checks.
        /// </summary>
        const string Monthly = DataManager.PREMIUM_MONTHLY_SKU;

        // Two NFL picks (one free) and an NBA pick on today's games, an NFL futures pick (no game); MLB is a picks sport with no picks.
        internal static readonly Dictionary<string, string> Data = new Dictionary<string, string>
        {
            ["sports"] = @"[{""id"":1,""name"":""Football"",""hashtag"":""NFL"",""season_day"":-95},{""id"":3,""name"":""Basketball"",""hashtag"":""NBA"",""season_day"":-50}]",
            ["books"] = @"[{""id"":1,""order"":1,""name"":""FanDuel"",""slug"":""fanduel"",""color"":""#1493FF""},{""id"":20,""order"":2,""name"":""DraftKings"",""slug"":""draftkings"",""color"":""#53D337""}]",
            ["teams"] = @"[{""sport"":""nfl"",""id"":21,""key"":""PHI"",""hashtag"":""PHI"",""colors"":{""primary"":""#004C54"",""secondary"":""#A5ACAF""},""city"":""Philadelphia"",""mascot"":""Eagles""},{""sport"":""nfl"",""id"":6,""key"":""DAL"",""hashtag"":""DAL"",""colors"":{""primary"":""#004C54"",""secondary"":""#A5ACAF""},""city"":""Dallas"",""mascot"":""Cowboys""},
                {""sport"":""nba"",""id"":2,""key"":""BOS"",""hashtag"":""BOS"",""colors"":{""primary"":""#004C54"",""secondary"":""#A5ACAF""},""city"":""Boston"",""mascot"":""Celtics""},{""sport"":""nba"",""id"":20,""key"":""NYK"",""hashtag"":""NYK"",""colors"":{""primary"":""#004C54"",""secondary"":""#A5ACAF""},""city"":""New York"",""mascot"":""Knicks""}]",
            ["games"] = @"[{""id"":1002,""sport"":""nfl"",""day"":0,""time"":""18:00"",""away"":""PHI"",""home"":""DAL"",""state"":""pregame""},{""id"":2001,""sport"":""nba"",""day"":0,""time"":""23:30"",""away"":""NYK"",""home"":""BOS"",""state"":""pregame""}]",
            ["odds"] = @"[{""game"":1002,""book"":""fanduel"",""moneyline"":{""away"":-270,""home"":220},""spread"":{""favorite"":""away"",""value"":6.5,""away"":-110,""home"":-110},""total"":{""value"":44.5,""over"":-110,""under"":-110}},
                {""game"":1002,""book"":""draftkings"",""moneyline"":{""away"":-275,""home"":225},""spread"":{""favorite"":""away"",""value"":7.0,""away"":-115,""home"":-105},""total"":{""value"":45.0,""over"":-105,""under"":-115}},
                {""game"":2001,""book"":""fanduel"",""moneyline"":{""home"":-220,""away"":180},""spread"":{""favorite"":""home"",""value"":5.5,""away"":-110,""home"":-110},""total"":{""value"":221.5,""over"":-110,""under"":-110}}]",
            ["players"] = @"[{""id"":101,""xml_id"":""jalen-hurts"",""sport"":""nfl"",""team"":""PHI"",""first_name"":""Jalen"",""last_name"":""Hurts""},{""id"":102,""xml_id"":""ceedee-lamb"",""sport"":""nfl"",""team"":""DAL"",""first_name"":""CeeDee"",""last_name"":""Lamb""},
                {""id"":201,""xml_id"":""jayson-tatum"",""sport"":""nba"",""team"":""BOS"",""first_name"":""Jayson"",""last_name"":""Tatum""}]",
            ["props"] = @"[{""game"":1002,""player"":101,""stat"":""passing yards"",""projection"":236.4,""books"":{""fanduel"":{""value"":224.5,""over"":-115,""under"":-105},""draftkings"":{""value"":222.5,""over"":-110,""under"":-110}}},
                {""game"":1002,""player"":102,""stat"":""receiving yards"",""projection"":71.2,""books"":{""fanduel"":{""value"":74.5,""over"":-110,""under"":-110}}},
                {""game"":2001,""player"":201,""stat"":""points"",""projection"":28.3,""books"":{""fanduel"":{""value"":27.5,""over"":-120,""under"":100}}}]",
            ["picks"] = @"[{""id"":501,""game"":1002,""stat"":""spread"",""side"":""home"",""value"":""6.5"",""odds"":""-110"",""book"":""fanduel"",""title"":""Cowboys cover at home"",""analysis"":""Dallas keeps it close."",""free"":true,""type"":""none"",""bettype"":""spread"",""expert"":{""guid"":""e1"",""name"":""Dana Reyes"",""slug"":""dana-reyes""}},
                {""id"":503,""game"":1002,""player"":101,""stat"":""passing yards"",""side"":""over"",""value"":""224.5"",""odds"":""-115"",""book"":""fanduel"",""title"":""Hurts over 224.5"",""analysis"":""Dallas allows the most yards per attempt."",""free"":false,""type"":""none"",""bettype"":""prop"",""expert"":{""guid"":""e1"",""name"":""Dana Reyes"",""slug"":""dana-reyes""}},
                {""id"":502,""game"":2001,""stat"":""total"",""side"":""over"",""value"":""221.5"",""odds"":""-110"",""book"":""fanduel"",""title"":""Knicks-Celtics goes over"",""analysis"":""Both offences rank top five."",""free"":false,""type"":""Lock"",""bettype"":""total"",""expert"":{""guid"":""e2"",""name"":""Sam Okafor"",""slug"":""sam-okafor""}},
                {""id"":504,""sport"":""nfl"",""stat"":""Super Bowl Winner"",""side"":""PHI"",""value"":"""",""odds"":""+450"",""book"":""fanduel"",""title"":""Eagles win it all"",""analysis"":""Best roster in the league."",""free"":false,""type"":""none"",""bettype"":""futures"",""expert"":{""guid"":""e2"",""name"":""Sam Okafor"",""slug"":""sam-okafor""}}]",
        };

        [Fact]
        public void AMatchupShowsItsPicksWithEachBooksOddsAndTheUpsellEndsUnpaidOnTheBuyScreen()
        {
            using var phone = new Phone(Data);
            var device = phone.Start();
            Phone.Onboard(device);
            // Opens the games list; tapping a team name then opens that matchup.
            device.Menu("games_parent_fragment");
            device.Tap("Cowboys");
            device.Tab("$ PICKS");
            string screen = device.Screen();
            Assert.Contains("pickTitle TextView \"Cowboys cover at home\"", screen);
            Assert.Contains("pickTitle TextView \"Hurts over 224.5\"", screen);
            // On game 1002 the second book favours the away side by 7.0, shown as -7.
            Assert.Contains("txt_away_top TextView \"-7\"", screen);
            Assert.Contains("upsell_image ImageView", screen);
            // No trial was set, so the trial views are absent.
            Assert.DoesNotContain("afterTrialText", screen);
            Assert.DoesNotContain("trialLengthImage", screen);

            device.Tap("upsell_image");
            // The upsell leads to the premium screen with its Picks tab selected.
            Assert.Contains("\"Picks\" (selected)", device.Screen());
            device.Tap("Subscribe Monthly");
            screen = device.Screen();
            // The purchase flow only opens: the buy screen stays, the picks tabs do not appear,
            // and the premium product is still not owned.
            Assert.Contains("would open: Google Play purchase " + Monthly, screen);
            Assert.Contains("purchaseButton LinearLayout", screen);
            Assert.DoesNotContain("expert_picks_sport_tabh", screen);
            Assert.False(DataManager.Manager.hasProductWithId(DataManager.PREMIUM_PRODUCT_ID));
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void APremiumSubscriberReadsThePicksPerSportAndBetTypeWithTheOddsAtEachBook()
        {
            using var phone = new Phone(Data);
            var device = phone.Start();
            Phone.Onboard(device);
            // Ownership is set before the premium screen opens, so it shows picks rather than the
            // sales view.
            BillingStandIn.SetOwnedForTest(Monthly);
            device.Menu("premiumFragment");
            string screen = device.Screen();
            Assert.Contains("TabView \"Picks\" (selected)", screen);
            Assert.Contains("TabView \"Futures\"", screen);
            // The matchup header uses the mascots in upper case, away team first.
            Assert.Contains("game_info TextView \"EAGLES @ COWBOYS", screen);
            Assert.Contains("pickTitle TextView \"Hurts over 224.5\"", screen);
            Assert.DoesNotContain("upsell_image", screen);

            device.Tap("Show Odds");
            screen = device.Screen();
            // Show Odds on the spread pick lists each book's away spread, 6.5 and 7.0, both on the
            // favourite.
            Assert.Contains("odds_compare_type TextView \"SPREAD\"", screen);
            Assert.Contains("txt_away_top TextView \"-6.5\"", screen);
            Assert.Contains("txt_away_top TextView \"-7\"", screen);
            device.Back();

            // Index 1 reaches the passing-yards pick: o222.5 is the second book's line for player
            // 101 on game 1002.
            device.Tap("Show Odds", 1);
            screen = device.Screen();
            Assert.Contains("bet_summary TextView \"PHI @ DAL\"", screen);
            Assert.Contains("txt_away_top TextView \"o222.5\"", screen);
            device.Back();

            device.Tab("Futures");
            // Pick 504 has a sport but no game, and it shows under Futures.
            Assert.Contains("pickTitle TextView \"Eagles win it all\"", device.Screen());
            device.Tab("NBA");
            // The NBA tab shows pick 502, whose type, Lock, becomes its icon label.
            Assert.Contains("pickIconLabel TextView \"Lock\"", device.Screen());
            device.Tab("MLB");
            // MLB has a tab but no picks, so the empty message shows.
            Assert.Contains("No picks available right now.", device.Screen());
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void AFreeTrialShowsItsLengthOnTheBuyScreen()
        {
            using var phone = new Phone(Data);
            DataManager.Manager = null;
            // The Device is built by hand so that the trial can be set after the manager is
            // cleared but before the app launches.
            var device = new Device(typeof(VelriDor.Android.Resource), Path.Combine(AppContext.BaseDirectory, "Resources"), phone.DeviceData);
            // P1W is an ISO 8601 period of one week, shown here as the seven-day trial artwork.
            BillingStandIn.SetFreeTrialForTest(Monthly, "P1W");
            device.Launch();
            Phone.Onboard(device);
            device.Menu("premiumFragment");
            string screen = device.Screen();
            Assert.Contains("trialLengthImage ImageView [seven_day_free_trial]", screen);
            Assert.Contains("scrollingSalesImage ImageView [sales_trial_scroller]", screen);
            Assert.Contains("afterTrialText", screen);
        }

        [Fact]
        public void APlayPremiumSubscriptionCountsAsThePremiumProductForEveryGameButNoOtherProduct()
        {
            // No Phone is used here, so the data folder is reset directly, no server runs, and the
            // checks go straight to DataManager.
            VelriDor.Tests.Data.DataFolder.Fresh();
            DataManager.Manager = null;
            BillingStandIn.ResetForTest();
            try
            {
                // Resetting billing first makes the premium product start unowned.
                Assert.False(DataManager.Manager.hasProductWithId(DataManager.PREMIUM_PRODUCT_ID));
                BillingStandIn.SetOwnedForTest(DataManager.PREMIUM_SIX_MONTH_SKU);
                Assert.True(DataManager.Manager.hasProductWithId(DataManager.PREMIUM_PRODUCT_ID));
                // A second argument naming a game, nfl/1002, still finds the subscription.
                Assert.True(DataManager.Manager.hasProductWithId(DataManager.PREMIUM_PRODUCT_ID, "nfl/1002"));
                // A product id other than the premium one is not granted by the subscription.
                Assert.False(DataManager.Manager.hasProductWithId(2000));
            }
            finally
            {
                // Resetting in finally keeps the owned SKU from reaching later tests in the
                // collection, even when an assert fails.
                BillingStandIn.ResetForTest();
            }
        }
    }
}
