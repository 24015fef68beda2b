/*
 * Holds a user's grids as LHQUserGrid entries keyed by string.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public class LHQUserProjectionsData
    {
        public Dictionary<string, LHQUserGrid> grids { get; set; }
    }
}
