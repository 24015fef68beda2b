/*
 * One generated lineup with its positions, a double projPts and a long salary.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models;

public class LBGenLineups
{
    public List<LBGenPosition> positions { get; set; }
    public double projPts { get; set; }
    public long salary { get; set; }
}
