/*
 * JSON shapes for grid player rows. GridJsonPlayerObject maps upper-case JSON keys onto snake-case
 * properties through Newtonsoft attributes, and GridJsonObject wraps a list of them with a grid
 * id.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JallaTra.Core.Models
{
    public class GridJsonPlayerObject
    {
        [JsonProperty(PropertyName = "RGID")]
        public string rg_id { get; set; }

        [JsonProperty(PropertyName = "PARTNERID")]
        public string partner_id { get; set; }

        [JsonProperty(PropertyName = "FPTS")]
        public string fpts { get; set; }

        /// <summary>
        /// Keys and values are both strings, so callers parse any numbers themselves.
        /// </summary>
        [JsonProperty(PropertyName = "OWNERSHIP")]
        public Dictionary<string, string> ownership { get; set; }
        
        [JsonProperty(PropertyName = "SMASH")]
        public string smash { get; set; }

        [JsonProperty(PropertyName = "POWN")]
        public string pown { get; set; }
    }

    public class GridJsonObject
    {
        public List<GridJsonPlayerObject> thisList { get; set; }
        public long this_grid_id { get; set; }
    }
}
