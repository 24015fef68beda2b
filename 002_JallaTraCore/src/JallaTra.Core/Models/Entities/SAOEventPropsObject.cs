/*
 * Nests player prop odds under data; their JSON key contains a space, so JsonProperty maps it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace JallaTra.Core.Models
{
	public class SAOEventPropsObject
	{
		[JsonProperty(PropertyName = "player props")]
		public List<SAOOdds> player_props { get; set; }
	}

	public class SAOEventPropsRootObject
    {
		public SAOEventPropsObject data { get; set; }
	}
}
