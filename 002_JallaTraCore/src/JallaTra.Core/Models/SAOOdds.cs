/*
 * Plain data classes that Newtonsoft.Json fills from JSON responses; the only logic is in the
 * constructors of SAOSet and SAOScoresData. SAOGame is the hub: it nests team, status, series,
 * boxscore, possession and pick data. Its SAOAllOdds groups SAOSet snapshots whose moneyline,
 * spread and total entries are SAOOdds, and SAOOdds nests further SAOOdds through comparison, a
 * string-keyed dictionary. Nullable numeric fields stay null when a key is absent, while
 * non-nullable ones fall back to zero. JsonProperty attributes map keys that contain spaces or a
 * dollar sign.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JallaTra.Core.Models
{
    /// <summary>
    /// A top and a bottom SAOOdds, each paired with a book as a key/value entry, the element type
    /// you get by enumerating a Dictionary&lt;string, SAOBookObject&gt;; since KeyValuePair is a
    /// struct, an unset entry has a null Key and Value.
    /// </summary>
    public class SAOOddsPair
    {
        public SAOOdds top { get; set; }
        public KeyValuePair<string, SAOBookObject> topBook { get; set; }
        public SAOOdds bottom { get; set; }
        public KeyValuePair<string, SAOBookObject> bottomBook { get; set; }
    }

    /// <summary>
    /// Same shape as SAOOddsPair, but it holds the SAOBookObject directly, without its dictionary
    /// key.
    /// </summary>
    public class VIOddsPair
    {
        public SAOOdds top { get; set; }
        public SAOBookObject topBook { get; set; }
        public SAOOdds bottom { get; set; }
        public SAOBookObject bottomBook { get; set; }
    }

    /// <summary>
    /// One SAOOdds with its book as a key/value entry; when unset, the entry's Key and Value are
    /// null.
    /// </summary>
    public class SAOGolfOddsPair
    {
        public SAOOdds bestodds { get; set; }
        public KeyValuePair<string, SAOBookObject> bestbook { get; set; }
    }

    /// <summary>
    /// Shared quote shape for moneyline, spread, total and prop entries. over, under, home and away
    /// are nullable longs, so a side missing from the JSON reads as null rather than 0; value and
    /// progress are non-nullable and read 0 when absent.
    /// </summary>
    public class SAOOdds
    {
        public string id { get; set; }
        public long? date { get; set; }
        public string edge { get; set; }
        public double value { get; set; }
        public string favorite { get; set; }
        public long? away { get; set; }
        public long? home { get; set; }
        public string stat { get; set; }
        public string abbr { get; set; }
        public string description { get; set; }
        public string period { get; set; }
        public long? current { get; set; }
        public double? projection { get; set; }
        public SAOTeam team { get; set; }
        public SAOPlayer player { get; set; }
        public long? over { get; set; }
        public long? under { get; set; }
        public string side { get; set; }
        public string link { get; set; }
        /// <summary>
        /// Nested quotes of this same type keyed by string; each nested SAOOdds may carry its own
        /// comparison, so code walking this map has to stop at null.
        /// </summary>
        public Dictionary<string, SAOOdds> comparison { get; set; }
        /// <summary>
        /// Deserialized as SAOTrendData, whose keys include dollar-suffixed variants.
        /// </summary>
        public SAOTrendData parity { get; set; }
        public string state { get; set; }
        public string status { get; set; }
        public double progress { get; set; }
        public string game { get; set; }
        public long? start { get; set; }
        public bool? available { get; set; }
        public string outcome { get; set; }
        public SAOMeta meta { get; set; }
        public SAOMetaData metadata { get; set; }
        public SAODelta delta { get; set; }
    }

    /// <summary>
    /// Every numeric field is a non-nullable Int64: an absent key becomes 0, and a JSON null makes
    /// Newtonsoft.Json throw during deserialization.
    /// </summary>
    public class SAODelta
    {
        public Int64 over { get; set; }
        public Int64 under { get; set; }
        public Int64 home { get; set; }
        public Int64 away { get; set; }
        public string favorite { get; set; }
    }

    /// <summary>
    /// String counterparts of the over, under, home and away sides plus xid; nothing here converts
    /// them to numbers.
    /// </summary>
    public class SAOMeta
    {
        public string xid { get; set; }
        public string over { get; set; }
        public string under { get; set; }
        public string home { get; set; }
        public string away { get; set; }
    }

    /// <summary>
    /// Like SAOMeta, except deeplink is a non-nullable Int64, so an absent key reads as 0.
    /// </summary>
    public class SAOMetaData
    {
        public Int64 deeplink { get; set; }
        public string over { get; set; }
        public string under { get; set; }
        public string home { get; set; }
        public string away { get; set; }
    }

    /// <summary>
    /// Flatter quote shape than SAOOdds: over and under are non-nullable and default to 0, while
    /// date, home and away stay nullable.
    /// </summary>
    public class SAOCompareOdds
    {
        public long? date { get; set; }
        public string favorite { get; set; }
        public double value { get; set; }
        public Int64 over { get; set; }
        public Int64 under { get; set; }
        public long? away { get; set; }
        public long? home { get; set; }
        public string link { get; set; }
    }

    /// <summary>
    /// Groups the three line types for one snapshot; SAOAllOdds uses it for open, current, live,
    /// trend and movements, and SAOGame uses it for consensus_picks.
    /// </summary>
    public class SAOSet
    {
        public SAOOdds moneyline { get; set; }
        public SAOOdds spread { get; set; }
        public SAOOdds total { get; set; }

        /// <summary>
        /// Pre-creating the three entries means a new SAOSet has no null members. Newtonsoft.Json's
        /// default object-creation handling fills these existing instances, so a JSON set with no
        /// total key still yields an empty SAOOdds, while an explicit null replaces it.
        /// </summary>
        public SAOSet()
        {
            this.moneyline = new SAOOdds();
            this.spread = new SAOOdds();
            this.total = new SAOOdds();
        }
    }

    /// <summary>
    /// Odds history for one game: single snapshots (open, current, live), snapshot lists (trend,
    /// movements) and three prop lists.
    /// </summary>
    public class SAOAllOdds
    {
        public SAOSet open { get; set; }
        public List<SAOSet> trend { get; set; }
        public SAOSet current { get; set; }
        public SAOSet live { get; set; }
        public List<SAOSet> movements { get; set; }
        /// <summary>
        /// The JSON keys contain a space, so attributes bind them to underscore names.
        /// </summary>
        [JsonProperty(PropertyName = "game props")]
        public List<SAOOdds> game_props { get; set; }
        [JsonProperty(PropertyName = "team props")]
        public List<SAOOdds> team_props { get; set; }
        [JsonProperty(PropertyName = "player props")]
        public List<SAOOdds> player_props { get; set; }
    }

    /// <summary>
    /// player_prop is a non-nullable bool and reads false when the key is absent.
    /// </summary>
    public class SAOOddsCompareExpertPick
    {
        public bool player_prop { get; set; }
        public string type { get; set; }
        public string player { get; set; }
        public string game_id { get; set; }
        public string sport { get; set; }
    }

    /// <summary>
    /// A second away/home/odds triple alongside SAOGame's own, reusing the same types.
    /// </summary>
    public class SAOChanges
    {
        public SAOTeam away { get; set; }
        public SAOTeam home { get; set; }
        public SAOAllOdds odds { get; set; }
    }

    public class SAOScoresData
    {
        /// <summary>
        /// Starting with an empty list keeps data non-null when the key is absent; by default
        /// Newtonsoft.Json adds the parsed games into this existing list.
        /// </summary>
        public SAOScoresData()
        {
            data = new List<SAOGame>();
        }

        public Int64 status { get; set; }
        public List<SAOGame> data { get; set; }

    }

    public class SAOPlayerDataRoot
    {
        public long status { get; set; }
        public SAOPlayerData data { get; set; }
    }

    public class SAOPlayerData
    {
        /// <summary>
        /// Each string key maps to a list of SAOOdds quotes.
        /// </summary>
        public Dictionary<string, List<SAOOdds>> props { get; set; }
    }

    public class SAOBooksData
    {
        public Int64 status { get; set; }
        public List<SAOBookObject> data { get; set; }
    }

    /// <summary>
    /// Plain and dollar-suffixed values for each side, all nullable; the attributes bind keys such
    /// as "away$", which are not valid C# identifiers.
    /// </summary>
    public class SAOTrendData
    {
        public double? away { get; set; }
        public double? home { get; set; }
        [JsonProperty(PropertyName = "away$")]
        public double? away_money { get; set; }
        [JsonProperty(PropertyName = "home$")]
        public double? home_money { get; set; }
        public double? over { get; set; }
        public double? under { get; set; }
        [JsonProperty(PropertyName = "over$")]
        public double? over_money { get; set; }
        [JsonProperty(PropertyName = "under$")]
        public double? under_money { get; set; }
    }

    public class SAOOddsMovements
    {
        public List<SAOSet> current { get; set; }
    }

    public class SAOScoring
    {
        public long? away { get; set; }
        public long? home { get; set; }
        public string period { get; set; }
    }

    public class SAOStats
    {
        /// <summary>
        /// Each side maps a string key to a list of loosely typed rows; the object values come back
        /// as boxed primitives or JSON tokens, so readers must cast or convert them.
        /// </summary>
        public Dictionary<string, List<Dictionary<string, object>>> away { get; set; }
        public Dictionary<string, List<Dictionary<string, object>>> home { get; set; }
    }

    public class SAOBoxscore
    {
        public List<SAOScoring> scoring { get; set; }
        public SAOStats stats { get; set; }
        public SAOTeamStats team { get; set; }
    }

    public class SAOTeamStats
    {
        /// <summary>
        /// Per-side counts keyed by string, stored as non-nullable Int64.
        /// </summary>
        public Dictionary<string, Int64> away { get; set; }
        public Dictionary<string, Int64> home { get; set; }
    }

    /// <summary>
    /// One status shape shared across sports. The count and base fields (inning, balls, strikes,
    /// outs, first, second, third, pitcher, hitter) and the drive fields (possession, down,
    /// distance, timeouts, yardline, territory, redzone) are nullable or reference types, so
    /// whatever the JSON omits stays null.
    /// </summary>
    public class SAOStatus
    {
        public String state { get; set; }
        public String period { get; set; }
        public string time { get; set; }
        public long? inning { get; set; }
        public String half { get; set; }
        public long? balls { get; set; }
        public long? strikes { get; set; }
        public long? outs { get; set; }
        public bool? first { get; set; }
        public bool? second { get; set; }
        public bool? third { get; set; }
        public SAOPlayer pitcher { get; set; }
        public SAOPlayer hitter { get; set; }
        public string possession { get; set; }
        public long? down { get; set; }
        public long? distance { get; set; }
        public SAOTimeouts timeouts { get; set; }
        public long? yardline { get; set; }
        public string territory { get; set; }
        public string redzone { get; set; }

    }

    public class SAOTimeouts
    {
        public long? home { get; set; }
        public long? away { get; set; }
    }

    /// <summary>
    /// Non-nullable counters: if the series key is missing, series stays null on SAOGame, but if
    /// the object is present, any field it omits reads 0.
    /// </summary>
    public class SAOSeries
    {
        public Int64 home { get; set; }
        public Int64 away { get; set; }
        public Int64 game { get; set; }
        public Int64 max { get; set; }
    }

    /// <summary>
    /// Central game record carried by the scores, odds, event, bracket and team responses,
    /// combining status, odds, line changes, boxscore, possessions and picks; id and date are
    /// non-nullable, so a game without them deserializes with 0.
    /// </summary>
    public class SAOGame
    {
        public int eventCardAd { get; set; }
        public BAMPromotion promo { get; set; }
        public long id { get; set; }
        public string state { get; set; }
        public SAOStatus status { get; set; }
        public SAOSeries series { get; set; }
        public long date { get; set; }
        public double progress { get; set; }
        public SAOTeam away { get; set; }
        public SAOTeam home { get; set; }
        public string channel { get; set; }
        public string last { get; set; }
        public SAOAllOdds odds { get; set; }
        public SAOChanges changes { get; set; }
        public string sport { get; set; }
        public string favorite { get; set; }
        public string spot { get; set; }
        public string bracket { get; set; }
        public long? round { get; set; }
        public List<string> order { get; set; }
        public SAOBoxscore boxscore { get; set; }
        /// <summary>
        /// Drive-level data, with each SAOPossession nesting its own plays.
        /// </summary>
        public List<SAOPossession> possessions { get; set; }
        public VIPicks picks { get; set; }
        /// <summary>
        /// When present in the JSON, this SAOSet starts with three empty SAOOdds before the parsed
        /// values fill them.
        /// </summary>
        public SAOSet consensus_picks { get; set; }
        public List<SAOOdds> suggestions { get; set;}
    }

    public class VIEvent
    {
        public Int64 id { get; set; }
        public string sport { get; set; }
        public string state { get; set; }
        public Int32 date { get; set; }
        public SAOTeam away { get; set; }
        public SAOTeam home { get; set; }
    }

    public class VIMeta
    {
        /// <summary>
        /// The @ escapes the C# keyword; the property name, and so the JSON key, is "event".
        /// </summary>
        public SAOGame @event { get; set; }
        public SAOTeam team { get; set; }
        public SAOPlayer player { get; set; }
    }

    public class VIMarket
    {
        public string id { get; set; }
        public string sport { get; set; }
        public Int64 event_id { get; set; }
        /// <summary>
        /// team_id and period are typed object, so either a number or a string is accepted and has
        /// to be inspected where it is used.
        /// </summary>
        public object team_id { get; set; }
        public string player_id { get; set; }
        public object period { get; set; }
        public string stat { get; set; }
        public VIMeta meta { get; set; }
        public Dictionary<string, SAOOdds> comparison { get; set; }
    }

    /// <summary>
    /// Per-game pick summary: the users who contributed, the pick types and a count.
    /// </summary>
    public class VIPicks
    {
        public List<VIUser> users { get; set; }
        public List<string> types { get; set; }
        public Int64 count { get; set; }
    }

    public class VIGameUserPick
    {
        public VIUser user { get; set; }
        public SAOGame game { get; set; }
    }

    public class VIUser
    {
        public string guid { get; set; }
        public string name { get; set; }
        public string avatar { get; set; }
        public string slug { get; set; }
        public string last { get; set; }
        public string remember { get; set; }
        public string bio { get; set; }
        /// <summary>
        /// JSON keys with spaces bind to PascalCase properties, each a non-nullable count that
        /// defaults to 0.
        /// </summary>
        [JsonProperty("game lines")]
        public Int64 GameLines { get; set; }
        [JsonProperty("team props")]
        public Int64 TeamProps { get; set; }
        [JsonProperty("player props")]
        public Int64 PlayerProps { get; set; }
    }

    /// <summary>
    /// Shares most fields with SAOPremiumPick, but free and result are typed object here, so their
    /// JSON type is not fixed.
    /// </summary>
    public class VIEventPick
    {
        public Int64 id { get; set; }
        public VIUser user { get; set; }
        public VIMarket market { get; set; }
        public string sportsbook { get; set; }
        public string side { get; set; }
        public string value { get; set; }
        public string odds { get; set; }
        public string weight { get; set; }
        public string title { get; set; }
        public string marketing { get; set; }
        public string analysis { get; set; }
        public string video { get; set; }
        public string date { get; set; }
        public string updated { get; set; }
        public object free { get; set; }
        public object result { get; set; }
    }

    public class VIEventPicksRootObject
    {
        public List<VIEventPick> data { get; set; }
    }

    public class VIExpertRecord
    {
        public string guid { get; set; }
        public string name { get; set; }
        public string slug { get; set; }
        public string avatar { get; set; }
        public Int64 count { get; set; }
        public Int64 odds { get; set; }
        public Int64 wins { get; set; }
        public Int64 losses { get; set; }
        public Int64 pushes { get; set; }
        public Int64 roi { get; set; }
    }

    public class VIExpertRecordTimeFrame
    {
        public List<VIExpertRecord> all { get; set; }
        public List<VIExpertRecord> spread { get; set; }
        public List<VIExpertRecord> total { get; set; }
        public List<VIExpertRecord> moneyline { get; set; }
        public List<VIExpertRecord> props { get; set; }
    }

    /// <summary>
    /// Each string key maps to a time frame whose lists split expert records into all, spread,
    /// total, moneyline and props.
    /// </summary>
    public class VIExpertRecordRoot
    {
        public Dictionary<string, VIExpertRecordTimeFrame> data { get; set; }
    }
}
