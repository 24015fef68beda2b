/*
 * Holds the chosen parlay markets in a Java.Lang.Object, starting from an empty list.
 */
using System.Collections.Generic;
using JallaTra.Core.Models;

namespace VelriDor.Android
{
    public class SelectedParlayMarkets : Java.Lang.Object
    {
        public List<SAOParlayMarket> selectedMarkets { get; set; } = new List<SAOParlayMarket>();
    }
}
