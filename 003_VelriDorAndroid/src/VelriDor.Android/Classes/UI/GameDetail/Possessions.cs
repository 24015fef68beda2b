/*
 * Wraps one SAOPossession, null until set, in a Java object.
 */
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.GameDetail
{
    public class Possessions : Java.Lang.Object
    {
        public SAOPossession possessions { get; set; }
    }
}
