/*
 * One slot definition: a position name and its list of option strings.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public class LBSlots
    {
        public string posName { get; set; }
        public IList<string> posOpts { get; set; }
    }
}
