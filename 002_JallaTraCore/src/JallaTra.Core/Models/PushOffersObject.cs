/*
 * Push payload holding a Filters object, a list of OfferMessage entries under the key message, and
 * a type string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JallaTra.Core.Models
{
    public class PushOffersObject
    {
        public Filters filters { get; set; }
        public List<OfferMessage> message { get; set; }
        public string type { get; set; }
    }
}
