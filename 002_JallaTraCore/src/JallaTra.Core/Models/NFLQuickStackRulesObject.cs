/*
 * One rule: a team string, a long value and a list of strings it pairs with.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public class NFLQuickStackRulesObject
    {
        public List<string> pairWith { get; set; }
        public string team { get; set; }
        public long value { get; set; }
    }
}
