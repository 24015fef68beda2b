/*
 * Settings bundle for a generation request: iteration and output counts, salary cap and minimum,
 * exposure and variability as longs, site and sport strings, an opponent setting list and the slot
 * layout in LBGenLineupSlots.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public class LBGenData
    {
        public LBGenCorrelations correlations { get; set; }
        public LBGenFlex flex { get; set; }
        public long iterations { get; set; }
        public LBGenLineupSlots lineup { get; set; }
        public long maxExposure { get; set; }
        public long minSalary { get; set; }
        public List<string> opponentSetting { get; set; }
        public long outputCount { get; set; }
        public long salaryCap { get; set; }
        public string site { get; set; }
        public string sport { get; set; }
        public long variability { get; set; }
    }
}
