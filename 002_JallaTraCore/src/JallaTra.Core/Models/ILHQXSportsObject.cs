/*
 * Holds lists of strings keyed by string in a single sports dictionary.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public interface ILHQXSportsObject : IModelObject
    {
        Dictionary<string, List<string>> sports { get; set; }
    }
}
