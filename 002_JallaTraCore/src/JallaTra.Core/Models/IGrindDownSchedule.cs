/*
 * Describes a model object that wraps one GrindDownScheduleData value in data.
 */
namespace JallaTra.Core.Models
{
    public interface IGrindDownSchedule : IModelObject
    {
        GrindDownScheduleData data { get; set; }
    }
}
