/*
 * Odds response envelope: a string-keyed map of SAOBookObject plus the list of SAOGame events.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JallaTra.Core.Models
{
    public class SAOOddsData
    {
        public Dictionary<string, SAOBookObject> books { get; set; }
        public List<SAOGame> events { get; set; }
    }

    public class SAOOddsRootObject
    {
        public SAOOddsData data { get; set; }
    }
}
