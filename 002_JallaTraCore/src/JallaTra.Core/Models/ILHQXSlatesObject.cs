/*
 * Holds Slate objects nested under two string keys inside sites.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public interface ILHQXSlatesObject : IModelObject
    {
        Dictionary<string, Dictionary<string, Slate>> sites { get; set; }
    }
}
