/*
 * Declares LHQFDContestType, an empty model class with no members at all.
 */
namespace JallaTra.Core.Models
{
    public class LHQFDContestType
    {
    }
}
