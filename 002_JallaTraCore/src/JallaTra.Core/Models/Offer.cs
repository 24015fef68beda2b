namespace JallaTra.Core.Models
{
    /// <summary>
    /// Equality comes from ModelObject, so two offers match only on type and Id, whatever their
    /// other fields hold.
    /// </summary>
    public class Offer : ModelObject, IOffer
	{
        /// <summary>URL to the offer's logo icon.</summary>
        public string icon { get; set; }

        /// <summary>The name of the offer, e.g. "View Fanduel's Contest Lobby".</summary>
        public string name { get; set; }

        /// <summary>URL of the offer's landing page.</summary>
        public string route { get; set; }

        /// <summary>Possible promotion for this offer, e.g. "Double Up".</summary>
        public string incentives { get; set; }

        /// <summary>Reference to a product sheet for a promotional offer, only on contest lobby site offer records.</summary>
        public long? post_id { get; set; }
        
        /// <summary>
        /// Unlike the fields above, description has no documented meaning here.
        /// </summary>
        public string description { get; set; }
	}
}
