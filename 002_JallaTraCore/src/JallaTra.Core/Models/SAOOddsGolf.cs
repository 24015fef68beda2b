/*
 * Golf-specific JSON shapes. SAOGolfOddsObject mirrors parts of SAOOdds, but its current is a
 * standings object with rank, score, status and per-round scores rather than a number. SAOGolfData
 * groups quote lists under string keys, and SAOGolfMarketOddsData pairs one event with its
 * markets.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JallaTra.Core.Models
{
    /// <summary>
    /// Round number and score, both non-nullable and 0 if omitted.
    /// </summary>
    public class SAOGolfRoundsObject
    {
        public Int64 number { get; set; }
        public Int64 score { get; set; }
    }

    public class SAOGolfCurrentObject
    {
        public Int64? rank { get; set; }
        public Int64? score { get; set; }
        public string status { get; set; }
        public List<SAOGolfRoundsObject> rounds { get; set; }
    }

    public class SAOGolfOddsObject
    {
        public Int64? date { get; set; }
        public string stat { get; set; }
        public SAOPlayer player { get; set; }
        public string favorite { get; set; }
        public double value { get; set; }
        public double? projection { get; set; }
        /// <summary>
        /// over is non-nullable and reads 0 when absent, unlike the nullable under beside it.
        /// </summary>
        public Int64 over { get; set; }
        public Int64? under { get; set; }
        public Dictionary<string, SAOOdds> comparison { get; set; }
        public string description { get; set; }
        public string game { get; set; }
        public string state { get; set; }
        public string status { get; set; }
        public double? progress { get; set; }
        public SAOGolfCurrentObject current { get; set; }
    }

    public class SAOGolfMarketOddsData
    {
        public Dictionary<string, SAOBookObject> books { get; set; }      
        /// <summary>
        /// The attribute binds the JSON key "event" to this_event, avoiding the C# keyword.
        /// </summary>
        [JsonProperty(PropertyName = "event")]
        public SAOGame this_event { get; set; }
        public List<SAOGolfOddsObject> markets { get; set; }
    }

    public class SAOGolfData
    {
        public Dictionary<string, SAOBookObject> books { get; set; }
        public Dictionary<string, List<SAOGolfOddsObject>> props { get; set; }
    }

    public class SAOGolfRootObject
    {
        public SAOGolfData data { get; set; }
    }
}
