/*
 * Player record for LBObject. Compared with LBGenPlayer, its id is a string and it adds rgPlayerId
 * and a long startTime. In place of the untyped liked field it has integer minLiked and maxLiked,
 * and pos is a list of position strings.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public class LBPlayer
    {
        public double fpts { get; set; }
        public string id { get; set; }
        public string rgPlayerId { get; set; }
        public bool isMlb { get; set; }
        public int minLiked { get; set; }
        public int maxLiked { get; set; }
        public bool locked { get; set; }
        public string opp_hash { get; set; }
        public string order { get; set; }
        public double point_per_dollar { get; set; }
        public IList<string> pos { get; set; }
        public double salary { get; set; }
        public LBTeam team { get; set; }
        public string team_hash { get; set; }
        public long startTime { get; set; }
    }
}
