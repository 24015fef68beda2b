/*
 * Declares LBSportDefinitions, a model class with no members or behavior.
 */
namespace JallaTra.Core.Models
{
    public class LBSportDefinitions
    {
    }
}
