/*
 * Holds a flag and a player id string as a plain condition record.
 */
namespace JallaTra.Core.Models
{
    public class BuildCondition
    {
        public bool inLineup { get; set; }
        public string playerId { get; set; }
    }
}
