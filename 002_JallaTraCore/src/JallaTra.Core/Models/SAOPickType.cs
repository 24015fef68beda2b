/*
 * Pairs an icon string with a name, both set by the two-argument constructor, the only one
 * declared.
 */
using Newtonsoft.Json;

namespace JallaTra.Core.Models
{
    public class SAOPickType
    {
        public string icon { get; set; }
        public string name { get; set; }

        public SAOPickType(string myicon, string myname)
        {
            icon = myicon;
            name= myname;
        }
    }
}
