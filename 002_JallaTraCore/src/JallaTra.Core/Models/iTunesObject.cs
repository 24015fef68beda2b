/*
 * Response wrapper holding a result count and the iTunesResult list.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models;

public class iTunesObject
{
    public int resultCount { get; set; }
    public List<iTunesResult> results { get; set; }
}
