/*
 * Exercises notification settings, push and link routing, and the More screen's privacy page on a
 * simulated device. Each test builds a Phone from Data, which serves these JSON sets from a local
 * server and gives the device its own data folder. It then launches through Started or a
 * hand-built Device, taps views by id or text and asserts on the text from Screen(), where a
 * checkbox reads [ ] or [x] and a selected tab ends in (selected). Every launch clears the static
 * DataManager.Manager first, so each one loads its own state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Host;
using Xunit;

namespace VelriDor.Tests.App
{
    /// <summary>
    /// xUnit runs the classes of one collection one after another; these tests share the static
    /// DataManager.Manager, a process-wide environment variable and the data folder that Phone
    /// resets, so they must not overlap.
    /// </summary>
    [Collection("data folder")]
    public class NotificationsTests
    {
        /// <summary>
        /// Phone writes each entry as &lt;key&gt;.json for the server; game 1002 (PHI at DAL) and
        /// game 2001 (NYK at BOS) back the push and link cases, and the one post supplies the
        /// privacy page.
        /// </summary>
        static readonly Dictionary<string, string> Data = new Dictionary<string, string>
        {
            ["sports"] = @"[{""id"":1,""name"":""Football"",""hashtag"":""NFL"",""season_day"":-30},{""id"":3,""name"":""Basketball"",""hashtag"":""NBA"",""season_day"":-50}]",
            ["books"] = @"[{""id"":1,""order"":1,""name"":""FanDuel"",""slug"":""fanduel""}]",
            ["teams"] = @"[{""sport"":""nfl"",""id"":21,""key"":""PHI"",""hashtag"":""PHI"",""city"":""Philadelphia"",""mascot"":""Eagles""},
                           {""sport"":""nfl"",""id"":8,""key"":""DAL"",""hashtag"":""DAL"",""city"":""Dallas"",""mascot"":""Cowboys""},
                           {""sport"":""nba"",""id"":2,""key"":""BOS"",""hashtag"":""BOS"",""city"":""Boston"",""mascot"":""Celtics""},
                           {""sport"":""nba"",""id"":20,""key"":""NYK"",""hashtag"":""NYK"",""city"":""New York"",""mascot"":""Knicks""}]",
            ["games"] = @"[{""id"":1002,""sport"":""nfl"",""day"":2,""time"":""18:00"",""away"":""PHI"",""home"":""DAL"",""state"":""pregame""},
                           {""id"":2001,""sport"":""nba"",""day"":0,""time"":""23:30"",""away"":""NYK"",""home"":""BOS"",""state"":""pregame""}]",
            ["posts"] = @"[{""id"":1,""slug"":""privacy-policy"",""title"":""Privacy Policy"",""content"":""<p>We never sell your data.</p>""}]",
        };

        /// <summary>
        /// Start clears DataManager.Manager and launches on the phone's DeviceData folder; Onboard
        /// then leaves the first-launch pages so callers land on the main screen.
        /// </summary>
        static Device Started(Phone phone)
        {
            var device = phone.Start();
            Phone.Onboard(device);
            return device;
        }

        [Fact]
        public void ASportsPicksAlertIsSwitchedOnAndOffAndKept()
        {
            using var phone = new Phone(Data);
            var device = Started(phone);
            device.Tap("account");
            device.Tap("Notification Settings");
            Assert.Contains("notification_sport_checkbox CheckBox [ ]", device.Screen());
            // Checking the box must record a push tag set to 1; only the record's prefix and
            // suffix are pinned, not the tag name.
            device.Tap("notification_sport_checkbox");
            Assert.Contains(device.Records, r => r.StartsWith("onesignal: tag ") && r.EndsWith("=1"));
            // Leaving and reopening the settings shows that the check is read back from saved
            // state, not just left on the view.
            device.Back();
            device.Tap("Notification Settings");
            Assert.Contains("notification_sport_checkbox CheckBox [x]", device.Screen());

            // A second launch on the same DeviceData, without Onboard, must still show the box
            // checked.
            var restarted = phone.Start();
            restarted.Tap("account");
            restarted.Tap("Notification Settings");
            Assert.Contains("notification_sport_checkbox CheckBox [x]", restarted.Screen());
            restarted.Tap("notification_sport_checkbox");
            Assert.Contains(restarted.Records, r => r.StartsWith("onesignal: delete tag "));
            Assert.DoesNotContain("notification_sport_checkbox CheckBox [x]", restarted.Screen());
            // Checking it again leaves this phone's tag set, so an empty box on the fresh phone
            // below can only come from separate storage.
            restarted.Tap("notification_sport_checkbox");

            // the tags are the phone's: another phone has none of them
            using var other = new Phone(Data);
            // The other Phone resets the data folder and gets a new DeviceData directory.
            var fresh = Started(other);
            fresh.Tap("account");
            fresh.Tap("Notification Settings");
            Assert.DoesNotContain("notification_sport_checkbox CheckBox [x]", fresh.Screen());
        }

        [Fact]
        public void APushOpensTheScreenItNames()
        {
            using var phone = new Phone(Data);
            Started(phone);
            // Mirrors Phone.Start but hands the intent to Launch, and asserts the launch did not
            // crash before returning the screen.
            string Opened(Intent intent)
            {
                JallaTra.Core.Data.DataManager.Manager = null;
                var device = new Device(typeof(VelriDor.Android.Resource), Path.Combine(AppContext.BaseDirectory, "Resources"), phone.DeviceData);
                device.Launch(typeof(VelriDor.Android.MainActivity), intent);
                Assert.Empty(device.Crashes);
                return device.Screen();
            }
            // Builds a push-style intent with sport nfl; a null destination or matchup leaves that
            // key out, so Pushed(null) checks the fallback to Home.
            string Pushed(string destination, string matchup = null)
            {
                var intent = new Intent();
                if (destination != null) intent.PutExtra("DESTINATION_KEY", destination);
                intent.PutExtra("SPORT_HASHTAG_KEY", "nfl");
                if (matchup != null) intent.PutExtra("MATCH_UP_ID_KEY", matchup);
                return Opened(intent);
            }

            Assert.Contains("purchaseButton", Pushed("premium"));
            Assert.Contains("purchaseButton", Pushed("salesview"));
            Assert.Contains("toolbarTitle TextView \"PHI @ DAL\"", Pushed("matchup", "1002"));
            Assert.Contains("toolbarTitle TextView \"PHI @ DAL\"", Pushed("favorites", "1002"));
            Assert.Contains("alerts_icon", Pushed("favorites/props"));
            Assert.Contains("maintoolbar", Pushed("propcast"));
            Assert.Contains("splits ImageView", Pushed("oddscompare"));
            Assert.Contains("splits ImageView", Opened(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("app://oddscompare"))));
            Assert.Contains("\"Home\" (selected)", Pushed(null));
            var link = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("app://matchup?sport=nfl&matchup=1002"));
            Assert.Contains("toolbarTitle TextView \"PHI @ DAL\"", Opened(link));

            // With NFL saved a link to NBA (and then back) opens and keeps the link's sport, not the one the home screen loads first.
            string Linked(string uri, string sport)
            {
                string screen = Opened(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(uri)));
                Assert.Equal(sport, JallaTra.Core.Data.DataManager.Manager.PreferredSport.Hashtag);
                return screen;
            }
            foreach (var destination in new[] { "oddscompare", "propcast" })
            {
                foreach (var sport in new[] { "NBA", "NFL" })
                {
                    Assert.Contains("TabView \"" + sport + "\" (selected)", Linked("app://" + destination + "?sport=" + sport.ToLower(), sport));
                }
            }
            Assert.Contains("toolbarTitle TextView \"NYK @ BOS\"", Linked("app://matchup?sport=nba&matchup=2001", "NBA"));
            Assert.Contains("toolbarTitle TextView \"PHI @ DAL\"", Linked("app://matchup?sport=nfl&matchup=1002", "NFL"));
        }

        [Fact]
        public void MoresPrivacyPolicyShowsThePageTheServerServes()
        {
            using var phone = new Phone(Data);
            var device = Started(phone);
            device.Tap("account");
            string more = device.Screen();
            foreach (var item in new[] { "My Account", "Privacy Policy", "Support/Feedback", "Notification Settings" })
            {
                Assert.Contains("\"" + item + "\"", more);
            }
            device.Tap("Privacy Policy");
            // The post's HTML is shown as text after the title, so <p>We never sell your data.</p>
            // becomes the line checked here.
            Assert.Contains("Privacy Policy We never sell your data.", device.Screen());
        }
    }
}
