/*
 * Describes a lineup-building request: a player pool, the position slots to fill, a salary cap, a
 * teamless flag, site and sport names, and chunk size and output count.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public interface ILBObject : IModelObject
    {
        long chunkSize { get; set; }
        IList<LBPlayer> pool { get; set; }
        IList<LBSlots> slots { get; set; }
        double salaryCap { get; set; }
        bool isTeamless { get; set; }
        string site { get; set; }
        string sport { get; set; }
        long outputCount { get; set; }
    }
}
