/*
 * Wraps a list of LBLineups with a status string.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public class LBResult : ModelObject, ILBResult
    {
        public List<LBLineups> lineups { get; set; }
        public string status { get; set; }
    }
}
