/*
 * Supplies the two pages of the lineups pager. Position 0 is a new LineupsChildFragment titled
 * "Lineups", and position 1 is a new InjuryReportFragment titled "Injury report".
 */
using Android.Runtime;
using AndroidX.Fragment.App;

namespace VelriDor.Android.Classes.UI.GameDetail.Lineups
{
    public class LineupsViewPagerAdapter : FragmentPagerAdapter
    {
        public LineupsViewPagerAdapter(FragmentManager fm) : base(fm)
        {
        }

        /// <summary>
        /// Must match the cases in GetItem and GetPageTitleFormatted. Any position outside 0–1 gets
        /// null from both.
        /// </summary>
        public override int Count => 2;

        public override Fragment GetItem(int position)
        {
            switch (position)
            {
                case 0:
                    LineupsChildFragment lineups = new LineupsChildFragment();
                    return lineups;
                case 1:
                    InjuryReportFragment injuryReport = new InjuryReportFragment();
                    return injuryReport;
                default:
                    return null;
            }
        }

        /// <summary>
        /// SetupWithViewPager reads these titles for the tab labels.
        /// </summary>
        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            switch (position)
            {
                case 0:
                    return new Java.Lang.String("Lineups");
                case 1:
                    return new Java.Lang.String("Injury report");
                default:
                    return null;
            }
        }
    }
}
