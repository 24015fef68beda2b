/*
 * Hosts a favorites screen: a tab bar over a ViewPager2 with an "All" tab followed by one tab per
 * sport, plus a toolbar menu and account and alerts icons that navigate through the activity's
 * NavController. The view lookups and toolbar setup happen once in OnViewCreated. The pager
 * adapter, tab mediator and click listeners are rebuilt in each OnResume and torn down in each
 * OnPause. Notification permission is checked when the view is created, either through a bottom
 * sheet that opens app settings or through the OneSignal prompt.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Fragment.App;
using VelriDor;
using VelriDor.Android;
using Google.Android.Material.Chip;
using Android.Gms.Common;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using System;
using AndroidX.Core.Content;
using AndroidX.Core.App;
using Android.Content.PM;
using AndroidX.ViewPager2.Widget;
using Android.Content;
using AndroidX.Navigation.Fragment;
using AndroidX.Activity;
using AndroidX.Activity.Result;
using Newtonsoft.Json;
using JallaTra.Core.Models;
using Android.App;
using Android.Gms.Tasks;
using Google.Android.Material.Tabs;
using Microsoft.Maui.Storage;
using Google.Android.Material.BottomNavigation;
using Google.Android.Material.BottomSheet;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Core.View;
using AndroidX.Navigation;
using Keys = VelriDor.Android.Keys;


namespace VelriDor.Android.Classes.UI.MyFavorites
{
    public class FavoritesParentFragment : AndroidX.Fragment.App.Fragment, TabLayoutMediator.ITabConfigurationStrategy, View.IOnClickListener, IActivityResultCallback
    {
        public static readonly int MY_PERMISSIONS_REQUEST_NOTIFICATIONS = 79;

        BottomNavigationView bottomNavigationView;
        TabLayout mTabLayout;
        TabLayoutMediator tabMediator;
        ViewPager2 mViewPager;
        ImageView account, alerts;
        /// <summary>
        /// Built again by every SetupTabs call, so each resume replaces the previous adapter.
        /// </summary>
        SportFavoritesFragmentPager pagerAdapter;
        ConstraintLayout notificationInfo;
        TextView notificationInfoDismissButton;
        /// <summary>
        /// Stays null when the host activity is not an AppCompatActivity, because OnViewCreated
        /// returns before looking it up.
        /// </summary>
        NavController navController;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            // Lets this fragment add favorites_menu to the toolbar and receive
            // OnOptionsItemSelected callbacks.
            HasOptionsMenu = true;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_favorites_container, container, false);
        }
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            bottomNavigationView = this.Activity.FindViewById<BottomNavigationView>(Resource.Id.nav_view);

            mTabLayout = view.FindViewById<TabLayout>(Resource.Id.tab_layout);
            mViewPager = view.FindViewById<ViewPager2>(Resource.Id.view_pager);
            account = view.FindViewById<ImageView>(Resource.Id.settings_icon);
            alerts = view.FindViewById<ImageView>(Resource.Id.alerts_icon);
            notificationInfo = view.FindViewById<ConstraintLayout>(Resource.Id.notification_info);
            notificationInfoDismissButton = view.FindViewById<TextView>(Resource.Id.btn_dismiss);

            // The info panel appears only when permission is already granted and the preference is
            // still unset (it defaults to true). The preference is cleared at once, so the panel
            // is shown on a single view creation and then stays hidden.
            if (IsNotificationPermissionGranted() && Preferences.Get(Keys.SHOW_NOTIFICATION_INFO, true))
            {
                Preferences.Set(Keys.SHOW_NOTIFICATION_INFO, false);
                notificationInfo.Visibility = ViewStates.Visible;
                notificationInfoDismissButton.SetOnClickListener(this);
            }
            else
                notificationInfo.Visibility = ViewStates.Gone;

            // A non-AppCompat host returns early here. That skips the toolbar, the NavController
            // lookup and the permission check below.
            var appCompatActivity = this.Activity as AndroidX.AppCompat.App.AppCompatActivity;
            if (appCompatActivity == null)
                return;

            var toolbar = view.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            appCompatActivity.SetSupportActionBar(toolbar);
            appCompatActivity.SupportActionBar.SetDisplayShowTitleEnabled(false);
            appCompatActivity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            if (Activity != null)
                navController = global::AndroidX.Navigation.Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment);

            // The permission flow runs only when Play Services is usable, as reported by
            // IsGooglePlayServicesInstalled.
            if (!IsNotificationPermissionGranted() && IsGooglePlayServicesInstalled())
            {
                CheckNotificationPermission();
            }
        }


        public override void OnResume()
        {
            base.OnResume();
            // Hides the activity-wide bottom navigation while this screen is in front.
            bottomNavigationView.Visibility = ViewStates.Gone;
            SetupTabs();


            // Click listeners are attached on every resume and cleared in OnPause, which keeps
            // their lifetime tied to the resumed state.
            account?.SetOnClickListener(this);
            alerts.SetOnClickListener(this);
            notificationInfoDismissButton.SetOnClickListener(this);
        }
        public override void OnPause()
        {
            base.OnPause();
            // The mediator is detached and the pager reference dropped. The next SetupTabs finds
            // the pager again from View and attaches a fresh mediator.
            tabMediator?.Detach();
            mViewPager = null;

            account?.SetOnClickListener(null);
            alerts.SetOnClickListener(null);
            notificationInfoDismissButton.SetOnClickListener(null);
        }

        bool IsGooglePlayServicesInstalled()
        {
            // Returns true only for ConnectionResult.Success. User-resolvable errors are logged
            // with their message first, and every other failure returns false without logging.
            int queryResult = global::Android.Gms.Common.GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this.Activity);

            if (queryResult == ConnectionResult.Success)
            {
                global::Android.Util.Log.Info("MainActivity", "Google Play Services is installed on this device.");
                return true;
            }

            if (global::Android.Gms.Common.GoogleApiAvailability.Instance.IsUserResolvableError(queryResult))
            {
                string errorString = global::Android.Gms.Common.GoogleApiAvailability.Instance.GetErrorString(queryResult);
                global::Android.Util.Log.Error("MainActivity", "There is a problem with Google Play Services on this device: {0} - {1}", queryResult, errorString);
            }

            return false;
        }
        private bool IsNotificationPermissionGranted()
        {
            return ContextCompat.CheckSelfPermission(this.Activity, global::Android.Manifest.Permission.PostNotifications) == Permission.Granted;
        }
            public void CheckNotificationPermission()
        {
            if (!IsNotificationPermissionGranted())
            {
                // When the system says a rationale should be shown, the user gets a bottom sheet
                // that links to app settings. Otherwise the OneSignal prompt is raised on the UI
                // thread.
                if (ActivityCompat.ShouldShowRequestPermissionRationale(this.Activity, global::Android.Manifest.Permission.PostNotifications))
                {
                    ShowNotificationBottomSheet();
                }
                else
                {
                    this.Activity.RunOnUiThread(() =>
                    {
                        OneSignalSDK.DotNet.OneSignal.Default.PromptForPushNotificationsWithUserResponse();
                    });
                }
            }
        }

        void SetupTabs()
        {
            global::Android.Util.Log.Debug(Class.SimpleName, "setting up tabs");
            
            // After OnPause cleared mViewPager, it is looked up again from the fragment's root
            // view.
            if (mViewPager == null)
                mViewPager = View.FindViewById<ViewPager2>(Resource.Id.view_pager);


            pagerAdapter = new SportFavoritesFragmentPager(this);
            mViewPager.Adapter = pagerAdapter;
            // The two true arguments make the mediator follow adapter changes and animate smoothly
            // to the selected page. OnConfigureTab on this fragment supplies each tab's label.
            tabMediator = new TabLayoutMediator(mTabLayout, mViewPager, true, true, this);
            tabMediator.Attach();
        }
        void SetupTabSelection()
        {
            // The stored index defaults to 0, the "All" tab. The selection changes only when that
            // index differs from the current tab, and the pager jumps there without a scroll
            // animation.
            var lastTabSelected = Preferences.Get("LAST_TAB_POSITION", 0);

            if (mTabLayout.SelectedTabPosition != lastTabSelected)
            {
                mTabLayout.GetTabAt(lastTabSelected).Select();
                mViewPager.SetCurrentItem(lastTabSelected, false);
            }
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            
            base.OnCreateOptionsMenu(menu, inflater);
            inflater.Inflate(Resource.Menu.favorites_menu, menu);
        }

        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Returns true for the handled ids. Any other item falls through to the base
            // implementation.
            switch (item.ItemId)
            {
                case global::Android.Resource.Id.Home:
                    // The Up arrow pops the activity's fragment back stack rather than going
                    // through navController.
                    Activity.SupportFragmentManager.PopBackStack();
                    return true;
                case Resource.Id.action_tutorial:
                    navController.Navigate(Resource.Id.navigation_settings);
                    return true;
                case Resource.Id.favoriteBooksFragment:
                    navController.Navigate(Resource.Id.favoriteBooksFragment);
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public void OnConfigureTab(TabLayout.Tab tab, int position)
        {
            // Position 0 is the fixed "All" tab, and later positions are shifted down by one into
            // the Sports list. For example, position 2 shows the hashtag of Sports[1].
            if (position == 0)
            {
                tab.SetText("All");
                return;
            }
            tab.SetText(((JallaTra.Core.Data.DataManager)DataManager.Manager).Sports[position - 1].Hashtag);
        }


        public void OnClick(View v)
        {
            // Routes clicks by the view's Tag string rather than by its id. A view with a null tag
            // or an unknown tag does nothing.
            var viewTag = v?.Tag?.ToString();
            if (viewTag == "ACCOUNT")
            {
                navController.Navigate(Resource.Id.navigation_settings);
            }
            else if (viewTag == "ALERTS")
            {
                navController.Navigate(Resource.Id.alertsFragment);
            }
            else if (viewTag == "DISMISS")
            {
                // Dismissing only hides the panel. The preference was already cleared when the
                // panel was shown.
                notificationInfo.Visibility = ViewStates.Gone;
            }
        }

        private void ShowNotificationBottomSheet()
        {
            BottomSheetDialog dialog = new BottomSheetDialog(Activity);

            dialog.SetContentView(Resource.Layout.layout_notifications_bottom_sheet);

            TextView settingsButton = dialog.FindViewById<TextView>(Resource.Id.btn_settings);


            // The settings button opens this app's system details page, built from a "package" URI
            // with the context's package name, where the user can grant notifications.
            settingsButton.Click += (sender, args) =>
            {
                this.Activity.RunOnUiThread(() =>
                {
                    var intent = new Intent();
                    intent.SetAction(global::Android.Provider.Settings.ActionApplicationDetailsSettings);
                    var uri = global::Android.Net.Uri.FromParts("package", Context.PackageName, null);
                    intent.SetData(uri);
                    this.Activity.StartActivity(intent);
                });

            };

            dialog.Show();
        }

        JallaTra.Core.Models.SAOGame DeserializeGameData(string gameData)
        {
            try
            {

                // A null result comes back when the JSON cannot be parsed. The exception message
                // is logged at debug level and not rethrown.
                return JsonConvert.DeserializeObject<JallaTra.Core.Models.SAOGame>(gameData, Utils.DefaultSerializerSettings);
            } catch (Exception ex)
            {
                global::Android.Util.Log.Debug(Class.SimpleName, ex.Message);
            }

            return null;
        }
        /// <summary>
        /// Like DeserializeGameData but generic, and the result is typed as object, so callers must
        /// cast it. A failure gives null.
        /// </summary>
        object DeserializeData<T>(string data)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(data, Utils.DefaultSerializerSettings);
            }
            catch (Exception ex)
            {
                global::Android.Util.Log.Debug(Class.SimpleName, ex.Message);
            }

            return null;
        }

        public void OnActivityResult(Java.Lang.Object result)
        {

        }
    }
}
