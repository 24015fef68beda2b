/*
 * Shapes for a matchup response. The root holds data with a list of books, a team and opponent
 * pair, and a featured game. The featured game adds two teams, odds, a powerline favorite and
 * line, and a list of trend records that each name a team and opponent.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
	public class SAOPowerlineData
    {
        public string favorite { get; set; }
        public double line { get; set; }
    }

    public class SAOFeaturedData
    {
        public long id { get; set; }
        public SAOTeam home { get; set; }
        public SAOTeam away { get; set; }
        public SAOAllOdds odds { get; set; }
        public SAOPowerlineData powerline { get; set; }
        public List<SAOMatchupsTrendData> trends { get; set; }
    }

	public class SAOMatchupsTrendData
    {
        public string description { get; set; }
        public SAOTeam team { get; set; }
        public SAOTeam opp { get; set; }
        public string type { get; set; }
        /// <summary>
        /// Win and loss counts for the trend; units is a separate double and is not derived from
        /// them here.
        /// </summary>
        public long wins { get; set; }
        public long losses { get; set; }
        public double units { get; set; }
	}

	public class SAOMatchupsData
    {
        public List<SAOBookObject> books { get; set; }
        public SAOTeam team { get; set; }
        public SAOTeam opp { get; set; }
        public SAOFeaturedData featured { get; set; }
	}

	public class SAOMatchupsRootObject
    {
        public SAOMatchupsData data { get; set; }
	}
}
