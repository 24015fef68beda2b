/*
 * Joins IModelObject with SAOSportsModels.SAOSport and adds name, hashtag, season start, override
 * date and current season.
 */
using System;

namespace JallaTra.Core.Models
{
    public interface ISport : IModelObject, SAOSportsModels.SAOSport
    {
        string Name { get; set; }
        string Hashtag { get; set; }
        DateTime SeasonStart { get; set; }
        DateTime OverrideDate { get; set; }
        int CurrentSeason { get; set; }
    }
}
