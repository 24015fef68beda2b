/*
 * Futures response: a book map plus string keys, each mapped to a list of SAOOdds quotes.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JallaTra.Core.Models
{
    public class SAOFuturesData
    {
        public Dictionary<string, SAOBookObject> books { get; set; }
        public Dictionary<string, List<SAOOdds>> futures { get; set; }
    }

    public class SAOFuturesRootObject
    {
        public SAOFuturesData data { get; set; }
    }
}
