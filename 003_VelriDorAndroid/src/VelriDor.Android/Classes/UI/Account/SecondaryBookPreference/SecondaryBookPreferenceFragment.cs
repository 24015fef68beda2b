/*
 * Shows the secondary-book preference list in one of two modes: a standalone screen with its own
 * toolbar, or a step inside a settings flow driven by an IUserSettingsNavigationListener.
 * OnViewCreated picks the mode from whether a listener was given and wires the back and skip texts
 * to it. If the shared DataManager.Manager.allBooksList is empty, it loads the books into that
 * list, and only then attaches the adapter that reads it.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.AppBar;
using Xamarin.Essentials;

namespace VelriDor.Android.Classes.UI.Account.SecondaryBookPreference
{
    public class SecondaryBookPreferenceFragment : AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// Null when the parameterless constructor was used; that case selects the standalone
        /// toolbar mode in OnViewCreated.
        /// </summary>
        private readonly IUserSettingsNavigationListener listener;
        private FrameLayout navFrame;
        private RecyclerView recyclerView;
        private TextView back;
        private TextView skip;
        private ImageView tabs;

        public SecondaryBookPreferenceFragment()
        {
        }

        public SecondaryBookPreferenceFragment(IUserSettingsNavigationListener listener)
        {
            this.listener = listener;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.layout_settings_sport_fragment, container, false);
        }

        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            navFrame = view.FindViewById<FrameLayout>(Resource.Id.settings_navigation);
            tabs = view.FindViewById<ImageView>(Resource.Id.settings_tab_view);

            var appbar = view.FindViewById<AppBarLayout>(Resource.Id.tabs);
            // Without a listener the app bar is shown and the flow navigation is hidden. If the
            // host is not an AppCompatActivity the method returns here, so the list and buttons
            // are never set up.
            if (listener == null)
            {
                appbar.Visibility = ViewStates.Visible;
                navFrame.Visibility = ViewStates.Gone;
                tabs.Visibility = ViewStates.Gone;
                if (Activity is not AppCompatActivity activity) return;
                activity.SetSupportActionBar(view.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.bet_details_toolbar));
                activity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                activity.SupportActionBar.SetDisplayShowTitleEnabled(false);
            }
            else
            {
                appbar.Visibility = ViewStates.Gone;
                navFrame.Visibility = ViewStates.Visible;
                tabs.Visibility = ViewStates.Visible;
            }

            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.sport_preferences_view);
            back = view.FindViewById<TextView>(Resource.Id.back_text);
            skip = view.FindViewById<TextView>(Resource.Id.skip);
            back.Click += (sender, args) =>
            {
                listener.OnBackClicked();
            };
            skip.Click += (sender, args) =>
            {
                listener.OnSkipClicked();
            };

            // The fetch runs only when the list is empty, so a list already loaded elsewhere is
            // reused. The await keeps the adapter from being built until the list is filled.
            if (DataManager.Manager.allBooksList.Count <= 0)
            {
                await Task.Run(getBooks);
            }

            var adapter = new SecondaryBookPreferenceAdapter(Activity);
            var layout = new LinearLayoutManager(Activity);
            recyclerView.SetAdapter(adapter);
            recyclerView.SetLayoutManager(layout);
        }
        
        private void getBooks()
        {
            // Waits synchronously on getSAOBooks; because getBooks is itself started with
            // Task.Run, the wait holds a pool thread rather than the UI thread. A null result or
            // null data leaves the shared list unchanged, so an empty list gives zero rows.
            var result = Task.Run(() => DataManager.Manager.getSAOBooks()).Result;
            if (result?.data != null)
            {
                DataManager.Manager.allBooksList = result.data;
            }
        }
    }
}
