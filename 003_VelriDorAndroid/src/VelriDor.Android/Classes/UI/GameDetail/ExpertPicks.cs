/*
 * Wraps a list of premium picks, starting empty, in a Java object.
 */
using System.Collections.Generic;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.GameDetail
{
    public class ExpertPicks : Java.Lang.Object
    {
        public List<SAOPremiumPick> expertPicks { get; set; } = new List<SAOPremiumPick>();
    }
}
