/*
 * Player search response: a ModelObject root whose data holds a list of PlayerAlert results.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
	public class SearchData
	{
		public List<PlayerAlert> results { get; set; }
	}

	public class SearchRootObject : ModelObject, ISearchRootObject
	{
		public SearchData data { get; set; }
	}
}
