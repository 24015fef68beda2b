/*
 * Supplies a tabbed pager with one GamePropsFragment per game-line category, using the same
 * category string as the fragment's prop key and as the tab title.
 */
using AndroidX.Fragment.App;
using Java.Lang;
using AndroidX.ViewPager2.Adapter;
using AndroidX.ViewPager.Widget;
using FragmentPagerAdapter = AndroidX.Fragment.App.FragmentPagerAdapter;
using FragmentManager = AndroidX.Fragment.App.FragmentManager;

namespace VelriDor.Android.Classes.UI.GameDetail.Props.GameProps
{
    public class GamePropCategoryViewPager : FragmentPagerAdapter
    {
        string[] gameLineCategories = new string[] {"moneyline", "spread", "total"};
        public GamePropCategoryViewPager(FragmentManager fm) : base(fm)
        {
            
        }

        /// <summary>
        /// Count is fixed at 3 and matches the length of gameLineCategories, which GetItem and
        /// GetPageTitleFormatted index directly by position.
        /// </summary>
        public override int Count => 3;

        public override Fragment GetItem(int position)
        {
            return GamePropsFragment.NewInstance(gameLineCategories[position]);
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(gameLineCategories[position]);
        }
    }
}
