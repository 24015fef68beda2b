/*
 * One filled slot in a generated lineup, holding the full LBGenPlayer rather than an id string as
 * LBPositions does.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models;

public class LBGenPosition
{
    public LBGenPlayer player { get; set; }
    public string posName { get; set; }
    public List<string> posOpts { get; set; }
}
