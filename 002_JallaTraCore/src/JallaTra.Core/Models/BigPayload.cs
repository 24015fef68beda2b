/*
 * Pairs a Payload object with a string key in one model.
 */
namespace JallaTra.Core.Models
{
    public class BigPayload
    {
        public Payload payload { get; set; }
        public string key { get; set; }
    }
}
