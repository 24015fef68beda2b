/*
 * Java-object holder for a list of odds and a keyed book lookup; null arguments become empty
 * collections.
 */
using System.Collections.Generic;
using JallaTra.Core.Models;

namespace VelriDor.Android
{
    public class Odds : Java.Lang.Object
    {
        public List<SAOOdds> odds;
        public Dictionary<string, SAOBookObject> houses;

        public Odds(List<SAOOdds> odds, Dictionary<string, SAOBookObject> houses)
        {
            this.odds = odds ?? new List<SAOOdds>();
            this.houses = houses ?? new Dictionary<string, SAOBookObject>();
        }
    }
}
