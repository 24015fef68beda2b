/*
 * Opens game detail screens from the scores menu and reads the screen text to check the header,
 * preview, per-book odds, line history rows and charts, and the links to picks and login. It also
 * pulls the spread chart's view model out of the fragment tree to check the plotted values. A
 * final test builds a LineMovementsViewModel without any UI to check how moves are ordered and
 * signed. Each test starts a fresh Phone from Data and disposes it when done, and all tests share
 * a serial xunit collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Host;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.GameDetail.LineMovements;
using VelriDor.Android.Classes.UI.GameDetail.LineMovements.Spread;
using Xunit;

namespace VelriDor.Tests.App
{
    [Collection("data folder")]
    public class GameDetailTests
    {
        // PHI @ DAL today at two books with a line history of two moves; KC @ BUF final yesterday with its periods; NYG @ WAS today with no line history;
        // NYK @ BOS (NBA) today; a pick on each of PHI @ DAL and NYK @ BOS.
        static readonly Dictionary<string, string> Data = new Dictionary<string, string>
        {
            ["sports"] = @"[{""id"":1,""name"":""Football"",""hashtag"":""NFL"",""season_day"":-30},{""id"":3,""name"":""Basketball"",""hashtag"":""NBA"",""season_day"":-30}]",
            ["books"] = @"[{""id"":1,""order"":1,""name"":""FanDuel"",""slug"":""fanduel"",""color"":""#1493FF""},{""id"":20,""order"":2,""name"":""DraftKings"",""slug"":""draftkings"",""color"":""#53D337""}]",
            ["teams"] = @"[{""sport"":""nfl"",""key"":""PHI"",""hashtag"":""PHI"",""mascot"":""Eagles"",""records"":{""moneyline"":{""wins"":11,""losses"":2,""ties"":0}}},{""sport"":""nfl"",""key"":""DAL"",""hashtag"":""DAL"",""mascot"":""Cowboys""},
                {""sport"":""nfl"",""key"":""KC"",""hashtag"":""KC"",""mascot"":""Chiefs""},{""sport"":""nfl"",""key"":""BUF"",""hashtag"":""BUF"",""mascot"":""Bills""},
                {""sport"":""nfl"",""key"":""NYG"",""hashtag"":""NYG"",""mascot"":""Giants""},{""sport"":""nfl"",""key"":""WAS"",""hashtag"":""WAS"",""mascot"":""Commanders""},
                {""sport"":""nba"",""key"":""NYK"",""hashtag"":""NYK"",""mascot"":""Knicks""},{""sport"":""nba"",""key"":""BOS"",""hashtag"":""BOS"",""mascot"":""Celtics""}]",
            ["games"] = @"[{""id"":1,""sport"":""nfl"",""day"":0,""time"":""18:00"",""away"":""PHI"",""home"":""DAL"",""state"":""pregame"",""channel"":""FOX""},
                {""id"":2,""sport"":""nfl"",""day"":-1,""time"":""18:00"",""away"":""KC"",""home"":""BUF"",""state"":""postgame"",""score"":{""away"":24,""home"":27},
                 ""boxscore"":{""scoring"":[{""period"":""1"",""away"":7,""home"":3},{""period"":""2"",""away"":10,""home"":7},{""period"":""3"",""away"":0,""home"":7},{""period"":""4"",""away"":7,""home"":10}]}},
                {""id"":3,""sport"":""nfl"",""day"":0,""time"":""21:00"",""away"":""NYG"",""home"":""WAS"",""state"":""pregame""},
                {""id"":4,""sport"":""nba"",""day"":0,""time"":""20:00"",""away"":""NYK"",""home"":""BOS"",""state"":""pregame""}]",
            ["odds"] = @"[{""game"":1,""book"":""fanduel"",""moneyline"":{""away"":-270,""home"":220},""spread"":{""favorite"":""away"",""value"":6.5,""away"":-110,""home"":-110},""total"":{""value"":44.5,""over"":-110,""under"":-110}},
                {""game"":1,""book"":""draftkings"",""moneyline"":{""away"":-260,""home"":225},""spread"":{""favorite"":""away"",""value"":7.0,""away"":-115,""home"":-105},""total"":{""value"":45.0,""over"":-105,""under"":-115}},
                {""game"":2,""book"":""fanduel"",""moneyline"":{""away"":115,""home"":-135},""spread"":{""favorite"":""home"",""value"":2.5,""away"":-110,""home"":-110},""total"":{""value"":47.5,""over"":-110,""under"":-110}},
                {""game"":3,""book"":""fanduel"",""moneyline"":{""away"":150,""home"":-170},""spread"":{""favorite"":""home"",""value"":3.5,""away"":-110,""home"":-110},""total"":{""value"":41.5,""over"":-110,""under"":-110}}]",
            ["movements"] = @"[{""game"":1,""hours"":-6,""moneyline"":{""away"":-270,""home"":220},""spread"":{""favorite"":""away"",""value"":6.5,""away"":-110,""home"":-110},""total"":{""value"":44.5,""over"":-105,""under"":-115}},
                {""game"":1,""hours"":-96,""moneyline"":{""away"":-250,""home"":205},""spread"":{""favorite"":""away"",""value"":5.5,""away"":-110,""home"":-110},""total"":{""value"":46.0,""over"":-110,""under"":-110}}]",
            ["picks"] = @"[{""id"":1,""game"":1,""stat"":""spread"",""side"":""home"",""value"":""6.5"",""odds"":""-110"",""book"":""fanduel"",""title"":""Cowboys cover"",""free"":true,""type"":""none"",""bettype"":""spread"",""expert"":{""guid"":""e1"",""name"":""Dana Reyes"",""slug"":""dana-reyes""}},
                {""id"":2,""game"":4,""stat"":""total"",""side"":""over"",""value"":""221.5"",""odds"":""-110"",""book"":""fanduel"",""title"":""Over"",""free"":true,""type"":""none"",""bettype"":""total"",""expert"":{""guid"":""e1"",""name"":""Dana Reyes"",""slug"":""dana-reyes""}}]",
        };

        /// <summary>
        /// Flattens the fragment tree depth-first: each fragment is followed by everything under
        /// its child fragment manager, recursively. This lets a fragment nested inside tabs be
        /// found from the activity's manager. A fragment with no children contributes only itself.
        /// </summary>
        static IEnumerable<Fragment> Fragments(FragmentManager fm) => fm.Fragments.SelectMany(f => new[] { f }.Concat(Fragments(f.ChildFragmentManager)));

        /// <summary>
        /// Each test here starts past onboarding, on the games list reached through the
        /// games_parent_fragment menu item.
        /// </summary>
        static Device OpenScores(Phone phone)
        {
            var device = phone.Start();
            Phone.Onboard(device);
            device.Menu("games_parent_fragment");
            return device;
        }

        [Fact]
        public void AGameOpensWithItsHeaderPreviewBestBooksLineHistoryAndChartAndTheStarSavesIt()
        {
            using var phone = new Phone(Data);
            var device = OpenScores(phone);
            // The star tapped belongs to game 1, and saving it files the game under the nfl key of
            // the shared saved-games data.
            device.Tap("game_favorite_star");
            Assert.Contains(DataManager.Manager.myGamesData.games["nfl"], g => g.gameid == 1);

            device.Tap("Eagles");
            string screen = device.Screen();
            Assert.Contains("toolbarTitle TextView \"PHI @ DAL\"", screen);
            // The away record is wins-losses-ties taken from the team's moneyline record: 11, 2
            // and 0.
            Assert.Contains("awayRecord TextView \"11-2-0\"", screen);
            Assert.Contains("channel TextView \"FOX\"", screen);
            Assert.Contains("TabView \"PREVIEW\" (selected)", screen);
            // PHI is the spread favourite, so the away spread shows as negative; -6.5 is the
            // shorter of the two books' lines, the other being -7.0.
            Assert.Contains("game_details_v2_preview_best_odds_spread_away_prop TextView \"-6.5\"", screen);
            Assert.Contains("ml_home_prop TextView \"+220\"", screen);

            device.Tab("ODDS");
            screen = device.Screen();
            Assert.Contains("bookImage ImageView [ic_draftkings]", screen);
            // In the odds table the better price on each side gets odds_up: +225 beats +220 at
            // home and -260 beats -270 away. The -270 cell therefore keeps the plain
            // rounded_squircle background.
            Assert.Contains("homeMoneyLine TextView \"+225\" {odds_up}", screen);
            Assert.Contains("awayMoneyLine TextView \"-260\" {odds_up}", screen);
            Assert.Contains("awayMoneyLine TextView \"-270\" {rounded_squircle}", screen);

            device.Tab("MOVEMENTS");
            screen = device.Screen();
            // Line history opens on the spread tab with one row per move, oldest first. The move
            // 96 hours back had a 5.5 spread and the one 6 hours back had 6.5; the away side is
            // favoured in both, so each is negative.
            Assert.Contains("TabView \"Spread\" (selected)", screen);
            // The last space-separated token of each row line is the quoted text, for example
            // "-5.5\n-110" for spread then price.
            var rows = screen.Split('\n').Where(l => l.Contains("card_timeline_awaySpread")).ToList();
            Assert.Equal(new[] { "\"-5.5\\n-110\"", "\"-6.5\\n-110\"" }, rows.Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries).Last()));
            // The view model comes from a ViewModelProvider scoped to the spread fragment, which
            // returns the instance that fragment already holds. These values are therefore the
            // ones the chart was drawn from.
            var spread = Fragments(((FragmentActivity)device.CurrentActivity).SupportFragmentManager).OfType<SpreadMovementFragment>().Single();
            var plot = ((LineMovementsViewModel)new ViewModelProvider(spread).Get(Java.Lang.Class.FromType(typeof(LineMovementsViewModel)))).GetLineMovements();
            Assert.Equal(new[] { -5.5, -6.5 }, plot.values);
            Assert.Equal(("-5.5", "-6.5"), (plot.openingMovementValue, plot.currentMovementValue));
            // Two moves give one line series of two points.
            Assert.Equal(2, plot.plotModel.Series.OfType<OxyPlot.Series.LineSeries>().Single().Points.Count);
            // The home total column reads the under side: u44.5 with the -115 under price of the
            // latest move, not the book's current -110.
            Assert.Contains("card_timeline_homeTotal TextView \"u44.5\\n-115\"", screen);
            // Checks the opening and current labels, and that the chart reports two points, for
            // whichever tab is showing.
            void Movement(string open, string current) { string s = device.Screen(); Assert.Contains($"open_value TextView \"{open}\"", s); Assert.Contains($"current_value TextView \"{current}\"", s); Assert.Contains("PlotView [plot 2 points]", s); }
            Movement("-5.5", "-6.5");
            device.Tab("Total");
            // Totals go from 46.0 down to 44.5, and the opening label drops the trailing .0.
            Movement("46", "44.5");
            device.Tab("Moneyline");
            Movement("-250", "-270");

            // From a game, Back returns to the scores list; for each sport, the game with a pick
            // must open its picks tab from SEE ALL PICKS.
            foreach (var (sport, team) in new[] { ("NFL", "Eagles"), ("NBA", "Knicks") })
            {
                device.Back();
                device.Tab(sport);
                device.Tap(team);
                device.Tap("SEE ALL PICKS");
                // The selected tab has no text of its own; its label sits in a child TextView on
                // the next line. Carriage returns are removed so the newline in the expectation
                // matches.
                Assert.Contains("TabView (selected)\n      TextView \"$ PICKS\"", device.Screen().Replace("\r", ""));
            }
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void AFinalGameShowsItsScoreByPeriodAndItsLinesSummary()
        {
            using var phone = new Phone(Data);
            var device = OpenScores(phone);
            // KC @ BUF was played yesterday, so its page opens on the GAME tab with the final
            // score.
            device.Tap("Chiefs");
            string screen = device.Screen();
            Assert.Contains("awayScore TextView \"24\"", screen);
            Assert.Contains("TabView \"GAME\" (selected)", screen);
            Assert.Contains("TabView \"BOXSCORE\"", screen);
            // Finds the line holding a period label and joins the next two trimmed lines, which
            // must be that period's away and home scores. If the label is absent, FindIndex gives
            // -1 and the first two lines are read instead, failing the comparison.
            string Period(string p) { var l = screen.Split('\n').ToList(); int i = l.FindIndex(x => x.Contains("period TextView \"" + p + "\"")); return l[i + 1].Trim() + " " + l[i + 2].Trim(); }
            Assert.Equal("awayScore TextView \"10\" homeScore TextView \"7\"", Period("2"));
            // The T row totals the periods: 7+10+0+7 = 24 away and 3+7+7+10 = 27 home, matching
            // the final score.
            Assert.Equal("awayScore TextView \"24\" homeScore TextView \"27\"", Period("T"));
            // BUF was the 2.5-point home favourite, so the away side's opening spread is +2.5.
            Assert.Contains("openAway TextView \"+2.5\"", screen);

            device.Tap("MONEYLINE");
            // The moneyline summary shows BUF's home price of -135.
            Assert.Contains("TextView \"-135\"", device.Screen());
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void AGameWithNoLineHistoryShowsNoRowsAndNoChart()
        {
            using var phone = new Phone(Data);
            var device = OpenScores(phone);
            device.Tap("Giants");
            device.Tab("MOVEMENTS");
            string screen = device.Screen();
            // Game 3 has current odds at one book but no movements. The section header therefore
            // appears without rows, and the view model returns null rather than an empty plot.
            Assert.Contains("LINE HISTORY", screen);
            Assert.DoesNotContain("card_timeline", screen);
            var spread = Fragments(((FragmentActivity)device.CurrentActivity).SupportFragmentManager).OfType<SpreadMovementFragment>().Single();
            Assert.Null(((LineMovementsViewModel)new ViewModelProvider(spread).Get(Java.Lang.Class.FromType(typeof(LineMovementsViewModel)))).GetLineMovements());
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void TheLoginItemSignsOutAndOpensLoginWhenNoUserWasEverSaved()
        {
            // No user is saved in this run, so the account item on a game signs out and lands on
            // the login screen.
            using var phone = new Phone(Data);
            var device = OpenScores(phone);
            device.Tap("Eagles");
            device.Menu("account");
            Assert.Contains("login AppCompatButton \"Log in\"", device.Screen());
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void ChartsTakeTheMovesInTimeOrderAndSignTheSpreadByTheFavorite()
        {
            // Builds one move: only the moneyline carries the date, the spread carries the
            // favoured side and its size, and the home price mirrors the away one.
            SAOSet Move(long date, string favorite, double value, long away) => new SAOSet
            {
                moneyline = new SAOOdds { date = date, away = away, home = -away },
                spread = new SAOOdds { favorite = favorite, value = value },
                total = new SAOOdds { value = 44.5 },
            };
            // Moves are listed newest first (date 200 before 100), so the expected values show
            // that the plots put the date-100 move first.
            var game = new SAOGame { odds = new SAOAllOdds { movements = new List<SAOSet> { Move(200, "home", 3, 120), Move(100, "away", 1, -110) } } };
            var model = new LineMovementsViewModel { game = game };

            var away = model.makeAwaySpreadPlot();
            // The away spread is signed by the favourite: away favoured by 1 gives -1 and home
            // favoured by 3 gives +3. Positive labels get a plus sign.
            Assert.Equal(new[] { -1.0, 3.0 }, away.values);
            Assert.Equal(("-1", "+3"), (away.openingMovementValue, away.currentMovementValue));
            // The home plot is the mirror image, 1 then -3.
            var home = model.makeHomeSpreadPlot();
            Assert.Equal(new[] { 1.0, -3.0 }, home.values);
            Assert.Equal(new[] { -110.0, 120.0 }, model.makeAwayMoneylinePlot().values);

            // With no moves, the total plot still holds a single zero value rather than no values.
            model.game = new SAOGame { odds = new SAOAllOdds { movements = new List<SAOSet>() } };
            Assert.Equal(new[] { 0.0 }, model.makeTotalPlot().values);
        }
    }
}
