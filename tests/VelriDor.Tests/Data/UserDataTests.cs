/*
 * Persistence and login tests run against a data folder shared by both tests. The first test fills
 * one DataManager and writes its books, teams and games. It then checks that a second, new
 * DataManager gets the same values back. The second test starts a local sports API server and
 * registers an account over HTTP. It points the client at that server through an environment
 * variable and logs in through Utils. It then checks that the new account owns no product or
 * incentive.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using Newtonsoft.Json.Linq;
using Xunit;

namespace VelriDor.Tests.Data
{
    /// <summary>
    /// Putting both classes in the same xUnit collection stops them from running in parallel, since
    /// both reset the same data folder.
    /// </summary>
    [Collection("data folder")]
    public class UserDataTests
    {
        [Fact]
        public async Task SavedBooksTeamsAndFavoritesSurviveARestart()
        {
            DataFolder.Fresh();
            var before = new DataManager();
            before.myBooksList = new List<SAOBookObject> { new SAOBookObject { id = 20, name = "DraftKings" } };
            before.userPreferenceData.teams["nfl"] = new List<SAOTeam> { new SAOTeam { key = "KC" } };
            before.myGamesData.games["nfl"] = new List<SAOSavedGame> { new SAOSavedGame { gameid = 1002 } };
            before.myGamesData.props["nfl"] = new List<SAOSavedProp> { new SAOSavedProp { propid = "nfl.1002.101.passing-yards" } };
            before.PreferredSport = before.GetSport("NBA");
            await before.writeMyBooksData();
            await before.writeMyTeamsData();
            await before.writeMyGamesData();

            // A second DataManager can only see what was written to disk, which makes this a
            // restart.
            var after = new DataManager();
            await after.readMyBooksData();
            Assert.Equal("DraftKings", Assert.Single(after.myBooksList).name);
            Assert.Equal("KC", Assert.Single(after.userPreferenceData.teams["nfl"]).key);
            // Two favorites are expected: the one saved game plus the one saved prop.
            Assert.Equal(2, after.getNumFavorites());
            Assert.Equal("NBA", after.PreferredSport.Hashtag);
        }

        [Fact]
        public async Task ARegisteredUserOwnsNothing()
        {
            DataFolder.Fresh();
            string data = Directory.CreateTempSubdirectory().FullName;
            // Port 0 lets the OS pick a free port, so BaseUrl is read back from the running
            // server.
            var server = SportsApi.SportsApiServer.Start(data, "http://127.0.0.1:0");
            try
            {
                System.Environment.SetEnvironmentVariable("VELRIDOR_API_URL", SportsApi.SportsApiServer.BaseUrl(server));
                using var http = new System.Net.Http.HttpClient();
                var body = new JObject { ["email"] = "ann@example.com", ["password"] = "secret1" }.ToString();
                var registered = await http.PostAsync(SportsApi.SportsApiServer.BaseUrl(server) + "/users", new System.Net.Http.StringContent(body));
                Assert.True(registered.IsSuccessStatusCode);
                // A new Manager is created so that the login state of earlier tests is not kept.
                DataManager.Manager = new DataManager();

                Assert.False(await Utils.Login("ann@example.com", "wrong-password"));
                Assert.True(await Utils.Login("ann@example.com", "secret1"));
                Assert.Equal("ann@example.com", DataManager.Manager.thisUser.data.results.email);
                // A newly registered account is expected to hold no premium product and no
                // incentives.
                Assert.False(DataManager.Manager.hasProductWithId(DataManager.PREMIUM_PRODUCT_ID));
                Assert.False(DataManager.Manager.hasMainIncentives());
                Assert.False(DataManager.Manager.hasAnyIncentives());
            }
            finally
            {
                // The variable is cleared even on failure, so later tests don't reach a stopped
                // server.
                System.Environment.SetEnvironmentVariable("VELRIDOR_API_URL", null);
                await server.StopAsync();
            }
        }
    }
}
