/*
 * Holds a user's email subscriptions and sports as lists that each instance creates empty. The
 * User itself may be null.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public class UserMetaData
    {
        public UserMetaDataUser User { get; set; }
    }

    public class UserMetaDataUser
    {
        public List<string> email_subs { get; set; } = new List<string>();
        public List<string> sports { get; set; } = new List<string>();
    }
}
