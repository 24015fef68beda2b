/*
 * Supplies the sports pager with one SplitsChildFragment per sport in DataManager.Manager.Sports,
 * so page count and page order follow that list.
 */
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.ViewPager2.Adapter;
using JallaTra.Core.Data;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Splits
{
    public class SplitsSportPagerAdapter : FragmentStateAdapter
    {

        public override int ItemCount => DataManager.Manager.Sports.Count;

        public SplitsSportPagerAdapter(AndroidX.Fragment.App.Fragment fragment) : base(fragment)
        {
        }

        public SplitsSportPagerAdapter(FragmentActivity fragmentActivity) : base(fragmentActivity)
        {
        }

        public SplitsSportPagerAdapter(FragmentManager fragmentManager, Lifecycle lifecycle) : base(fragmentManager, lifecycle)
        {
        }

        /// <summary>
        /// Position indexes the same Sports list that SplitsFragment uses for tab captions, which
        /// keeps each page under its own tab.
        /// </summary>
        public override AndroidX.Fragment.App.Fragment CreateFragment(int position)
        {
            ISport sport = DataManager.Manager.Sports[position];

            return SplitsChildFragment.NewInstance(sport);
        }
    }
}
