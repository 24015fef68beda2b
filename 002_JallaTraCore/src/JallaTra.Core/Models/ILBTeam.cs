/*
 * Describes a team by string id, name and schedule id.
 */
namespace JallaTra.Core.Models
{
    public interface ILBTeam : IModelObject
    {
        string id { get; set; }
        string name { get; set; }
        string scheduleId { get; set; }
    }
}
