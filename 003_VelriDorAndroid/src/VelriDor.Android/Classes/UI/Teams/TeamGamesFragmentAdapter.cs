/*
 * Feeds a two-page ViewPager2 for a team's games: page 0 is a new results fragment and page 1 a
 * new scheduled games fragment, created whenever the pager asks.
 */
using AndroidX.Fragment.App;
using AndroidX.ViewPager2.Adapter;
using JallaTra.Core.Data;
using VelriDor.Android.Classes.UI.Games;

namespace VelriDor.Android.Classes.UI.Teams;

public class TeamGamesFragmentAdapter : FragmentStateAdapter
{
    public TeamGamesFragmentAdapter(Fragment fragment) : base(fragment) { }

    public override int ItemCount => 2;
    
    public override Fragment CreateFragment(int position)
    {
        return position switch
        {
            0 => new GameResultsFragment(),
            1 => new ScheduledGamesFragment(),
            _ => null
        };
    }
}
