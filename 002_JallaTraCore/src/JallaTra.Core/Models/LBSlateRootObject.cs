/*
 * Root holder for a list of LBSlateOption entries.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models;

public class LBSlateRootObject
{
    public List<LBSlateOption> slateoptions { get; set; }
}
