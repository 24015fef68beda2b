/*
 * Adds first and last name strings on top of IModelObject's Id.
 */
namespace JallaTra.Core.Models
{
    public interface IPlayer : IModelObject
    {
        string FirstName { get; set; }
        string LastName { get; set; }
    }
}
