/*
 * Tests the favorites screens and the team and player profiles they lead to. Each test builds a
 * fresh Phone from the two-sport Data below and drives the app through taps and tabs on a Device.
 * It then asserts on the text of the screen dump. Games, props and books are starred while signed
 * out, then a fresh account is registered and signed in from the favorites tab. Later Start calls
 * on the same Phone check that the stars and their removal were kept. The profile tests check that
 * each team record, score and player stat in Data reaches the screen in its displayed form.
 */
using System.Collections.Generic;
using Android.Host;
using Xunit;

namespace VelriDor.Tests.App
{
    /// <summary>
    /// Shares the xUnit collection "data folder" with the account tests, so they never run in
    /// parallel.
    /// </summary>
    [Collection("data folder")]
    public class FavoritesTests
    {
        // PHI @ DAL today with a prop of CeeDee Lamb, DAL's final at GB last week (his game log), NYK @ BOS today with a prop of Jalen Brunson
        // and their final three days ago (his game log). PHI has no results yet.
        static readonly Dictionary<string, string> Data = new Dictionary<string, string>
        {
            ["sports"] = @"[{""id"":1,""name"":""Football"",""hashtag"":""NFL"",""season_day"":-30},{""id"":3,""name"":""Basketball"",""hashtag"":""NBA"",""season_day"":-30}]",
            ["books"] = @"[{""id"":1,""order"":1,""name"":""FanDuel""},{""id"":20,""order"":2,""name"":""DraftKings""}]",
            ["teams"] = @"[{""sport"":""nfl"",""id"":3,""key"":""PHI"",""hashtag"":""PHI"",""city"":""Philadelphia"",""mascot"":""Eagles"",""records"":{""moneyline"":{""wins"":11,""losses"":2,""ties"":0}}},
                {""sport"":""nfl"",""id"":4,""key"":""DAL"",""hashtag"":""DAL"",""city"":""Dallas"",""mascot"":""Cowboys"",""records"":{""moneyline"":{""wins"":5,""losses"":8,""ties"":0}}},
                {""sport"":""nfl"",""id"":6,""key"":""GB"",""hashtag"":""GB"",""city"":""Green Bay"",""mascot"":""Packers""},
                {""sport"":""nba"",""id"":21,""key"":""BOS"",""hashtag"":""BOS"",""mascot"":""Celtics""},{""sport"":""nba"",""id"":22,""key"":""NYK"",""hashtag"":""NYK"",""mascot"":""Knicks""}]",
            ["players"] = @"[{""id"":102,""xml_id"":""ceedee-lamb"",""sport"":""nfl"",""team"":""DAL"",""first_name"":""CeeDee"",""last_name"":""Lamb""},
                {""id"":202,""xml_id"":""jalen-brunson"",""sport"":""nba"",""team"":""NYK"",""first_name"":""Jalen"",""last_name"":""Brunson""}]",
            ["games"] = @"[{""id"":1,""sport"":""nfl"",""day"":0,""time"":""18:00"",""away"":""PHI"",""home"":""DAL"",""state"":""pregame""},
                {""id"":2,""sport"":""nfl"",""day"":-6,""time"":""16:25"",""away"":""DAL"",""home"":""GB"",""state"":""postgame"",""status"":{""state"":""postgame"",""period"":""4""},""score"":{""away"":31,""home"":20}},
                {""id"":3,""sport"":""nba"",""day"":0,""time"":""19:30"",""away"":""NYK"",""home"":""BOS"",""state"":""pregame""},
                {""id"":4,""sport"":""nba"",""day"":-3,""time"":""19:30"",""away"":""NYK"",""home"":""BOS"",""state"":""postgame"",""status"":{""state"":""postgame"",""period"":""4""},""score"":{""away"":112,""home"":108}}]",
            ["props"] = @"[{""game"":1,""player"":102,""stat"":""receiving yards"",""books"":{""fanduel"":{""value"":74.5,""over"":-110,""under"":-110}}},
                {""game"":3,""player"":202,""stat"":""points"",""projection"":28.1,""books"":{""fanduel"":{""value"":26.5,""over"":-115,""under"":-105}}}]",
            ["gamelogs"] = @"[{""player"":102,""game"":2,""stats"":{""receptions"":9,""receiving yards"":134}},{""player"":202,""game"":4,""stats"":{""points"":31,""assists"":8}}]",
        };

        /// <summary>
        /// Onboards a fresh start and opens today's PHI @ DAL game by tapping the Eagles on the
        /// games list.
        /// </summary>
        static Device OpenGame(Phone phone)
        {
            var device = phone.Start();
            Phone.Onboard(device);
            device.Menu("games_parent_fragment");
            device.Tap("Eagles");
            return device;
        }

        /// <summary>
        /// Registers the user "fan" and then signs in from the favorites tab's Log In button. Each
        /// test uses a new Phone, so registering the same name in every test works as long as this
        /// is called once per test.
        /// </summary>
        static void LogIn(Device device)
        {
            device.Tap("Log In");
            device.Tap("register");
            device.Type("register_username", "fan");
            device.Type("register_email", "fan@example.com");
            device.Type("register_password", "secret1");
            device.Tap("register_button");
            device.Tap("Ok");
            // Back leaves the registration screen for the login form, where the new account is
            // then used.
            device.Back();
            device.Type("username", "fan");
            device.Type("password", "secret1");
            device.Tap("login");
        }

        /// <summary>
        /// The star on the CeeDee Lamb prop and on the game are set before signing in. The
        /// favorites tab hides them until the login, then lists both.
        /// </summary>
        [Fact]
        public void StarredGamesPropsAndBooksAreListedInFavoritesKeptAfterARestartAndOneIsRemoved()
        {
            using var phone = new Phone(Data);
            var device = OpenGame(phone);
            device.Tab("PROPS");
            device.Tab("Player Props");
            device.Tap("favoriteStar");
            device.Back();
            device.Tap("game_favorite_star");
            device.Menu("favoritesFragment");
            Assert.Contains("fragment_child_my_favorites_login Button \"Log In\"", device.Screen());
            Assert.DoesNotContain("Eagles", device.Screen());
            LogIn(device);
            Assert.Contains("game_away_team TextView \"Eagles\"", device.Screen());
            device.Tab("PROPS");
            Assert.Contains("textViewTeamHashTag TextView \"DAL · RECEIVING YARDS\"", device.Screen());
            device.Menu("favoriteBooksFragment");
            // Switch index 1 is DraftKings, the second book by order; after the restart it must be
            // ticked and FanDuel not.
            device.Tap("book_favourite_switch", 1);
            device.Back();

            var restarted = phone.Start();
            restarted.Menu("favoritesFragment");
            Assert.Contains("game_away_team TextView \"Eagles\"", restarted.Screen());
            // Tapping the star on the favorites list removes the game at once, while the starred
            // prop stays under PROPS.
            restarted.Tap("game_favorite_star");
            Assert.DoesNotContain("Eagles", restarted.Screen());
            restarted.Tab("PROPS");
            Assert.Contains("DAL · RECEIVING YARDS", restarted.Screen());
            restarted.Menu("favoriteBooksFragment");
            Assert.Contains("DraftKings\"\n      book_favourite_switch CheckBox [x]", restarted.Screen());
            Assert.Contains("FanDuel\"\n      book_favourite_switch CheckBox [ ]", restarted.Screen());

            // A third start shows the empty-list directions and no Eagles, so the removal itself
            // was saved.
            var again = phone.Start();
            again.Menu("favoritesFragment");
            Assert.Contains("fragment_my_favorites_directions", again.Screen());
            Assert.DoesNotContain("Eagles", again.Screen());
            Assert.Empty(device.Crashes);
            Assert.Empty(restarted.Crashes);
        }

        /// <summary>
        /// Stars one game of each sport and the Knicks prop, then checks the NBA and NFL filters of
        /// the favorites list. It also checks that opening an entry uses that entry's own league,
        /// whichever tab was chosen last.
        /// </summary>
        [Fact]
        public void EachSportTabListsOnlyThatSportsStarredGamesAndEachOpensInItsOwnLeague()
        {
            using var phone = new Phone(Data);
            var device = phone.Start();
            Phone.Onboard(device);
            device.Menu("games_parent_fragment");
            // The first game_favorite_star on the games list belongs to today's NFL game; the NBA
            // tab then shows the Knicks game.
            device.Tap("game_favorite_star");
            device.Tab("NBA");
            device.Tap("game_favorite_star");
            device.Tap("Knicks");
            device.Tap("favoriteStar");
            device.Back();
            device.Menu("favoritesFragment");
            LogIn(device);
            Assert.Contains("\"Eagles\"", device.Screen());
            Assert.Contains("\"Knicks\"", device.Screen());
            device.Tab("NBA");
            Assert.DoesNotContain("\"Eagles\"", device.Screen());
            Assert.Contains("\"Knicks\"", device.Screen());
            device.Tab("NFL");
            Assert.Contains("\"Eagles\"", device.Screen());
            Assert.DoesNotContain("\"Knicks\"", device.Screen());

            // each opens in its own league, whichever was chosen last
            device.Tap("Eagles");
            // The Eagles game is opened from the NFL filter and shows a PROPS tab.
            Assert.Contains("TabView \"PROPS\"", device.Screen());
            device.Back();
            device.Tab("NBA");
            device.Tab("PROPS");
            device.Tap("playerImage");
            // The headshot address is built from the sport and the player's xml_id in Data.
            Assert.Contains("player_headshot ImageView [https://player-images.example/headshots/nba/jalen-brunson.png]", device.Screen());
            device.Tab("GAME LOGS");
            // NYK was away in game 4 and scored 112 to BOS's 108, so the log reads "@ BOS W
            // 112-108" with the stats from gamelogs.
            Assert.Contains("@ BOS W 112-108 · POINTS 31 · ASSISTS 8", device.Screen());
            device.Back();
            device.Tab("GAMES");
            device.Tap("Knicks");
            // The Knicks game opened from the GAMES tab is checked to show no PROPS tab.
            Assert.DoesNotContain("TabView \"PROPS\"", device.Screen());
            device.Tap("awayLogo");
            device.Tab("SCHEDULED");
            // The Knicks profile's SCHEDULED tab lists today's game with BOS at home.
            Assert.Contains("game_home_team TextView \"Celtics\"", device.Screen());
            Assert.Empty(device.Crashes);
        }

        /// <summary>
        /// The home logo of PHI @ DAL opens the Cowboys profile, whose RESULTS tab is selected
        /// first.
        /// </summary>
        [Fact]
        public void ATeamLogoOpensItsProfileWithResultsAndScheduleAndATeamWithNoResultsShowsNone()
        {
            using var phone = new Phone(Data);
            var device = OpenGame(phone);
            device.Tap("homeLogo");
            string screen = device.Screen();
            Assert.Contains("name TextView \"Cowboys\"", screen);
            // The record is wins-losses-ties from the moneyline record in Data: 5, 8 and 0 become
            // "5-8-0".
            Assert.Contains("moneyline_value TextView \"5-8-0\"", screen);
            Assert.Contains("TabView \"RESULTS\" (selected)", screen);
            Assert.Contains("game_home_team TextView \"Packers\"", screen);
            // In game 2 DAL was away at GB and scored 31, so the results row shows Packers at home
            // and 31 as the away score.
            Assert.Contains("game_away_score TextView \"31\"", screen);
            device.Tab("SCHEDULED");
            Assert.Contains("game_away_team TextView \"Eagles\"", device.Screen());
            // SCHEDULED lists only today's game, and the past game at GB is absent.
            Assert.DoesNotContain("Packers", device.Screen());

            device.Back();
            device.Tap("awayLogo");
            Assert.Contains("name TextView \"Eagles\"", device.Screen());
            // PHI has no postgame game in Data, so the Eagles' results list has no game rows at
            // all.
            Assert.DoesNotContain("game_away_team", device.Screen());
            device.Tab("SCHEDULED");
            Assert.Contains("game_home_team TextView \"Cowboys\"", device.Screen());
            Assert.Empty(device.Crashes);
        }

        /// <summary>
        /// The Player Props headshot opens CeeDee Lamb's profile and its GAME LOGS tab.
        /// </summary>
        [Fact]
        public void APlayersHeadshotOpensHisProfileWithHisGameLogs()
        {
            using var phone = new Phone(Data);
            var device = OpenGame(phone);
            device.Tab("PROPS");
            device.Tab("Player Props");
            device.Tap("playerImage");
            // The name is shown in capitals with the first and last names on separate lines,
            // written as "\n" in the dump.
            Assert.Contains("player_name TextView \"CEEDEE\\nLAMB\"", device.Screen());
            // "o74.5" is the over line built from the FanDuel value 74.5 in props.
            Assert.Contains("upperOdds TextView \"o74.5\"", device.Screen());
            device.Tab("GAME LOGS");
            // DAL was away at GB and won 31-20, and the receptions and receiving yards come from
            // that game's log entry.
            Assert.Contains("@ GB W 31-20 · RECEPTIONS 9 · RECEIVING YARDS 134", device.Screen());
            Assert.Empty(device.Crashes);
        }
    }
}
