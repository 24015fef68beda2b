/*
 * Maps sites to LBSportDefinitions keyed by a second string, two dictionary levels deep.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public interface ILBSlateDefinitionsObject : IModelObject
    {
        Dictionary<string, Dictionary<string, LBSportDefinitions>> sites { get; set; }
    }
}
