/*
 * Stack setting: a key, primary and secondary sizes as longs, and a double exposure.
 */
namespace JallaTra.Core.Models
{
    public class QuickStack
    {
        public string key { get; set; }
        public long primaryStackSize { get; set; }
        public long secondaryStackSize { get; set; }
        public double exposure { get; set; }
    }
}
