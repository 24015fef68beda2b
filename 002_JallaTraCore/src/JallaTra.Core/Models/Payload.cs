/*
 * Carries a username, an email, a password and its repeat, a numeric source id, and a groups
 * object created up front so it starts non-null.
 */
namespace JallaTra.Core.Models
{
    public class Payload
    {
        public string username { get; set; }
        public string email { get; set; }
        public string password { get; set; }
        public string password_repeat { get; set; }
        public int source_id { get; set; }
        public PayloadGroups groups { get; set; } = new PayloadGroups();
    }

    public class PayloadGroups
    {
        public string add { get; set; }
    }
}
