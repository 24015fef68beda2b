/*
 * Inflates the notification settings layout and builds a pager adapter over this fragment's child
 * fragment manager. When the host is an AppCompatActivity, it also installs the layout's toolbar
 * as the action bar, with an up arrow and no title. On each resume it logs the screen, attaches
 * the adapter to the pager and hides the tab strip, so pages can only be reached by swiping the
 * pager.
 */
using Android.OS;
using Android.Views;
using Google.Android.Material.Tabs;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;


namespace VelriDor.Android.Classes.UI.NotificationSettings {
    public class NotificationSettingsFragment : AndroidX.Fragment.App.Fragment {

        private TabLayout tabLayout = null!;
        private ViewPager viewPager = null!;
        private NotificationSettingsPagerAdapter viewPagerAdapter = null!;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            return inflater.Inflate(Resource.Layout.fragment_settings_notifications, container, false)!;
        }

        public override void OnViewCreated(View view, Bundle? savedInstanceState) {
            base.OnViewCreated(view, savedInstanceState);
            tabLayout = view.FindViewById<TabLayout>(Resource.Id.oddsTabLayout)!;
            viewPager = view.FindViewById<ViewPager>(Resource.Id.oddsViewPager)!;
            // The child fragment manager makes the pager's pages belong to this fragment rather
            // than to the activity.
            viewPagerAdapter = new NotificationSettingsPagerAdapter(ChildFragmentManager);

            // Any other host skips only the toolbar setup; the views and adapter above are already
            // assigned by this point.
            if (Activity is not AppCompatActivity activity) return;
            activity.SetSupportActionBar(view.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.notifications_toolbar));
            activity.SupportActionBar!.SetDisplayHomeAsUpEnabled(true);
            activity.SupportActionBar!.SetDisplayShowTitleEnabled(false);
        }

        public override void OnResume() {
            base.OnResume();
            EventLogger.Logger.setCurrentScreen(Activity!, "/notifications");

            // Set the ViewPager as an adapter so that it knows which fragment to show when each tab is selected
            viewPager.Adapter = viewPagerAdapter;
            tabLayout.Visibility = ViewStates.Gone;
        }
    }
}
