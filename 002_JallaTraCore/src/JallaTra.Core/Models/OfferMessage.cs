/*
 * One offer entry that Newtonsoft.Json fills; every field is a string bound to the JSON key
 * spelled like its property, since no attribute renames any of them.
 */
using Newtonsoft.Json;

namespace JallaTra.Core.Models
{
    public class OfferMessage
    {
        public string icon { get; set; }
        public string name { get; set; }
        public string tags { get; set; }
        public string description { get; set; }
        public string lhq { get; set; }
        public string route { get; set; }
        public string live { get; set; }
        /// <summary>
        /// The underscore is part of the name, so the JSON key must contain it literally.
        /// </summary>
        public string live_original { get; set; }
        public string arn { get; set; }
    }
}
