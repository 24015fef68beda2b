/*
 * Describes a model object that bundles player tags, experts and writeups, plus tag string lists
 * and blurb lists that are each keyed by string.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public interface IExpertTags : IModelObject
    {
        List<PlayerTag> my_players { get; set; }

        Dictionary<string, List<string>> tags { get; set; }

        List<Expert> experts { get; set; }

        List<Writeup> writeups { get; set; }

        Dictionary<string, List<LHQBlurb>> blurbs { get; set; }
    }
}
