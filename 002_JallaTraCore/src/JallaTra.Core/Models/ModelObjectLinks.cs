namespace JallaTra.Core.Models
{
    /// <summary>Root object for existing CRUD (create/read/update/delete) routes and full URLs.</summary>
    public class ModelObjectLinks
    {
        /// <summary>
        /// Either group stays null when the data omits it.
        /// </summary>
        public ModelObjectLinksCrud Crud { get; set; }

        public ModelObjectLinksRelated Related { get; set; }
    }
}
