/*
 * Plain pair of long bounds, min and max; nothing here enforces their order.
 */
namespace JallaTra.Core.Models
{
    public class BuildRule
    {
        public long min { get; set; }
        public long max { get; set; }
    }
}
