/*
 * Describes a model object that wraps a single ColumnData value in data.
 */
namespace JallaTra.Core.Models
{
    public interface IColumnRootObject : IModelObject
    {
        ColumnData data { get; set; }
    }
}
