/*
 * A team model that adds settable city and mascot strings to ModelObject.
 */
namespace JallaTra.Core.Models
{
    public class Team : ModelObject, ITeam
    {
        public string City { get; set; }
        public string Mascot { get; set; }
    }
}
