/*
 * Market response: a book map, one event bound from the JSON key "event", and its SAOOdds markets.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JallaTra.Core.Models
{
    public class SAOMarketOddsData
    {
        public Dictionary<string, SAOBookObject> books { get; set; }      
        [JsonProperty(PropertyName = "event")]
        public SAOGame this_event { get; set; }
        public List<SAOOdds> markets { get; set; }
    }
}
