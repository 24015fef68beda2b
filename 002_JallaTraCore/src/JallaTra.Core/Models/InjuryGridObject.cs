/*
 * Maps one injury grid row from JSON. Each property takes its value from the upper-case key named
 * in its JsonProperty attribute, and every value is kept as a string, numbers included.
 */
using Newtonsoft.Json;

namespace JallaTra.Core.Models
{
    public class InjuryGridObject
    {
        [JsonProperty(PropertyName = "RGID")]
        public string rg_id { get; set; }

        [JsonProperty(PropertyName = "PARTNERID")]
        public string partner_id { get; set; }

        [JsonProperty(PropertyName = "PLAYERID")]
        public string player_id { get; set; }

        [JsonProperty(PropertyName = "PLAYER")]
        public string player { get; set; }

        [JsonProperty(PropertyName = "TEAM")]
        public string team { get; set; }
        
        [JsonProperty(PropertyName = "POS")]
        public string position { get; set; }

        [JsonProperty(PropertyName = "STATUS")]
        public string status { get; set; }

        [JsonProperty(PropertyName = "PART")]
        public string part { get; set; }

        /// <summary>
        /// impactrtg stays text, so any numeric use needs parsing first.
        /// </summary>
        [JsonProperty(PropertyName = "IMPACTRTG")]
        public string impactrtg { get; set; }

        [JsonProperty(PropertyName = "NOTE")]
        public string note { get; set; }

        /// <summary>
        /// The JSON key IF is read into what_if, because if is a C# keyword and cannot name a
        /// property.
        /// </summary>
        [JsonProperty(PropertyName = "IF")]
        public string what_if { get; set; }

        [JsonProperty(PropertyName = "THEN")]
        public string then { get; set; }

    }
}
