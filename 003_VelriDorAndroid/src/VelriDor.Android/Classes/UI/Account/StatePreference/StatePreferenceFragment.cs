/*
 * Shows the state preference list in one of two modes: a standalone screen with its own toolbar
 * when built without a listener, or a step in a settings flow when given an
 * IUserSettingsNavigationListener. OnViewCreated picks the mode, wires back and skip to the
 * listener and attaches a StatePreferenceAdapter. The back text is visible only while
 * DataManager.Manager.thisUser is null, and this is checked both at view creation and on every
 * resume.
 */
using System.Security.Cryptography;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using JallaTra.Core.Data;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.AppBar;

namespace VelriDor.Android.Classes.UI.Account.StatePreference
{
    public class StatePreferenceFragment : AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// Null when the parameterless constructor was used, which selects standalone mode.
        /// </summary>
        private readonly IUserSettingsNavigationListener listener;
        private RecyclerView stateRecycler;
        private TextView back;
        private TextView skip;
        private FrameLayout navFrame;
        private ImageView tabs;

        public StatePreferenceFragment()
        {

        }

        public StatePreferenceFragment(IUserSettingsNavigationListener listener)
        {
            this.listener = listener;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.layout_my_state_preferences_fragment, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            navFrame = view.FindViewById<FrameLayout>(Resource.Id.settings_navigation);
            tabs = view.FindViewById<ImageView>(Resource.Id.settings_tab_view);

            var appbar = view.FindViewById<AppBarLayout>(Resource.Id.tabs);
            // In standalone mode the app bar and toolbar replace the flow navigation frame and tab
            // image, showing an up arrow and no title. If the host is not an AppCompatActivity the
            // method returns here, leaving the list empty and back and skip unassigned.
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

            stateRecycler = view.FindViewById<RecyclerView>(Resource.Id.state_prefs_view);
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

            // The adapter reads the stored location in its constructor, so the previously chosen
            // state is checked on first display.
            var adapter = new StatePreferenceAdapter(Activity);
            var layout = new LinearLayoutManager(Activity);
            stateRecycler.SetAdapter(adapter);
            stateRecycler.SetLayoutManager(layout);

            if (DataManager.Manager.thisUser == null)
            {
                back.Visibility = ViewStates.Visible;
            }
            else
            {
                back.Visibility = ViewStates.Gone;
            }
        }

        public override void OnResume()
        {
            // Repeating the check here makes back follow a thisUser value that changed while this
            // fragment was paused.
            base.OnResume();

            if (DataManager.Manager.thisUser == null)
            {
                back.Visibility = ViewStates.Visible;
            }
            else
            {
                back.Visibility = ViewStates.Gone;
            }
        }
    }
}
