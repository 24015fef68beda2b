/*
 * Flat record of an integer id plus name, type and url strings, bound by property name.
 */
using Newtonsoft.Json;

namespace JallaTra.Core.Models
{
    public class PushAlertOffer
    {
        public int id { get; set; }
        public string name { get; set; }
        public string type { get; set; }
        public string url { get; set; }
    }
}
