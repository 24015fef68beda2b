using System.Collections.Generic;
using Android.Host;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using Xunit;

namespace VelriDor.Tests.App
{
    [Collection("data folder")]
    public class HomeTests
    {
        // Today's NFL game and live NBA game with their lines, splits, picks, ParlayIQ and props; NFL futures only (NBA has none), nothing for MLB.
        // FanDuel has each side's best line: the away favourite's in the NFL (and its best moneyline), the home favourite's spread in the NBA, where DraftKings has its best moneyline.
        static readonly Dictionary<string, string> Data = new Dictionary<string, string>
        {
            ["sports"] = @"[{""id"":1,""name"":""Football"",""hashtag"":""NFL"",""season_day"":-95},{""id"":3,""name"":""Basketball"",""hashtag"":""NBA"",""season_day"":-50}]",
            ["books"] = @"[{""id"":1,""order"":1,""name"":""FanDuel"",""slug"":""fanduel"",""icon"":""https://books.example/fd.png"",""color"":""#1493FF""},{""id"":20,""order"":2,""name"":""DraftKings"",""slug"":""draftkings"",""icon"":""https://books.example/dk.png"",""color"":""#53D337""}]",
            ["teams"] = @"[{""sport"":""nfl"",""key"":""PHI"",""hashtag"":""PHI"",""city"":""Philadelphia"",""mascot"":""Eagles""},{""sport"":""nfl"",""key"":""DAL"",""hashtag"":""DAL"",""city"":""Dallas"",""mascot"":""Cowboys""},
                {""sport"":""nba"",""key"":""BOS"",""hashtag"":""BOS"",""city"":""Boston"",""mascot"":""Celtics""},{""sport"":""nba"",""key"":""NYK"",""hashtag"":""NYK"",""city"":""New York"",""mascot"":""Knicks""}]",
            ["games"] = @"[{""id"":1002,""sport"":""nfl"",""day"":0,""time"":""18:00"",""away"":""PHI"",""home"":""DAL"",""state"":""pregame""},{""id"":2001,""sport"":""nba"",""day"":0,""time"":""23:30"",""away"":""NYK"",""home"":""BOS"",""state"":""live"",""status"":{""state"":""live"",""period"":""3""},""score"":{""away"":54,""home"":60}}]",
            ["odds"] = @"[{""game"":1002,""book"":""fanduel"",""moneyline"":{""away"":-270,""home"":220},""spread"":{""favorite"":""away"",""value"":6.5,""away"":-112,""home"":-110},""total"":{""favorite"":""under"",""value"":44.5,""over"":-110,""under"":-110}},
                {""game"":1002,""book"":""draftkings"",""moneyline"":{""away"":-275,""home"":225},""spread"":{""favorite"":""away"",""value"":7.0,""away"":-115,""home"":-105},""total"":{""value"":45.0,""over"":-105,""under"":-115}},
                {""game"":2001,""book"":""fanduel"",""moneyline"":{""home"":-220,""away"":180},""spread"":{""favorite"":""home"",""value"":5.5,""away"":-110,""home"":-110},""total"":{""value"":221.5,""over"":-110,""under"":-110}},
                {""game"":2001,""book"":""draftkings"",""moneyline"":{""home"":-215,""away"":175},""spread"":{""favorite"":""home"",""value"":6.0,""away"":-105,""home"":-115},""total"":{""value"":222.0,""over"":-110,""under"":-110}}]",
            ["splits"] = @"[{""game"":1002,""market"":""spread"",""away"":0.64,""home"":0.36,""away$"":0.55,""home$"":0.45}]",
            ["futures"] = @"[{""sport"":""nfl"",""market"":""Super Bowl Winner"",""team"":""PHI"",""books"":{""fanduel"":450,""draftkings"":500}},{""sport"":""nfl"",""market"":""Super Bowl Winner"",""team"":""DAL"",""books"":{""fanduel"":2000}}]",
            ["players"] = @"[{""id"":101,""sport"":""nfl"",""team"":""PHI"",""first_name"":""Jalen"",""last_name"":""Hurts""},{""id"":201,""sport"":""nba"",""team"":""BOS"",""first_name"":""Jayson"",""last_name"":""Tatum""}]",
            ["props"] = @"[{""game"":1002,""player"":101,""stat"":""passing yards"",""projection"":236.4,""books"":{""fanduel"":{""value"":224.5,""over"":-115,""under"":-105}}},
                {""game"":2001,""player"":201,""stat"":""points"",""projection"":28.3,""books"":{""fanduel"":{""value"":27.5,""over"":-120,""under"":100}}}]",
            ["picks"] = @"[{""id"":503,""game"":1002,""player"":101,""stat"":""passing yards"",""side"":""over"",""value"":""224.5"",""odds"":""-115"",""book"":""fanduel"",""title"":""Hurts over 224.5"",""analysis"":""Dallas allows yards."",""free"":false,""type"":""none"",""bettype"":""prop"",""expert"":{""guid"":""e1"",""name"":""Dana Reyes"",""slug"":""dana-reyes""}},
                {""id"":502,""game"":2001,""stat"":""total"",""side"":""over"",""value"":""221.5"",""odds"":""-110"",""book"":""fanduel"",""title"":""Knicks-Celtics goes over"",""analysis"":""Both offences rank top five."",""free"":false,""type"":""Lock"",""bettype"":""total"",""expert"":{""guid"":""e2"",""name"":""Sam Okafor"",""slug"":""sam-okafor""}}]",
            // four NFL suggestions: the home widget keeps the three of highest expected value, best first
            ["parlay"] = @"[{""game"":1002,""stat"":""spread"",""probability"":{""away"":0.47,""home"":0.53}},{""game"":1002,""stat"":""total"",""probability"":{""over"":0.45,""under"":0.55}},
                {""game"":1002,""stat"":""moneyline"",""probability"":{""away"":0.75,""home"":0.25}},{""game"":1002,""stat"":""passing yards"",""player"":101,""probability"":{""over"":0.61,""under"":0.39}}]",
        };

        /// <summary>
        /// Starts the app and runs onboarding, leaving it on the home tab.
        /// </summary>
        static Device Home(Phone phone)
        {
            var device = phone.Start();
            Phone.Onboard(device);
            return device;
        }

        [Fact]
        public void TheHomeTabShowsEachWidgetFilledForThePreferredSport()
        {
            using var phone = new Phone(Data);
            var device = Home(phone);
            string screen = device.Screen();
            Assert.Contains("away_hashtag_textview TextView \"PHI\"", screen);
            Assert.Contains("home_mascot_textview TextView \"COWBOYS\"", screen);
            // The best lines follow the data: -6.5 for the away favourite beats -7.0, and -270
            // beats -275 on the moneyline.
            Assert.Contains("odds_spread_row_away TextView \"-6.5\"", screen);
            Assert.Contains("odds_moneyline_row_home TextView \"+220\"", screen);
            Assert.Contains("horizontal_scroll_subheader TextView \"SUPER BOWL WINNER\"", screen);
            // The futures card shows PHI's best price, +500 from the second book, over the first
            // book's +450.
            Assert.Contains("bet_book_logo ImageView [https://books.example/dk.png]\n        odds TextView \"+500\"", screen);
            // For the under a higher total is better, so Under 45 at -115 is chosen over Under
            // 44.5 at -110.
            Assert.Contains("odds TextView \"Under 45\"\n        value TextView \"-115\"", screen);
            Assert.Contains("bet_book_logo ImageView [https://books.example/fd.png]\n        odds TextView \"PHI -6.5\"\n        value TextView \"-112\"", screen);
            Assert.Contains("bet_book_logo ImageView [https://books.example/fd.png]\n        odds TextView \"Eagles\"\n        value TextView \"-270\"", screen);
            // The spread split fractions 0.64 and 0.36 are shown as whole percentages.
            Assert.Contains("spread_away_percent TextView \"64%\"", screen);
            Assert.Contains("spread_home_percent TextView \"36%\"", screen);
            Assert.Contains("name TextView \"Dana Reyes\"", screen);
            Assert.Contains("matchup TextView \"Eagles @ Cowboys\"", screen);
            Assert.Contains("title_text TextView \"PropCast for Passing Yards\"", screen);
            // Player names are shortened to the first initial and the last name.
            Assert.Contains("textViewPlayerName TextView \"J. Hurts\"", screen);
            // ParlayIQ by expected value: the prop (+14%), the under (+5%), the moneyline (+2.8%); the spread (+1.2%) is left out
            Assert.Matches("bet_title TextView \"J. Hurts\"(.|\n)*bet_type TextView \"total\"(.|\n)*bet_type TextView \"moneyline\"", screen);
            Assert.DoesNotContain("bet_type TextView \"spread\"", screen);
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void APickEmSpreadWithNoFavouriteStillShowsTheSplitsWidget()
        {
            // Copies Data and swaps in a single book whose spread has value 0 and no favourite
            // key, leaving the splits data unchanged.
            var data = new Dictionary<string, string>(Data)
            {
                ["odds"] = @"[{""game"":1002,""book"":""fanduel"",""moneyline"":{""away"":-110,""home"":-110},""spread"":{""value"":0,""away"":-110,""home"":-110},""total"":{""value"":44.5,""over"":-110,""under"":-110}}]",
            };
            using var phone = new Phone(data);
            var device = Home(phone);
            Assert.Contains("spread_away_percent TextView \"64%\"", device.Screen());
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void TheSportSwitcherChangesTheWidgetsAndIsKeptForTheNextStart()
        {
            using var phone = new Phone(Data);
            var device = Home(phone);
            // NBA game 2001 is live, so its scores of 54 and 60 appear. BOS is the home favourite
            // by 5.5 at the first book, better than 6.0, while the second book's -215 beats -220
            // on the moneyline.
            device.Tab("NBA");
            string screen = device.Screen();
            Assert.Contains("away_hashtag_textview TextView \"NYK\"", screen);
            Assert.Contains("away_score TextView \"54\"", screen);
            Assert.Contains("home_score TextView \"60\"", screen);
            Assert.Contains("bet_book_logo ImageView [https://books.example/fd.png]\n        odds TextView \"BOS -5.5\"\n        value TextView \"-110\"", screen);
            Assert.Contains("bet_book_logo ImageView [https://books.example/dk.png]\n        odds TextView \"Celtics\"\n        value TextView \"-215\"", screen);
            Assert.Contains("textViewPlayerName TextView \"J. Tatum\"", screen);
            Assert.Contains("name TextView \"Sam Okafor\"", screen);
            // There is no NBA futures data, so the futures widget and its link are absent.
            // Switching the tab stores NBA as the preferred sport.
            Assert.DoesNotContain("View All Futures", screen);
            Assert.Equal("NBA", DataManager.Manager.PreferredSport.Hashtag);

            device.Tab("MLB");
            // There is no MLB data at all, so no widget offers a View All link.
            Assert.DoesNotContain("View All", device.Screen());

            // Switching back to NBA before the restart makes it the sport the next start should
            // use.
            device.Tab("NBA");
            string games = System.IO.Path.Combine(phone.DataDir, "games.json");
            // Rewrites the live NBA game as final in the data directory. The replace works only if
            // games.json holds that fragment exactly as written in Data; otherwise the file is
            // unchanged and the 101 and 108 checks fail.
            System.IO.File.WriteAllText(games, System.IO.File.ReadAllText(games).Replace(@"""state"":""live"",""status"":{""state"":""live"",""period"":""3""},""score"":{""away"":54,""home"":60}",
                @"""state"":""postgame"",""status"":{""state"":""postgame"",""period"":""4""},""score"":{""away"":101,""home"":108}"));
            // A second Start on the same Phone reads the edited file and must open on NBA without
            // any sport tap.
            var restarted = phone.Start();
            screen = restarted.Screen();
            Assert.Contains("away_hashtag_textview TextView \"NYK\"", screen);
            Assert.Contains("away_score TextView \"101\"", screen);
            Assert.Contains("home_score TextView \"108\"", screen);
            Assert.Empty(device.Crashes);
            Assert.Empty(restarted.Crashes);
        }

        [Fact]
        public void EachViewAllAndCardOpensItsScreenAndTheUpsellEndsUnpaid()
        {
            using var phone = new Phone(Data);
            var device = Home(phone);
            // Each entry is the label to tap, the second Tap argument, and text the opened screen
            // must contain. The two View All Odds entries differ only in that argument. After
            // each, Back must return to home.
            foreach (var (tap, n, shows) in new[]
            {
                ("View All Odds", 0, "cocFragment_tabLayout"), ("View All Odds", 1, "cocFragment_tabLayout"),
                ("View All Futures", 0, "propType TextView \"Bet Type: SUPER BOWL WINNER\""), ("View All Splits", 0, "sports_tabLayout"),
                ("View All Props", 0, "TabView \"passing yards\" (selected)"), ("View All Suggestions", 0, "recycler RecyclerView"), ("account", 0, "title TextView \"My Account\""),
            })
            {
                device.Tap(tap, n);
                Assert.Contains(shows, device.Screen());
                device.Back();
                Assert.Contains("top_game_fragment_container_view", device.Screen());
            }

            // Without a purchase, the upsell stops at a store hand-off message naming the monthly
            // SKU, and tapping a locked pick's expert opens the purchase screen. The product is
            // still not owned afterwards.
            device.Tap("Get Premium");
            Assert.Contains("would open: Google Play purchase " + DataManager.PREMIUM_MONTHLY_SKU, device.Screen());
            device.Tap("Dana Reyes");
            Assert.Contains("purchaseButton LinearLayout", device.Screen());
            Assert.False(DataManager.Manager.hasProductWithId(DataManager.PREMIUM_PRODUCT_ID));
            device.Back();
            device.Menu("premiumFragment");
            Assert.Contains("purchaseButton LinearLayout", device.Screen());
            device.Back();
            Assert.Contains("top_game_fragment_container_view", device.Screen());
            // Back from home, with nothing beneath it, leaves no activity.
            device.Back();
            Assert.Contains("(no activity)", device.Screen());
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void APremiumUserSeesThePickTitlesAndATapOpensThePick()
        {
            using var phone = new Phone(Data);
            var device = phone.Start();
            // Ownership is set after Start but before onboarding, so home is first built with
            // premium unlocked: titles shown, no blur and no upsell.
            BillingStandIn.SetOwnedForTest(DataManager.PREMIUM_MONTHLY_SKU);
            try
            {
                Phone.Onboard(device);
                string screen = device.Screen();
                Assert.Contains("pickTitle TextView \"Hurts over 224.5\"", screen);
                Assert.DoesNotContain("blur_container", screen);
                Assert.DoesNotContain("Get Premium", screen);

                device.Tap("Dana Reyes");
                screen = device.Screen();
                Assert.Contains("expertName TextView \"Dana Reyes\"", screen);
                Assert.Contains("analysis TextView \"Dallas allows yards.\"", screen);
                Assert.Empty(device.Crashes);
            }
            finally
            {
                // Reset runs in finally so the owned SKU does not carry into later tests, even
                // when an assertion throws.
                BillingStandIn.ResetForTest();
            }
        }

        [Fact]
        public void TheTopGameIsTheFirstLiveGameElseTheNextToStartElseTheLatestPlayed()
        {
            // Games here need only an id, a state and a date.
            static SAOGame G(long id, string state, long date) => new SAOGame { id = id, state = state, date = date };
            var manager = new DataManager();
            // A live game wins regardless of date, and the state check accepts upper-case LIVE.
            Assert.Equal(4, manager.getFeaturedGame(new List<SAOGame> { G(1, "postgame", 100), G(2, "pregame", 300), G(3, "pregame", 200), G(4, "LIVE", 250) }).id);
            // With no game live, the pregame game with the earliest date, 200, is next to start,
            // even though 300 is listed first.
            Assert.Equal(3, manager.getFeaturedGame(new List<SAOGame> { G(1, "postgame", 100), G(2, "pregame", 300), G(3, "pregame", 200) }).id);
            // With only finished games, the one with the latest date, 100, is picked even though
            // it is listed second.
            Assert.Equal(1, manager.getFeaturedGame(new List<SAOGame> { G(5, "postgame", 50), G(1, "postgame", 100) }).id);
        }
    }
}
