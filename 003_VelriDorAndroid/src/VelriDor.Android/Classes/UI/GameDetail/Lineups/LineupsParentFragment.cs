/*
 * Hosts the lineups screen. It inflates fragment_lineups_parent, and in OnViewCreated it finds the
 * TabLayout and ViewPager, gives the pager a LineupsViewPagerAdapter and links the tabs to it, so
 * tab labels come from the adapter's page titles.
 */
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace VelriDor.Android.Classes.UI.GameDetail.Lineups
{
    public class LineupsParentFragment : Fragment
    {
        TabLayout lineupsTab;
        ViewPager viewPager;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            //Return layout fragment_lineups_parent for this fragment
            return inflater.Inflate(Resource.Layout.fragment_lineups_parent, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // These lookups need the inflated view, so they run here rather than in OnCreateView.
            // If either id is missing from the layout, the calls below fail on null.
            lineupsTab = view.FindViewById<TabLayout>(Resource.Id.game_lineups_tabs);
            viewPager = view.FindViewById<ViewPager>(Resource.Id.game_lineups_pager);

            //When using Viewpage,use getChildFragmentManager()
            viewPager.Adapter = new LineupsViewPagerAdapter(ChildFragmentManager);

            //Make sure tabbar is linked to view pager 
            lineupsTab.SetupWithViewPager(viewPager);
        }
    }
}
