/*
 * Root of an attributes payload: players, teams and games each arrive as a dictionary keyed by
 * string.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public class LHQAttributesRoot : ModelObject
    {
        public Dictionary<string,LHQPlayerAttributes> players { get; set; }

        public Dictionary<string, LHQTeamAttributes> teams { get; set; }

        public Dictionary<string, LHQGameAttributes> games { get; set; }
    }
}
