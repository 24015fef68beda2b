/*
 * Checks the prop projection screen against the data set shared from PicksTests. With premium
 * owned, each player row shows its projection, its edge over the line and the over line on
 * per-stat tabs, and starring a prop saves it. Without premium only the lines show.
 */
using Android.Host;
using JallaTra.Core.Data;
using Xunit;

namespace VelriDor.Tests.App
{
    [Collection("data folder")]
    public class PropCastTests
    {
        [Fact]
        public void PropCastShowsEachPlayersProjectionLineAndEdgePerPropTypeAndSavesAStarredProp()
        {
            using var phone = new Phone(PicksTests.Data);
            var device = phone.Start();
            Phone.Onboard(device);
            // Premium is set as owned after onboarding and before the tab opens, so the screen
            // draws with projections unlocked.
            BillingStandIn.SetOwnedForTest(DataManager.PREMIUM_MONTHLY_SKU);
            device.Menu("newFavPropsTab");
            string screen = device.Screen();
            Assert.Contains("TabView \"passing yards\" (selected)", screen);
            Assert.Contains("TabView \"receiving yards\"", screen);
            Assert.Contains("textViewPlayerName TextView \"J. Hurts\"", screen);
            Assert.Contains("projectionTextView TextView \"236.4\"", screen);
            // The edge is the projection minus the over line: 236.4 − 224.5 = 11.9, shown with two
            // decimals.
            Assert.Contains("projectionDiffTextView TextView \"11.90\"", screen);
            Assert.Contains("button_over_prop TextView \"o224.5\"", screen);

            device.Tap("favoriteStar");
            screen = device.Screen();
            Assert.Contains("favoriteStar ImageView [star_icon_active]", screen);
            // The starred prop is stored under the nfl key of the shared manager's saved games
            // data.
            Assert.Contains(DataManager.Manager.myGamesData.props["nfl"], p => p.propid == "nfl.1002.101.passing-yards");

            device.Tab("NBA");
            Assert.Contains("projectionTextView TextView \"28.3\"", device.Screen());
            device.Tab("NFL");
            Assert.Contains("TabView \"receiving yards\"", device.Screen());
            device.Tab("MLB");
            // The MLB tab draws no prop list at all.
            Assert.DoesNotContain("playerPropsRecyclerView", device.Screen());
            Assert.Empty(device.Crashes);
        }

        [Fact]
        public void WithoutPremiumTheProjectionsStayBehindTheUpsell()
        {
            using var phone = new Phone(PicksTests.Data);
            var device = phone.Start();
            Phone.Onboard(device);
            device.Menu("newFavPropsTab");
            string screen = device.Screen();
            Assert.Contains("button_over_prop TextView \"o224.5\"", screen);
            Assert.Contains("upsellIcon ImageView", screen);
            Assert.DoesNotContain("projectionTextView", screen);
        }
    }
}
