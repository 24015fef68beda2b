/*
 * Describes a model object with a timestamp, a date, a list of main experts, an untyped players
 * value and player lists keyed by string.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public interface ILHQ_CVRObject : IModelObject
    {
        int timestamp { get; set; }
        string date { get; set; }
        List<LHQ_CVRMainExpert> experts { get; set; }
        object players { get; set; }
        Dictionary<string, List<LHQ_CVRPlayer>> my_players { get; set; }
    }
}
