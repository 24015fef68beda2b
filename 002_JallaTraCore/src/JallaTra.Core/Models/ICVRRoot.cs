/*
 * Describes a model object holding CVR objects nested under two string keys, plus a list of
 * experts.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public interface ICVRRoot : IModelObject
    {
        Dictionary<string, Dictionary<string, CVRObject>> positions { get; set; }
        List<CVRExpert> experts { get; set; }
    }
}
