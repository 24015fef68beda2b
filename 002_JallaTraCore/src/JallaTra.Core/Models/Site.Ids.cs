/*
 * Adds three numeric site id constants to the partial Site class.
 */
namespace JallaTra.Core.Models
{
    public partial class Site
    {
        public const long FanDuel = 2;
        public const long Yahoo = 20;
        public const long DraftKings = 50;
    }
}
