/*
 * One slot: position name, allowed position options, the position used, the assigned player id
 * string and a lock flag.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public class EntrySlot
    {
        public bool locked { get; set; }
        public string positionName { get; set; }
        public List<string> positionOptions { get; set; }
        public string posUsed { get; set; }
        public string playerId { get; set; }
    }
}
