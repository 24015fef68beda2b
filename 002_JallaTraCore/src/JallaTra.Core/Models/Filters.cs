/*
 * Holds sites and sports lists whose elements stay untyped objects after JSON deserialization.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JallaTra.Core.Models
{
    public class Filters
    {
        public List<object> sites { get; set; }
        public List<object> sports { get; set; }
    }
}
