/*
 * Book and bonus records deserialized from JSON. VIBonusObject maps camelCase keys to snake_case
 * properties, and SAOBookObject overrides equality so that two separately deserialized copies of
 * one book compare equal.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JallaTra.Core.Models
{
    public class VIBonusObject
    {
        [JsonProperty(PropertyName = "brandName")]
        public string brand_name { get; set; }
        [JsonProperty(PropertyName = "brandSlug")]
        public string brand_slug { get; set; }
        [JsonProperty(PropertyName = "bonusCode")]
        public string bonus_code { get; set; }
        [JsonProperty(PropertyName = "squareLogo")]
        public string square_logo { get; set; }
        public string title { get; set; }
        public string terms { get; set; }
        public string logo { get; set; }
    }

    public class VIBonusRoot
    {
        public Int64 status { get; set; }
        public List<VIBonusObject> data { get; set; }
    }

    public class SAOBookObject
    {
        public Int64 id { get; set; }
        public Int64? order { get; set; }
        public string name { get; set; }
        public string slug { get; set; }
        public string logo { get; set; }
        public string icon { get; set; }
        public string color { get; set; }
        public string link { get; set; }

        /// <summary>
        /// Equal only when the runtime type is exactly the same and name and id match; order, slug,
        /// logo, icon, color and link are ignored, so hash-based collections and Distinct treat
        /// such copies as one.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            SAOBookObject ab = (SAOBookObject)obj;

            return name == ab.name && id == ab.id;
        }

        /// <summary>
        /// Consistent with Equals, because equal name and id give the same string. For example,
        /// name "A" with id 12 hashes the string "A12", and a null name concatenates as empty.
        /// </summary>
        public override int GetHashCode()
        {
            return (name + id.ToString()).GetHashCode();
        }
    }
}
