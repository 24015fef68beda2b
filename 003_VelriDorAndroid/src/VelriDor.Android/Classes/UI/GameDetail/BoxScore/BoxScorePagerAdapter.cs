/*
 * Supplies the box-score pager with two pages: position 0 builds the away-side child fragment and
 * position 1 the home-side one.
 */
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.ViewPager2.Adapter;

namespace VelriDor.Android.Classes.UI.GameDetail.BoxScore;

public class BoxScorePagerAdapter : FragmentStateAdapter
{
    public BoxScorePagerAdapter(Fragment fragment) : base(fragment) { }

    public BoxScorePagerAdapter(FragmentActivity fragmentActivity) : base(fragmentActivity) { }

    public BoxScorePagerAdapter(FragmentManager fragmentManager, Lifecycle lifecycle) : base(fragmentManager, lifecycle) { }

    public override int ItemCount => 2;

    public override Fragment CreateFragment(int position)
    {
     
        // Any other position gets a blank Fragment; with ItemCount fixed at 2, the pager only asks
        // for 0 and 1.
        return position switch
        {
            0 => BoxScoreChildFragment.NewInstance(true),
            1 => BoxScoreChildFragment.NewInstance(false),
            _ => new Fragment()
        };

    }
}
