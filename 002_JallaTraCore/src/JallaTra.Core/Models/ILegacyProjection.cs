/*
 * Describes one player projection for a schedule, with player, schedule, opposing pitcher and
 * batting-order parts, stats, points, ownership and ecr dictionaries, showdown flags and
 * lineup-exposure settings. Next to stored values such as projection, ptsPerSalary and
 * deviationFloat, it declares getters that take a site id, and in some cases a tier, sport id or
 * slate, and return per-site figures such as projection, ownership, ecr, floor and ceiling.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public interface ILegacyProjection : IModelObject
    {
        long id { get; set; }

        long showdownid { get; set; }

        bool isShowdown { get; set; }

        string showdownType { get; set; }

        bool isShowdownStar { get; set; }

        bool isShowdownPro { get; set; }
        string schedule_id { get; set; }

        string player_id { get; set; }

        string deviation { get; set; }

        ProjectionOppPitcher pitcher { get; set; }

        LegacyProjectionSchedule schedule { get; set; }

        LegacyProjectionPlayer player { get; set; }

        ProjectionBattingOrder batting_order { get; set; }

        /// <summary>
        /// stats is keyed twice by string and holds untyped values, so readers must cast what they
        /// get.
        /// </summary>
        Dictionary<string, Dictionary<string, object>> stats { get; set; }

        Dictionary<string, double> fpts { get; set; }

        Dictionary<string, string> ownership { get; set; }

        int minLiked { get; set; }

        int maxLiked { get; set; }

        bool hasChangedMax { get; set; }

        int percentExposure { get; set; }

        int lineupCount { get; set; }

        Dictionary<string, EcrObject> ecr { get; set; }

        double cvr { get; set; }

        /// <summary>
        /// floor and ceiling are nullable, and their per-site getters also return nullable values.
        /// </summary>
        double? floor { get; set; }

        double? ceiling { get; set; }

        Dictionary<string, object> vegas { get; set; }

        Weather weather { get; set; }

        IList<Stat> last_two_seasons { get; set; }

        IList<Stat> allStats { get; set; }

        void AddEcr(long site_id);
        float projection { get; set; }
        float getProjection(long site_id);
        float getOwnership(long site_id);
        float getEcr(long tier, long site_id);
        float getBestEcr(long site_id);
        /// <summary>
        /// slate defaults to null, so callers may leave it out here and in getPtsPerSalary.
        /// </summary>
        float getRGValue(long site_id, long sport_id, string slate = null);
        string getTeamHashTag();
        string getOpponentHashTag();
        float ptsPerSalary { get; set; }
        float getPtsPerSalary(long site_id, string slate = null);
        double? getFloor(long site_id);
        double? getCeiling(long site_id);
        /// <summary>
        /// deviationFloat is a nullable float kept beside the string deviation.
        /// </summary>
        float? deviationFloat { get; set; }
        float? getDeviationFloat(long site_id);

        string getProfileSlug();
    }
}
