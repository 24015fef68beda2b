/*
 * Holds fantasy projection data for one player and turns it into per-site numbers and display
 * lists. A Projection is built from JSON and combines the player, the opposing pitcher, a
 * ProjectionSchedule with the game's teams and salaries, raw stats, vegas data, ECR tiers and
 * ownership strings. loadStats and then AddEcr fill last_two_seasons in a fixed order: league
 * stats, four vegas entries, then one CVR entry. Salary-based values such as points per salary and
 * RG value come from ProjectionSchedule. That class picks the lowest salary row for a site and,
 * for slate-specific lookups, reads per-slate ImportId entries from import_id, which holds either
 * a raw JArray or, after RemoveExtraImportIds, a List<ImportId>.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json.Linq;

namespace JallaTra.Core.Models
{
    /// <summary>
    /// One player's projection for a game, with site-keyed lookups for salary value, ownership,
    /// smash, ECR, floor and ceiling. Most getters take a site id and read dictionaries keyed by
    /// that id as a string.
    /// </summary>
    public class Projection:ModelObject, Models.IProjection
    {

        public Projection() { }
        /// <summary>
        /// Creates only a player carrying the id. last_two_seasons, allStats and ownership stay
        /// null here, unlike the JSON constructor, so loadStats and AddEcr need last_two_seasons
        /// assigned first on such an instance.
        /// </summary>
        public Projection(long id)
        {
            this.player = new ProjectionPlayer();
            this.player.id = id.ToString();
        }
        /// <summary>
        /// Newtonsoft calls this constructor during deserialization. player must be non-null
        /// because showdownid reads player.id before anything else is set.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        public Projection(string deviation, ProjectionOppPitcher pitcher, ProjectionPlayer player, ProjectionSchedule schedule, Dictionary<string, Dictionary<string, object>> stats,
        double fpts, Dictionary<string, EcrObject> ecr, Dictionary<string, object> vegas, Weather weather) : base()
        {
            // The showdown id starts as the player id plus a trailing hyphen; for player id "4567"
            // it is "4567-".
            this.showdownid = player.id + "-";
            this.deviation = deviation;
            this.player = player;
            this.schedule = schedule;
            this.stats = stats;
            this.fpts = fpts;
            this.vegas = vegas;
            this.pitcher = pitcher;
            this.ecr = ecr;
            this.weather = weather;

            // Defaults for fields that are not in the JSON: a liked range of 0 to 100, zero
            // exposure, cvr 9999.0, and empty stat lists and ownership map.
            this.minLiked = 0;
            this.maxLiked = 100;
            this.hasChangedMax = false;
            percentExposure = 0;
            this.cvr = 9999.0;
            this.last_two_seasons = new List<Stat>();
            this.allStats = new List<Stat>();
            this.ownership = new Dictionary<string, string>();
        }

        /// <summary>
        /// Appends display stats to last_two_seasons. First come the string values under
        /// stats["last-two"], then exactly four vegas entries in the order O/U, LINE, TOTAL, DELTA.
        /// Nothing is cleared first, so a second call duplicates every entry. stats must be
        /// non-null.
        /// </summary>
        public void loadStats()
        {
            Dictionary<string, object> leagueStatsRaw = new Dictionary<string, object>();
            // When the key is missing, TryGetValue sets the out value to null, and the league
            // block is skipped.
            this.stats.TryGetValue("last-two", out leagueStatsRaw);
            if (leagueStatsRaw != null)
            {
                var statKeys = leagueStatsRaw.Keys.ToList();

                for (var i = 0; i < statKeys.Count; i++)
                {
                    var s = new Stat();
                    s.name = statKeys[i].ToUpper();
                    object statValue = "0";
                    leagueStatsRaw.TryGetValue(statKeys[i], out statValue);
                    // Only string values are kept. Numeric or nested values under "last-two" are
                    // dropped, and their keys produce no stat.
                    if (statValue is string)
                    {
                        s.value = (string)statValue;
                        this.last_two_seasons.Add(s);
                    }
                }
            }

            Dictionary<string, object> v = this.vegas;
            // With fewer than four vegas keys, the else branch adds zero placeholders instead, so
            // four vegas entries are appended either way.
            if (v != null && v.Keys.Count >= 4)
            {
                var ouKeys = v.Keys.ToList();
                // Each fixed slot holds one recognized key. Keys with other names are read but
                // never placed, and a slot whose key is absent stays null.
                Stat[] vegasStats = new Stat[4];
                for (var i = 0; i < ouKeys.Count; i++)
                {
                    Stat s = new Stat();
                    s.name = ouKeys[i].ToUpper();
                    object statValue = "0";
                    v.TryGetValue(ouKeys[i], out statValue);
                    // Newtonsoft stores JSON decimals as double and integers as long in an object
                    // dictionary. 8.5 becomes "8.50" and 150 becomes "150"; any other type becomes
                    // "0".
                    if (statValue is double)
                    {
                        s.value = ((double)statValue).ToString("0.00");
                    }
                    else if (statValue is long)
                    {
                        s.value = ((long)(statValue)).ToString("0");
                    }
                    else if (statValue is string)
                    {
                        s.value = (string)statValue;
                    }
                    else
                    {
                        s.value = "0";
                    }

                    if (s.name.Equals("O/U"))
                    {
                        vegasStats[0] = s;
                    }
                    else if (s.name.Equals("LINE"))
                    {
                        vegasStats[1] = s;
                    }
                    else if (s.name.Equals("TOTAL"))
                    {
                        vegasStats[2] = s;
                    }
                    else if (s.name.Equals("MOVEMENT") || s.name.Equals("DELTA"))
                    {
                        s.name = "DELTA";
                        vegasStats[3] = s;
                    }
                }
                // All four slots are appended, including null ones for missing keys. That is why
                // AddEcr checks each entry for null before reading its name.
                for (var i = 0; i < vegasStats.Count(); i++)
                {
                    Stat s = vegasStats[i];
                    this.last_two_seasons.Add(s);
                }
            }
            else
            {
                // The placeholders keep the vegas columns present, and in the same order, when
                // vegas data is missing or short.
                Stat[] vegasStats = new Stat[4];

                Stat s1 = new Stat();
                Stat s2 = new Stat();
                Stat s3 = new Stat();
                Stat s4 = new Stat();

                s1.name = "O/U";
                s1.value = "0";

                s2.name = "LINE";
                s2.value = "0";

                s3.name = "TOTAL";
                s3.value = "0";

                s4.name = "DELTA";
                s4.value = "0";

                this.last_two_seasons.Add(s1);
                this.last_two_seasons.Add(s2);
                this.last_two_seasons.Add(s3);
                this.last_two_seasons.Add(s4);
            }
        }
        /// <summary>
        /// Returns the smallest positive ECR average found for tiers 1 to 3, or 999 when none is
        /// positive. getEcr returns a value only when the site's single entry matches the tier
        /// asked for, so at most one tier contributes.
        /// </summary>
        public float getBestEcr(long site_id)
        {
            float et = 999f;
            for(int t = 1; t<=3; t++)
            {
                float g = getEcr(t, site_id);
                if(g > 0 && g < et)
                {
                    et = g;
                }
            }
            return et;
        }
        /// <summary>
        /// Sets or adds the CVR entry in last_two_seasons from the best ECR for the site. It
        /// updates the first existing CVR entry in place, or appends one when none exists. Values
        /// outside 0 to 100, including the 999 no-ECR result, are shown as "N/A".
        /// </summary>
        public void AddEcr(long site_id)
        {
            bool foundStat = false;
            for(int i = 0; i<this.last_two_seasons.Count(); i++)
            {
                Stat s = this.last_two_seasons[i];
                if(s != null && s.name != null)
                {
                    // Only the first CVR entry is touched; the break stops the scan after it.
                    if (s.name.Equals("CVR"))
                    {
                        foundStat = true;
                        if(ecr != null)
                        {
                            float ecr = getBestEcr(site_id);
                            // A best ECR of 12.345 is stored as "12.35", while 999 (no tier
                            // matched) or a negative value becomes "N/A".
                            if (ecr > 0f && ecr < 100f)
                            {
                                s.value = ecr.ToString("0.00");
                                break;
                            }
                            else
                            {
                                s.value = "N/A";
                                break;
                            }
                        }
                        else
                        {
                            s.value = "N/A";
                            break;
                        }
                    }
                }
            }
            // No CVR entry existed, so a new one is appended after the vegas entries.
            if (foundStat == false)
            {
                if (ecr != null)
                {
                    var s = new Stat();
                    s.name = "CVR";
                    float ecr = getBestEcr(site_id);
                    if (ecr > 0f && ecr < 100f)
                    {
                        s.value = ecr.ToString("0.00");
                    }
                    else
                    {
                        s.value = "N/A";
                    }
                    this.last_two_seasons.Add(s);
                }
                else
                {

                    var s = new Stat();
                    s.name = "CVR";
                    s.value = "N/A";
                    this.last_two_seasons.Add(s);
                }
            }
        }
        /// <summary>
        /// Returns the hashtag of the player's own team. With a team_id, it picks the home or away
        /// tag by team id. Without one, it looks for the player's last name inside either tag and
        /// strips the schedule id from the match. It returns "" when nothing fits.
        /// </summary>
        public string getTeamHashTag()
        {
            if (!string.IsNullOrEmpty(player?.team_id))
            {
                // Convert.ToInt64 throws on a non-numeric team_id. schedule, team_home and
                // team_home.id must be non-null on this path.
                if (Convert.ToInt64(player.team_id) == schedule.team_home.id.Value)
                {
                    // In the team_id path the tag is returned as stored, without removing the
                    // schedule id text.
                    return schedule.team_home.hashtag;
                }
                else
                {
                    return schedule.team_away.hashtag;
                }
            }
            else
            {
                // Both tags must be non-empty for the last-name search; player.last_name must be
                // non-null for Contains.
                if (!string.IsNullOrEmpty(schedule?.team_home?.hashtag))
                {
                    if (!string.IsNullOrEmpty(schedule?.team_away?.hashtag))
                    {
                        if (schedule.team_home.hashtag.Contains(player.last_name))
                        {
                            // Replace removes every occurrence of the schedule id text; with
                            // schedule id 1234, each "1234" in the tag is dropped.
                            return schedule.team_home.hashtag.Replace(schedule.id.ToString(), "");
                        }
                        else if (schedule.team_away.hashtag.Contains(player.last_name))
                        {
                            return schedule.team_away.hashtag.Replace(schedule.id.ToString(), "");
                        }
                        return "";
                    }
                }
                return "";
            }
        }
        /// <summary>
        /// Mirror of getTeamHashTag that returns the other team's tag. Here the schedule id text is
        /// stripped in both the team_id path and the last-name path.
        /// </summary>
        public string getOpponentHashTag()
        {
            if (!string.IsNullOrEmpty(player?.team_id))
            {
                if (Convert.ToInt64(player.team_id) == schedule.team_home.id.Value)
                {
                    return schedule.team_away.hashtag.Replace(schedule.id.ToString(), "");
                }
                else
                {
                    return schedule.team_home.hashtag.Replace(schedule.id.ToString(), "");
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(schedule?.team_home?.hashtag))
                {
                    if (!string.IsNullOrEmpty(schedule?.team_away?.hashtag))
                    {
                        if (schedule.team_home.hashtag.Contains(player.last_name))
                        {
                            return schedule.team_away.hashtag.Replace(schedule.id.ToString(), "");
                        }
                        else if (schedule.team_away.hashtag.Contains(player.last_name))
                        {
                            return schedule.team_home.hashtag.Replace(schedule.id.ToString(), "");
                        }
                        return "";
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// Stored value only; getPtsPerSalary computes its result without reading or writing this
        /// property.
        /// </summary>
        public float ptsPerSalary { get; set; }

        /// <summary>
        /// Fantasy points per salary unit for a site and optional slate. A FanDuel salary of 6000
        /// with fpts 30 gives 30 / (6000 / 1000) = 5. Any exception from the salary lookup, such as
        /// an unparsable salary, yields 0.
        /// </summary>
        public float getPtsPerSalary(long site_id, string? slate = null)
        {
            try
            {
                float salary = schedule.GetSalaryFloatForSlate(site_id, slate);
                // The DraftKings branch divides by the salary as stored, while every other site
                // divides by salary in thousands.
                if (site_id == (long)Site.DraftKings)
                {
                    return (float)(fpts / salary);
                }
                else
                {
                    return (float)(fpts / (salary / 1000));
                }
            }
            catch (Exception)
            {
                return 0f;
            }
        }

        public float projection { get; set; }

        /// <summary>
        /// site_id is not used; the result is fpts narrowed to float.
        /// </summary>
        public float getProjection(long site_id)
        {
            try
            {
                return (float)fpts;
            }
            catch (Exception)
            {
                return 0.01f;
            }
        }

        /// <summary>
        /// Value over a salary-based baseline for MLB and NHL on three sites. For MLB on FanDuel
        /// with salary 4000 and fpts 10, the baseline is 4000 / 1000 * 1.5 + 2.75 = 8.75, giving
        /// 1.25. Other sport and site combinations return -9999.
        /// </summary>
        public float getRGValue(long site_id, long sport_id, string? slate = null)
        {
            if (sport_id == (long)ProjectionSport.MLB)
            {
                if (site_id == (long)Site.FanDuel)
                {
                    return (float)(getProjection(site_id) - ((schedule.GetSalaryFloatForSlate(site_id, slate)) / 1000 * 1.5 + 2.75));
                }
                else if (site_id == (long)Site.Yahoo)
                {
                    return (float)(getProjection(site_id) - ((schedule.GetSalaryFloatForSlate(site_id, slate)) / 1000 * 2.0 + 2.75));
                }
                else if (site_id == (long)Site.DraftKings)
                {
                    // The MLB DraftKings baseline uses half the stored salary plus 1.55, not
                    // salary in thousands.
                    return (float)(getProjection(site_id) - ((schedule.GetSalaryFloatForSlate(site_id, slate)) / 2 + 1.55));
                }
            }
            else if (sport_id == (long)ProjectionSport.NHL)
            {
                if (site_id == (long)Site.FanDuel)
                {
                    return (float)(getProjection(site_id) - (4.25 * (schedule.GetSalaryFloatForSlate(site_id, slate) / 1000) + 5));
                }
                else if (site_id == (long)Site.Yahoo)
                {
                    return (float)(getProjection(site_id) - ((4.0 * schedule.GetSalaryFloatForSlate(site_id, slate) / 1000) + 7.5));
                }
                else if (site_id == (long)Site.DraftKings)
                {
                    // The NHL DraftKings baseline is the stored salary plus 10, with no scaling.
                    return (float)(getProjection(site_id) - (schedule.GetSalaryFloatForSlate(site_id, slate) + 10));
                }
            }
            // Returned for any sport or site not handled above, including a matching sport with an
            // unlisted site.
            return -9999f;
        }

        /// <summary>
        /// Reads the smash percentage string for the site, strips "%", and parses it. A missing
        /// entry, a null entry or an empty string all give 0.
        /// </summary>
        public float getSmash(long site_id)
        {
            string smash = "0%";
            if (smash_constant != null)
            {
                // When the site key is absent, TryGetValue sets smash to null, and the next check
                // turns that into "0.0".
                smash_constant.TryGetValue(site_id.ToString(), out smash);
            }
            if (smash != null)
            {
                smash = smash.Replace("%", "");
            }
            else
            {
                smash = "0.0";
            }
            if (smash.Equals(""))
            {
                smash = "0.0";
            }

            float outP = 0f;
            // This parse uses the current culture. getOwnership parses with the invariant culture,
            // so a decimal point can be read differently between the two on some locales.
            float.TryParse(smash, out outP);
            return outP;
        }
        /// <summary>
        /// Ownership percentage for the site from strings such as "12.5%", which gives 12.5. A
        /// missing, null, empty or unparsable entry yields 0.
        /// </summary>
        public float getOwnership(long site_id)
        {
            string own = "0.0";
            if (ownership != null)
            {
                ownership.TryGetValue(site_id.ToString(), out own);
            }
            if (own != null)
            {
                own = own.Replace("%", "");
            }
            else
            {
                own = "0.0";
            }
            if (own.Equals(""))
            {
                own = "0.0";
            }
            float outP = 0f;
            float.TryParse(own, System.Globalization.CultureInfo.InvariantCulture, out outP);
            return outP;
        }

        /// <summary>
        /// ECR average for the site when its entry is in the requested tier, otherwise -1. A null
        /// ecr map, a missing site entry and a null average also give -1.
        /// </summary>
        public float getEcr(long tier, long site_id)
        {
            if (ecr == null)
                return -1f;

            EcrObject o;
            ecr.TryGetValue(site_id.ToString(), out o);
            if (o == null)
                return -1f;

            if (o.tier == null)
            {
                // A missing tier is treated as tier 1, and this writes "1" back into the shared
                // EcrObject.
                o.tier = "1";
            }

            // long.Parse throws on a non-numeric tier; callers such as getBestEcr do not catch it.
            if (long.Parse(o.tier) != tier)
            {
                return -1f;
            }

            if (o.average == null)
                return -1f;

            // float.Parse uses the current culture and throws on a malformed average.
            float outP = float.Parse(o.average);

            return outP;
        }
        /// <summary>
        /// Stored value only; getDeviationFloat does not set it.
        /// </summary>
        public float? deviationFloat { get; set; }

        /// <summary>
        /// Absolute deviation as fpts times the deviation fraction. fpts 20 with deviation "0.25"
        /// gives 5. A null deviation or the exact string "0.0" gives null, and a non-numeric string
        /// throws.
        /// </summary>
        public float? getDeviationFloat(long site_id)
        {
            if (this.deviation != null && !this.deviation.Equals("0.0"))
            {
                return (float)(this.fpts * float.Parse(this.deviation));
            }
            return null;
        }

        /// <summary>
        /// Floor as the floor multiplier times projected points, or null when no floor is set;
        /// floor 0.6 with 20 points gives 12.
        /// </summary>
        public double? getFloor(long site_id)
        {
            float f = getProjection(site_id);
            if (this.floor != null)
            {
                return this.floor * f;
            }
            return null;
        }
        /// <summary>
        /// Ceiling adds the projection back on top of the multiplier product. ceiling 0.5 with 20
        /// points gives 0.5 * 20 + 20 = 30. It is null when ceiling is unset.
        /// </summary>
        public double? getCeiling(long site_id)
        {
            float f = getProjection(site_id);
            if (this.ceiling != null)
            {
                return this.ceiling * f + f;
            }
            return null;
        }

        /// <summary>
        /// Joins first and last name with a hyphen and slugs the result, then appends rg_id and
        /// slugs again. player must be non-null.
        /// </summary>
        public string ProfileSlug
        {
            get
            {
                var fullName = string.Format("{0}-{1}", this.player.first_name, this.player.last_name).ToSlug();
                return string.Format("{0}-{1}", fullName, player.rg_id).ToSlug();
            }
        }
        public string getProfileSlug()
        {
            return this.ProfileSlug;
        }

        public object attributes { get; set; }
        /// <summary>
        /// Starts as the player id plus "-" from the JSON constructor.
        /// </summary>
        public string showdownid { get; set; }
        public bool isShowdown { get; set; }
        public bool isShowdownStar { get; set; }
        public bool isShowdownPro { get; set; }
        public string showdownType { get; set; }

        public double showdownMult { get; set; }
        public string deviation { get; set; }

        public ProjectionOppPitcher pitcher { get; set; }
        public ProjectionSchedule schedule { get; set; }
        public ProjectionPlayer player { get; set; }
        public ProjectionBattingOrder batting_order { get; set; }
        /// <summary>
        /// Raw stats groups; loadStats reads only the "last-two" group.
        /// </summary>
        public Dictionary<string, Dictionary<string, object>> stats { get; set; }
        public double fpts { get; set; }
        /// <summary>
        /// Keyed by site id as a string, with values like "12.5%"; read by getOwnership.
        /// </summary>
        public Dictionary<string, string> ownership { get; set; }
        /// <summary>
        /// Keyed by site id as a string; read by getEcr, which may set a missing tier to "1".
        /// </summary>
        public Dictionary<string, EcrObject> ecr { get; set; }
        /// <summary>
        /// Raw vegas values keyed by name; loadStats recognizes O/U, LINE, TOTAL, MOVEMENT and
        /// DELTA.
        /// </summary>
        public Dictionary<string, object> vegas { get; set; }

        /// <summary>
        /// Display stats filled by loadStats and AddEcr, and it may contain null entries for
        /// missing vegas slots.
        /// </summary>
        public IList<Stat> last_two_seasons { get; set; }
        public IList<Stat> allStats { get; set; }
        public int minLiked { get; set; }
        public int maxLiked { get; set; }
        public bool hasChangedMax { get; set; }

        public int percentExposure { get; set; }
        public int lineupCount { get; set; }

        public double cvr { get; set; }
        public Weather weather { get; set; }

        /// <summary>
        /// Keyed by site id as a string, with percentage strings; read by getSmash.
        /// </summary>
        public Dictionary<string, string> smash_constant { get; set; }
        /// <summary>
        /// Multipliers applied to projected points by getFloor and getCeiling.
        /// </summary>
        public double? floor { get; set; }
        public double? ceiling { get; set; }
    }

    public class ProjectionBattingOrder : ModelObject, IProjectionBattingOrder
    {
        public long confirmed { get; set; }
        public long order { get; set; }
    }

    public class ProjectionOppPitcher : ModelObject, IProjectionOppPitcher
    {
        public string? id { get; set; }

        public string first_name { get; set; }

        public string last_name { get; set; }

        public string? hand { get; set; }
    }

    public class ProjectionPlayer : ModelObject, IProjectionPlayer
    {
        public string id { get; set; }

        public string rg_id { get; set; }

        public string first_name { get; set; }

        public string last_name { get; set; }

        public string team_id { get; set; }

        public string sport_id { get; set; }

        public string? hand { get; set; }

        public string position { get; set; }

        public string? xml_id { get; set; }

        public string? rg_team_id { get; set; }
    }

    public class ProjectionSalary : ModelObject, IProjectionSalary
    {
        public long site_id { get; set; }

        public string position { get; set; }

        public string salary { get; set; }

        /// <summary>
        /// Either the JArray produced by deserialization or, after RemoveExtraImportIds, a
        /// List&lt;ImportId&gt;. The slate lookups ignore every other shape.
        /// </summary>
        public object? import_id { get; set; }

        public string player_id { get; set; }

        public double multiplier { get; set; }
    }
    /// <summary>
    /// One slate's salary and player id for a site. player_id may carry a "slateid-" prefix, which
    /// the player id lookups strip.
    /// </summary>
    public class ImportId
    {
        public int slate_id { get; set; }
        public string salary { get; set; }
        public string player_id { get; set; }
        public string position { get; set; }
        public string fpts { get; set; }
        public string type { get; set; }
    }

    public class ImportObject
    {
        public List<ImportId> import_id { get; set; }
    }

    /// <summary>
    /// The game for a projection: its two teams and the per-site salary rows. Every salary method
    /// goes through GetSalary, which picks the lowest-salary row for the site. Slate-aware methods
    /// then look inside that row's import_id for the entry whose slate_id matches.
    /// </summary>
    public class ProjectionSchedule : ModelObject, IProjectionSchedule
    {
        /// <summary>
        /// One shared formatter used by GetSalaryString for the "${0:K}" format.
        /// </summary>
        private static readonly KiloFormatter _KiloFormatter = new KiloFormatter("0.0K");
        public string id { get; set; }

        public string rg_id { get; set; }

        public string sport_id { get; set; }

        public string date { get; set; }

        public ProjectionTeam team_away { get; set; }

        public ProjectionTeam team_home { get; set; }

        /// <summary>
        /// May hold several rows per site; GetSalary chooses among them.
        /// </summary>
        public IList<ProjectionSalary> salaries { get; set; }


        /// <summary>
        /// Returns the site's row with the lowest numeric salary, or null when none exists. It also
        /// returns null when salaries is null or any matching salary string fails long.Parse, since
        /// the exception is caught. Rows 6000 and 5800 for one site return the 5800 row.
        /// </summary>
        public IProjectionSalary? GetSalary(long site_id)
        {
            try
            {
                var sortedSalaries = salaries.Where(arg => arg.site_id == site_id).OrderBy(arg => (long.Parse(arg.salary))).ToList();

                if (sortedSalaries != null && sortedSalaries.Count > 0)
                {
                    return sortedSalaries[0];
                }
                return null;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
        /// <summary>
        /// Formats the salary with the K formatter. With no slate it uses the lowest base salary.
        /// With a slate, or when the site has no row, it uses GetSalaryFloatForSlate, which gives 0
        /// for a missing row.
        /// </summary>
        public string? GetSalaryString(long site_id, string? slate_id = null)
        {
            if (slate_id == null && GetSalary(site_id) != null)
            {
                // float.Parse throws on a non-numeric salary string; this path has no catch.
                float? sal = float.Parse(GetSalary(site_id)?.salary);
                if (sal == null)
                {
                    return "";
                }
                else
                {
                    return String.Format(_KiloFormatter, "${0:K}", sal.Value);
                }
            }
            else
            {
                var salary = this.GetSalaryFloatForSlate(site_id, slate_id);
                return String.Format(_KiloFormatter, "${0:K}", salary);
            }
        }
        /// <summary>
        /// Lowest base salary for the site as a float, or 0 when there is no row or the salary is
        /// null. A non-numeric string throws.
        /// </summary>
        public float GetSalaryFloat(long site_id)
        {
            if (GetSalary(site_id)?.salary != null)
            {
                float? sal = float.Parse(this.GetSalary(site_id)?.salary);
                if (sal == null)
                {
                    return 0f;
                }
                else
                {
                    return sal.Value;
                }
            }
            else
            {
                return 0f;
            }
        }


        /// <summary>
        /// Salary string for a slate on Yahoo or FanDuel. It uses the matching import entry's
        /// salary and falls back to the lowest base salary when no entry matches. Other sites, or a
        /// null slate, return the base salary directly. The result can be null when the site has no
        /// row.
        /// </summary>
        public string? GetArcadeSalary(long site_id, string? slate_id)
        {
            if ((site_id == (long)Site.Yahoo || site_id == (long)Site.FanDuel) && slate_id != null)
            {
                string finalSalary = "";
                IProjectionSalary psal = GetSalary(site_id);
                if (psal?.import_id != null)
                {
                    psal.import_id.GetType();
                    if (psal.import_id != null)
                    {
                        var jcast = psal.import_id.GetType();

                        if (typeof(JArray) == jcast || typeof(List<ImportId>) == jcast)
                        {

                            var importIds = typeof(JArray) == jcast ? Newtonsoft.Json.JsonConvert.DeserializeObject<List<ImportId>>(psal.import_id.ToString(), DefaultSerializerSettings) : (List<ImportId>)psal.import_id;
                            // int.Parse runs once for each entry compared, so a non-numeric
                            // slate_id throws as soon as the list is non-empty.
                            var importId = importIds.FirstOrDefault(arg => arg.slate_id == int.Parse(slate_id));
                            if (importId != null)
                            {
                                finalSalary = importId.salary;
                            }
                            else
                            {
                                // Unlike GetSalaryFloatForSlate, a missing slate entry here falls
                                // back to the base salary, not "0.0".
                                finalSalary = GetSalary(site_id)?.salary; ;
                            }
                        }
                        else
                        {
                            finalSalary = GetSalary(site_id)?.salary;
                        }
                    }
                    else
                    {
                        finalSalary = GetSalary(site_id)?.salary;
                    }
                }
                else
                {
                    finalSalary = GetSalary(site_id)?.salary;
                }
                return finalSalary;
            }
            return GetSalary(site_id)?.salary;
        }
        /// <summary>
        /// Site-specific player id for a slate, taken from the matching import entry with the
        /// "slateid-" text removed. It returns "" when there is no row, no list-shaped import_id,
        /// or no matching slate.
        /// </summary>
        public string GetPlayerIdForSiteAndSlate(long site, string? slate_id)
        {
            string finalPlayerId = "";
            IProjectionSalary psal = GetSalary(site);
            if (psal?.import_id != null)
            {
                psal.import_id.GetType();
                if (psal.import_id != null)
                {
                    var jcast = psal.import_id.GetType();

                    if (typeof(JArray) == jcast || typeof(List<ImportId>) == jcast)
                    {
                        List<ImportId> imports = new List<ImportId>();
                        if (typeof(JArray) == jcast)
                        {
                            imports = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ImportId>>(psal.import_id.ToString(), DefaultSerializerSettings);
                        }
                        else
                        {
                            imports = (List<ImportId>)psal.import_id;
                        }
                        var importId = imports.FirstOrDefault(arg => arg.slate_id == int.Parse(slate_id));
                        if (importId != null)
                        {
                            finalPlayerId = importId.player_id;
                            // For slate "123" and player_id "123-4567", the result is "4567".
                            // Replace removes every "123-" occurrence, not only a leading one.
                            finalPlayerId = finalPlayerId.Replace(slate_id + "-", "");
                        }
                    }
                }
            }
            return finalPlayerId;
        }
        /// <summary>
        /// Same lookup as GetPlayerIdForSiteAndSlate with the site fixed to FanDuel.
        /// </summary>
        public string GetFanduelPlayerIdForSlate(string? slate_id)
        {
            string finalPlayerId = "";
            IProjectionSalary psal = GetSalary((long)Site.FanDuel);
            if (psal?.import_id != null)
            {
                psal.import_id.GetType();
                if (psal.import_id != null)
                {
                    var jcast = psal.import_id.GetType();
                    if (typeof(JArray) == jcast || typeof(List<ImportId>) == jcast)
                    {
                        List<ImportId> imports = new List<ImportId>();
                        if (typeof(JArray) == jcast)
                        {
                            imports = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ImportId>>(psal.import_id.ToString(), DefaultSerializerSettings);
                        }
                        else
                        {
                            imports = (List<ImportId>)psal.import_id;
                        }
                        var importId = imports.FirstOrDefault(arg => arg.slate_id == int.Parse(slate_id));
                        if (importId != null)
                        {
                            finalPlayerId = importId.player_id;
                            finalPlayerId = finalPlayerId.Replace(slate_id + "-", "");
                        }
                    }
                }
            }
            return finalPlayerId;
        }
        /// <summary>
        /// Within each salary row's JArray import ids, drops the highest-salary entry of any slate
        /// that has more than one entry. The trimmed list is then stored back as a
        /// List&lt;ImportId&gt;. A slate with entries at 7000 and 6500 keeps only the 6500 one. A
        /// slate with three entries loses only its single highest.
        /// </summary>
        public void RemoveExtraImportIds()
        {
            foreach (var salary in this.salaries)
            {
                if (salary.import_id != null)
                {
                    salary.import_id.GetType();
                    // Only JArray values are processed. Rows already converted to List<ImportId>
                    // are skipped, so a second call changes nothing.
                    if (salary.import_id != null && typeof(JArray) == salary.import_id.GetType())
                    {
                        var removeThese = new List<ImportId>();
                        var importIds = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ImportId>>(salary.import_id.ToString(), DefaultSerializerSettings);
                        foreach (var import in importIds)
                        {
                            if (import != null)
                            {
                                // Groups by slate on every iteration. Null entries in the list
                                // would make this predicate throw, even though the outer check
                                // skips null imports.
                                var slateIds = importIds.Where(arg => arg.slate_id == import.slate_id).ToList();
                                if (slateIds.Count > 1)
                                {
                                    slateIds = slateIds.OrderByDescending(arg => (long.Parse(arg.salary))).ToList();
                                    // The same highest entry is added once per member of its
                                    // group. ImportId uses reference equality, so the extra Remove
                                    // calls find nothing and do no harm. Ties keep list order, so
                                    // the first tied entry is the one removed.
                                    removeThese.Add(slateIds[0]);
                                }

                            }

                        }
                        foreach (var rem in removeThese)
                        {
                            importIds.Remove(rem);
                        }
                        // From here on, the slate lookups take the List<ImportId> branch and do
                        // not parse JSON again.
                        salary.import_id = importIds;

                    }
                }
            }
        }
        /// <summary>
        /// Numeric salary for a slate. For Yahoo and FanDuel with a list-shaped import_id and a
        /// slate, it returns the matching entry's salary, or 0 when none matches. A missing row
        /// also gives 0, and other import shapes or a null slate use the lowest base salary. Other
        /// sites use GetSalaryFloat.
        /// </summary>
        public float GetSalaryFloatForSlate(long site_id, string? slate_id)
        {
            if (site_id == (long)Site.Yahoo || site_id == (long)Site.FanDuel)
            {
                string finalSalary = "";
                IProjectionSalary psal = GetSalary(site_id);
                if (psal != null)
                {
                    if (psal.import_id != null)
                    {
                        psal.import_id.GetType();
                        if (psal.import_id != null && slate_id != null)
                        {
                            var jcast = psal.import_id.GetType();

                            if (typeof(JArray) == jcast || typeof(List<ImportId>) == jcast)
                            {
                                List<ImportId> imports = new List<ImportId>();
                                if (typeof(JArray) == jcast)
                                {
                                    imports = Newtonsoft.Json.JsonConvert.DeserializeObject<List<ImportId>>(psal.import_id.ToString(), DefaultSerializerSettings);
                                }
                                else
                                {
                                    imports = (List<ImportId>)psal.import_id;
                                }
                                // int.Parse on slate_id throws for a non-numeric slate once the
                                // list has entries; nothing here catches it.
                                var importId = imports.FirstOrDefault(arg => arg.slate_id == int.Parse(slate_id));
                                if (importId != null)
                                {
                                    finalSalary = importId.salary;
                                }
                                else
                                {
                                    // A slate without an entry counts as zero salary, so callers
                                    // that divide by this value get an infinite or NaN result
                                    // rather than an exception.
                                    finalSalary = "0.0";
                                }
                            }
                            else
                            {
                                finalSalary = GetSalary(site_id)?.salary;
                            }
                        }
                        else
                        {
                            finalSalary = GetSalary(site_id)?.salary;
                        }
                    }
                    else
                    {
                        finalSalary = GetSalary(site_id)?.salary;
                    }
                }
                else
                {
                    finalSalary = "0.0";
                }
                float? converted = null;
                if (finalSalary != null)
                {
                    // float.Parse throws on a malformed salary; a null salary skips the parse and
                    // yields 0.
                    converted = float.Parse(finalSalary);
                }
                if (converted == null)
                {
                    return 0f;
                }
                return converted.Value;
            }
            return GetSalaryFloat(site_id);
        }

        /// <summary>
        /// Position of the lowest-salary row for the site, or "" when there is no row or the
        /// position is null.
        /// </summary>
        public string? GetPositionString(long site_id)
        {
            if (GetSalary(site_id)?.position == null)
            {
                return "";
            }
            else
            {
                return GetSalary(site_id)?.position;
            }
        }


        /// <summary>
        /// Splits the site's position into parts. Commas take precedence, so "1B/OF,DH" becomes
        /// ["1B/OF", "DH"], while "1B/OF" becomes ["1B", "OF"]. No row or a null position gives an
        /// empty list.
        /// </summary>
        public List<string> GetPositionArray(long site_id)
        {
            var pos = this.GetSalary(site_id)?.position;
            if (pos == null)
            {
                return new List<string>();
            }
            if (pos.Contains(','))
            {
                return pos.Split(',').ToList();
            }
            if (pos.Contains('/'))
            {
                return pos.Split('/').ToList();
            }
            return new List<string>() { pos };
        }

        /// <summary>
        /// Camel-case settings used when turning an import_id JArray into List&lt;ImportId&gt;.
        /// </summary>
        private static Newtonsoft.Json.JsonSerializerSettings DefaultSerializerSettings = new Newtonsoft.Json.JsonSerializerSettings
        {
            ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver()
        };
    }

    public class ProjectionSlateGame
    {
        public string id { get; set; }

        public string sport_id { get; set; }

        public string date { get; set; }

        public IProjectionTeam team_away { get; set; }

        public IProjectionTeam team_home { get; set; }
    }

    /// <summary>
    /// Batting stats for one player, with loadStats turning them into named display stats.
    /// </summary>
    public class ProjectionStats : ModelObject, IProjectionStats
    {
        public Dictionary<string, double> fpts { get; set; }

        public IList<IStat> last_two_seasons { get; set; }

        public string woba { get; set; }

        public string iso { get; set; }

        public long? hr { get; set; }

        public long? ab { get; set; }

        public string kbb { get; set; }

        public string obp { get; set; }

        public string ops { get; set; }

        public long? rbi { get; set; }

        public string babip { get; set; }

        public string slg { get; set; }

        public long? so { get; set; }

        public long? bb { get; set; }

        public string k_percent { get; set; }

        public string bb_percent { get; set; }

        /// <summary>
        /// Starts with an empty list so loadStats can append without a null check.
        /// </summary>
        public ProjectionStats()
        {
            this.last_two_seasons = new List<IStat>();
        }
        /// <summary>
        /// Appends display stats in a fixed order, skipping each one whose source is null. K%, BB%,
        /// HR and RBI still get zero entries when at-bats are known, so a player with at-bats
        /// always shows those four. Repeated calls duplicate entries.
        /// </summary>
        public void loadStats()
        {

            if (this.ab != null)
            {
                IStat stat = new Stat();
                stat.name = "At Bats";
                stat.value = this.ab.ToString();
                this.last_two_seasons.Add(stat);
            }

            if (this.woba != null)
            {
                IStat stat = new Stat();
                stat.name = "wOBA";
                stat.value = this.woba;
                this.last_two_seasons.Add(stat);
            }
            if (this.iso != null)
            {

                IStat stat = new Stat();
                stat.name = "ISO";
                stat.value = this.iso;
                this.last_two_seasons.Add(stat);
            }
            if (this.obp != null)
            {
                IStat stat = new Stat();
                stat.name = "OBP";
                stat.value = this.obp;
                this.last_two_seasons.Add(stat);
            }
            if (this.ops != null)
            {
                IStat stat = new Stat();
                stat.name = "OPS";
                stat.value = this.ops;
                this.last_two_seasons.Add(stat);
            }

            // K% is strikeouts over at-bats with three decimals: so 50 and ab 200 give "0.250".
            // Float division means ab 0 yields an infinity or NaN string instead of an exception.
            if (this.so != null && this.ab != null)
            {
                IStat stat = new Stat();
                stat.name = "K%";
                stat.value = ((float)this.so / (float)this.ab).ToString("0.000");
                this.last_two_seasons.Add(stat);
            }
            else if (this.ab != null)
            {
                IStat stat = new Stat();
                stat.name = "K%";
                stat.value = "0.000";
                this.last_two_seasons.Add(stat);
            }
            if (this.bb != null && this.ab != null)
            {
                IStat stat = new Stat();
                stat.name = "BB%";
                stat.value = ((float)this.bb / (float)this.ab).ToString("0.000");
                this.last_two_seasons.Add(stat);

            }
            else if (this.ab != null)
            {
                IStat stat = new Stat();
                stat.name = "BB%";
                stat.value = "0.000";
                this.last_two_seasons.Add(stat);

            }
            if (this.babip != null)
            {
                IStat stat = new Stat();
                stat.name = "BABIP";
                stat.value = this.babip;
                this.last_two_seasons.Add(stat);
            }

            if (this.slg != null)
            {
                IStat stat = new Stat();
                stat.name = "SLG";
                stat.value = this.slg;
                this.last_two_seasons.Add(stat);
            }

            // A missing home-run count shows as "0" only when at-bats are known; otherwise no HR
            // entry is added. RBI below follows the same rule.
            if (this.hr != null)
            {
                IStat stat = new Stat();
                stat.name = "HR";
                stat.value = this.hr.ToString();
                this.last_two_seasons.Add(stat);
            }
            else if (this.ab != null)
            {
                IStat stat = new Stat();
                stat.name = "HR";
                stat.value = "0";
                this.last_two_seasons.Add(stat);
            }
            if (this.rbi != null)
            {
                IStat stat = new Stat();
                stat.name = "RBI";
                stat.value = this.rbi.ToString();
                this.last_two_seasons.Add(stat);
            }
            else if (this.ab != null)
            {
                IStat stat = new Stat();
                stat.name = "RBI";
                stat.value = "0";
                this.last_two_seasons.Add(stat);
            }
        }
    }

    /// <summary>
    /// One side of a game. The hashtag methods compare id against the player's team_id and may
    /// strip the schedule id text from hashtag.
    /// </summary>
    public class ProjectionTeam : ModelObject, IProjectionTeam
    {
        public long? id { get; set; }
        public string? hashtag { get; set; }
        public bool isHome { get; set; }
        public string? date { get; set; }
        public string? opponent { get; set; }
        public string? rg_id { get; set; }
    }
}
