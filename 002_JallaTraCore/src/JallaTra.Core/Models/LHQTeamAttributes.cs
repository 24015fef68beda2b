/*
 * Per-team attributes: vegas values stay untyped objects, team_total is numeric, and pitcher is a
 * ProjectionOppPitcher.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public class LHQTeamAttributes : ModelObject
    {
        public Dictionary<string, object> vegas { get; set; }
        public double team_total { get; set; }
        public ProjectionOppPitcher pitcher { get; set; }
    }
}
