/*
 * Holds the payload types for the home screen sections, each with its lists or props object
 * initialised empty so readers get an empty collection rather than null unless a caller replaces
 * it. They derive from Java.Lang.Object so they can pass through Java-side observers, where the
 * picks observer type-tests for Picks.
 */
using System.Collections.Generic;
using Java.Lang;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Home.Models;

public class HomeViewItems
{
    public class TopGames : Object
    {
        public List<SAOGame> games = new List<SAOGame>();
    }

    public class BookOdds : Object
    {
        public List<SAOBookObject> books = new List<SAOBookObject>();
        public List<SAOGame> games = new List<SAOGame>();
    }

    public class Suggestions : Object
    {
        public List<SAOParlayMarket> suggestions = new List<SAOParlayMarket>();
    }
    
    public class Picks : Object
    {
        public List<SAOPremiumPick> picks = new List<SAOPremiumPick>();
    }

    public class Propcasts : Object
    {
        public SAOPropsRootObject props = new SAOPropsRootObject();
    }

    public class Splits : Object
    {
        public List<SAOGame> games = new List<SAOGame>();

        public List<SAOBookObject> myBooks = new List<SAOBookObject>();
    }
}
