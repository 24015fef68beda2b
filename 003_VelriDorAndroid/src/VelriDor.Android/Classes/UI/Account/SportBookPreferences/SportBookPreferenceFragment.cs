/*
 * Fragment that only inflates layout_settings_sport_fragment, the same layout the secondary-book
 * screen uses, and wires no views or data.
 */
using Android.OS;
using Android.Views;

namespace VelriDor.Android.Classes.UI.Account.SportBookPreferences
{
    public class SportBookPreferenceFragment : AndroidX.Fragment.App.Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.layout_settings_sport_fragment, container, false);
        }
    }
}
