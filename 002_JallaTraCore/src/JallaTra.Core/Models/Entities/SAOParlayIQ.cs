/*
 * Models a parlay simulation response. The root holds meta counts, market odds grouped into
 * current, team props and player props, and a list of simulated outcomes with final and
 * step-by-step scoring plus free-form stats.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JallaTra.Core.Models
{
	public class SAOParlayMarket
	{
        /// <summary>
        /// When a market is built in code or deserialized without a book key, book holds this
        /// default; a book value in the JSON overwrites it after construction.
        /// </summary>
        public SAOParlayMarket()
        {
            book = "fanduel";
        }

        public SAOOdds odds { get; set; }
		public string type { get; set; }
		public string side { get; set; }
		public string book { get; set; }
		public long percent { get; set; }
		public SAOGame game { get; set; }
	}

	public class SAOParlayIQRoot
	{
		public SAOParlayIQMeta meta { get; set; }
		public SAOParlayIQMarkets markets { get; set; }
		public List<SAOSim> sims { get; set; }
	}

	public class SAOSim
	{
		public SAOScoring final { get; set; }
		public List<SAOScoring> scoring { get; set; }
		/// <summary>
		/// Stats are kept as untyped values keyed by name, so any JSON value shape deserializes.
		/// </summary>
		public Dictionary<string, object> stats { get; set; }
	}

	public class SAOParlayIQMeta
	{
		public long sims { get; set; }
		public long subset { get; set; }
	}

	public class SAOParlayIQMarkets
	{
		public List<SAOOdds> current { get; set; }

		/// <summary>
		/// These JSON keys contain spaces, so each one is mapped explicitly to a property name.
		/// </summary>
		[JsonProperty("team props")]
		public List<SAOOdds> teamProps { get; set; }

		[JsonProperty("player props")]
		public List<SAOOdds> playerProps { get; set; }
	}
}
