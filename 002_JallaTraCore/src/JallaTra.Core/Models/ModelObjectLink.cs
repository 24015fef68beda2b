namespace JallaTra.Core.Models
{
    /// <summary>Root object for an individual CRUD (create/read/update/delete) route and full URL.</summary>
    public class ModelObjectLink
    {
        /// <summary>
        /// Method, Route and Title are plain strings and are not validated here.
        /// </summary>
        public string Method { get; set; }

        public string Route { get; set; }

        public string Title { get; set; }
    }
}
