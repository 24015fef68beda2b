namespace JallaTra.Core.Models
{
    /// <summary>Root object for existing CRUD (create/read/update/delete) routes and full URLs.</summary>
    public class ModelObjectLinksCrud
    {
        /// <summary>
        /// One link per CRUD action. Any action missing from the data stays null.
        /// </summary>
        public ModelObjectLink Create { get; set; }

        public ModelObjectLink Index { get; set; }

        public ModelObjectLink Delete { get; set; }

        public ModelObjectLink Show { get; set; }

        public ModelObjectLink Update { get; set; }
    }
}
