/*
 * Request-side container that gathers the inputs the other models describe. These are the LBPlayer
 * pool and LBSlots layout, BuildGroup groups, a map from string keys to BuildRule ranges, quick
 * stacks and LBStackObject hitter stacks. It also holds existing LBLineups and EnteredLineup lists
 * and the LOLStacks, NHLLineStacks and NFLQuickStackObject holders. It has no behavior; every
 * member is a settable property.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public class LBObject
    {
        public bool allowRelaxedExposures { get; set; }
        public List<QuickStack> quickStacks { get; set; }
        public bool useHitterStacksLegacyMode { get; set; }
        public IList<LBPlayer> pool { get; set; }
        public IList<LBSlots> slots { get; set; }
        /// <summary>
        /// A double here, whereas LBGenData stores salaryCap as a long, so copying between the two
        /// needs an explicit conversion; maxExposure likewise is an int here but a long there.
        /// </summary>
        public double salaryCap { get; set; }
        public List<BuildGroup> groups { get; set; }
        public bool isTeamless { get; set; }
        public string site { get; set; }
        public string sport { get; set; }
        public int randomness { get; set; }
        public long outputCount { get; set; }
        public int maxExposure { get; set; }
        public long minSalary { get; set; }
        public long variability { get; set; }
        public long total { get; set; }
        public string slateType { get; set; }
        public bool nflLimitNonPairedPlayers { get; set; }
        public bool useRunningExposurePct { get; set; }
        public IList<string> opponentSetting { get; set; }
        public IList<LBStackObject> hitterStacks { get; set; }
        public List<LBLineups> lineups { get; set; }
        public List<EnteredLineup> enteredLineups { get; set; }
        public Dictionary<string, BuildRule> playersPerTeam { get; set; }
        public LOLStacks lolStacks { get; set; }
        public Dictionary<string, List<string>> stackEligibleHitters { get; set; }
        public Dictionary<string, NFLQuickStackObject> nflQuickStacks { get; set; }
        public NHLLineStacks nhlLineStacks { get; set; }
        public long opponentSettingMax { get; set; }
    }
}
