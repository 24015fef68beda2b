/*
 * Drives the game-detail screens with a fixed data set and checks what they show: the drive and
 * down line, box scores, play-by-play pages per period, a baseball at-bat and the betting splits.
 * It then calls the play-shaping methods of DataManager directly. Each screen test builds a fresh
 * Phone from Data in a using block, reaches the scores list through OpenScores, taps a team's
 * mascot to open a game and reads the whole screen as text. Screen lines take the form view id,
 * view type, quoted text. The last two tests need no device: they build SAO model objects by hand,
 * and Play gives plays that carry only a period, points and goals.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Host;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using Xunit;

namespace VelriDor.Tests.App
{
    /// <summary>
    /// xUnit runs the tests of every class in the "data folder" collection one after another, so
    /// these never overlap with the other classes that carry the same collection name.
    /// </summary>
    [Collection("data folder")]
    public class PlaysTests
    {
        // GB @ SF live with two drives and a box score; DEN @ LAL final with plays in two quarters; TOR @ MTL final with a goal and a shot;
        // NYY @ BOS live with the count, hitter and pitcher; BOS @ TOR live with no plays yet; PHI @ DAL pregame with two books.
        static readonly Dictionary<string, string> Data = new Dictionary<string, string>
        {
            ["sports"] = @"[{""id"":1,""name"":""Football"",""hashtag"":""NFL"",""season_day"":-30},{""id"":2,""name"":""Baseball"",""hashtag"":""MLB"",""season_day"":-30},
                {""id"":3,""name"":""Basketball"",""hashtag"":""NBA"",""season_day"":-30},{""id"":4,""name"":""Hockey"",""hashtag"":""NHL"",""season_day"":-30}]",
            ["books"] = @"[{""id"":1,""order"":1,""name"":""FanDuel"",""slug"":""fanduel"",""icon"":""https://books.example/fanduel.png""},{""id"":20,""order"":2,""name"":""DraftKings"",""slug"":""draftkings"",""icon"":""https://books.example/draftkings.png""}]",
            ["teams"] = @"[{""sport"":""nfl"",""key"":""GB"",""hashtag"":""GB"",""mascot"":""Packers""},{""sport"":""nfl"",""key"":""SF"",""hashtag"":""SF"",""mascot"":""49ers""},
                {""sport"":""nfl"",""key"":""PHI"",""hashtag"":""PHI"",""mascot"":""Eagles"",""colors"":{""primary"":""#004C54""}},{""sport"":""nfl"",""key"":""DAL"",""hashtag"":""DAL"",""mascot"":""Cowboys"",""colors"":{""primary"":""#003594""}},
                {""sport"":""nba"",""key"":""DEN"",""hashtag"":""DEN"",""mascot"":""Nuggets""},{""sport"":""nba"",""key"":""LAL"",""hashtag"":""LAL"",""mascot"":""Lakers""},
                {""sport"":""nhl"",""key"":""TOR"",""hashtag"":""TOR"",""mascot"":""Maple Leafs""},{""sport"":""nhl"",""key"":""MTL"",""hashtag"":""MTL"",""mascot"":""Canadiens""},{""sport"":""nhl"",""key"":""BOS"",""hashtag"":""BOS"",""mascot"":""Bruins""},
                {""sport"":""mlb"",""key"":""NYY"",""hashtag"":""NYY"",""mascot"":""Yankees""},{""sport"":""mlb"",""key"":""BOS"",""hashtag"":""BOS"",""mascot"":""Red Sox""}]",
            ["games"] = @"[{""id"":1,""sport"":""nfl"",""day"":0,""time"":""17:00"",""away"":""GB"",""home"":""SF"",""state"":""live"",""score"":{""away"":3,""home"":7},
                  ""status"":{""state"":""live"",""period"":""2"",""time"":""8:41"",""down"":2,""distance"":7,""possession"":""SF"",""territory"":""GB"",""yardline"":35},
                  ""boxscore"":{""scoring"":[{""period"":""1"",""away"":3,""home"":7}],""stats"":{""away"":{""passing"":[{""name"":""Jordan Love"",""yds"":162,""td"":1}]},""home"":{""rushing"":[{""name"":""Christian McCaffrey"",""yds"":71,""td"":1}]}}}},
                {""id"":2,""sport"":""nfl"",""day"":0,""time"":""21:00"",""away"":""PHI"",""home"":""DAL"",""state"":""pregame""},
                {""id"":3,""sport"":""nba"",""day"":0,""time"":""01:00"",""away"":""DEN"",""home"":""LAL"",""state"":""postgame"",""score"":{""away"":112,""home"":108}},
                {""id"":4,""sport"":""nhl"",""day"":0,""time"":""00:00"",""away"":""TOR"",""home"":""MTL"",""state"":""postgame"",""score"":{""away"":1,""home"":0}},
                {""id"":5,""sport"":""nhl"",""day"":0,""time"":""23:30"",""away"":""BOS"",""home"":""TOR"",""state"":""live"",""status"":{""state"":""live"",""period"":""1""}},
                {""id"":6,""sport"":""mlb"",""day"":0,""time"":""17:05"",""away"":""NYY"",""home"":""BOS"",""state"":""live"",
                  ""status"":{""state"":""live"",""inning"":5,""half"":""B"",""balls"":2,""strikes"":1,""outs"":1,""hitter"":{""first_name"":""Rafael"",""last_name"":""Devers""},""pitcher"":{""first_name"":""Gerrit"",""last_name"":""Cole""}},
                  ""boxscore"":{""stats"":{""away"":{""pitching"":[{""name"":""Gerrit Cole"",""ip"":4.1,""h"":5,""er"":3,""k"":6}]},""home"":{""batting"":[{""name"":""Rafael Devers"",""ab"":2,""h"":2,""rbi"":1}]}}}}]",
            ["odds"] = @"[{""game"":2,""book"":""fanduel"",""moneyline"":{""away"":-270,""home"":220},""spread"":{""favorite"":""away"",""value"":6.5,""away"":-110,""home"":-110},""total"":{""value"":44.5,""over"":-110,""under"":-110}},
                {""game"":2,""book"":""draftkings"",""moneyline"":{""away"":-260,""home"":225},""spread"":{""favorite"":""away"",""value"":7.0,""away"":-115,""home"":-105},""total"":{""value"":45.0,""over"":-105,""under"":-115}}]",
            ["plays"] = @"[{""game"":1,""possession"":""GB"",""result"":""Field Goal"",""points"":3,""summary"":{""plays"":7,""yards"":52,""time"":""3:40""},""score"":{""away"":3,""home"":0},
                  ""plays"":[{""description"":""J.Love pass to J.Reed for 18 yards"",""status"":{""state"":""2nd & 6"",""down"":2,""distance"":6,""territory"":""SF"",""yardline"":40},""team"":""GB""}]},
                {""game"":1,""possession"":""SF"",""result"":""Touchdown"",""points"":7,""summary"":{""plays"":10,""yards"":80,""time"":""5:01""},""score"":{""away"":3,""home"":7},""plays"":[]},
                {""game"":3,""plays"":[{""description"":""N.Jokic 18ft jumper"",""status"":{""period"":""1"",""time"":""11:31""},""team"":""DEN"",""points"":2,""score"":{""away"":2,""home"":0}},
                  {""description"":""L.James driving layup"",""status"":{""period"":""2"",""time"":""10:02""},""team"":""LAL"",""points"":2,""score"":{""away"":30,""home"":29}}]},
                {""game"":4,""plays"":[{""description"":""A.Matthews wrist shot goal"",""status"":{""period"":""1"",""time"":""5:12""},""team"":""TOR"",""goals"":1,""score"":{""away"":1,""home"":0}},
                  {""description"":""N.Suzuki shot saved"",""status"":{""period"":""2"",""time"":""2:40""},""team"":""MTL"",""score"":{""away"":1,""home"":0}}]},
                {""game"":6,""possession"":""BOS"",""plays"":[{""description"":""Trevor Story walks"",""status"":{""inning"":5,""half"":""B""},""team"":""BOS""}]}]",
        };

        /// <summary>
        /// Starts the app, goes through onboarding and opens the scores screen from the menu, then
        /// picks a sport tab when one is given.
        /// </summary>
        static Device OpenScores(Phone phone, string sport = null)
        {
            var device = phone.Start();
            Phone.Onboard(device);
            device.Menu("games_parent_fragment");
            // A null sport keeps the tab the scores screen opens on; the football and splits tests
            // tap NFL teams straight away, so that tab lists the NFL games.
            if (sport != null) device.Tab(sport);
            return device;
        }

        [Fact]
        public void ALiveFootballGameShowsFieldPositionDrivesAndEachTeamsBoxScore()
        {
            using var phone = new Phone(Data);
            var device = OpenScores(phone);
            // Tapping the away mascot opens game 1, the live GB @ SF game.
            device.Tap("Packers");
            string screen = device.Screen();
            // The summary is built from game 1's status: down 2 gives "2nd", distance 7, and the
            // ball on territory GB at yardline 35, so "2nd and 7 @ GB 35".
            Assert.Contains("play_summary TextView \"2nd and 7 @ GB 35\"", screen);
            Assert.Contains("poss_label TextView \"POSS: SF\"", screen);
            Assert.Contains("down_label TextView \"DOWN: 2nd and 7\"", screen);
            Assert.Contains("field_pos_label TextView \"BALL ON: GB 35\"", screen);
            // The current drive is the last of game 1's two entries in plays, the SF touchdown,
            // not the earlier GB field goal.
            Assert.Contains("possession_result TextView \"Touchdown\"", screen);

            // The box score opens on the away team's tab, where the passing row shortens the first
            // name to an initial; the home team's rushing row appears only after switching to the
            // home tab.
            device.Tab("BOXSCORE");
            screen = device.Screen();
            Assert.Contains("TabView \"Packers\" (selected)", screen);
            Assert.Contains("firstRow TextView \"J. Love\"", screen);
            Assert.DoesNotContain("McCaffrey", screen);
            device.Tab("49ers");
            Assert.Contains("firstRow TextView \"C. McCaffrey\"", device.Screen());

            device.Tab("PLAY BY PLAY");
            // The drive summary joins the first drive's plays, yards and time (7, 52, 3:40) in
            // upper case.
            Assert.Contains("possession_summary TextView \"7 PLAYS, 52 YARDS, 3:40\"", device.Screen());
            // Both drives are expanded by arrow index; the GB drive's single play then shows its
            // description prefixed with its status state in parentheses.
            device.Tap("possession_expand_arrow", 0);
            device.Tap("possession_expand_arrow", 1);
            Assert.Contains("play_details TextView \"(2nd & 6) J.Love pass to J.Reed for 18 yards\"", device.Screen());
            device.Tab("GAME"); // the current drive is still the latest
            Assert.Contains("possession_result TextView \"Touchdown\"", device.Screen());
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void ABasketballGamesPlaysArePagedByQuarter()
        {
            using var phone = new Phone(Data);
            var device = OpenScores(phone);
            device.Tap("Packers"); // a football game first: the game screens' view model is the activity's
            device.Back();
            // Back returns to the scores list; opening game 3 from the NBA tab reuses the view
            // model that just held the football game, so the quarter pages must replace the
            // drives.
            device.Tab("NBA");
            device.Tap("Nuggets");
            device.Tab("PLAY BY PLAY");
            // Plays are paged by status.period: the first page holds only the period 1 play, and
            // the period 2 play appears once the "2nd" tab is chosen.
            string screen = device.Screen();
            Assert.Contains("play_details TextView \"N.Jokic 18ft jumper\"", screen);
            Assert.DoesNotContain("L.James", screen);
            device.Tab("2nd");
            Assert.Contains("play_details TextView \"L.James driving layup\"", device.Screen());
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void AFinalHockeyGameListsOnlyItsGoalsAndALiveGameWithNoPlaysShowsNone()
        {
            using var phone = new Phone(Data);
            // The NHL tab lists both the final game 4 and the live game 5 used below.
            var device = OpenScores(phone, "NHL");
            device.Tap("Canadiens");
            // The GAME page of a final hockey game lists only plays with goals: the period 1 goal
            // shows and the period 2 saved shot does not.
            string screen = device.Screen();
            Assert.Contains("play_details TextView \"A.Matthews wrist shot goal\"", screen);
            Assert.DoesNotContain("N.Suzuki", screen);
            device.Tab("PLAY BY PLAY");
            // On play by play the 2nd-period tab shows the non-scoring shot as well.
            device.Tab("2nd");
            Assert.Contains("play_details TextView \"N.Suzuki shot saved\"", device.Screen());

            // Game 5 has a live status but no entry in plays, so the page still draws the away
            // team header and no play rows.
            device.Back();
            device.Tap("Bruins");
            device.Tab("PLAY BY PLAY");
            screen = device.Screen();
            Assert.Contains("plays_fragment_away_team TextView \"BOS\"", screen);
            Assert.DoesNotContain("play_details", screen);
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void ALiveBaseballGameShowsTheHitterAndPitcherWithTheirLinesAndTheLastHalfInning()
        {
            using var phone = new Phone(Data);
            var device = OpenScores(phone, "MLB");
            device.Tap("Yankees");
            string screen = device.Screen();
            // The hitter line is hits-at-bats, then RBI: 2 hits in 2 at-bats with 1 RBI reads
            // "2-2, 1 RBI". The pitcher line keeps innings as given, so 4.1 stays 4.1. Both rows
            // are found by name in the box score tables.
            Assert.Contains("mlb_scoring_hitter_stats TextView \"2-2, 1 RBI\"", screen);
            Assert.Contains("mlb_scoring_pitcher_stats TextView \"4.1 IP, 5 H, 3 ER, 6 K\"", screen);
            // The half inning comes from game 6's possession BOS, named by its MLB mascot rather
            // than the NHL team that shares the key; half B with inning 5 reads "Bot 5th".
            Assert.Contains("possession_result TextView \"Red Sox - Bot 5th\"", screen);
            Assert.Contains("play_details TextView \"Trevor Story walks\"", screen);
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void APregameGamesSplitsShowATrendBarForEachMarketWithItsBestBooks()
        {
            using var phone = new Phone(Data);
            var device = OpenScores(phone);
            // Game 2 is pregame, with odds from two books and no picks.
            device.Tap("Eagles");
            device.Tab("SPLITS");
            string screen = device.Screen();
            // Keeps the screen lines that name betType and takes the text between the first pair
            // of quotes, so the three markets must appear in this order.
            Assert.Equal(new[] { "MONEYLINE", "SPREAD", "TOTAL" }, screen.Split('\n').Where(l => l.Contains("betType")).Select(l => l.Split('"')[1]));
            Assert.Contains("awayValue TextView \"-270\"", screen); // no splits yet: the moneyline bar stops at its lines
            // Away is favorite at 6.5 at one book and 7.0 at the other, so the home side's best
            // spread is the larger number, shown as +7.
            Assert.Contains("homeBestValue TextView \"+7\"", screen);
            // The best over is the lowest total, 44.5 against 45.0, so the logo shown is the icon
            // of the book that quotes 44.5.
            Assert.Contains("homeBestTitle TextView \"BEST OVER\"", screen);
            Assert.Contains("homeBestLogo ImageView [https://books.example/fanduel.png]", screen); // the best over's book
            Assert.Contains("homeBar ImageView [trend_bar]", screen);
            Assert.Empty(device.Crashes);
        }

        /// <summary>
        /// Builds a play with a status that holds only the period, plus optional points and goals;
        /// other fields stay unset.
        /// </summary>
        static SAOPlay Play(string period, long? points = null, long? goals = null) => new SAOPlay { status = new SAOStatus { period = period }, points = points, goals = goals };

        [Fact]
        public void ScoringPlaysKeepOnlyWhatScoredAndPlaysSplitWhereThePeriodChanges()
        {
            // These checks need no device, only a new DataManager.
            var dm = new DataManager();
            var drives = new List<SAOPossession> { new SAOPossession { result = "Punt", plays = new List<SAOPlay> { Play("1") } }, new SAOPossession { result = "Touchdown", points = 7 }, new SAOPossession { plays = new List<SAOPlay> { Play("1", goals: 1) } } };
            // The punt drive scores nothing and is dropped. The touchdown drive is kept, and so is
            // the third drive, whose result is null and whose only play has a goal.
            Assert.Equal(new[] { "Touchdown", null }, dm.getScoringPlays(drives).Select(p => p.result));
            // The NHL variant gives a single entry for the same three drives, and a null list
            // gives an empty result rather than an exception.
            Assert.Single(dm.getNHLScoringPlays(drives));
            Assert.Empty(dm.getScoringPlays(null));

            var game = new SAOGame { possessions = new List<SAOPossession> { new SAOPossession { plays = new List<SAOPlay> { Play("1"), Play(null), Play("2") } }, new SAOPossession { plays = new List<SAOPlay> { Play("2"), Play("1") } } } };
            // The plays are flattened across drives as 1, null, 2, 2, 1 and split where the period
            // changes. A null period stays with the current group, giving [1, null], [2, 2], [1].
            // A return to an earlier period starts a new group, so the counts are 2, 2, 1.
            Assert.Equal(new[] { 2, 2, 1 }, dm.getNBAPlays(game).Select(p => p.Count));
        }

        [Fact]
        public void AHitterOrPitcherLineComesFromTheMatchingTableAndIsEmptyForAnUnknownPlayer()
        {
            var dm = new DataManager();
            // A stats table maps a category name to rows of column name to value, with counts as
            // long and innings as double.
            var stats = new SAOStats { away = new Dictionary<string, List<Dictionary<string, object>>> {
                ["batting"] = new() { new() { ["name"] = "Gerrit Cole", ["ab"] = 1L, ["h"] = 0L } },
                ["pitching"] = new() { new() { ["name"] = "Gerrit Cole", ["ip"] = 6.0, ["h"] = 4L, ["er"] = 1L, ["k"] = 7L } } } };
            // Names match regardless of case; true selects the pitching row, and innings 6.0
            // prints as 6.
            Assert.Equal("6 IP, 4 H, 1 ER, 7 K", dm.getStatsByString("gerrit cole", stats, true));
            // False selects the batting row of the same name: 0 hits in 1 at-bat reads "0-1", with
            // no RBI part because the row has no rbi value.
            Assert.Equal("0-1", dm.getStatsByString("Gerrit Cole", stats, false));
            Assert.Equal("", dm.getStatsByString("Aaron Judge", stats, false));
            // The inning text comes from the drive's play status: half T with inning 3 reads "Top
            // 3rd".
            Assert.Equal("Top 3rd", dm.getInningString(new SAOPossession { plays = new List<SAOPlay> { new SAOPlay { status = new SAOStatus { half = "T", inning = 3 } } } }));
        }
    }
}
