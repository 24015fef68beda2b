namespace JallaTra.Core.Models
{
    /// <summary>The root resource for projected player stats and ownership.</summary>
    public class ProjectedStatsOwnership : ModelObject, IProjectedStatsOwnership
    {
        /// <summary>
        /// Keys and values are both strings. No numeric parsing happens here.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> ownership { get; set; }
    }
}
