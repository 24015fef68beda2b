/*
 * Pages through favourites: the first page is a child fragment with no sport, and each further
 * page is a child fragment for one sport, in DataManager's sport order.
 */
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;

namespace VelriDor.Android.Classes.UI.MyFavorites
{
    public class SportFavoritesFragmentPager : AndroidX.ViewPager2.Adapter.FragmentStateAdapter
    {
        public SportFavoritesFragmentPager(Fragment fragment) : base(fragment)
        {
        }

        public SportFavoritesFragmentPager(FragmentActivity fragmentActivity) : base(fragmentActivity)
        {
        }

        public SportFavoritesFragmentPager(FragmentManager fragmentManager, Lifecycle lifecycle) : base(fragmentManager, lifecycle)
        {
        }

        public override int ItemCount => DataManager.Manager.Sports.Count + 1;

        /// <summary>
        /// Positions are shifted by one for the first page: with three sports there are four pages,
        /// and position 2 shows Sports[1].
        /// </summary>
        public override Fragment CreateFragment(int position)
        {
            if (position == 0)
            {
                return FavoritesChildFragment.NewInstance(null);
            }
            else
            {
                return FavoritesChildFragment.NewInstance(DataManager.Manager.Sports[position-1]);
            }
        }
    }
}
