/*
 * Builds one ExpertBetTypeFragment page per premium sport and titles each page with the sport's
 * hashtag. The page count, the pages and the titles all read DataManager's SAOPremiumSports list
 * at the moment they are requested.
 */
using AndroidX.Fragment.App;
using Java.Lang;
using JallaTra.Core.Data;

namespace VelriDor.Android.Classes.UI.ExpertPicks
{
    public class ExpertPicksSportsPager : FragmentPagerAdapter
    {
        public ExpertPicksSportsPager(FragmentManager fm) : base(fm)
        {
        }

        public override int Count => DataManager.Manager.SAOPremiumSports.Count;

        public override Fragment GetItem(int position)
        {
            return ExpertBetTypeFragment.NewInstance(DataManager.Manager.SAOPremiumSports[position]);
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            return new String(DataManager.Manager.SAOPremiumSports[position].Hashtag);
        }
    }
}
