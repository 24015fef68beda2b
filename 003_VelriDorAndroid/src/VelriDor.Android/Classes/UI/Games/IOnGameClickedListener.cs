/*
 * Callback handing over the game a user selected.
 */
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Games
{
    public interface IOnGameClickedListener
    {
        void OnGameClicked(SAOGame saoGame);
    }
}
