/*
 * Team records: identity strings, nullable rotation, score, rank and seed, colors, a starting
 * pitcher, and nested win-loss records and scoring averages.
 */
using System;
using Newtonsoft.Json;

namespace JallaTra.Core.Models
{
    public class SAOColors
    {
        public string primary { get; set; }
        public string secondary { get; set; }
    }

    public class SAOTeam
    {
        public string hashtag { get; set; }
        public string key { get; set; }
        /// <summary>
        /// Nullable, so a team without these numbers keeps null instead of 0.
        /// </summary>
        public long? rotation { get; set; }
        public long? score { get; set; }
        public string logo { get; set; }
        public string mascot { get; set; }
        public string city { get; set; }
        public string standings { get; set; }
        public long? rank { get; set; }
        public long? seed { get; set; }
        public string conference { get; set; }
        public SAOColors colors { get; set; }
        public SAOPlayer starting_pitcher { get; set; }
        public SAORecordRoot records { get; set; }
        public SAOScoringPPG scoring { get; set; }
    }

    /// <summary>
    /// Four SAORecord tallies, one per record type; each tally's wins, losses and ties are
    /// non-nullable and default to 0.
    /// </summary>
    public class SAORecordRoot
    {
        public SAORecord moneyline { get; set; }
        public SAORecord division { get; set; }
        public SAORecord spread { get; set; }
        public SAORecord total { get; set; }
    }

    public class SAOScoringPPG
    {
        /// <summary>
        /// Both averages are non-nullable doubles and read 0 when absent.
        /// </summary>
        public double ppg { get; set; }
        public double oppg { get; set; }
    }

    public class SAORecord
    {
        public Int64 wins { get; set; }
        public Int64 losses { get; set; }
        public Int64 ties { get; set; }
    }
}
