/*
 * Fragment that only inflates fragment_injury_report, with no view lookups or data.
 * LineupsViewPagerAdapter shows it as the second page.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace VelriDor.Android.Classes.UI.GameDetail.Lineups
{
    public class InjuryReportFragment : Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_injury_report, container, false);
        }
    }
}
