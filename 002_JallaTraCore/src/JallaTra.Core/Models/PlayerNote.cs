using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    /// <summary>Player object for player form autofill</summary>
    public class PlayerNoteResult
    {
        public string analysis { get; set; }
        /// <summary>
        /// date is a string, so ordering by it is textual unless it is parsed first.
        /// </summary>
        public string date { get; set; }
        public string title { get; set; }
        public string type { get; set; }
        /// <summary>
        /// Null when a result carries no product id.
        /// </summary>
        public int? product_id { get; set; }
    }

    /// <summary>Player object for player form autofill</summary>
    public class PlayerNoteData
    {
        public List<PlayerNoteResult> results { get; set; }
    }

    /// <summary>Player object for player form autofill</summary>
    public class PlayerNote
    {
        public PlayerNoteData data { get; set; }
    }
}
