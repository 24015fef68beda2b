/*
 * Checks the first launch on a phone and the launch on a television. On a phone, the app opens
 * OnboardingActivity and walks login, registration and the choice pages to MainActivity. A second
 * Start on the same Phone then skips onboarding, and the account screens show what was picked. The
 * television launch opens the sport browser instead.
 */
using System.Collections.Generic;
using Xunit;

namespace VelriDor.Tests.App
{
    [Collection("data folder")]
    public class StartTests
    {
        static readonly Dictionary<string, string> Data = new Dictionary<string, string>
        {
            ["sports"] = @"[{""id"":1,""name"":""Football"",""hashtag"":""NFL"",""season_day"":-30}]",
            ["books"] = @"[{""id"":1,""order"":1,""name"":""FanDuel"",""slug"":""fanduel"",""color"":""#1493FF""},{""id"":20,""order"":2,""name"":""DraftKings"",""slug"":""draftkings"",""color"":""#53D337""}]",
            ["teams"] = @"[{""sport"":""nfl"",""key"":""PHI"",""hashtag"":""PHI"",""mascot"":""Eagles""},{""sport"":""nfl"",""key"":""DAL"",""hashtag"":""DAL"",""mascot"":""Cowboys""}]",
        };

        [Fact]
        public void AFirstLaunchWalksTheOnboardingPagesOnceThenMainActivityShowsWhatWasChosen()
        {
            using var phone = new Phone(Data);
            var device = phone.Start();
            string screen = device.Screen();
            Assert.StartsWith("== OnboardingActivity ==", screen);
            // Continue is not offered until registration succeeds.
            Assert.DoesNotContain("Continue", screen);
            device.Tap("login");
            Assert.Contains("login AppCompatButton \"Log in\"", device.Screen());
            device.Tap("register");
            // A password alone is rejected with "Invalid email format"; only after an email is
            // typed does registration succeed.
            device.Type("pw", "secret1");
            device.Tap("Register");
            Assert.Contains("Invalid email format", device.Screen());
            device.Tap("Ok");
            device.Type("email", "erin@example.com");
            device.Tap("Register");
            Assert.Contains("Registration successful!", device.Screen());
            device.Tap("Ok");
            Assert.Contains("continue_button TextView \"Continue\"", device.Screen());
            // The number picks one of several same-named boxes ("checkBox" and "checkbox" are
            // separate ids). The account checks below show that these picks end up as California,
            // DraftKings as primary and FanDuel as secondary.
            device.Tap("checkBox", 4);
            device.Tap("Skip");
            device.Tap("checkbox", 1);
            device.Tap("Continue");
            device.Tap("checkBox", 0);
            device.Tap("Continue");
            device.Tap("PHI Eagles");
            device.Tap("Continue");
            screen = device.Screen();
            Assert.StartsWith("== MainActivity ==", screen);
            foreach (var item in new[] { "Home", "Scores", "Picks", "PropCast", "Favorites" })
            {
                Assert.Contains("BottomNavigationItemView \"" + item + "\"", screen);
            }
            // MainActivity opens on the Home item, whose id is odds_comparison_parent_fragment.
            Assert.Contains("odds_comparison_parent_fragment BottomNavigationItemView \"Home\" (selected)", screen);
            device.Menu("games_parent_fragment");
            Assert.Contains("scoresSportTabs", device.Screen());
            // Back from the games screen returns to Home rather than leaving the app.
            device.Back();
            Assert.Contains("\"Home\" (selected)", device.Screen());
            Assert.Empty(device.Crashes);

            // Starting the same Phone again keeps the saved choices, so it goes straight to
            // MainActivity.
            device = phone.Start();
            Assert.StartsWith("== MainActivity ==", device.Screen());
            device.Tap("account");
            Assert.Contains("title TextView \"Logout\"", device.Screen());
            device.Tap("Location Preferences");
            Assert.True(AccountTests.Checked(device, "California"));
            device.Back();
            device.Tap("Primary Book");
            Assert.True(AccountTests.Checked(device, "DraftKings"));
            device.Back();
            device.Tap("Secondary Books");
            Assert.True(AccountTests.Checked(device, "FanDuel"));
            device.Back();
            device.Tap("Favorite Teams");
            // The chosen team is marked by the selected-rectangle line above its logo and title.
            Assert.Contains("{team_logo_selected_rectangle}\n        team_logo ImageView\n        team_title TextView \"PHI Eagles\"", device.Screen());
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void ATelevisionShowsTheSportBrowser()
        {
            using var phone = new Phone(Data);
            // With television set, the app opens SportsBrowseActivity, which lists each sport by
            // its hashtag.
            var device = phone.Start(television: true);
            string screen = device.Screen();
            Assert.StartsWith("== SportsBrowseActivity ==", screen);
            Assert.Contains("SportSelectorRowItemTitle TextView \"NFL\"", screen);
        }
    }
}
