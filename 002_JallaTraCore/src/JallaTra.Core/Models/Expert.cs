/*
 * Declares Expert, a model class with no members or behavior here.
 */
namespace JallaTra.Core.Models
{
    public class Expert
    {
    }
}
