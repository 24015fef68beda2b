/*
 * Plain record for a named group of player id strings, carrying flags, a type string, an optional
 * BuildCondition and a BuildRule range.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public class BuildGroup
    {
        public BuildCondition condition { get; set; }
        public bool enabled { get; set; }
        public string id { get; set; }
        public bool isConditional { get; set; }
        public string name { get; set; }
        public List<string> players { get; set; }
        public BuildRule rule { get; set; }
        public string type { get; set; }
    }
}
