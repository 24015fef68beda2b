/*
 * Groups slate types under integer site and sport ids.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models;

public class LBSlateOption
{
    public int site_id { get; set; }
    public int sport_id { get; set; }
    public List<LBSlateType> slates { get; set; }
}
