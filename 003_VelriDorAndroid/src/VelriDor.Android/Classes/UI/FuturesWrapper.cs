/*
 * A Java-object holder for a list of books and for futures odds lists keyed by string, both
 * starting empty.
 */
using System.Collections.Generic;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI
{
    public class FuturesWrapper : Java.Lang.Object
    {
        public List<SAOBookObject> books { get; set; } = new List<SAOBookObject>();
        public Dictionary<string, List<SAOOdds>> futures { get; set; } = new Dictionary<string, List<SAOOdds>>();
    }
}
