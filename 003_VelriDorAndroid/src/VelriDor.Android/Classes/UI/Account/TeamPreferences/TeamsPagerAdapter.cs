/*
 * Supplies ViewPager2 with one TeamPreferenceFragment page per entry of
 * DataManager.Manager.SAOOnboardingSports, passing each page the sport at its index and the
 * team-selection listener. Created pages are kept in fragments, keyed by page index, so other code
 * can reach them.
 */
using Android.OS;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.ViewPager2.Adapter;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using Java.Lang;

using AndroidX.ViewPager.Widget;
using Android.Util;

namespace VelriDor.Android.Classes.UI.Account.TeamPreferences
{
public class TeamsPagerAdapter : FragmentStateAdapter
{
    /// <summary>
    /// Set only by the constructor that takes a fragment and a listener; pages built through the
    /// other two constructors receive a null listener.
    /// </summary>
    private readonly ITeamSelectedListener teamSelectedListener;

    public SparseArray<TeamPreferenceFragment> fragments = new SparseArray<TeamPreferenceFragment>();

    public TeamsPagerAdapter(Fragment fragment, ITeamSelectedListener teamSelectedListener) : base(fragment)
    {
        this.teamSelectedListener = teamSelectedListener;
    }

    public TeamsPagerAdapter(FragmentActivity fragmentActivity) : base(fragmentActivity)
    {
            
    }

    public TeamsPagerAdapter(FragmentManager fragmentManager, Lifecycle lifecycle) : base(fragmentManager, lifecycle)
    {
            
    }

    /// <summary>
    /// Zero pages when the manager or the sports list is null.
    /// </summary>
    public override int ItemCount => DataManager.Manager?.SAOOnboardingSports?.Count ?? default;

    public override Fragment CreateFragment(int p0)
    {
        var fragment = TeamPreferenceFragment.NewInstance(DataManager.Manager?.SAOOnboardingSports[p0], teamSelectedListener);
        fragments.Append(p0, fragment);
        return fragment;
    }

}
    

}
