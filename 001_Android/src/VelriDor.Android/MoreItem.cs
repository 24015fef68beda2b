/*
 * Plain data for one menu row: the title, the drawable's resource name as a string, a navigation
 * destination id, and optional arguments passed with that navigation.
 */
using Android.OS;
using Android.Widget;

namespace VelriDor.Android
{
    public class MoreItem
    {
        public string title;
        public string icon;
        public int destination;
        public Bundle bundle;

        public MoreItem(string title, string icon, int destination, Bundle bundle = null)
        {
            this.title = title;
            this.icon = icon;
            this.destination = destination;
            this.bundle = bundle;
        }
    }
}
