/*
 * Per-game attributes; only weather is carried, as a Weather object.
 */
namespace JallaTra.Core.Models
{
    public class LHQGameAttributes : ModelObject
    {
        public Weather weather { get; set; }
    }
}
