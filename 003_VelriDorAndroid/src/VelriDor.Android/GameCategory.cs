/*
 * Abstract list entry holding one game with its pick data; each subclass reports its row type
 * through GetItemType.
 */
using System.Collections.Generic;
using JallaTra.Core.Models;

namespace VelriDor.Android
{
    public abstract class GameCategory : Java.Lang.Object
    {
        public enum ViewTypes { Header = -5, Upcoming = -3, Past = -1, Live = 1 }

        public SAOGame mSaoGame;
        public bool hasPicks;
        public List<SAOPremiumPick> picks;
        public string pickLabel;
        public string pickUrl;

        public abstract int GetItemType();
    }
}
