/*
 * Wraps a list of SAOSet items under a single data property.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
	public class SAOEventMovementsObject
    {
		public List<SAOSet> data { get; set; }
	}
}
