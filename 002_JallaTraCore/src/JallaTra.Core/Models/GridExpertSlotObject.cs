/*
 * Plain data holder for one grid: a list of strings, integer slot positions for a player id and
 * for per-site values and pown values, and a long grid id. It has no behaviour beyond its
 * constructor.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public class GridExpertSlotObject
    {
        public GridExpertSlotObject()
        {
            this.thisList = new List<string>();
            // Only four pown slots start at -1. ownersbox_pown_slot and every other int slot keep
            // the default 0, and thisList starts empty rather than null.
            this.fanduel_pown_slot = -1;
            this.draftkings_pown_slot = -1;
            this.yahoo_pown_slot = -1;
            this.superdraft_pown_slot = -1;
        }

        public List<string> thisList { get; set; }
        public int player_id_slot { get; set; }
        public int fanduel_slot { get; set; }
        public int draftkings_slot { get; set; }
        public int yahoo_slot { get; set; }
        public int superdraft_slot { get; set; }
        public int ownersbox_slot { get; set; }
        public int fanduel_pown_slot { get; set; }
        public int draftkings_pown_slot { get; set; }
        public int yahoo_pown_slot { get; set; }
        public int superdraft_pown_slot { get; set; }
        public int ownersbox_pown_slot { get; set; }
        public long this_grid_id { get; set; }
    }
}
