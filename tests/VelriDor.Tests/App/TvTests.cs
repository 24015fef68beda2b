/*
 * Launches the television build with an NFL and an NBA sport, but only one NFL game, GB @ SF, and
 * checks that choosing a sport opens TVActivity with that sport's games and bets.
 */
using System.Collections.Generic;
using Xunit;

namespace VelriDor.Tests.App
{
    [Collection("data folder")]
    public class TvTests
    {
        static readonly Dictionary<string, string> Data = new Dictionary<string, string>
        {
            ["sports"] = @"[{""id"":1,""name"":""Football"",""hashtag"":""NFL"",""season_day"":-30},{""id"":3,""name"":""Basketball"",""hashtag"":""NBA"",""season_day"":-30}]",
            ["books"] = @"[{""id"":1,""order"":1,""name"":""FanDuel"",""slug"":""fanduel""}]",
            ["teams"] = @"[{""sport"":""nfl"",""id"":9,""key"":""GB"",""hashtag"":""GB"",""city"":""Green Bay"",""mascot"":""Packers""},
                           {""sport"":""nfl"",""id"":25,""key"":""SF"",""hashtag"":""SF"",""city"":""San Francisco"",""mascot"":""49ers""}]",
            ["games"] = @"[{""id"":7,""sport"":""nfl"",""day"":0,""time"":""20:00"",""away"":""GB"",""home"":""SF"",""state"":""pregame"",""rotation"":{""away"":105,""home"":106}}]",
            ["odds"] = @"[{""game"":7,""book"":""fanduel"",""moneyline"":{""away"":190,""home"":-230},""spread"":{""favorite"":""home"",""value"":5.5,""away"":-115,""home"":-105},""total"":{""value"":51.5,""over"":-110,""under"":-110}}]",
        };

        [Fact]
        public void ASportCardOpensItsGamesAndBets()
        {
            using var phone = new Phone(Data);
            var tv = phone.Start(television: true);
            tv.Tap("NFL");
            string screen = tv.Screen();
            Assert.StartsWith("== TVActivity ==", screen);
            // The "city" view shows the mascot in upper case ("PACKERS"), not "Green Bay".
            Assert.Contains("bet_viewholder_away_city TextView \"PACKERS\"", screen);
            Assert.Contains("bet_viewholder_away_money TextView \"+190\"", screen);
            // SF is the home favourite at 5.5, so its spread shows as "-5.5", and GB's 190
            // moneyline gets a "+".
            Assert.Contains("bet_viewholder_home_spread TextView \"-5.5\"", screen);

            tv.Back();
            // NBA has no games, so going back and choosing it must not show the NFL game.
            tv.Tap("NBA");
            Assert.DoesNotContain("PACKERS", tv.Screen());
            Assert.Empty(tv.Crashes);
        }
    }
}
