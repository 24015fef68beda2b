/*
 * Upcoming-game list entry holding an SAOGame and reporting the Upcoming view type.
 */
using JallaTra.Core.Models;
using VelriDor.Android;

namespace VelriDor.Android.Classes.UI.Games
{
    public class UpcomingGame : GameCategory
    {
        public SAOGame data { get; set; }

        public override int GetItemType()
        {
            return (int)ViewTypes.Upcoming;
        }
    }
}
