/*
 * Per-team stack settings tagged with a teamHash: min and max stack size, two double exposure
 * values, a double-stack toggle and the long player ids involved.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public class LBStackObject
    {
        public double doubleStackExposure { get; set; }
        public double exposure { get; set; }
        public long maxStackSize { get; set; }
        public long minStackSize { get; set; }
        public List<long> playerIds { get; set; }
        public string teamHash { get; set; }
        public bool useDoubleStacks { get; set; }
    }
}
