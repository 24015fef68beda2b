/*
 * Describes a lineup-building result as a list of lineups plus a status string.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public interface ILBResult : IModelObject
    {
        List<LBLineups> lineups { get; set; }
        string status { get; set; }
    }
}
