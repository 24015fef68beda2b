/*
 * Named stack: a list of player id strings and a long exposure value.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models;

public class LBGenStack
{
    public string name { get; set; }
    public long exposure { get; set; }
    public List<string> players { get; set; }
}
