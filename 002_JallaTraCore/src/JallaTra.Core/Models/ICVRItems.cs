/*
 * Describes a model object holding a list of expert rankings and a long timestamp.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public interface ICVRItems : IModelObject
    {
        List<Experts> rankings { get; set; }
        long timestamp { get; set; }
    }
}
