using AndroidX.Fragment.App;
using Google.Android.Material.BottomNavigation;

namespace VelriDor.Android
{
    /// <summary>A fragment without a view that tags the bottom navigation's picks item with the free trial while one is offered and the user owns nothing.</summary>
    public class NavIncentiveTagFragment : Fragment
    {
        string untaggedTitle;

        public override void OnResume()
        {
            base.OnResume();
            // Null when there is no activity, nav view or item, and then nothing changes.
            var item = Activity?.FindViewById<BottomNavigationView>(Resource.Id.nav_view)?.Menu.FindItem(Resource.Id.premiumFragment);
            if (item == null)
            {
                return;
            }
            // Captured only once, before any retagging, so later resumes restore the real title
            // rather than "Free Trial".
            untaggedTitle ??= item.TitleFormatted?.ToString();
            bool offerTrial = DataManager.Manager.hasFreeTrial && !DataManager.Manager.hasAnyIncentives();
            item.SetTitle(offerTrial ? "Free Trial" : untaggedTitle);
        }
    }
}
