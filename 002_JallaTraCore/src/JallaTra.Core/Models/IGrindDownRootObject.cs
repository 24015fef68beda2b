/*
 * Describes a model object that wraps one GrindDownData value in data.
 */
namespace JallaTra.Core.Models
{
    public interface IGrindDownRootObject : IModelObject
    {
        GrindDownData data { get; set; }
    }
}
