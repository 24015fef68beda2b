/*
 * A stat as a name and value pair, both strings, without Id.
 */
namespace JallaTra.Core.Models
{
    public interface IStat
    {
        string name { get; set; }
        string value { get; set; }
    }
}
