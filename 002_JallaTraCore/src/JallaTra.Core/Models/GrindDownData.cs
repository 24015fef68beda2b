/*
 * Declares GrindDownData, a model class that carries no fields or methods.
 */
namespace JallaTra.Core.Models
{
    public class GrindDownData
    {
    }
}
