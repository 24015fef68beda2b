/*
 * Lineup layout: an ordered list of LBSlots definitions plus a valid flag.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models;

public class LBGenLineupSlots
{
    public IList<LBSlots> positions { get; set; }
    public bool valid { get; set; }
}
