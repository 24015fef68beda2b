using System;

namespace JallaTra.Core.Models
{
    /// <summary>A product the user owns, as the users server lists it (product 1000 is premium; an identifier such as "nfl/123" limits it to one game).</summary>
    public class UserProduct
    {
        public long id { get; set; }
        public long product_id { get; set; }
        public string identifier { get; set; }
        public string name { get; set; }
        public string created_at { get; set; }
        public string expires_at { get; set; }

        public bool IsActive(DateTime now)
        {
            return string.IsNullOrEmpty(expires_at) || !DateTime.TryParse(expires_at, out var expires) || expires > now;
        }
    }
}
