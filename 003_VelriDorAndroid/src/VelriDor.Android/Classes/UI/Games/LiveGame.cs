/*
 * Marks a list row as a live game and carries its SAOGame.
 */
namespace VelriDor.Android.Classes.UI.Games
{
    public class LiveGame : GameCategory
    {
        public JallaTra.Core.Models.SAOGame data { get; set; }
        public override int GetItemType()
        {
            return (int)ViewTypes.Live;
        }
    }
}
