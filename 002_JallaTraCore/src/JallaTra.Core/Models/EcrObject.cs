/*
 * Holds a tier and an average, both kept as strings, not numbers.
 */
namespace JallaTra.Core.Models
{
    public class EcrObject
    {
        public string tier { get; set; }
        public string average { get; set; }
    }
}
