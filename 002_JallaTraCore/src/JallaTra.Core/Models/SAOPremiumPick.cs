/*
 * Premium pick records: a list envelope plus SAOPremiumPick. SAOPremiumPick shares VIEventPick's
 * fields, adds rating, default, published, type and bettype, and types free as a nullable bool.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JallaTra.Core.Models
{
    public class SAOEventPicksRootObject
    {
        public List<SAOPremiumPick> data { get; set; }
    }

    public class SAOPremiumPick
    {
		public Int64 id { get; set; }
        public VIUser user { get; set; }
        public VIMarket market { get; set; }
        public string sportsbook { get; set; }
        public string side { get; set; }
        public string value { get; set; }
        public string odds { get; set; }
        public string weight { get; set; }
        public string rating { get; set; }
        public string title { get; set; }
        public string @default { get; set; }
        public string marketing { get; set; }
        public string analysis { get; set; }
        public string video { get; set; }
        public string date { get; set; }
        public string updated { get; set; }
        public bool? free { get; set; }
        public object result { get; set; }
        /// <summary>
        /// Non-nullable, so an absent published key reads as 0.
        /// </summary>
        public Int64 published { get; set; }
        public string type { get; set; }
        public string bettype { get; set; }
    }
}
