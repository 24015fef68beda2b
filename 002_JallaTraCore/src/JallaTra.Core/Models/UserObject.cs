/*
 * Models the users-server reply as three nested classes: an outer status and data, then results
 * with the account fields and owned products. None of them initialises its children, so data,
 * results and incentive_products start null.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    /// <summary>The user as the users server answers registration and login: { "data": { "results": { ... } } }.</summary>
    public class UserObject
    {
        public long status { get; set; }
        public UserData data { get; set; }
    }

    public class UserData
    {
        public UserResults results { get; set; }
    }

    public class UserResults
    {
        public long id { get; set; }
        public string username { get; set; }
        public string email { get; set; }
        public string name { get; set; }
        public string metadata { get; set; }
        public string created_at { get; set; }
        public List<UserProduct> incentive_products { get; set; }
    }
}
