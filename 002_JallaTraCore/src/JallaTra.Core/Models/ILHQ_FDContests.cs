/*
 * Describes a model object holding three lists: contests, contest sub-types and contest types.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public interface ILHQ_FDContests : IModelObject
    {
        List<LHQFDContest> contests { get; set; }
        List<LHQFDContestSubType> contest_sub_types { get; set; }
        List<LHQFDContestType> contest_types { get; set; }
    }
}
