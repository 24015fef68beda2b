/*
 * Holds previous, selected and next dates as Java strings, all unset by default.
 */
namespace VelriDor.Android.Classes.UI.Games
{
    public class GameDates : Java.Lang.Object
    {
        public Java.Lang.String previousDate;
        public Java.Lang.String selectedDate;
        public Java.Lang.String nextDate;
    }
}
