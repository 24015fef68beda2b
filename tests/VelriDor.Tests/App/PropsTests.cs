/*
 * Tests the props screens of a pregame game detail. It covers team props tabbed by description,
 * player props tabbed by stat, game props under LINES, and the per-book comparison that marks the
 * best lines. It also covers the postgame layout that shows the closing line and the result, and
 * starring a prop into favorites across a sign-in. Every test reaches the PROPS tab of PHI @ DAL
 * through OpenPlayerProps and reads the screen as text lines of view id, type and quoted value.
 * The finished-game test copies Data and overrides only games and props, so the other entries stay
 * the same.
 */
using System.Collections.Generic;
using Android.Host;
using JallaTra.Core.Data;
using Xunit;

namespace VelriDor.Tests.App
{
    [Collection("data folder")]
    public class PropsTests
    {
        // PHI @ DAL today: three player props (two of one stat) at three books, team props in two categories (and one with no description, which the
        // screen skips), game props for the LINES tab.
        static readonly Dictionary<string, string> Data = new Dictionary<string, string>
        {
            ["sports"] = @"[{""id"":1,""name"":""Football"",""hashtag"":""NFL"",""season_day"":-30}]",
            ["books"] = @"[{""id"":1,""order"":1,""name"":""FanDuel"",""color"":""#1493FF""},{""id"":20,""order"":2,""name"":""DraftKings"",""color"":""#53D337""},{""id"":2,""order"":3,""name"":""BetMGM"",""color"":""#BFA36D""}]",
            ["teams"] = @"[{""sport"":""nfl"",""key"":""PHI"",""hashtag"":""PHI"",""mascot"":""Eagles""},{""sport"":""nfl"",""key"":""DAL"",""hashtag"":""DAL"",""mascot"":""Cowboys""}]",
            ["players"] = @"[{""id"":101,""xml_id"":""jalen-hurts"",""sport"":""nfl"",""team"":""PHI"",""first_name"":""Jalen"",""last_name"":""Hurts""},
                {""id"":102,""xml_id"":""ceedee-lamb"",""sport"":""nfl"",""team"":""DAL"",""first_name"":""CeeDee"",""last_name"":""Lamb""},
                {""id"":103,""xml_id"":""dak-prescott"",""sport"":""nfl"",""team"":""DAL"",""first_name"":""Dak"",""last_name"":""Prescott""}]",
            ["games"] = @"[{""id"":1,""sport"":""nfl"",""day"":0,""time"":""18:00"",""away"":""PHI"",""home"":""DAL"",""state"":""pregame""}]",
            ["odds"] = @"[{""game"":1,""book"":""fanduel"",""moneyline"":{""away"":-270,""home"":220},""spread"":{""favorite"":""away"",""value"":6.5,""away"":-110,""home"":-110},""total"":{""value"":44.5,""over"":-110,""under"":-110}}]",
            ["props"] = @"[{""game"":1,""player"":101,""stat"":""passing yards"",""projection"":236.4,""books"":{""fanduel"":{""value"":224.5,""over"":-115,""under"":-105},""draftkings"":{""value"":222.5,""over"":-110,""under"":-110},""betmgm"":{""value"":225.5,""over"":-105,""under"":-115}}},
                {""game"":1,""player"":102,""stat"":""receiving yards"",""books"":{""fanduel"":{""value"":74.5,""over"":-110,""under"":-110}}},
                {""game"":1,""player"":103,""stat"":""passing yards"",""books"":{""fanduel"":{""value"":251.5,""over"":-110,""under"":-110}}}]",
            ["gameprops"] = @"[{""game"":1,""team"":""PHI"",""stat"":""team total"",""description"":""Team Total Points"",""books"":{""fanduel"":{""value"":24.5,""over"":-110,""under"":-110}}},
                {""game"":1,""team"":""DAL"",""stat"":""team total"",""description"":""Team Total Points"",""books"":{""fanduel"":{""value"":19.5,""over"":-115,""under"":-105}}},
                {""game"":1,""team"":""PHI"",""stat"":""touchdowns"",""description"":""Team Touchdowns"",""books"":{""fanduel"":{""value"":2.5,""over"":-120,""under"":100}}},
                {""game"":1,""team"":""DAL"",""stat"":""field goals"",""books"":{""fanduel"":{""value"":1.5,""over"":-130,""under"":110}}},
                {""game"":1,""stat"":""spread"",""description"":""1st Half Spread"",""books"":{""fanduel"":{""value"":3.5,""away"":-110,""home"":-105,""favorite"":""away""}}}]",
        };

        /// <summary>
        /// Opens the game detail from the scores list by tapping the away mascot; the PROPS tab
        /// starts on team props, as the first test shows.
        /// </summary>
        static Device OpenPlayerProps(Phone phone)
        {
            var device = phone.Start();
            Phone.Onboard(device);
            device.Menu("games_parent_fragment");
            device.Tap("Eagles");
            device.Tab("PROPS");
            return device;
        }

        [Fact]
        public void ThePropsTabListsTeamAndPlayerPropsByCategoryAndTheLinesTabTheGameProps()
        {
            using var phone = new Phone(Data);
            var device = OpenPlayerProps(phone);
            string screen = device.Screen();
            // Team prop tabs take their names from descriptions, with the first one selected; the
            // DAL field goals prop has no description and gets no tab.
            Assert.Contains("TabView \"Team Total Points\" (selected)", screen);
            Assert.Contains("TabView \"Team Touchdowns\"", screen);
            Assert.DoesNotContain("field goals", screen, System.StringComparison.OrdinalIgnoreCase);
            // A team prop row names the team by mascot and shows its over line, here DAL's team
            // total of 19.5.
            Assert.Contains("textViewPlayerName TextView \"Cowboys\"", screen);
            Assert.Contains("button_over_prop TextView \"o19.5\"", screen);

            device.Tab("Player Props");
            screen = device.Screen();
            // Player props are tabbed by stat. Both passing yards props, one per team, share the
            // first tab, and each row joins its team hashtag with the stat in upper case.
            Assert.Contains("TabView \"passing yards\" (selected)", screen);
            Assert.Contains("TabView \"receiving yards\"", screen);
            Assert.Contains("textViewTeamHashTag TextView \"PHI · PASSING YARDS\"", screen);
            Assert.Contains("textViewTeamHashTag TextView \"DAL · PASSING YARDS\"", screen);
            // The row's under matches the book with order 1, 224.5 at -105, rather than the other
            // books' 222.5 or 225.5.
            Assert.Contains("button_under_prop TextView \"u224.5\"", screen);
            Assert.Contains("button_under_text TextView \"-105\"", screen);

            device.Tab("LINES");
            // The spread game prop favors away at 3.5, so the away side shows -3.5 and the home
            // price is -105.
            device.Tab("spread");
            screen = device.Screen();
            Assert.Contains("game_props_away_value TextView \"-3.5\"", screen);
            Assert.Contains("game_details_v2_preview_v2_home_odds TextView \"-105\"", screen);
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void APlayerPropOpensTheComparisonWithEachBooksLineAndTheBestMarked()
        {
            using var phone = new Phone(Data);
            var device = OpenPlayerProps(phone);
            device.Tab("Player Props");
            // Tapping the first row's player image opens that prop's comparison on its PROP
            // COMPARE tab.
            device.Tap("playerImage");
            string screen = device.Screen();
            Assert.Contains("TabView \"PROP COMPARE\" (selected)", screen);
            Assert.Contains("row_prop_compare_prop_line TextView \"passing yards\"", screen);
            // the lowest over line and the highest under line are the best
            Assert.Contains("oddsTabLayout LinearLayout {darkPrimaryColor}\n          upperOdds TextView \"o224.5\"", screen.Replace("\r", ""));
            Assert.Contains("oddsTabLayout LinearLayout {greenTabColor}\n          upperOdds TextView \"o222.5\"", screen.Replace("\r", ""));
            Assert.Contains("belowOddsTabLayout LinearLayout {greenTabColor}\n          lowerOdds TextView \"u225.5\"", screen.Replace("\r", ""));
        }

        [Fact]
        public void AFinishedGamesPlayerPropsShowTheClosingLineAndTheActualInsteadOfTheOverAndUnder()
        {
            // Copies Data and replaces only games and props: the game is postgame with a final
            // score, and the single prop carries current, the stat's actual value.
            var data = new Dictionary<string, string>(Data)
            {
                ["games"] = @"[{""id"":1,""sport"":""nfl"",""day"":0,""time"":""00:00"",""away"":""PHI"",""home"":""DAL"",""state"":""postgame"",""status"":{""state"":""postgame""},""score"":{""away"":24,""home"":20}}]",
                ["props"] = @"[{""game"":1,""player"":101,""stat"":""passing yards"",""current"":283,""books"":{""fanduel"":{""value"":224.5,""over"":-115,""under"":-105}}}]",
            };
            using var phone = new Phone(data);
            var device = OpenPlayerProps(phone);
            device.Tab("Player Props");
            string screen = device.Screen();
            Assert.Contains("state TextView \"POSTGAME\"", screen);
            Assert.Contains("under TextView \"CLOSING\"", screen);
            Assert.Contains("textViewPropClosingTotal TextView \"224.5\"", screen);
            Assert.Contains("resultTextView TextView \"283\"", screen);
            Assert.DoesNotContain("button_over_prop", screen);
        }

        [Fact]
        public void AStarredPropIsListedInFavoritesOnceSignedInAndASecondTapTakesItOut()
        {
            using var phone = new Phone(Data);
            var device = OpenPlayerProps(phone);
            device.Tab("Player Props");
            device.Tap("favoriteStar");
            // The first tap adds the prop and confirms it in a snackbar; the second removes it and
            // empties the nfl list; the third adds it back for the favorites check.
            Assert.Contains("snackbar: \"Prop Added to Favorites\"", device.Screen());
            device.Tap("favoriteStar");
            Assert.Empty(DataManager.Manager.myGamesData.props["nfl"]);
            device.Tap("favoriteStar");

            // The favorites screen's PROPS tab asks the user to log in, so the test registers an
            // account, confirms, returns to the login form and signs in with the same name and
            // password.
            device.Tap("favoriteIconCounter");
            device.Tab("PROPS");
            device.Tap("Log In");
            device.Tap("Register");
            device.Type("register_username", "fan1");
            device.Type("register_email", "fan1@example.com");
            device.Type("register_password", "secret123");
            device.Tap("register_button");
            device.Tap("Ok");
            device.Back();
            device.Type("username", "fan1");
            device.Type("password", "secret123");
            device.Tap("login");
            if (device.Find("login") != null) device.Back(); // the login screen may stay after signing in (the account screens' part)
            // Once signed in, the PROPS tab lists the prop starred before sign-in, still drawn as
            // starred.
            device.Tab("PROPS");
            string screen = device.Screen();
            Assert.Contains("fragment_favorites_tablayout", screen);
            Assert.Contains("textViewTeamHashTag TextView \"PHI · PASSING YARDS\"", screen);
            Assert.Contains("favoriteStar ImageView [star_icon_active]", screen);
        }
    }
}
