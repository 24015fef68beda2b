/*
 * Per-player projection record, built mainly through the JSON constructor, which also seeds
 * defaults and empty stat lists. The fpts, ownership and ecr dictionaries are keyed by the site id
 * as a string. The getters turn them into floats, ratios and site-specific values, and a missing
 * key counts as 0 (ecr as -1). loadStats and AddEcr both write into last_two_seasons. loadStats
 * only appends, so a second call duplicates entries, while AddEcr updates an existing CVR entry or
 * appends one. The hashtag methods and the profile slug read player and schedule, which must be
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace JallaTra.Core.Models;

public class LegacyProjection : ModelObject, ILegacyProjection
{
    /// <summary>
    /// Sets only player_id; every other property keeps its type default, so stats and
    /// last_two_seasons must be assigned before loadStats or AddEcr is called.
    /// </summary>
    public LegacyProjection(long id)
    {
        player_id = id.ToString();
    }

    /// <summary>
    /// Newtonsoft.Json builds instances through this constructor, matching parameters to JSON
    /// properties by name. ownership, batting_order, floor and ceiling are not parameters and are
    /// not assigned here. showdownid starts equal to id, maxLiked at 100 and cvr at 9999.0, and
    /// both stat lists start empty so loadStats and AddEcr can append.
    /// </summary>
    [JsonConstructor]
    public LegacyProjection(long id, string schedule_id, string player_id, string deviation,
        ProjectionOppPitcher pitcher, LegacyProjectionPlayer player, LegacyProjectionSchedule schedule,
        Dictionary<string, Dictionary<string, object>> stats, Dictionary<string, double> fpts,
        Dictionary<string, EcrObject> ecr, Dictionary<string, object> vegas, Weather weather)
    {
        this.id = id;
        showdownid = id;
        this.schedule_id = schedule_id;
        this.player_id = player_id;
        this.deviation = deviation;
        this.player = player;
        this.schedule = schedule;
        this.stats = stats;
        this.fpts = fpts;
        this.vegas = vegas;
        this.pitcher = pitcher;
        this.ecr = ecr;
        this.weather = weather;
        minLiked = 0;
        maxLiked = 100;
        hasChangedMax = false;
        percentExposure = 0;
        cvr = 9999.0;
        last_two_seasons = new List<Stat>();
        allStats = new List<Stat>();
    }

    public long id { get; set; }
    public long showdownid { get; set; }
    public bool isShowdown { get; set; }
    public bool isShowdownStar { get; set; }
    public bool isShowdownPro { get; set; }
    public string showdownType { get; set; }
    public string schedule_id { get; set; }
    public string player_id { get; set; }
    public string deviation { get; set; }
    public ProjectionOppPitcher pitcher { get; set; }
    public LegacyProjectionSchedule schedule { get; set; }
    public LegacyProjectionPlayer player { get; set; }
    public ProjectionBattingOrder batting_order { get; set; }
    public Dictionary<string, Dictionary<string, object>> stats { get; set; }
    /// <summary>
    /// Keyed by site id string; getProjection, getPtsPerSalary and getDeviationFloat each read one
    /// site's entry.
    /// </summary>
    public Dictionary<string, double> fpts { get; set; }
    /// <summary>
    /// Keyed by site id string; values may contain "%" signs, which getOwnership removes before
    /// parsing.
    /// </summary>
    public Dictionary<string, string> ownership { get; set; }
    public Dictionary<string, EcrObject> ecr { get; set; }
    public Dictionary<string, object> vegas { get; set; }
    /// <summary>
    /// Display list filled by loadStats and AddEcr; it can hold null entries where vegas lacked one
    /// of the four named slots.
    /// </summary>
    public IList<Stat> last_two_seasons { get; set; }
    public IList<Stat> allStats { get; set; }
    public int minLiked { get; set; }
    public int maxLiked { get; set; }
    public bool hasChangedMax { get; set; }
    public int percentExposure { get; set; }
    public int lineupCount { get; set; }
    /// <summary>
    /// AddEcr writes the "CVR" entry in last_two_seasons, not this property.
    /// </summary>
    public double cvr { get; set; }
    public Weather weather { get; set; }

    /// <summary>
    /// Appends to last_two_seasons: first each string-valued entry of stats["last-two"] with its
    /// key upper-cased, then exactly four entries in the order O/U, LINE, TOTAL, DELTA.
    /// </summary>
    public void loadStats()
    {
        Dictionary<string, object> lasttwodict = new Dictionary<string, object>();
        // A missing key sets the out value to null, discarding the dictionary created above, which
        // is why the null check follows.
        stats.TryGetValue("last-two", out lasttwodict);
        if (lasttwodict != null)
        {
            var lasttwokeys = lasttwodict.Keys.ToList<string>();
            for (var i = 0; i < lasttwokeys.Count; i++)
            {
                var stat = new Stat();
                stat.name = lasttwokeys[i].ToUpper();
                object val = "0";
                // The key comes from the same dictionary, so this lookup always succeeds and the
                // "0" default is always replaced.
                lasttwodict.TryGetValue(lasttwokeys[i], out val);
                // Only string values are kept: {"avg": ".300", "hr": 12} yields just AVG = ".300".
                if (val is string)
                {
                    stat.value = (string)val;
                    last_two_seasons.Add(stat);
                }
            }
        }

        // Needs at least four keys; with fewer, or a null vegas, the else branch adds four "0"
        // placeholders instead.
        if (vegas != null && vegas.Keys.Count >= 4)
        {
            var vegaskeys = vegas.Keys.ToList<string>();
            var order = new Stat[4];
            for (var i = 0; i < vegaskeys.Count; i++)
            {
                var stat = new Stat();
                stat.name = vegaskeys[i].ToUpper();
                object val = "0";
                vegas.TryGetValue(vegaskeys[i], out val);
                // Formats by runtime type: a double 8.5 becomes "8.50", a long -150 becomes
                // "-150", strings pass unchanged and anything else becomes "0".
                if (val is double)
                    stat.value = ((double)val).ToString("0.00");
                else if (val is long)
                    stat.value = ((long)val).ToString("0");
                else if (val is string)
                    stat.value = (string)val;
                else
                    stat.value = "0";

                // Names are upper-cased first, so "o/u" matches. Unrecognised keys are dropped,
                // and MOVEMENT is renamed DELTA; if both exist, whichever is enumerated last fills
                // slot 3.
                if (stat.name.Equals("O/U"))
                    order[0] = stat;
                else if (stat.name.Equals("LINE"))
                    order[1] = stat;
                else if (stat.name.Equals("TOTAL"))
                    order[2] = stat;
                else if (stat.name.Equals("MOVEMENT") || stat.name.Equals("DELTA"))
                {
                    stat.name = "DELTA";
                    order[3] = stat;
                }
            }

            // Appends all four slots, so vegas with O/U, LINE, TOTAL and one unrecognised key
            // appends null in the DELTA position.
            for (var j = 0; j < order.Count(); j++)
            {
                var stat = order[j];
                last_two_seasons.Add(stat);
            }
        }
        else
        {
            var o_u = new Stat();
            var line = new Stat();
            var total = new Stat();
            var delta = new Stat();
            o_u.name = "O/U";
            o_u.value = "0";
            line.name = "LINE";
            line.value = "0";
            total.name = "TOTAL";
            total.value = "0";
            delta.name = "DELTA";
            delta.value = "0";
            last_two_seasons.Add(o_u);
            last_two_seasons.Add(line);
            last_two_seasons.Add(total);
            last_two_seasons.Add(delta);
        }
    }

    /// <summary>
    /// Returns the smallest positive average over tiers 1 to 3, or 999 when none qualifies. getEcr
    /// answers only for the one tier stored per site, so a tier "2" entry with average "14.5"
    /// returns 14.5, while tier "4" returns 999.
    /// </summary>
    public float getBestEcr(long site_id)
    {
        var best_ecr = 999f;
        for (var tier = 1; tier <= 3; tier++)
        {
            var curr_ecr = getEcr(tier, site_id);
            if (curr_ecr > 0 && curr_ecr < best_ecr)
                best_ecr = curr_ecr;
        }

        return best_ecr;
    }

    /// <summary>
    /// Sets the first "CVR" entry to getBestEcr's value with two decimals when it lies strictly
    /// between 0 and 100, else "N/A". So 14.5 gives "14.50" and 999 gives "N/A", and with no ecr
    /// map the entry is "N/A". It appends a CVR entry only when none exists, so repeated calls
    /// don't duplicate it.
    /// </summary>
    public void AddEcr(long site_id)
    {
        var found_cvr = false;
        for (var i = 0; i < last_two_seasons.Count(); i++)
        {
            var stat = last_two_seasons[i];
            if (stat != null && stat.name != null && stat.name.Equals("CVR"))
            {
                found_cvr = true;
                if (ecr != null)
                {
                    var best_ecr = getBestEcr(site_id);
                    if (best_ecr > 0 && best_ecr < 100)
                    {
                        stat.value = best_ecr.ToString("0.00");
                        break;
                    }

                    stat.value = "N/A";
                    break;
                }

                stat.value = "N/A";
                break;
            }
        }

        if (!found_cvr)
        {
            if (ecr != null)
            {
                var stat = new Stat();
                stat.name = "CVR";
                var best_ecr = getBestEcr(site_id);
                if (best_ecr > 0 && best_ecr < 100)
                    stat.value = best_ecr.ToString("0.00");
                else
                    stat.value = "N/A";
                last_two_seasons.Add(stat);
            }
            else
            {
                var stat = new Stat();
                stat.name = "CVR";
                stat.value = "N/A";
                last_two_seasons.Add(stat);
            }
        }
    }

    /// <summary>
    /// sport_id "5" or "6" yields "". For "10", the home side is chosen when its hashtag contains
    /// the last name, with the schedule id text removed: "Abc77", id 77 and last name "Abc" give
    /// "Abc". Otherwise team_id is compared with the home team id, and a mismatch returns the away
    /// hashtag.
    /// </summary>
    public string getTeamHashTag()
    {
        if (player.sport_id.Equals("5") || player.sport_id.Equals("6"))
        {
            return "";
        }

        if (player.sport_id.Equals("10"))
        {
            // string.Contains is case-sensitive, so a last name differing in case selects the away
            // side.
            if (schedule.team_home.hashtag.Contains(player.last_name))
                return schedule.team_home.hashtag.Replace(schedule.id.ToString(), "");
            return schedule.team_away.hashtag.Replace(schedule.id.ToString(), "");
        }

        // Convert.ToInt64 gives 0 for a null team_id and throws on non-numeric text; id.Value
        // throws when the home id is null.
        if (Convert.ToInt64(player.team_id) == schedule.team_home.id.Value)
            return schedule.team_home.hashtag;
        return schedule.team_away.hashtag;
    }

    /// <summary>
    /// Mirror of getTeamHashTag returning the other side's hashtag; sport_id "116" also yields ""
    /// here but not there.
    /// </summary>
    public string getOpponentHashTag()
    {
        if (player.sport_id.Equals("5") || player.sport_id.Equals("6") || player.sport_id.Equals("116"))
        {
            return "";
        }

        if (player.sport_id.Equals("10"))
        {
            if (schedule.team_home.hashtag.Contains(player.last_name))
                return schedule.team_away.hashtag.Replace(schedule.id.ToString(), "");
            return schedule.team_home.hashtag.Replace(schedule.id.ToString(), "");
        }

        if (Convert.ToInt64(player.team_id) == schedule.team_home.id.Value)
            return schedule.team_away.hashtag;
        return schedule.team_home.hashtag;
    }

    public float ptsPerSalary { get; set; }

    /// <summary>
    /// Site points over salary: site 50 divides by the raw salary, other sites by salary in
    /// thousands, so 30 points at 6000 gives 5.0. A missing fpts key counts as 0, and any
    /// exception, such as a null fpts or schedule, returns 0. A zero salary gives infinity or NaN
    /// rather than an exception.
    /// </summary>
    public float getPtsPerSalary(long site_id, string slate = null)
    {
        try
        {
            double fptsub = 0.0;
            fpts.TryGetValue(site_id.ToString(), out fptsub);
            var salary = schedule.GetSalaryFloatForSlate(site_id, slate);
            if (site_id == 50)
                return (float)(fptsub / salary);
            return (float)(fptsub / (salary / 1000f));
        }
        catch (Exception)
        {
            return 0;
        }
    }

    public float projection { get; set; }

    /// <summary>
    /// A missing key returns 0; the 0.01 fallback applies only when the lookup throws, as with a
    /// null fpts.
    /// </summary>
    public float getProjection(long site_id)
    {
        try
        {
            double fptsub = 0.0;
            fpts.TryGetValue(site_id.ToString(), out fptsub);
            return (float)fptsub;
        }
        catch (Exception)
        {
            return 0.01f;
        }
    }

    /// <summary>
    /// Projection minus a salary baseline with per sport and site constants. Sport 1 on site 2 with
    /// projection 12 and salary 6000 gives 12 - (6 × 1.5 + 2.75) = 0.25. Site 50 under sport 1
    /// halves the raw salary instead of scaling by 1000. Other pairs return -9999, and salary
    /// lookup exceptions are not caught here.
    /// </summary>
    public float getRGValue(long site_id, long sport_id, string slate = null)
    {
        if (sport_id == 1)
        {
            if (site_id == 2)
                return (float)(getProjection(site_id) -
                               ((schedule.GetSalaryFloatForSlate(site_id, slate) / (1000f) * (1.5)) + (2.75)));
            if (site_id == 20)
                return (float)(getProjection(site_id) -
                               ((schedule.GetSalaryFloatForSlate(site_id, slate) / (1000f) * (2)) + (2.75)));
            if (site_id == 43)
                return (float)(getProjection(site_id) -
                               ((schedule.GetSalaryFloatForSlate(site_id, slate) / (1000f)) + (2.75)));
            if (site_id == 50)
                return (float)(getProjection(site_id) - (schedule.GetSalaryFloatForSlate(site_id, slate) / 2f +
                                                         1.55));
        }
        else if (sport_id == 3)
        {
            if (site_id == 2)
                return (float)(getProjection(site_id) -
                               ((4.25 * (schedule.GetSalaryFloatForSlate(site_id, slate) / (1000f))) + 5.0));
            if (site_id == 20)
                return (float)(getProjection(site_id) -
                               ((4.0 * schedule.GetSalaryFloatForSlate(site_id, slate) / 1000.0) + 7.5));
            if (site_id == 43)
                return (float)(getProjection(site_id) -
                               ((2 * (schedule.GetSalaryFloatForSlate(site_id, slate) / (1000f))) + 8.75));
        }

        return -9999;
    }

    /// <summary>
    /// Strips "%" and parses with the invariant culture, so "12.5%" returns 12.5. A null map,
    /// missing key, null value or empty text all give 0; other non-numeric text makes float.Parse
    /// throw.
    /// </summary>
    public float getOwnership(long site_id)
    {
        string percentageValue = "0.0";
        if (ownership != null)
            ownership.TryGetValue(site_id.ToString(), out percentageValue);
        if (percentageValue != null)
            percentageValue = percentageValue.Replace("%", "");
        else
            percentageValue = "0.0";
        if (percentageValue.Equals(""))
            percentageValue = "0.0";
        return float.Parse(percentageValue, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Returns the site's average only when its stored tier equals the requested one. Otherwise it
    /// returns -1, as it also does for a null map, a missing site entry or a null average.
    /// </summary>
    public float getEcr(long tier, long site_id)
    {
        if (ecr == null)
            return -1f;
        EcrObject ecrtierobject;
        ecr.TryGetValue(site_id.ToString(), out ecrtierobject);
        if (ecrtierobject == null)
            return -1f;
        // The default "1" is written back into the EcrObject, so it persists after this call.
        if (ecrtierobject.tier == null)
            ecrtierobject.tier = "1";
        // Int64.Parse throws on non-numeric tier text; the average below is parsed with the
        // current culture, unlike getOwnership.
        if (Int64.Parse(ecrtierobject.tier) != tier)
            return -1f;
        if (ecrtierobject.average == null)
            return -1f;
        return float.Parse(ecrtierobject.average);
    }

    public float? deviationFloat { get; set; }

    /// <summary>
    /// Returns site points times the parsed deviation: 20 × "0.25" = 5.0. It returns null only for
    /// a null deviation or the exact text "0.0"; "0" passes and yields 0. A null fpts throws, since
    /// nothing catches it here.
    /// </summary>
    public float? getDeviationFloat(long site_id)
    {
        if (deviation != null && !deviation.Equals("0.0"))
        {
            double fptsub = 0.0;
            fpts.TryGetValue(site_id.ToString(), out fptsub);
            return (float)(fptsub * float.Parse(deviation));
        }

        return null;
    }

    /// <summary>
    /// floor multiplies the projection: 0.6 with projection 20 gives 12; a null floor returns null.
    /// </summary>
    public Double? getFloor(long site_id)
    {
        var proj = getProjection(site_id);
        return floor != null ? floor * proj : null;
    }

    /// <summary>
    /// ceiling is a fraction added above the projection: 0.5 with projection 20 gives 20 × 0.5 + 20
    /// = 30.
    /// </summary>
    public Double? getCeiling(long site_id)
    {
        var proj = getProjection(site_id);
        return ceiling != null ? (ceiling * proj) + proj : null;
    }

    public Double? floor { get; set; }
    public Double? ceiling { get; set; }

    public string getProfileSlug()
    {
        return ProfileSlug;
    }

    /// <summary>
    /// Recomputed on each read: first and last name are hyphen-joined and slugged, then joined with
    /// player_id and slugged again; player must be non-null.
    /// </summary>
    public string ProfileSlug
    {
        get
        {
            var s2 = string.Format("{0}-{1}", player.first_name, player.last_name).ToSlug(false);
            return string.Format("{0}-{1}", s2, player_id).ToSlug(false);
        }
    }
}
