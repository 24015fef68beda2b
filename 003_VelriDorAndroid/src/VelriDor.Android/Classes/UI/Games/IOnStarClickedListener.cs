/*
 * Callback that passes the position and game whose star was clicked.
 */
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Games
{
    public interface IOnStarClickedListener
    {
        void OnStarClicked(int pos, SAOGame game);
    }
}
