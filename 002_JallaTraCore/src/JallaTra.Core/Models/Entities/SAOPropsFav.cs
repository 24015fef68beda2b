/*
 * Props responses: one keys books and prop odds lists by string, while the other returns a flat
 * odds list.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
	public class SAOPropsData
	{
		public Dictionary<string, SAOBookObject> books { get; set; }
		public Dictionary<string, List<SAOOdds>> props { get; set; }
	}

	public class SAOPropsRootObject
	{
		public SAOPropsData data { get; set; }
	}

	public class SAOPropsFavRootObject
	{
		public List<SAOOdds> data { get; set; }
	}
}
