/*
 * Declares three model objects that each carry a players value: a full object that adds schedules
 * and slates keyed by string and the sport, one with batting-order players and one with POWN
 * players.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public interface IGenericSportsObject : IModelObject
    {
        GenericPlayers players { get; set; }

        Dictionary<string, GenericScheduleDataObject> schedules { get; set; }
        Dictionary<string, Slate> slates { get; set; }
        GenericSport sport { get; set; }
    }

    public interface IGenericSportsOrderObject : IModelObject
    {
        GenericPlayersBattingOrder players { get; set; }
    }

    public interface IGenericSportsPOWNObject : IModelObject
    {
        GenericPlayersPOWN players { get; set; }
    }
}
