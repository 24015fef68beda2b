/*
 * Declares GrindDownScheduleData, an empty model class with no properties or logic.
 */
namespace JallaTra.Core.Models
{
    public class GrindDownScheduleData
    {
    }
}
