/*
 * Describes a model object with a date string, expert rankings and an int timestamp, where
 * ICVRItems uses a long.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{

    public interface ICVRSource : IModelObject
    {
        string date { get; set; }
        List<Experts> rankings { get; set; }
        int timestamp { get; set; }
    }
}
