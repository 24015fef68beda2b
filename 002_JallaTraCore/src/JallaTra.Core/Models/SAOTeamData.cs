/*
 * Team response: the team itself, a standings list of SAOTeam entries and its SAOGame events,
 * wrapped under data.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JallaTra.Core.Models
{
    public class SAOTeamData
    {
        public SAOTeam team { get; set; }
        public List<SAOTeam> standings { get; set; }
        public List<SAOGame> events { get; set; }
    }

    public class SAOTeamRootObject
    {
        public SAOTeamData data { get; set; }
    }
}
