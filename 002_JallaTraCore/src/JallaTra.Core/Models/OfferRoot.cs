/*
 * Offer payload. OfferRoot carries a timestamp, a date string and offers grouped into SiteOffers,
 * and each SiteOffers pairs a site and sport string with its list of Offer records.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public class SiteOffers
    {
        public string site { get; set; }

        public string sport { get; set; }

        public List<Offer> offers { get; set; }
    }

    /// <summary>Root model for an offer (product promotion).</summary>
    public class OfferRoot : ModelObject, IOfferRoot
    {
        public int timestamp { get; set; }
        public string date { get; set; }
        public List<SiteOffers> offers { get; set; }
    }
}
