/*
 * Root model whose data.source maps string keys to GridJsonPlayerObject rows.
 */
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    public class UserGridJsonRootObject : ModelObject, IUserGridJsonRootObject
    {
        public UserGridJsonObject data { get; set; }
    }

    public class UserGridJsonObject
    {
        public Dictionary<string,GridJsonPlayerObject> source{ get; set; }
    }
}
