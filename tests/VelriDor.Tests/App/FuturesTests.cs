/*
 * Opens the futures screen from home and checks the rendered screen text for market selection,
 * each selection's best price and the book-by-book comparison. Each test drives a Phone and Device
 * built from the shared Data. Tests in the "data folder" xunit collection run one after another
 * rather than in parallel.
 */
using System.Collections.Generic;
using Xunit;

namespace VelriDor.Tests.App
{
    [Collection("data folder")]
    public class FuturesTests
    {
        // Two NFL markets, one with a single selection; BetMGM prices only Buffalo; baseball has no futures.
        static readonly Dictionary<string, string> Data = new Dictionary<string, string>
        {
            ["sports"] = @"[{""id"":1,""name"":""Football"",""hashtag"":""NFL"",""season_day"":-30},{""id"":3,""name"":""Basketball"",""hashtag"":""NBA""}]",
            ["books"] = @"[{""id"":1,""order"":1,""name"":""FanDuel"",""slug"":""fanduel"",""color"":""#1493FF""},{""id"":20,""order"":2,""name"":""DraftKings"",""slug"":""draftkings"",""color"":""#53D337""},{""id"":2,""order"":3,""name"":""BetMGM"",""slug"":""betmgm"",""color"":""#C0A971""}]",
            ["teams"] = @"[{""sport"":""nfl"",""key"":""KC"",""hashtag"":""KC"",""city"":""Kansas City"",""mascot"":""Chiefs"",""colors"":{""primary"":""#E31837"",""secondary"":""#FFB81C""}},{""sport"":""nfl"",""key"":""BUF"",""hashtag"":""BUF"",""city"":""Buffalo"",""mascot"":""Bills"",""colors"":{""primary"":""#00338D"",""secondary"":""#C60C30""}},
                {""sport"":""nfl"",""key"":""GB"",""hashtag"":""GB"",""city"":""Green Bay"",""mascot"":""Packers"",""colors"":{""primary"":""#203731"",""secondary"":""#FFB612""}},{""sport"":""nba"",""key"":""BOS"",""hashtag"":""BOS"",""city"":""Boston"",""mascot"":""Celtics"",""colors"":{""primary"":""#007A33"",""secondary"":""#BA9653""}}]",
            ["futures"] = @"[{""sport"":""nfl"",""market"":""Super Bowl Winner"",""team"":""KC"",""books"":{""fanduel"":500,""draftkings"":450}},
                {""sport"":""nfl"",""market"":""Super Bowl Winner"",""team"":""BUF"",""books"":{""fanduel"":600,""draftkings"":550,""betmgm"":650}},
                {""sport"":""nfl"",""market"":""NFC North Winner"",""team"":""GB"",""books"":{""fanduel"":-150,""draftkings"":-140}},
                {""sport"":""nba"",""market"":""NBA Champion"",""team"":""BOS"",""books"":{""fanduel"":350}}]",
        };

        [Fact]
        public void TheFuturesScreenShowsEachMarketsSelectionsAndComparesOneAtEveryBook()
        {
            using var phone = new Phone(Data);
            var device = phone.Start();
            Phone.Onboard(device);
            device.Tap("View All Futures");
            string screen = device.Screen();
            // The market name is shown upper-cased after a "Bet Type:" prefix; Super Bowl Winner,
            // listed first for the sport, is the market shown on opening.
            Assert.Contains("propType TextView \"Bet Type: SUPER BOWL WINNER\"", screen);
            // A selection's name is the team's city and mascot on two lines.
            Assert.Contains("outcomeName TextView \"Buffalo\\nBills\"", screen);
            // Each selection's best price is its highest across books: BUF has 600, 550 and 650,
            // so +650; KC has 500 and 450, so +500.
            Assert.Contains("bestOdds TextView \"+650\"", screen);
            Assert.Contains("bestOdds TextView \"+500\"", screen);

            // Tapping a best price opens the comparison of that selection's price at each book.
            device.Tap("+650");
            screen = device.Screen();
            Assert.Contains("bet TextView \"Super Bowl Winner\"", screen);
            // Carriage returns are stripped so the two-line expectations match; the book with the
            // best price, 650, gets the green background, while the 600 row keeps the zinc one.
            Assert.Contains("ConstraintLayout {layout_background_zinc_600}\n          awayTop TextView \"+600\"", screen.Replace("\r", ""));
            Assert.Contains("ConstraintLayout {layout_background_green}\n          awayTop TextView \"+650\"", screen.Replace("\r", ""));
            device.Back();

            // The market is changed through a picker opened from the Bet Type label.
            device.Tap("propType");
            device.Tap("NFC NORTH WINNER");
            screen = device.Screen();
            Assert.Contains("propType TextView \"Bet Type: NFC NORTH WINNER\"", screen);
            Assert.Contains("outcomeName TextView \"Green Bay\\nPackers\"", screen);
            // Among negative prices the one closer to zero pays more, so -140 beats -150.
            Assert.Contains("bestOdds TextView \"-140\"", screen);
            // The rows of the previous market are replaced, not added to.
            Assert.DoesNotContain("Buffalo", screen);

            // After the sport switch the screen shows that sport's own market, not the football
            // market picked above.
            device.Tab("NBA");
            screen = device.Screen();
            Assert.Contains("propType TextView \"Bet Type: NBA CHAMPION\"", screen);
            Assert.Contains("outcomeName TextView \"Boston\\nCeltics\"", screen);
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void TheScreenOpensOnTheSportChosenAtHomeAndASportWithoutFuturesShowsNoRows()
        {
            using var phone = new Phone(Data);
            var device = phone.Start();
            Phone.Onboard(device);
            // The sport is chosen on home before the screen opens, and the screen must open with
            // that sport's tab selected.
            device.Tab("NBA");
            device.Tap("View All Futures");
            string screen = device.Screen();
            Assert.Contains("TabView \"NBA\" (selected)", screen);
            Assert.Contains("outcomeName TextView \"Boston\\nCeltics\"", screen);

            // The sports data lists no baseball, and there are no baseball futures, yet the tab
            // exists; the market label is then empty and no outcome rows appear.
            device.Tab("MLB");
            screen = device.Screen();
            Assert.Contains("propType TextView \"\"", screen);
            Assert.DoesNotContain("outcomeName", screen);
            Assert.Empty(device.Crashes);
        }
    }
}
