/*
 * Builds the settings menu screen. It installs the toolbar as the activity's action bar, creates a
 * fixed list of MoreItem rows, each with a navigation destination and sometimes an argument
 * bundle, and gives them to MoreAdapter. The login row's label and icon depend on whether
 * DataManager holds a user when the view is created. While resumed, the fragment observes the user
 * LiveData of the activity-scoped MainViewModel and calls SetLoginUI on each change. It also keeps
 * the activity's bottom navigation visible.
 */
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.Navigation;
using Android.OS;
using Android.Views;
using Google.Android.Material.BottomNavigation;
using Java.Lang;
using System;
using System.Collections.Generic;
using AndroidX.RecyclerView.Widget;
using static Android.Views.View;
using SharedParlayIQ;
using Android.Content;
using Newtonsoft.Json;

namespace VelriDor.Android
{
    /// <summary>
    /// Implements IObserver so the fragment itself can be registered on the user LiveData.
    /// </summary>
    public class MoreFragment : Fragment, IObserver
    {
        private MainViewModel mainViewModel;
        private RecyclerView recyclerView;
        BottomNavigationView bottomNavigationView;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The provider is scoped to the activity through RequireActivity, so this fragment
            // shares one MainViewModel instance with the activity's other fragments.
            mainViewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(MainViewModel))) as MainViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(SharedParlayIQ.Resource.Layout.fragment_more, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Without an AppCompatActivity host there is no support action bar, so all setup below
            // is skipped, including the list.
            if (!(Activity is AppCompatActivity appCompatActivity))
                return;

            appCompatActivity.SetSupportActionBar(view.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(SharedParlayIQ.Resource.Id.toolbar));
            appCompatActivity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            appCompatActivity.SupportActionBar.SetDisplayShowTitleEnabled(false);

            // The bottom navigation lives in the activity layout. It stays null if the early
            // return above was taken or the activity has no such view, which is why OnResume
            // checks it.
            bottomNavigationView = Activity.FindViewById<BottomNavigationView>(SharedParlayIQ.Resource.Id.nav_view);

            recyclerView = view.FindViewById<RecyclerView>(SharedParlayIQ.Resource.Id.recycler);
            List<MoreItem> items = new List<MoreItem>();

            MoreItem myAccountItem = new MoreItem("My Account", "info", SharedParlayIQ.Resource.Id.myAccountFragment);
            items.Add(myAccountItem);
 
            // Rows that open web pages share one destination and differ only in their bundle:
            // WEBVIEW_KEY carries the page address, and only the privacy row also sets PRIVACY_KEY
            // to true.
            Bundle privacyBundle = new Bundle();
            privacyBundle.PutString("WEBVIEW_KEY", "https://velridor.com/");
            privacyBundle.PutBoolean("PRIVACY_KEY", true);
            MoreItem privacyItem = new MoreItem("Privacy Policy", "info", SharedParlayIQ.Resource.Id.webviewFragment, privacyBundle);
            items.Add(privacyItem);

            Bundle supportBundle = new Bundle();
            supportBundle.PutString("WEBVIEW_KEY", "https://velridor.zendesk.com/hc/en-us/requests/new");
            MoreItem supportItem = new MoreItem("Support/Feedback", "info", SharedParlayIQ.Resource.Id.webviewFragment, supportBundle);
            items.Add(supportItem);

            Bundle gamingBundle = new Bundle();
            gamingBundle.PutString("WEBVIEW_KEY", "https://responsiblegambling.org/");
            MoreItem gamingItem = new MoreItem("Responsible Gaming", "info", SharedParlayIQ.Resource.Id.webviewFragment, gamingBundle);
            items.Add(gamingItem);

            string loginLabel = "";
            string loginImage = "";
            // This is checked once per view creation, and a null DataManager counts as logged out.
            // Both the Login and Logout states navigate to the same login destination.
            if (DataManager.Manager?.thisUser == null)
            {
                loginLabel = "Login";
                loginImage = "ic_lb_lock";
            }
            else
            {
                loginLabel = "Logout";
                loginImage = "ic_lb_unlock";
            }

            MoreItem loginItem = new MoreItem(loginLabel, loginImage, SharedParlayIQ.Resource.Id.loginFragment);
            items.Add(loginItem);

            MoreItem notificationsItem = new MoreItem("Notification Settings", "gear", SharedParlayIQ.Resource.Id.notificationSettingsFragment);
            items.Add(notificationsItem);

            MoreItem booksItem = new MoreItem("Primary Book", "gear", SharedParlayIQ.Resource.Id.primaryBookFragment);
            items.Add(booksItem);

            MoreItem secondaryBooksItem = new MoreItem("Secondary Books", "gear", SharedParlayIQ.Resource.Id.secondaryBooksFragment);
            items.Add(secondaryBooksItem);

            MoreItem locationItem = new MoreItem("Location Preferences", "gear", SharedParlayIQ.Resource.Id.locationFragment);
            items.Add(locationItem);

            MoreItem teamItem = new MoreItem("Favorite Teams", "gear", SharedParlayIQ.Resource.Id.teamsFragment);
            items.Add(teamItem);

            // Rows appear on screen in the order they were added above.
            MoreAdapter topicAdapter = new MoreAdapter(Activity, items);
            recyclerView.SetAdapter(topicAdapter);
            recyclerView.AddItemDecoration(new DividerItemDecoration(Activity, DividerItemDecoration.Vertical));
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));

        }

        public override void OnResume()
        {
            base.OnResume();
            EventLogger.Logger.setCurrentScreen(Activity, "more_fragment");
            if (bottomNavigationView != null) { bottomNavigationView.Visibility = ViewStates.Visible; }
           
            // Observing with this fragment as owner ties the subscription to its lifecycle. It is
            // removed in OnPause, so each resume adds it once, and SetLoginUI runs directly so the
            // current state applies without waiting for a change.
            mainViewModel.userLiveData.Observe(this, this);
            SetLoginUI();
        }

        public override void OnPause()
        {
            base.OnPause();
            mainViewModel.userLiveData.RemoveObserver(this);
        }

        private void SetLoginUI()
        {
            var user = DataManager.Manager?.thisUser;
        }

        /// <summary>
        /// Offers a choice between the login and registration destinations of the activity's nav
        /// host. The dialog is built inside RunOnUiThread so the method can be called from any
        /// thread.
        /// </summary>
        private void ShowLoginDialog()
        {
            Activity.RunOnUiThread(() =>
            {
                AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
                builder.SetMessage("Login to set preferences");
                builder.SetCancelable(true);
                builder.SetPositiveButton("Login", delegate
                {
                    NavController navController = Navigation.FindNavController(Activity, SharedParlayIQ.Resource.Id.nav_host_fragment);
                    navController.Navigate(SharedParlayIQ.Resource.Id.loginFragment);
                });
                builder.SetNegativeButton("Register", delegate
                {
                    NavController navController = Navigation.FindNavController(Activity, SharedParlayIQ.Resource.Id.nav_host_fragment);
                    navController.Navigate(SharedParlayIQ.Resource.Id.registerFragment);
                });
                builder.Show();

            });

        }

        /// <summary>
        /// LiveData calls this whenever the user value changes. The passed value is ignored, and
        /// SetLoginUI reads DataManager again.
        /// </summary>
        public void OnChanged(Java.Lang.Object p0)
        {
            SetLoginUI();
        }
    }
}
