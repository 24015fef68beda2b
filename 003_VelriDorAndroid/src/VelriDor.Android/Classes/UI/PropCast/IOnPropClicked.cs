/*
 * Callback that passes the clicked position and that prop's odds.
 */
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.PropCast
{
    public interface IOnPropClicked
    {
        void propClicked(int pos, SAOOdds odds);
    }
}
