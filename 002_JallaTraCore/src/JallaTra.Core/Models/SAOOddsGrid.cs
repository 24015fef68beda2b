/*
 * Game-detail shapes. SAOOddsGame carries a subset of SAOGame's fields, and possessions nest down
 * to single plays. Each SAOPossession has a summary, a score and its SAOPlay list, and each play
 * has status, scoring counts, players and a score. SAOPlayer links to SAOTeam, whose
 * starting_pitcher is again an SAOPlayer, so the types refer to each other, though any one JSON
 * document is a finite tree.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JallaTra.Core.Models
{
    public class SAOOddsGame
    {
        public Int64 id { get; set; }
        public string state { get; set; }
        public string sport { get; set; }
        public SAOStatus status { get; set; }
        public Int64 date { get; set; }
        public SAOTeam away { get; set; }
        public SAOTeam home { get; set; }
        public string favorite { get; set; }
        public double progress { get; set; }
        public SAOAllOdds odds { get; set; }
        public SAOBoxscore boxscore { get; set; }
        public List<SAOPossession> possessions { get; set; }
    }

    public class SAOSummary
    {
        public Int64? plays { get; set; }
        public Int64? points { get; set; }
        public Int64? yards { get; set; }
        public string time { get; set; }
    }

    public class SAOPlay
    {
        public string type { get; set; }
        public string description { get; set; }
        public SAOStatus status { get; set; }
        public string possession { get; set; }
        public string team { get; set; }
        /// <summary>
        /// points, runs and goals are nullable, so whichever counts the JSON omits stay null.
        /// </summary>
        public Int64? points { get; set; }
        public Int64? runs { get; set; }
        public Int64? goals { get; set; }
        public List<SAOPlayer> players { get; set; }
        public SAOScore score { get; set; }
    }

    public class SAOPlayer
    {
        /// <summary>
        /// id and xid are non-nullable longs, while xml_id is a string; stats and totals share the
        /// SAOPlayerStats type.
        /// </summary>
        public Int64 id { get; set; }
        public Int64 xid { get; set; }
        public string xml_id { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
        public string hand { get; set; }
        public SAOPlayerStats stats { get; set; }
        public SAOPlayerStats totals { get; set; }
        public SAOTeam team { get; set; }
    }

    public class SAOPlayerStats
    {
        public Int64? completions { get; set; }
        public Int64? receptions { get; set; }
        public Int64? strikeouts { get; set; }
        public Int64? rbis { get; set; }
        public Int64? hits { get; set; }
        /// <summary>
        /// Spaced JSON keys bind through attributes to underscore names; every stat is nullable.
        /// </summary>
        [JsonProperty(PropertyName = "home runs")]
        public Int64? home_runs { get; set; }
        [JsonProperty(PropertyName = "passing yards")]
        public Int64? passing_yards { get; set; }
        [JsonProperty(PropertyName = "receiving yards")]
        public Int64? receiving_yards { get; set; }
        [JsonProperty(PropertyName = "rushing yards")]
        public Int64? rushing_yards { get; set; }
    }

    /// <summary>
    /// Both scores are non-nullable and default to 0 when omitted.
    /// </summary>
    public class SAOScore
    {
        public Int64 home { get; set; }
        public Int64 away { get; set; }
    }

    public class SAOPossession
    {
        public string possession { get; set; }
        public string result { get; set; }
        public Int64? points { get; set; }
        public SAOSummary summary { get; set; }
        public List<SAOPlay> plays { get; set; }
        public SAOScore score { get; set; }
    }
}
