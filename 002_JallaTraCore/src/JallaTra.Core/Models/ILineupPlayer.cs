/*
 * Marker interface for lineup players, adding nothing to IModelObject's Id.
 */
namespace JallaTra.Core.Models
{
    public interface ILineupPlayer : IModelObject
    {
    }
}
