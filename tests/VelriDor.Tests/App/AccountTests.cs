using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Android.Host;
using Xunit;

namespace VelriDor.Tests.App
{
    /// <summary>
    /// xUnit runs tests that share a collection name one at a time, never in parallel with one
    /// another.
    /// </summary>
    [Collection("data folder")]
    public class AccountTests
    {
        // Three books, the two NFL teams and their game today (the game detail's menu is where the app signs out).
        static readonly Dictionary<string, string> Data = new Dictionary<string, string>
        {
            ["sports"] = @"[{""id"":1,""name"":""Football"",""hashtag"":""NFL"",""season_day"":-30}]",
            ["books"] = @"[{""id"":1,""order"":1,""name"":""FanDuel"",""slug"":""fanduel"",""color"":""#1493FF""},{""id"":20,""order"":2,""name"":""DraftKings"",""slug"":""draftkings"",""color"":""#53D337""},{""id"":3,""order"":3,""name"":""BetMGM"",""slug"":""betmgm"",""color"":""#C0A971""}]",
            ["teams"] = @"[{""sport"":""nfl"",""key"":""PHI"",""hashtag"":""PHI"",""mascot"":""Eagles""},{""sport"":""nfl"",""key"":""DAL"",""hashtag"":""DAL"",""mascot"":""Cowboys""}]",
            ["games"] = @"[{""id"":1,""sport"":""nfl"",""day"":0,""time"":""18:00"",""away"":""PHI"",""home"":""DAL"",""state"":""pregame""}]",
        };

        /// <summary>
        /// Onboarding runs only on the first Start of a phone. Callers pass first: false when they
        /// restart the same phone to read back saved state.
        /// </summary>
        static Device OpenMore(Phone phone, bool first = true)
        {
            var device = phone.Start();
            if (first) Phone.Onboard(device);
            device.Tap("account");
            return device;
        }

        // Whether the check box on the line after the row named name is checked.
        internal static bool Checked(Device device, string name)
        {
            // Each row of the screen dump is a line. The check box is expected on the line after
            // the row whose text ends with the quoted name. If no row matches, FindIndex gives -1
            // and the first line of the dump is the one tested.
            var lines = device.Screen().Split('\n');
            return lines[Array.FindIndex(lines, l => l.EndsWith("\"" + name + "\"")) + 1].Contains("[x]");
        }

        static string Post(string path, string json)
        {
            using var http = new HttpClient();
            // The body is returned whatever the status code, so a failed call shows up later as a
            // parse error or a failed assertion.
            return http.PostAsync(Environment.GetEnvironmentVariable("VELRIDOR_API_URL") + path, new StringContent(json, Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
        }

        static string Get(string path)
        {
            using var http = new HttpClient();
            // Unlike Post, GetStringAsync throws HttpRequestException on a status that is not a
            // success.
            return http.GetStringAsync(Environment.GetEnvironmentVariable("VELRIDOR_API_URL") + path).Result;
        }

        /// <summary>
        /// Both fields are filled before the tap, so each call overwrites whatever an earlier
        /// attempt left in them.
        /// </summary>
        static void LogIn(Device device, string name, string password)
        {
            device.Type("username", name);
            device.Type("password", password);
            device.Tap("login");
        }

        [Fact]
        public void ANewUserRegistersThenSignsOutAndBackInAndAWrongPasswordIsRefused()
        {
            using var phone = new Phone(Data);
            var device = OpenMore(phone);
            device.Tap("Login");
            device.Tap("register");
            device.Type("register_username", "carol_3");
            device.Type("register_email", "carol");
            device.Type("register_password", "secret1");
            device.Tap("register_button");
            // "carol" has no @, so the form is refused before anything is sent. The dialog's Ok
            // must be tapped before the form can be used again.
            Assert.Contains("Invalid email format", device.Screen());
            device.Tap("Ok");
            device.Type("register_email", "carol@example.com");
            device.Tap("register_button");
            Assert.Contains("Registration successful!", device.Screen());
            device.Tap("Ok");
            device.Back();
            device.Back();
            // Two Backs leave the registration and login screens, and the account screen now shows
            // Logout because registering also signed the user in.
            Assert.Contains("title TextView \"Logout\"", device.Screen());

            // As the Data comment notes, the app signs out from the game detail's menu, so the
            // test opens today's PHI-DAL game before choosing account.
            device.Menu("games_parent_fragment");
            device.Tap("Eagles");
            device.Menu("account");
            LogIn(device, "carol_3", "wrong12");
            Assert.Contains("toast: \"Login Failed\"", device.Screen());
            LogIn(device, "carol@example.com", "secret1");
            Assert.Contains("account TextView \"Logout\"", device.Screen());
            // The password must not be written to the app's stored preference file in plain text.
            Assert.DoesNotContain("secret1", System.IO.File.ReadAllText(System.IO.Path.Combine(device.DataDir, "shared_prefs.json")));
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void APasswordResetIsSentForAWellFormedEmailOnly()
        {
            using var phone = new Phone(Data);
            var device = OpenMore(phone);
            device.Tap("Login");
            device.Tap("forgot_password");
            // "carol@" has nothing after the @, so it is refused just as "carol" is in
            // registration.
            device.Type("email", "carol@");
            device.Tap("send");
            Assert.Contains("Invalid email format", device.Screen());
            device.Tap("Ok");
            device.Type("email", "carol@example.com");
            device.Tap("send");
            Assert.Contains("Check your email", device.Screen());
            device.Tap("Ok");
            Assert.Contains("login AppCompatButton \"Log in\"", device.Screen());
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void MyAccountShowsTheSignedInUsersNameNewsletterAndSports()
        {
            using var phone = new Phone(Data);
            // The new user's id is read from data.results.id in the API's reply, then used to set
            // a full name and metadata. The metadata is itself a JSON string holding a Newsletter
            // subscription and the NBA sport.
            var id = (long)Newtonsoft.Json.Linq.JObject.Parse(Post("/users", @"{""payload"":{""username"":""dave"",""email"":""dave@example.com"",""password"":""secret1""}}"))["data"]["results"]["id"];
            Post("/users/" + id, @"{""name"":""Dave Four"",""metadata"":""{\""User\"":{\""email_subs\"":[\""Newsletter\""],\""sports\"":[\""NBA\""]}}""}");
            var device = OpenMore(phone);
            device.Tap("Login");
            LogIn(device, "dave", "secret1");
            device.Tap("My Account");
            string screen = device.Screen();
            Assert.Contains("full_name_field EditText \"Dave Four\"", screen);
            Assert.Contains("SAO_NewsLetter CheckBox [x]", screen);
            Assert.Contains("CheckBox [x] \"NBA\"", screen);
            // NFL is the hashtag of the one sport in Data, and the user's metadata lists only NBA,
            // so NFL shows unchecked.
            Assert.Contains("CheckBox [ ] \"NFL\"", screen);
            Assert.Contains("email_account_field EditText \"dave@example.com\"", screen);
            device.Type("full_name_field", "Cara Finch");
            device.Tap("SAO_NewsLetter");
            device.Back();
            device.Tap("My Account");
            device.Back();

            // This restarts the same phone, so the name and newsletter values must come from saved
            // state, not from the screen just left.
            var restarted = OpenMore(phone, first: false);
            restarted.Tap("My Account");
            screen = restarted.Screen();
            Assert.Contains("full_name_field EditText \"Cara Finch\"", screen);
            Assert.Contains("SAO_NewsLetter CheckBox [ ]", screen);
            restarted.Back();
            var saved = Get("/users/" + id);
            Assert.Contains("\"name\":\"Cara Finch\"", saved);
            // Metadata is stored as a string, so its quotes come back escaped. An empty
            // subscription list therefore appears as email_subs\":[] in the raw reply.
            Assert.Contains("\"email_subs\\\":[]", saved);
            Assert.Empty(device.Crashes);
            Assert.Empty(restarted.Crashes);
        }

        [Fact]
        public void EachPreferenceIsSavedAndShownAgainAfterARestart()
        {
            using var phone = new Phone(Data);
            var device = OpenMore(phone);
            device.Tap("Location Preferences");
            // This screen's box ids are "checkBox" while the Primary Book rows use "checkbox".
            // Index 4 is the row later read back as California.
            device.Tap("checkBox", 4);
            device.Back();
            device.Tap("Primary Book");
            // Books are listed by their order field, so index 1 is DraftKings, index 0 is FanDuel
            // and index 2 is BetMGM.
            device.Tap("checkbox", 1);
            device.Back();
            device.Tap("Secondary Books");
            device.Tap("checkBox", 0);
            device.Tap("checkBox", 2);
            device.Back();
            device.Tap("Favorite Teams");
            device.Tap("PHI Eagles");
            device.Back();

            device = OpenMore(phone, first: false);
            device.Tap("Location Preferences");
            Assert.True(Checked(device, "California"));
            device.Back();
            device.Tap("Primary Book");
            Assert.Equal(new[] { false, true, false }, new[] { "FanDuel", "DraftKings", "BetMGM" }.Select(b => Checked(device, b)));
            device.Back();
            device.Tap("Secondary Books");
            Assert.Equal(new[] { true, false, true }, new[] { "FanDuel", "DraftKings", "BetMGM" }.Select(b => Checked(device, b)));
            device.Back();
            device.Tap("Favorite Teams");
            string screen = device.Screen();
            // A selected team is drawn with team_logo_selected_rectangle and an unselected one
            // with team_logo_rectangle. These multi-line matches tie each rectangle to its team's
            // title.
            Assert.Contains("{team_logo_selected_rectangle}\n        team_logo ImageView\n        team_title TextView \"PHI Eagles\"", screen);
            Assert.Contains("{team_logo_rectangle}\n        team_logo ImageView\n        team_title TextView \"DAL Cowboys\"", screen);
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void AStateOrPrimaryBookIsSingleChoiceAndTappedAgainIsCleared()
        {
            using var phone = new Phone(Data);
            var device = OpenMore(phone);
            device.Tap("Location Preferences");
            device.Tap("checkBox", 4);
            // State is a single choice: tapping Alabama (index 0) after California (index 4)
            // unchecks California.
            device.Tap("checkBox", 0);
            Assert.Equal(new[] { true, false }, new[] { "Alabama", "California" }.Select(s => Checked(device, s)));
            device.Tap("checkBox", 0);
            Assert.False(Checked(device, "Alabama"));
            // Tapping the checked state again clears the stored location to null instead of
            // keeping the last choice.
            Assert.Null(JallaTra.Core.Data.DataManager.Manager.userPreferenceData.Location);
            device.Back();
            device.Tap("Primary Book");
            device.Tap("checkbox", 0);
            device.Tap("checkbox", 2);
            Assert.Equal(new[] { false, false, true }, new[] { "FanDuel", "DraftKings", "BetMGM" }.Select(b => Checked(device, b)));
            // BetMGM's id in Data is 3 while DraftKings' is 20, so checking the id shows that the
            // box at index 2 saved the right book.
            Assert.Equal(3L, JallaTra.Core.Data.DataManager.Manager.userPreferenceData.primaryBook.id);
            Assert.Empty(device.Crashes);
        }
    }
}
