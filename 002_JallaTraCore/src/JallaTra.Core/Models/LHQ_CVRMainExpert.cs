/*
 * Declares LHQ_CVRMainExpert, a model class that carries no fields or methods.
 */
namespace JallaTra.Core.Models
{
    public class LHQ_CVRMainExpert
    {
    }
}
