/*
 * Supplies the profile's two tab pages to a ViewPager2: page 0 is the prop comparison fragment and
 * page 1 the game logs fragment, the same order as the tab titles.
 */
using AndroidX.Fragment.App;
using AndroidX.ViewPager2.Adapter;
using VelriDor.Android.Classes.UI.Player.PlayerGameLogs;
using VelriDor.Android.Classes.UI.Player.PlayerPropCompare;

namespace VelriDor.Android.Classes.UI.Player
{
    public class PlayerProfileFragmentAdapter : FragmentStateAdapter
    {
        public PlayerProfileFragmentAdapter(Fragment fragment) : base(fragment)
        {
        }

        public override int ItemCount => 2;

        public override Fragment CreateFragment(int position)
        {
            switch (position)
            {
                case 0:
                    return new PlayerPropCompareFragment();
                case 1:
                    return new GameLogsFragment();
                default:
                    break;
            }
            // Any other position gets an empty Fragment, although ItemCount limits the pages to 0
            // and 1.
            return new Fragment();
        }
    }
}
