/*
 * Checks how a date maps to a season week counted in whole weeks from the sport's start date. The
 * NFL and college football are compared on the same dates.
 */
using System;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using Xunit;

namespace VelriDor.Tests.Data
{
    // The season weeks the scores tab pages football by and labels (Pre, Week N, Wild Card ... Super Bowl).
    public class ScoresRulesTests
    {
        [Fact]
        public void WeeksCountFromTheSeasonStartAndTheNflSkipsTheWeekBeforeTheSuperBowl()
        {
            var start = new DateTime(2026, 9, 9);
            var nfl = new Sport(DataManager.NFL_ID, "Football", "NFL", start);
            var ncaaf = new Sport(DataManager.NCAAF_ID, "College Football", "NCAAF", start);
            var data = new DataManager();
            // A date before the start gives -1, and the first seven days are week 0, so week 1
            // begins exactly seven days in.
            Assert.Equal(-1, data.getSAOSportWeekFromDate(start.AddDays(-1), nfl));
            Assert.Equal(0, data.getSAOSportWeekFromDate(start.AddDays(6).AddHours(23), nfl));
            Assert.Equal(1, data.getSAOSportWeekFromDate(start.AddDays(7), nfl));
            Assert.Equal(20, data.getSAOSportWeekFromDate(start.AddDays(7 * 20), nfl));
            // At 21 weeks the NFL still reports 20 while the NCAAF reports 21.
            Assert.Equal(20, data.getSAOSportWeekFromDate(start.AddDays(7 * 21), nfl));
            Assert.Equal(21, data.getSAOSportWeekFromDate(start.AddDays(7 * 21), ncaaf));
        }
    }
}
