/*
 * Supplies the two pages of the favorites pager: the games list at position 0 and the props list
 * at position 1. Both are created for the sport given to the fragment constructor.
 */
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.MyFavorites;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Adapter;

namespace VelriDor.Android.Classes.UI.MyFavorites {
    public class FavoritesPagerAdapter : FragmentStateAdapter {
        public override int ItemCount => 2;

        private ISport sport;

        public FavoritesPagerAdapter(Fragment fragment, ISport sport) : base(fragment) {
            this.sport = sport;
        }
        /// <summary>
        /// This constructor and the next leave the sport null, so their pages show all sports.
        /// </summary>
        public FavoritesPagerAdapter(FragmentActivity fragmentActivity) : base(fragmentActivity) {

        }
        public FavoritesPagerAdapter(FragmentManager fragmentManager, Lifecycle lifecycle) : base(fragmentManager, lifecycle) {

        }

        public override Fragment CreateFragment(int position) {
            switch (position) {
                case 0:
                    return FavoriteGamesFragment.NewInstance(sport);
                case 1:
                    return FavoritePropsFragment.NewInstance(sport);
                default:
                    // ItemCount limits positions to 0 and 1, so this empty page only serves other
                    // indexes.
                    return new Fragment();
            }
        }
    }
}
