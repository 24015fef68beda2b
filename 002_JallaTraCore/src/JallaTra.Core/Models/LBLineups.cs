/*
 * Lineup record with LBPositions entries, a long salary, a double projPts, numLiked and
 * totalProjOwn counts, a long date, primary and secondary stack name lists and a quickStackUsed
 * key.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public class LBLineups : ModelObject, ILBLineups
    {
        public List<LBPositions> positions { get; set; }
        public long salary { get; set; }
        public long numLiked { get; set; }
        public long date { get; set; }
        public double projPts { get; set; }
        public long totalProjOwn { get; set; }
        public List<string> stacks_used_primary { get; set; }
        public List<string> stacks_used_secondary { get; set; }
        public string quickStackUsed { get; set; }
    }
}
