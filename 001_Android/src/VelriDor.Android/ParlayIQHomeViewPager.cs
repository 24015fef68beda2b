/*
 * Picks the number of pick pages and the category of each page from the preferred sport's id, read
 * again on every call. Sport 1 shows top picks, touchdowns and game lines; sport 2 shows top
 * picks, strikeouts and game lines; sport 3 shows top picks, points, points plus rebounds plus
 * assists, and game lines. Each page is a ParlayIQHomeChildFragment made with that category's
 * header.
 */
using AndroidX.Fragment.App;
using AndroidX.ViewPager2.Adapter;
using SharedParlayIQ;

namespace VelriDor.Android
{
    public class ParlayIQHomeViewPager : FragmentStateAdapter
    {
        public ParlayIQHomeViewPager(Fragment fragment) : base(fragment)
        {
        }
 
        public override int ItemCount
        {
            get
            {
                // Dereferences PreferredSport without a null check, so a preferred sport must be
                // set before the pager asks for its count.
                switch (DataManager.Manager.PreferredSport.Id)
                {
                    case 1:
                        return 3;

                    case 2:
                        return 3;

                    case 3:
                        return 4;

                    // Any other id reports three pages, but CreateFragment has no case for it, so
                    // each page is an empty Fragment.
                    default:
                        return 3;
                }
            }
        }

        public override Fragment CreateFragment(int position)
        {
            // Must use the same sport id as ItemCount; if the sport changes between the two calls,
            // positions may map to other categories or to an empty Fragment.
            switch (DataManager.Manager.PreferredSport.Id)
            {
                case 1:
                {
                    switch (position)
                    {
                        case 0:
                            return ParlayIQHomeChildFragment.NewInstance(ParlayIQHomeChildFragment.HEADER_TOP_PICKS);
                        
                        case 1:
                            return ParlayIQHomeChildFragment.NewInstance(ParlayIQHomeChildFragment.HEADER_TOUCHDOWNS);
                        
                        case 2:
                            return ParlayIQHomeChildFragment.NewInstance(ParlayIQHomeChildFragment.HEADER_GAME_LINES);
                    }

                    break;
                }

                case 2:
                {
                    switch (position)
                    {
                        case 0:
                            return ParlayIQHomeChildFragment.NewInstance(ParlayIQHomeChildFragment.HEADER_TOP_PICKS);

                        case 1:
                            return ParlayIQHomeChildFragment.NewInstance(ParlayIQHomeChildFragment.HEADER_STRIKEOUTS);

                        case 2:
                            return ParlayIQHomeChildFragment.NewInstance(ParlayIQHomeChildFragment.HEADER_GAME_LINES);
                    }

                    break;
                }

                case 3:
                {
                    switch (position)
                    {
                        // For sport 3, position 2 gives the PTS + REB + ASSISTS page and position
                        // 3 gives game lines.
                        case 0:
                            return ParlayIQHomeChildFragment.NewInstance(ParlayIQHomeChildFragment.HEADER_TOP_PICKS);

                        case 1:
                            return ParlayIQHomeChildFragment.NewInstance(ParlayIQHomeChildFragment.HEADER_POINT);
                        
                        case 2:
                            return ParlayIQHomeChildFragment.NewInstance(ParlayIQHomeChildFragment.HEADER_PTS_RB_ASSISTS);

                        case 3:
                            return ParlayIQHomeChildFragment.NewInstance(ParlayIQHomeChildFragment.HEADER_GAME_LINES);
                    }

                    break;
                }
            }

            // Reached for any sport id or position with no case above.
            return new Fragment();
        }
    }
}
