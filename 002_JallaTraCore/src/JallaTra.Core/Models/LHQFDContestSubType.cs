/*
 * Declares LHQFDContestSubType, a model class with no properties or behavior.
 */
namespace JallaTra.Core.Models
{
    public class LHQFDContestSubType
    {
    }
}
