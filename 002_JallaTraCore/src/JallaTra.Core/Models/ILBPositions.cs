/*
 * Describes a filled lineup position by its name, the player and the allowed position options.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public interface ILBPositions : IModelObject
    {
        string player { get; set; }
        string posName { get; set; }
        List<string> posOpts { get; set; }
    }
}
