/*
 * Generation result: a list of LBGenLineups and a status string.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models;

public class LBGenResult
{
    public List<LBGenLineups> lineups { get; set; }
    public string status { get; set; }
}
