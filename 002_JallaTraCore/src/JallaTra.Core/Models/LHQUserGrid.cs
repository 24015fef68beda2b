/*
 * One grid entry for a user: access flag, id, name, is_rg flag and a long order.
 */
namespace JallaTra.Core.Models
{
    public class LHQUserGrid
    {
        public bool has_access { get; set; }

        public long id { get; set; }

        public string name { get; set; }

        public bool is_rg { get; set; }

        public long order { get; set; }
    }
}
