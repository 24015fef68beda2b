/*
 * One lineup slot whose player is stored as an id string, with its position name and option list.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public class LBPositions : ModelObject, ILBPositions
    {
        public string player { get; set; }
        public string posName { get; set; }
        public List<string> posOpts { get; set; }
    }
}
