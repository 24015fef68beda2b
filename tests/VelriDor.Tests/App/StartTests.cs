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
            ["books"] = @"[{""id"":1,""order"":1,""name"":""FanDuel"",""slug"":""fanduel""}]",
        };

        [Fact]
        public void ThePhoneShowsOnboardingOnceThenMainActivityWithItsBottomNavigation()
        {
            using var phone = new Phone(Data);
            var device = phone.Start();
            Assert.StartsWith("== OnboardingActivity ==", device.Screen());
            Phone.Onboard(device);
            string screen = device.Screen();
            Assert.StartsWith("== MainActivity ==", screen);
            foreach (var item in new[] { "Home", "Scores", "Picks", "PropCast", "Favorites" })
            {
                Assert.Contains("BottomNavigationItemView \"" + item + "\"", screen);
            }
            Assert.Contains("odds_comparison_parent_fragment BottomNavigationItemView \"Home\" (selected)", screen);

            device.Menu("games_parent_fragment");
            Assert.Contains("scoresSportTabs", device.Screen());
            device.Back();
            Assert.Contains("\"Home\" (selected)", device.Screen());

            var restarted = phone.Start();
            Assert.StartsWith("== MainActivity ==", restarted.Screen());
            Assert.Empty(restarted.Crashes);
        }

        [Fact]
        public void ATelevisionShowsTheSportBrowser()
        {
            using var phone = new Phone(Data);
            var device = phone.Start(television: true);
            string screen = device.Screen();
            Assert.StartsWith("== SportsBrowseActivity ==", screen);
            Assert.Contains("SportSelectorRowItemTitle TextView \"NFL\"", screen);
        }
    }
}
