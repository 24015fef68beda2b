/*
 * Deserializes a projection and a legacy schedule from the same salary JSON and checks the
 * schedule's lookups. These cover salary by site, salary by slate, player id by slate and position
 * lists. Each shared lookup is also checked once on LegacyProjectionSchedule to confirm the two
 * types answer alike.
 */
using System.Collections.Generic;
using JallaTra.Core.Models;
using Newtonsoft.Json;
using Xunit;

namespace VelriDor.Tests.Core
{
    // The salary and id lookups a caller makes on a projection's schedule, fed from JSON as the server sends it.
    public class ProjectionLookupTests
    {
        /// <summary>
        /// Salaries arrive as strings. Only site 2 has per-slate imports, each with its own salary
        /// and a player_id in "slate-player" form.
        /// </summary>
        const string Salaries = @"[
            { ""site_id"": 50, ""position"": ""PG/SG"", ""salary"": ""6400"" },
            { ""site_id"": 2, ""position"": ""1B,OF"", ""salary"": ""8700"",
              ""import_id"": [ { ""slate_id"": 77, ""salary"": ""9100"", ""player_id"": ""77-12345"" },
                               { ""slate_id"": 80, ""salary"": ""8800"", ""player_id"": ""80-555"" } ] } ]";

        /// <summary>
        /// The projection's schedule id is a string, while the legacy schedule's id below is a
        /// number.
        /// </summary>
        static Projection Projection() => JsonConvert.DeserializeObject<Projection>(
            @"{ ""fpts"": 30.5, ""player"": { ""id"": ""9"" }, ""schedule"": { ""id"": ""1"", ""salaries"": " + Salaries + " } }");

        static LegacyProjectionSchedule Legacy() => JsonConvert.DeserializeObject<LegacyProjectionSchedule>(
            @"{ ""id"": 1, ""salaries"": " + Salaries + " }");

        [Fact]
        public void SalaryIsTheSitesOwn()
        {
            var schedule = Projection().schedule;
            // A string salary of "6400" formats as "$6.4K", and a site with no entry (20) gives
            // null.
            Assert.Equal("$6.4K", schedule.GetSalaryString(50));
            Assert.Equal("$8.7K", schedule.GetSalaryString(2));
            Assert.Equal(8700f, schedule.GetSalaryFloat(2));
            Assert.Null(schedule.GetSalary(20));
            Assert.Equal("$6.4K", Legacy().GetSalaryString(50));
        }

        [Fact]
        public void SlateSalaryComesFromTheSlatesImport()
        {
            var schedule = Projection().schedule;
            // Slate 77's import salary 9100 wins; an unknown slate 99 falls back to site 2's own
            // 8700.
            Assert.Equal("9100", schedule.GetArcadeSalary(2, "77"));
            Assert.Equal("8700", schedule.GetArcadeSalary(2, "99"));
            Assert.Equal("$9.1K", schedule.GetSalaryString(2, "77"));
            // The float lookup for an unknown slate gives 0 instead of falling back to 8700.
            Assert.Equal(0f, schedule.GetSalaryFloatForSlate(2, "99"));
            // Site 50 has no imports, so any slate gets its own 6400.
            Assert.Equal("6400", schedule.GetArcadeSalary(50, "77"));
            Assert.Equal("9100", Legacy().GetArcadeSalary(2, "77"));
        }

        [Fact]
        public void PlayerIdForSlateDropsTheSlatePrefix()
        {
            // "77-12345" loses its "77-" prefix; GetFanduelPlayerIdForSlate finds "80-555" among
            // site 2's imports; an unknown slate gives "".
            Assert.Equal("12345", Projection().schedule.GetPlayerIdForSiteAndSlate(2, "77"));
            Assert.Equal("555", Projection().schedule.GetFanduelPlayerIdForSlate("80"));
            Assert.Equal("", Projection().schedule.GetPlayerIdForSiteAndSlate(2, "99"));
            Assert.Equal("12345", Legacy().GetPlayerIdForSiteAndSlate(2, "77"));
        }

        [Fact]
        public void PositionsSplitOnCommaOrSlash()
        {
            var schedule = Projection().schedule;
            Assert.Equal("PG/SG", schedule.GetPositionString(50));
            // Positions split on either "/" or ",", and an unknown site gives an empty string.
            Assert.Equal(new List<string> { "PG", "SG" }, schedule.GetPositionArray(50));
            Assert.Equal(new List<string> { "1B", "OF" }, schedule.GetPositionArray(2));
            Assert.Equal("", schedule.GetPositionString(20));
        }
    }
}
