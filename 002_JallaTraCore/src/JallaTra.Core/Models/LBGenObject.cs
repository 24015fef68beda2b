/*
 * Top-level generation input tying together the LBGenPlayer pool, LBGenStack list and LBGenData
 * settings.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models;

public class LBGenObject
{
    public IList<LBGenPlayer> pool { get; set; }
    public IList<LBGenStack> stacks { get; set; }
    public LBGenData data { get; set; }
}
