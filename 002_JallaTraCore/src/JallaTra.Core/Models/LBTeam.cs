/*
 * Team identity: id, name and schedule id, all strings.
 */
namespace JallaTra.Core.Models
{
    public class LBTeam
    {
        public string id { get; set; }
        public string name { get; set; }
        public string scheduleId { get; set; }
    }
}
