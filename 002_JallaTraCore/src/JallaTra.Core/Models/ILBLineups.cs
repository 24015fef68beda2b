/*
 * Describes one generated lineup: its filled positions, salary, projected points, total projected
 * ownership, like count, date and the primary, secondary and quick stacks used.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public interface ILBLineups : IModelObject
    {
        List<LBPositions> positions { get; set; }
        long salary { get; set; }
        long numLiked { get; set; }
        /// <summary>
        /// date is stored as a long, not a DateTime.
        /// </summary>
        long date { get; set; }
        double projPts { get; set; }
        long totalProjOwn { get; set; }

        List<string> stacks_used_primary { get; set; }

        List<string> stacks_used_secondary { get; set; }

        string quickStackUsed { get; set; }
    }
}
