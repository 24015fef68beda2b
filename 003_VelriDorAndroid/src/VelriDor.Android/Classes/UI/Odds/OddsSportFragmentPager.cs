/*
 * Supplies the odds pager with one page per sport in DataManager.Manager.Sports. Each page is an
 * OddsChildFragment for that sport and is titled by its Hashtag, so page order follows list order.
 */
using AndroidX.Fragment.App;
using Java.Lang;
using JallaTra.Core.Data;

namespace VelriDor.Android.Classes.UI.Odds
{
    public class OddsSportFragmentPager : FragmentPagerAdapter
    {
        public OddsSportFragmentPager(FragmentManager fm) : base(fm)
        {
        }

        public override int Count => DataManager.Manager.Sports.Count;

        public override Fragment GetItem(int position)
        {
            return OddsChildFragment.NewInstance(DataManager.Manager.Sports[position]);
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(DataManager.Manager.Sports[position].Hashtag);
        }
    }
}
