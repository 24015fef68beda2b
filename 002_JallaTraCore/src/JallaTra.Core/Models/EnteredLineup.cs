/*
 * Groups a key string with its Entry list, its EntrySlot positions and a rebuildable flag.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public class EnteredLineup
    {
        public string key { get; set; }
        public List<Entry> entries { get; set; }
        public bool isRebuildable { get; set; }
        public List<EntrySlot> slots { get; set; }
    }
}
