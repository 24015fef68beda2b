/*
 * Declares the projection model contracts as marker interfaces over IModelObject. Only the salary
 * contract adds members: a position and a salary, both held as strings, and an untyped import id.
 */
namespace JallaTra.Core.Models
{
    public interface IProjection : IModelObject
    {
    }

    public interface IProjectionBattingOrder : IModelObject
    {
    }

    public interface IProjectionOppPitcher : IModelObject
    {
    }

    public interface IProjectionPlayer : IModelObject
    {
    }

    public interface IProjectionSalary : IModelObject
    {
        string position { get; set; }
        string salary { get; set; }
        object import_id { get; set; }
    }

    public interface IProjectionSchedule : IModelObject
    {
    }

    public interface IProjectionStats : IModelObject
    {
    }

    public interface IProjectionTeam : IModelObject
    {
    }
}
