/*
 * Marker interface with no members of its own beyond IModelObject's Id.
 */
namespace JallaTra.Core.Models
{
    public interface IProjectedStatsOwnership : IModelObject
    {
    }
}
