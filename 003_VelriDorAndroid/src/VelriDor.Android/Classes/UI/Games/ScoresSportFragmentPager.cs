/*
 * Supplies ViewPager2 pages, one per entry in DataManager.Manager.SAOHomeSports. Sports with Id 5
 * or 6 get a GolfScoresFragment, and every other sport gets a ScoresChildFragment built through
 * its factory.
 */
using AndroidX.Fragment.App;
using AndroidX.ViewPager2.Adapter;
using AndroidX.Lifecycle;
using JallaTra.Core.Data;
using Android.Util;
using JallaTra.Core.Models;


namespace VelriDor.Android.Classes.UI.Games
{
	public class ScoresSportFragmentPager : FragmentStateAdapter
	{
        public ScoresSportFragmentPager(Fragment fragment) : base(fragment)
		{
		}

        public ScoresSportFragmentPager(FragmentActivity fragmentActivity) : base(fragmentActivity)
        {

        }

        public ScoresSportFragmentPager(FragmentManager fragmentManager, Lifecycle lifecycle) : base(fragmentManager, lifecycle)
        {

        }

		/// <summary>
		/// The count is read from the shared list each time it is queried, so it tracks that list's
		/// current size.
		/// </summary>
		public override int ItemCount => DataManager.Manager.SAOHomeSports.Count;

		public override Fragment CreateFragment(int position)
		{
			var sport = DataManager.Manager.SAOHomeSports[position];

            // The sport object is passed to either factory and becomes that page's sport.
            if(sport.Id == 5 || sport.Id == 6) //golf and golfTour
            {
                var golfScoresFragment = GolfScoresFragment.NewInstance(sport);

                return golfScoresFragment;
            }

			var gamesFragment = ScoresChildFragment.NewInstance(sport);
			return gamesFragment;
		}
	}
}
