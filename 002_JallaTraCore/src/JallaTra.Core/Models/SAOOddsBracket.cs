/*
 * Bracket response: data holds a region map plus the SAOGame events, each of which has its own
 * bracket, spot and round fields.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JallaTra.Core.Models
{
    public class SAOBracketRegionsObject
    {
        /// <summary>
        /// Hyphenated JSON keys are not valid identifiers, so each corner binds through an
        /// attribute.
        /// </summary>
        [JsonProperty("left-top")]
        public string lefttop { get; set; }
        [JsonProperty("left-bottom")]
        public string leftbottom { get; set; }
        [JsonProperty("right-top")]
        public string righttop { get; set; }
        [JsonProperty("right-bottom")]
        public string rightbottom { get; set; }
    }

    public class SAOBracketData
    {
        public SAOBracketRegionsObject bracket { get; set; }
        public List<SAOGame> events { get; set; }
    }

    public class SAOBracketRootObject
    {
        public SAOBracketData data { get; set; }
    }
}
