/*
 * Checks the odds comparison screen reached from View All Odds: each book's prices per market, the
 * best price in a market marked {greenTabColor}, one tab per sport, and baseball opening on the
 * moneyline. Data gives two priced books on the NFL game, one on NBA, and moneylines only on MLB.
 * Above finds the line that carries a price cell's colour, one line before the cell's text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace VelriDor.Tests.App
{
    /// <summary>
    /// Shares the collection with the other app tests, so they run one at a time around the shared
    /// static state.
    /// </summary>
    [Collection("data folder")]
    public class OddsTests
    {
        // Three books; BetMGM does not price GB @ SF, and the MLB game has only moneylines.
        static readonly Dictionary<string, string> Data = new Dictionary<string, string>
        {
            ["sports"] = @"[{""id"":1,""name"":""Football"",""hashtag"":""NFL"",""season_day"":-30},{""id"":2,""name"":""Baseball"",""hashtag"":""MLB""},{""id"":3,""name"":""Basketball"",""hashtag"":""NBA""}]",
            ["books"] = @"[{""id"":1,""order"":1,""name"":""FanDuel"",""slug"":""fanduel"",""color"":""#1493FF""},{""id"":20,""order"":2,""name"":""DraftKings"",""slug"":""draftkings"",""color"":""#53D337""},{""id"":2,""order"":3,""name"":""BetMGM"",""slug"":""betmgm"",""color"":""#C0A971""}]",
            ["teams"] = @"[{""sport"":""nfl"",""key"":""GB"",""hashtag"":""GB"",""city"":""Green Bay"",""mascot"":""Packers""},{""sport"":""nfl"",""key"":""SF"",""hashtag"":""SF"",""city"":""San Francisco"",""mascot"":""49ers""},
                {""sport"":""nba"",""key"":""NYK"",""hashtag"":""NYK"",""city"":""New York"",""mascot"":""Knicks""},{""sport"":""nba"",""key"":""BOS"",""hashtag"":""BOS"",""city"":""Boston"",""mascot"":""Celtics""},
                {""sport"":""mlb"",""key"":""NYY"",""hashtag"":""NYY"",""city"":""New York"",""mascot"":""Yankees""},{""sport"":""mlb"",""key"":""LAD"",""hashtag"":""LAD"",""city"":""Los Angeles"",""mascot"":""Dodgers""}]",
            ["games"] = @"[{""id"":1,""sport"":""nfl"",""day"":0,""time"":""17:00"",""away"":""GB"",""home"":""SF"",""state"":""pregame""},
                {""id"":2,""sport"":""nba"",""day"":0,""time"":""23:30"",""away"":""NYK"",""home"":""BOS"",""state"":""pregame""},
                {""id"":3,""sport"":""mlb"",""day"":0,""time"":""19:00"",""away"":""NYY"",""home"":""LAD"",""state"":""pregame""}]",
            ["odds"] = @"[{""game"":1,""book"":""fanduel"",""moneyline"":{""away"":135,""home"":-160},""spread"":{""favorite"":""home"",""value"":3.0,""away"":-110,""home"":-110},""total"":{""value"":48.0,""over"":-110,""under"":-110}},
                {""game"":1,""book"":""draftkings"",""moneyline"":{""away"":140,""home"":-165},""spread"":{""favorite"":""home"",""value"":3.5,""away"":-115,""home"":-105},""total"":{""value"":48.5,""over"":-105,""under"":-115}},
                {""game"":2,""book"":""fanduel"",""moneyline"":{""away"":180,""home"":-210},""spread"":{""favorite"":""home"",""value"":5.5,""away"":-110,""home"":-110}},
                {""game"":3,""book"":""fanduel"",""moneyline"":{""away"":-120,""home"":100}},{""game"":3,""book"":""draftkings"",""moneyline"":{""away"":-125,""home"":105}}]",
        };

        // The line above the first line that holds `text`: the cell that holds a price.
        static string Above(string screen, string text)
        {
            // If no line holds text, FindIndex gives -1 and index -2 throws; a match on the very
            // first line throws as well.
            var lines = screen.Split('\n');
            return lines[Array.FindIndex(lines, l => l.Contains(text)) - 1];
        }

        [Fact]
        public void TheOddsScreenShowsEveryBooksLinesWithTheBestMarkedPerMarketAndSport()
        {
            using var phone = new Phone(Data);
            var device = phone.Start();
            Phone.Onboard(device);
            device.Tap("View All Odds");
            string screen = device.Screen();
            Assert.Contains("TabView \"Spread\" (selected)", screen);
            Assert.Contains("awayTeamCity TextView \"GB\"", screen);
            Assert.Contains("houseImage", screen);
            // The NFL spread favours home: for the away side +3.5 from the second book beats +3,
            // and for home -3 from the first book beats -3.5.
            Assert.EndsWith("{greenTabColor}", Above(screen, "upperOdds TextView \"+3.5\"").TrimEnd());
            Assert.EndsWith("{darkPrimaryColor}", Above(screen, "upperOdds TextView \"+3\"").TrimEnd());
            Assert.EndsWith("{greenTabColor}", Above(screen, "lowerOdds TextView \"-3\"").TrimEnd());

            device.Tap("Total");
            screen = device.Screen();
            // Over is better on the lower total, 48; under is better on the higher one, 48.5.
            Assert.EndsWith("{greenTabColor}", Above(screen, "upperOdds TextView \"o48\"").TrimEnd());
            Assert.EndsWith("{greenTabColor}", Above(screen, "lowerOdds TextView \"u48.5\"").TrimEnd());

            device.Tap("Moneyline");
            screen = device.Screen();
            // On the moneyline the higher number wins for each side: 140 over 135 away, and -160
            // over -165 home.
            Assert.Contains("awayoddsval TextView \"140\" {greenTabColor}", screen);
            Assert.Contains("homeoddsval TextView \"-160\" {greenTabColor}", screen);
            Assert.Contains("awayoddsval TextView \"\"", screen); // BetMGM's empty cell

            // Switching the sport tab replaces the rows, so no NFL team is left on screen.
            device.Tab("NBA");
            screen = device.Screen();
            Assert.Contains("awayTeamCity TextView \"NYK\"", screen);
            Assert.DoesNotContain("\"GB\"", screen);
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void BaseballOpensOnTheMoneylineAndAMarketNoBookPricesLeavesTheRowEmpty()
        {
            using var phone = new Phone(Data);
            var device = phone.Start();
            Phone.Onboard(device);
            device.Tap("View All Odds");
            device.Tab("MLB");
            string screen = device.Screen();
            // Game 3 has moneylines only, and this tab is already selected when the sport opens.
            Assert.Contains("TabView \"Moneyline\" (selected)", screen);
            // -120 beats -125 away, and 105 beats 100 home.
            Assert.Contains("awayoddsval TextView \"-120\" {greenTabColor}", screen);
            Assert.Contains("homeoddsval TextView \"105\" {greenTabColor}", screen);

            // No book prices a spread for game 3, so the row keeps its teams but shows no price
            // cell of either layout.
            device.Tap("Spread");
            screen = device.Screen();
            Assert.Contains("awayTeamCity TextView \"NYY\"", screen);
            Assert.DoesNotContain("upperOdds", screen);
            Assert.DoesNotContain("awayoddsval", screen);
            Assert.Empty(device.Crashes);
        }
    }
}
