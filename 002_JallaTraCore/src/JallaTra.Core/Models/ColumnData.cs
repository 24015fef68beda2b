/*
 * Declares ColumnData, a model class that holds no data or behavior.
 */
namespace JallaTra.Core.Models
{
    public class ColumnData
    {
    }
}
