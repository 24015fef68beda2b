/*
 * Pairs a QuickStack list with a map from string keys to string lists.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models;

public class LOLStacks
{
    public List<QuickStack> quickStacks { get; set; }
    public Dictionary<string, List<string>> stackEligiblePlayers { get; set; }
}
