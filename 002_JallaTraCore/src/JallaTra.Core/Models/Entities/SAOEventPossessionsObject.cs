/*
 * Wraps a list of SAOPossession items under a single data property.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
	public class SAOEventPossessionsObject
    {
        public List<SAOPossession> data { get; set; }
	}
}
