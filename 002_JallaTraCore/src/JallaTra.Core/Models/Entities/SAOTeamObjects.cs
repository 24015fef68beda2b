/*
 * Wraps a list of SAOTeam records under a single data property.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
	public class SAOTeamRecordsRootObject
    {
        public List<SAOTeam> data { get; set; }
	}
}
