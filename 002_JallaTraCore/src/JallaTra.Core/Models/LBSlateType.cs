/*
 * Names a slate type and lists its LBSlots layout.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models;

public class LBSlateType
{
    public string type { get; set; }
    public List<LBSlots> slots { get; set; }
}
