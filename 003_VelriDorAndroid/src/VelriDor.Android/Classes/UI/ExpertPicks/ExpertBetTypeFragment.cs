/*
 * Shows a tab strip and a swipeable pager for one sport. The sport is kept in a field and also
 * saved as its Hashtag in the arguments bundle. OnViewCreated looks up both views, and each
 * OnResume sets up a new adapter and links the tabs to the pager.
 */
using AndroidX.Fragment.App;
using Android.OS;
using Android.Views;
using AndroidX.Lifecycle;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using JallaTra.Core.Data;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.ExpertPicks;

public class ExpertBetTypeFragment : Fragment
{
    private ISport sport;
    private TabLayout tabLayout;
    private ViewPager viewPager;

    public static ExpertBetTypeFragment NewInstance(ISport sport)
    {
        var args = new Bundle();
        // Only the Hashtag goes into the bundle, so the sport can be found again later; a null
        // sport stores null.
        args.PutString("SPORT_DETAIL", sport?.Hashtag);
        return new ExpertBetTypeFragment{sport = sport, Arguments = args};
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        return inflater.Inflate(Resource.Layout.fragment_expert_bet_content, container, false);
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        viewPager = view.FindViewById<ViewPager>(Resource.Id.viewPager);
        tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabLayout);
    }

    public override void OnResume()
    {
        base.OnResume();
        // When the field is null, the sport is looked up again from the saved Hashtag.
        sport ??= DataManager.Manager.GetSport(Arguments?.GetString("SPORT_DETAIL"));
        // A new adapter is built on every resume and replaces any adapter set on an earlier
        // resume.
        var adapter = new ExpertBetTypePager(ChildFragmentManager, sport);
        viewPager.Adapter = adapter;
        tabLayout.SetupWithViewPager(viewPager);
    }
}
