/*
 * Supplies the two pages of the props pager. Position 0 builds a team prop categories fragment and
 * position 1 builds a player props category fragment.
 */
using Android.Runtime;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.ViewPager2.Adapter;
using JallaTra.Core.Data;
using VelriDor.Android.Classes.UI.GameDetail.Props.PlayerProps;
using VelriDor.Android.Classes.UI.GameDetail.Props.TeamProps;

namespace VelriDor.Android.Classes.UI.GameDetail.Props;

public class PropsPagerAdapter : FragmentStateAdapter
{

    public PropsPagerAdapter(Fragment fragment) : base(fragment)
    {
    }

    /// <summary>
    /// This is fixed at two, so only positions 0 and 1 are requested. The parent fragment's tab
    /// titles follow the same order.
    /// </summary>
    public override int ItemCount => 2;

    public override Fragment CreateFragment(int position)
    {
        switch (position)
        {
            case 0:
                return new TeamPropCategoriesFragment();
            case 1:
                return new PlayerPropsCategoryFragment();
            default:
                return null;
        }
    }

}
