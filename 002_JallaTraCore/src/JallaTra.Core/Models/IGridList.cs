/*
 * Describes a model object holding a list of Grid results and a long ttl.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public interface IGridList : IModelObject
    {
        List<Grid> results { get; set; }
        long ttl { get; set; }
    }
}
