/*
 * Tests the scores list: how a day or week of games is grouped and ordered, the date arrows and
 * sport tabs, sorting and college filters, and the golf leaderboard. It also covers a live score
 * update read from the data folder and opening a game's detail. Each test builds a Phone from
 * Data, reaches the list through Scores and reads the screen as text; At gives the first position
 * of a text, so tests can check the order of rows. Teams writes the JSON for sports whose teams
 * need only a key. The live-update test edits games.json in the phone's data folder while the app
 * runs and polls the screen until the change shows.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Xunit;

namespace VelriDor.Tests.App
{
    [Collection("data folder")]
    public class ScoresTests
    {
        // NFL's season began 30 days ago, so days -1..1 are one week and day 7 the next; the NBA has no game tomorrow and NYK @ BOS no odds;
        // TEN @ HOU is postponed; two college games, one between ranked teams; a golf tournament; the scores banner's creative.
        static readonly Dictionary<string, string> Data = new Dictionary<string, string>
        {
            ["sports"] = @"[{""id"":1,""name"":""Football"",""hashtag"":""NFL"",""season_day"":-30},{""id"":3,""name"":""Basketball"",""hashtag"":""NBA""},{""id"":7,""name"":""College Football"",""hashtag"":""NCAAF"",""season_day"":-30}]",
            ["books"] = @"[{""id"":1,""order"":1,""name"":""FanDuel"",""slug"":""fanduel""},{""id"":20,""order"":2,""name"":""DraftKings"",""slug"":""draftkings""}]",
            ["teams"] = "[" + Teams("nfl", "GB", "SF", "PHI", "DAL", "KC", "BUF", "TEN", "HOU") + Teams("nba", "NYK", "BOS", "DEN", "LAL") + @"{""sport"":""ncaaf"",""key"":""UGA"",""hashtag"":""UGA"",""mascot"":""Bulldogs"",""conference"":""SEC"",""rank"":2},{""sport"":""ncaaf"",""key"":""ALA"",""hashtag"":""ALA"",""mascot"":""Crimson Tide"",""conference"":""SEC"",""rank"":7},
                {""sport"":""ncaaf"",""key"":""RICE"",""hashtag"":""RICE"",""mascot"":""Owls"",""conference"":""AAC""},{""sport"":""ncaaf"",""key"":""UTSA"",""hashtag"":""UTSA"",""mascot"":""Roadrunners"",""conference"":""AAC""}]",
            ["games"] = @"[{""id"":1,""sport"":""nfl"",""day"":0,""time"":""17:00"",""away"":""GB"",""home"":""SF"",""state"":""live"",""status"":{""state"":""live"",""period"":""2"",""time"":""8:41""},""score"":{""away"":10,""home"":14}},
                {""id"":2,""sport"":""nfl"",""day"":0,""time"":""18:00"",""away"":""PHI"",""home"":""DAL"",""state"":""pregame""},
                {""id"":3,""sport"":""nfl"",""day"":-1,""time"":""21:00"",""away"":""KC"",""home"":""BUF"",""state"":""postgame"",""score"":{""away"":24,""home"":27}},
                {""id"":4,""sport"":""nfl"",""day"":7,""time"":""20:00"",""away"":""BUF"",""home"":""KC"",""state"":""pregame""},
                {""id"":5,""sport"":""nfl"",""day"":1,""time"":""18:00"",""away"":""TEN"",""home"":""HOU"",""state"":""pregame"",""status"":{""state"":""postponed""}},
                {""id"":6,""sport"":""nba"",""day"":0,""time"":""23:30"",""away"":""NYK"",""home"":""BOS"",""state"":""pregame""},
                {""id"":7,""sport"":""nba"",""day"":-1,""time"":""22:00"",""away"":""DEN"",""home"":""LAL"",""state"":""postgame"",""score"":{""away"":112,""home"":108}},
                {""id"":8,""sport"":""ncaaf"",""day"":0,""time"":""20:00"",""away"":""ALA"",""home"":""UGA"",""rotation"":{""away"":301,""home"":302}},
                {""id"":9,""sport"":""ncaaf"",""day"":0,""time"":""17:00"",""away"":""RICE"",""home"":""UTSA"",""rotation"":{""away"":303,""home"":304}},
                {""id"":10,""sport"":""pga"",""day"":0,""time"":""12:00"",""name"":""The Masters"",""state"":""live""}]",
            ["odds"] = @"[{""game"":2,""book"":""fanduel"",""moneyline"":{""home"":220,""away"":-270},""spread"":{""favorite"":""away"",""value"":6.5,""away"":-110,""home"":-110},""total"":{""value"":44.5,""over"":-110,""under"":-110}}]",
            ["picks"] = @"[{""id"":1,""game"":2,""stat"":""spread"",""side"":""home"",""value"":""6.5"",""odds"":""-110"",""book"":""fanduel"",""free"":true,""type"":""none"",""expert"":{""guid"":""e1"",""name"":""Dana Reyes""}}]",
            ["players"] = @"[{""id"":1,""xml_id"":""scottie-scheffler"",""sport"":""pga"",""first_name"":""Scottie"",""last_name"":""Scheffler""},{""id"":2,""xml_id"":""rory-mcilroy"",""sport"":""pga"",""first_name"":""Rory"",""last_name"":""McIlroy""}]",
            ["props"] = @"[{""game"":10,""player"":1,""stat"":""to win"",""current"":{""rank"":1,""score"":-9,""status"":""14"",""rounds"":[{""number"":1,""score"":67},{""number"":2,""score"":68}]},""books"":{""fanduel"":{""over"":150},""draftkings"":{""over"":175}}},
                {""game"":10,""player"":2,""stat"":""to win"",""current"":{""rank"":2,""score"":0,""rounds"":[{""number"":1,""score"":72}]},""books"":{""fanduel"":{""over"":450}}},
                {""game"":10,""player"":1,""stat"":""top 5"",""books"":{""fanduel"":{""over"":-300}}}]",
            ["mobile-gib"] = @"{""XX"":{""active"":true,""id"":""gib1"",""content"":""c1""}}",
            ["creatives"] = @"[{""id"":""c1"",""cntbkgcolor"":""#0B1F3A"",""lgtext"":""#FFFFFF"",""lgtextval"":""Odds at five books"",""smtext"":""#9FB3C8"",""smtextval"":""Lines side by side"",
                ""btntext"":""#FFFFFF"",""btntextval"":""Compare"",""btncolor"":""#1493FF"",""urls"":{""sao-app"":""browser:https://www.velridor.example/odds/nfl""}}]",
        };

        /// <summary>
        /// Emits one team object per key, each ending in a comma so the next literal can follow;
        /// for example Teams("nba", "NYK") gives
        /// {"sport":"nba","key":"NYK","hashtag":"NYK","mascot":"NYK mascot"},. The doubled braces
        /// are escapes in the interpolated string.
        /// </summary>
        static string Teams(string sport, params string[] keys) =>
            string.Concat(System.Array.ConvertAll(keys, k => $"{{\"sport\":\"{sport}\",\"key\":\"{k}\",\"hashtag\":\"{k}\",\"mascot\":\"{k} mascot\"}},"));

        static global::Android.Host.Device Scores(Phone phone)
        {
            var device = phone.Start();
            Phone.Onboard(device);
            device.Menu("games_parent_fragment");
            return device;
        }

        /// <summary>
        /// IndexOf gives the first occurrence of the text, or -1 when it is absent.
        /// </summary>
        static int At(string screen, string text) => screen.IndexOf(text);

        [Fact]
        public void TheWeeksGamesShowInTheirCategoriesWithScoresOddsAndTheFreePickBadge()
        {
            using var phone = new Phone(Data);
            var device = Scores(phone);
            device.Menu("action_sort_rotation"); // the first load reads the picks before their LiveData holds them: the next load badges them
            string screen = device.Screen();
            // The selected tab is the NFL week holding day 0, so yesterday's final and tomorrow's
            // postponed game list with today's games.
            Assert.Contains("TabView \"Week 5\" (selected)", screen);
            // Sections run LIVE, SCHEDULED, POSTPONED, FINAL, each followed by its game. TEN @ HOU
            // lands under POSTPONED by its status, even though its state is pregame.
            Assert.True(At(screen, "\"LIVE\"") < At(screen, "\"GB\"") && At(screen, "\"GB\"") < At(screen, "\"SCHEDULED\"") && At(screen, "\"SCHEDULED\"") < At(screen, "\"PHI\"")
                && At(screen, "\"PHI\"") < At(screen, "\"POSTPONED\"") && At(screen, "\"POSTPONED\"") < At(screen, "\"TEN\"") && At(screen, "\"TEN\"") < At(screen, "\"FINAL\"") && At(screen, "\"FINAL\"") < At(screen, "\"KC\""));
            // Away score 10 belongs to the live game; home score 27 belongs to yesterday's final.
            Assert.Contains("game_away_score TextView \"10\"", screen);
            Assert.Contains("game_home_score TextView \"27\"", screen);
            // Only game 2 has odds and the free pick: away is the spread favorite at 6.5, so the
            // away side shows -6.5.
            Assert.Contains("game_away_spread_prop TextView \"-6.5\"", screen);
            Assert.Contains("game_free_picks_label TextView \"FREE PICK\"", screen);
            // The banner's texts come from the creative whose id is the content of the mobile-gib
            // entry.
            Assert.Contains("gibAdLargeText TextView \"Odds at five books\"", screen);
            Assert.Contains("gibAdButton TextView \"Compare\"", screen);
            // The button's sao-app URL, after its browser: prefix, shows up as a VIEW intent on
            // the screen.
            device.Tap("gibAdButton");
            Assert.Contains("would open: android.intent.action.VIEW https://www.velridor.example/odds/nfl", device.Screen());
        }

        [Fact]
        public void TheDateArrowsAndSportTabsSwitchTheGames()
        {
            using var phone = new Phone(Data);
            var device = Scores(phone);
            // The right arrow moves one week on, and week 6 holds only the day-7 game, BUF @ KC.
            device.Tap("iv_dates_right");
            string screen = device.Screen();
            Assert.Contains("TabView \"Week 6\" (selected)", screen);
            Assert.Contains("game_away_city TextView \"BUF\"", screen);
            Assert.DoesNotContain("\"GB\"", screen);

            // The NBA has no season_day, so its tabs are single days; today lists NYK @ BOS even
            // though it has no odds.
            device.Tab("NBA");
            Assert.Contains("game_away_city TextView \"NYK\"", device.Screen());
            device.Tap("iv_dates_left");
            screen = device.Screen();
            Assert.Contains("game_away_city TextView \"DEN\"", screen);
            Assert.Contains("game_away_score TextView \"112\"", screen);
            device.Tap("iv_dates_right");
            device.Tap("iv_dates_right"); // tomorrow has no NBA game: the list is empty
            screen = device.Screen();
            // The expected label is the current UTC time with the same shift, one day on,
            // formatted as short month and two-digit day in upper case.
            Assert.Contains(System.DateTime.UtcNow.AddHours(-10).AddDays(1).ToString("MMM dd").ToUpper() + "\" (selected)", screen);
            Assert.DoesNotContain("game_away_city", screen);
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void SortAndTheTop25AndConferenceFiltersReorderAndNarrowTheList()
        {
            using var phone = new Phone(Data);
            var device = Scores(phone);
            // ALA @ UGA (rotation 301, 20:00) lists ahead of RICE @ UTSA (rotation 303, 17:00),
            // and a ranked team's name is prefixed with its rank.
            device.Tab("NCAAF");
            string screen = device.Screen();
            Assert.True(At(screen, "\"ALA\"") < At(screen, "\"RICE\""));
            Assert.Contains("game_away_team TextView \"7 Crimson Tide\"", screen);
            // Sorting by date puts the 17:00 game first.
            device.Menu("action_sort_date");
            screen = device.Screen();
            Assert.True(At(screen, "\"RICE\"") < At(screen, "\"ALA\""));

            device.Menu("action_filter");
            // Top 25 keeps games with a ranked team; neither RICE nor UTSA has a rank.
            device.Tap("Top 25");
            screen = device.Screen();
            Assert.Contains("\"ALA\"", screen);
            Assert.DoesNotContain("\"RICE\"", screen);
            device.Menu("action_filter");
            // A conference filter keeps games from that conference: RICE and UTSA are AAC, ALA and
            // UGA are SEC.
            device.Tap("AAC");
            screen = device.Screen();
            Assert.Contains("\"RICE\"", screen);
            Assert.DoesNotContain("\"ALA\"", screen);
        }

        [Fact]
        public void AGolfTournamentShowsItsLeaderboardItsPropsAndEachPlayersOdds()
        {
            using var phone = new Phone(Data);
            var device = Scores(phone);
            // The golf tab shows tournament game 10 with the to win prop first and players in rank
            // order.
            device.Tab("PGA");
            string screen = device.Screen();
            Assert.Contains("tournament TextView \"The Masters\"", screen);
            Assert.Contains("propType TextView \"Prop: to win\"", screen);
            Assert.True(At(screen, "Scheffler") < At(screen, "McIlroy"));
            // Rank 1 with score -9 reads "1st (-9)", and a score of 0 reads E. The thru text joins
            // the round count, R2, with the status 14.
            Assert.Contains("score TextView \"1st (-9)\"", screen);
            Assert.Contains("score TextView \"2nd (E)\"", screen);
            Assert.Contains("thru TextView \"R2 14\"", screen);
            // Best odds is the highest price across books: 175 beats 150 and gets a plus sign.
            Assert.Contains("best_odds TextView \"+175\"", screen);

            // Choosing top 5 keeps only players with that prop, so the second player drops out;
            // tapping a name opens that player's view for the chosen bet type.
            device.Tap("propType");
            device.Tap("top 5");
            screen = device.Screen();
            Assert.Contains("propType TextView \"Prop: top 5\"", screen);
            Assert.Contains("best_odds TextView \"-300\"", screen);
            Assert.DoesNotContain("McIlroy", screen);
            device.Tap("name");
            Assert.Contains("betType TextView \"top 5\"", device.Screen());
        }

        [Fact]
        public void ALiveScoreChangedOnTheServerReachesTheOpenScreen()
        {
            using var phone = new Phone(Data);
            var device = Scores(phone);
            Assert.Contains("game_away_score TextView \"10\"", device.Screen());
            // Rewrites the games file in the phone's data folder while the app runs; the replaced
            // score text occurs only in game 1.
            string games = Path.Combine(phone.DataDir, "games.json");
            File.WriteAllText(games, File.ReadAllText(games).Replace(@"""away"":10,""home"":14", @"""away"":17,""home"":14"));
            string screen = "";
            // Polls once a second for up to 40 seconds and stops as soon as the new score shows;
            // the assertion after the loop fails if it never did.
            for (int i = 0; i < 40 && !screen.Contains("game_away_score TextView \"17\""); i++)
            {
                Thread.Sleep(1000);
                screen = device.Screen();
            }
            Assert.Contains("game_away_score TextView \"17\"", screen);
        }

        [Fact]
        public void AGameTappedOpensItsDetail()
        {
            using var phone = new Phone(Data);
            var device = Scores(phone);
            // PHI appears only in game 2, so the tap opens PHI @ DAL, titled away @ home.
            device.Tap("PHI");
            Assert.Contains("toolbarTitle TextView \"PHI @ DAL\"", device.Screen());
            Assert.Empty(device.Crashes);
        }
    }
}
