/*
 * Site id, position and a nullable salary; it does not extend IModelObject.
 */
namespace JallaTra.Core.Models
{
    public interface ISalary
    {
        long SiteId { get; set; }
        string Position { get; set; }
        float? CurrentSalary { get; set; }
    }
}
