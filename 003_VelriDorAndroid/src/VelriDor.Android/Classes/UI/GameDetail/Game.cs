/*
 * Wraps one SAOGame, null until set, in a Java object.
 */
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.GameDetail
{
    public class Game : Java.Lang.Object
    {
        public SAOGame saoGame { get; set; }
    }
}
