/*
 * Describes one slot to fill by its position name and allowed position options.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public interface ILBSlots : IModelObject
    {
        string posName { get; set; }
        IList<string> posOpts { get; set; }
    }
}
