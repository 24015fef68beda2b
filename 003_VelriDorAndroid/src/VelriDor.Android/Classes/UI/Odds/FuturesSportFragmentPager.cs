/*
 * Gives one futures page per sport in DataManager.Manager.Sports, titled with that sport's
 * hashtag. The count and each page read the same shared list by position.
 */
using AndroidX.Fragment.App;
using VelriDor.Android.Classes.UI.Odds.Futures;
using Java.Lang;
using JallaTra.Core.Data;

namespace VelriDor.Android.Classes.UI.Odds;

public class FuturesSportFragmentPager : FragmentPagerAdapter
{
    public override int Count => DataManager.Manager.Sports.Count;

    public FuturesSportFragmentPager(FragmentManager fm)
        : base(fm)
    {
    }

    public override Fragment GetItem(int position)
    {
        return FuturesFragment.NewInstance(DataManager.Manager.Sports[position]);
    }

    public override ICharSequence GetPageTitleFormatted(int position)
    {
        return new String(DataManager.Manager.Sports[position].Hashtag);
    }
}
