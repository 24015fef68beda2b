/*
 * Declares GenericScheduleDataObject, a model class that holds no data or logic.
 */
namespace JallaTra.Core.Models
{
    public class GenericScheduleDataObject
    {
    }
}
