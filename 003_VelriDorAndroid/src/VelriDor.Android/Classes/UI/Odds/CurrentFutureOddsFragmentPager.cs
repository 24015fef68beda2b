/*
 * Supplies the pages under the odds screen's tabs: position 0 is the current-odds comparison and
 * position 1 is futures, both for the sport given at construction.
 */
using AndroidX.Fragment.App;
using Java.Lang;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.Odds.Futures;

namespace VelriDor.Android.Classes.UI.Odds;

public class CurrentFutureOddsFragmentPager : FragmentPagerAdapter
{
    private ISport sport;

    /// <summary>
    /// Count is 1, so the pager only ever asks for position 0 and shows a single "Current" page;
    /// the other switch arms are never reached.
    /// </summary>
    public override int Count => 1;

    public CurrentFutureOddsFragmentPager(FragmentManager fm, ISport sport)
        : base(fm)
    {
        this.sport = sport;
    }

    public override Fragment GetItem(int position)
    {
        return position switch
        {
            0 => CompareOddsChildFragment.NewInstance(sport),
            1 => FuturesFragment.NewInstance(sport),
            _ => new Fragment(),
        };
    }

    public override ICharSequence GetPageTitleFormatted(int position)
    {
        return position switch
        {
            0 => new String("Current"),
            1 => new String("Futures"),
            _ => new String(DataManager.Manager.Sports[position].Hashtag),
        };
    }
}
