/*
 * Single-event response with its book map, plus SAOEventOddsObject wrapping only an SAOAllOdds;
 * @event binds to the JSON key "event".
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JallaTra.Core.Models
{
    public class SAOEventData
    {
        public Dictionary<string, SAOBookObject> books { get; set; }
        public SAOGame @event { get; set; }
    }

    public class SAOEventRootObject
    {
        public SAOEventData data { get; set; }
    }

    public class SAOEventOddsObject
    {
        public SAOAllOdds data { get; set; }
    }
}
