/*
 * Holds QuickStack entries, untyped skater stack objects and a map from string keys to skater
 * string lists.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public class NHLLineStacks
    {
        public List<QuickStack> quickStacks { get; set; }
        public List<object> skaterStacks { get; set; }
        public Dictionary<string, List<string>> stackEligibleSkaters { get; set; }
    }
}
