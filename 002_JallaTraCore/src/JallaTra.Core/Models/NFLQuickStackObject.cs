/*
 * Quick stack definition: key, priority and slate id strings, an enabled flag, a long exposure, a
 * team list and a map from string keys to NFLQuickStackRulesObject rules.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public class NFLQuickStackObject
    {
        public string key { get; set; }
        public string priority { get; set; }
        public string slateid { get; set; }
        public bool enabled { get; set; }
        public long exposure { get; set; }
        public Dictionary<string, NFLQuickStackRulesObject> rules { get; set; }
        public List<string> teams { get; set; }
    }
}
