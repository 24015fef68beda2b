/*
 * Slot definition like LBSlots that also carries an IProjection.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public class LHQSlots
    {
        public string posName { get; set; }
        public IList<string> posOpts { get; set; }
        public IProjection proj { get; set; }
    }
}
