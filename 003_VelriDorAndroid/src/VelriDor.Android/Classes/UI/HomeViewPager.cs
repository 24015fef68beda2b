/*
 * Supplies a ViewPager2 with one HomeFragment page for each entry in the data manager's dashboard
 * sports list, so the page count follows that list's current size.
 */
using Android.Content;
using AndroidX.Fragment.App;
using AndroidX.ViewPager2.Adapter;
using JallaTra.Core.Data;
using VelriDor.Android.Classes.UI.Home;

namespace VelriDor.Android.Classes.UI;


public class HomeViewPager :FragmentStateAdapter
{
    public HomeViewPager(Fragment fragment) : base(fragment) { }

    public override int ItemCount => DataManager.Manager.SAODashboardSports.Count;
    
    public override Fragment CreateFragment(int position) 
        => HomeFragment.NewInstance(DataManager.Manager.SAODashboardSports[position]);
}
