/*
 * Generic player model that stores its salaries as ISalary, so callers use one interface whatever
 * salary type built it. Site-specific lookups start from GetSalary, which takes the first salary
 * for a site id. The position and salary strings fall back when no salary matches. Ownership is
 * read only from the first projected_stats entry.
 */
using System.Collections.Generic;
using System.Linq;

namespace JallaTra.Core.Models
{
    /// <summary>Base player (without site information).</summary>
    public class Player<TSalary> : ModelObject, IPlayer
        where TSalary: ISalary
    {
        private static readonly KiloFormatter _KiloFormatter = new KiloFormatter("0.0K");
        private static readonly IEnumerable<string> __PitcherPositions = new List<string> { "P", "SP" };

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Hand { get; set; }

        public string Position { get; set; }

        public List<ProjectedStatsOwnership> projected_stats { get; set; }

        public IList<ISalary> Salaries { get; set; }

        public Player(List<TSalary> salaries)
        {
            // Cast and ToList build a new list, so later changes to the caller's list are not
            // seen; a null argument throws.
            this.Salaries = (salaries.Cast<ISalary>()).ToList();
        }

        /// <summary>
        /// Reads the site's value from the first projected_stats entry, strips percent signs and
        /// parses it with the invariant culture. Example: "12.5%" gives 12.5. A missing key, a null
        /// or empty value, or empty projected_stats gives 0.
        /// </summary>
        public float getOwnership(long site_id)
        {
            var pown = "0.0";
            if (projected_stats != null && projected_stats.Count > 0)
            {
                if (projected_stats[0].ownership != null)
                {
                    projected_stats[0].ownership.TryGetValue(site_id.ToString(), out pown);
                }

                if (pown != null)
                {
                    pown = pown.Replace("%", "");
                }
                else
                {
                    pown = "0.0";
                }

                if (pown.Equals(""))
                {
                    pown = "0.0";
                }
            }

            return float.Parse(pown, System.Globalization.CultureInfo.InvariantCulture);
        }

        public ISalary GetSalary(long siteId)
        {
            return Salaries.FirstOrDefault(salary => salary.SiteId == siteId);
        }

        public string GetPositionString(long siteId)
        {
            // Falls back to the player's own Position when the site has no salary or that salary's
            // Position is null.
            return GetSalary(siteId)?.Position ?? this.Position;
        }

        public string GetSalaryString(long siteId)
        {
            float? sal = GetSalary(siteId)?.CurrentSalary;
            return (sal == null) ? "" : string.Format(_KiloFormatter, "${0:K}", sal);
        }
        
        /// <summary>
        /// This is a substring test, so "RP" and "SP/RP" both count because they contain "P".
        /// Position must not be null from both sources, or Contains throws.
        /// </summary>
        public bool GetIsPitcher(long siteId)
        {
            var position = this.GetPositionString(siteId);
            return __PitcherPositions.Any(position.Contains);
        }
        
        /// <summary>The URL slug for a player's Profile Page.</summary>
        public string ProfileSlug {
            get {
                // Slugifies "first-last", then appends the Id and passes the result through ToSlug
                // again.
                string slug = string.Format("{0}-{1}", this.FirstName, this.LastName).ToSlug(false);
                return string.Format("{0}-{1}", slug, this.Id).ToSlug(false);

            }
        }

    }
}
