/*
 * Shows one player's profile screen. It decodes the player, game and props JSON from the fragment
 * arguments into a shared ViewModel, then loads the rest of the data on a background thread. The
 * header name and headshot come from the decoded prop. The team logo and header colors arrive
 * later through the ViewModel's teamData, which this fragment observes between OnResume and
 * OnPause. The two tabs are a ViewPager2 linked to a TabLayout, attached on resume and torn down
 * on pause, and the activity's bottom navigation is hidden while the screen is resumed.
 */
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.Lifecycle;
using AndroidX.ViewPager2.Widget;
using Bumptech.Glide;
using Google.Android.Material.BottomNavigation;
using Google.Android.Material.Tabs;
using AndroidX.Fragment.App;
using VelriDor.Android.Classes.UI.Player.PlayerPropCompare;
using AndroidX.AppCompat.App;
using Android.Graphics;
using AndroidX.RecyclerView.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using AndroidX.Navigation;
using Android.Widget;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Player
{
    public class PlayerProfileFragment : Fragment, TabLayoutMediator.ITabConfigurationStrategy, IObserver
    {
        /// <summary>
        /// Argument keys; each value is a JSON string that the ViewModel deserializes.
        /// </summary>
        public const string PLAYER_DATA = "PLAYER_DATA";
        public const string PLAYER_PROPS_DATA = "PLAYER_PROPS_DATA";
        public const string GAME_DATA = "GAME_DATA";

        private PlayerProfileViewModel viewModel;
        private BottomNavigationView bottomNavigationView;
        private ProgressBar progressBar;
        private ImageView primaryDecoration, secondaryDecoration, teamLogo;
        private TextView playerName;
        private ImageView playerHeadshot;
        private TabLayout tabLayout;
        private ViewPager2 viewPager;
        private PlayerProfileFragmentAdapter fragmentAdapter;
        private TabLayoutMediator tabMediator;
        private NavController navController;

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            // The progress bar and bottom navigation belong to the host activity, not this layout,
            // so they are looked up here and toggled in OnCreate, OnResume and OnPause.
            progressBar = Activity.FindViewById<ProgressBar>(Resource.Id.progressbar);
            bottomNavigationView = Activity.FindViewById<BottomNavigationView>(Resource.Id.nav_view);
        }

        public override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The ViewModel is scoped to this fragment; the tab pages request the same type from
            // their ParentFragment and so receive this instance.
            viewModel = new ViewModelProvider(this).Get(Java.Lang.Class.FromType(typeof(PlayerProfileViewModel))) as PlayerProfileViewModel;

            // Without arguments nothing is decoded and GetData never starts, so prop stays null
            // and the header and tabs get no data.
            if (Arguments == null)
                return;

            var playerData = Arguments.GetString(PLAYER_DATA);
            var gameData = Arguments.GetString(GAME_DATA);
            var playerPropsData = Arguments.GetString(PLAYER_PROPS_DATA);

            if (viewModel == null)
            {
                return;
            }
            
            // These calls must run before GetData, which reads prop.id and prop.player.id.
            viewModel.SetPlayer(playerData);
            viewModel.SetGame(gameData);
            viewModel.SetProps(playerPropsData);

            progressBar.Visibility = ViewStates.Visible;
            // GetData blocks on several network results, so it runs on the thread pool; the await
            // resumes on the UI thread, where the progress bar is hidden once loading ends.
            await Task.Run(() =>
            {
                viewModel.GetData();
            });
            progressBar.Visibility = ViewStates.Gone;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_player_profile, container, false);
        }

        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // If the host is not an AppCompatActivity, every view field stays null, and OnResume
            // and OnPause then dereference null fields.
            if (Activity is not AppCompatActivity appCompatActivity)
                return;

            if (Activity != null)
            {
                navController = Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment);
            }
            appCompatActivity.SetSupportActionBar(view.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar));
            appCompatActivity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            appCompatActivity.SupportActionBar.SetDisplayShowTitleEnabled(false);
            primaryDecoration = view.FindViewById<ImageView>(Resource.Id.primary_decoration);
            secondaryDecoration = view.FindViewById<ImageView>(Resource.Id.secondary_decoration);
            teamLogo = view.FindViewById<ImageView>(Resource.Id.team_logo);
            playerName = view.FindViewById<TextView>(Resource.Id.player_name);
            playerHeadshot = view.FindViewById<ImageView>(Resource.Id.player_headshot);
            tabLayout = view.FindViewById<TabLayout>(Resource.Id.tab_layout);
            viewPager = view.FindViewById<ViewPager2>(Resource.Id.player_profile_view_pager);

            // Fills the header from the prop decoded in OnCreate; names that GetData later copies
            // into prop are not re-bound here.
            BindPropData();
        }

        private void BindPropData()
        {
            if (viewModel.prop == null)
            {
                return;
            }

            playerHeadshot.Visibility = ViewStates.Visible;

            var prop = viewModel.prop;

            // The sport is taken from the prop id and lower-cased, then combined with the player's
            // xml_id to build the headshot URL.
            var url = PlayerUtils.GetPlayerImageURL(Utils.GetSportFromOddsId(prop.id).ToLower(), prop.player?.xml_id);

            Glide.With(playerHeadshot.Context).Load(url).CircleCrop().Into(playerHeadshot);
            // First and last name go on two lines and are upper-cased, so "Ann" and "Lee" give
            // "ANN\nLEE"; a null player yields only the line break.
            playerName.Text = (prop.player?.first_name + "\n" + prop.player?.last_name).ToUpper();
        }

        public override void OnResume()
        {
            base.OnResume();

            EventLogger.Logger.setCurrentScreen(Activity, "player_profile_fragment");

            // The fragment is both the lifecycle owner and the observer, so OnChanged gets the
            // latest team value on every resume, including one posted while paused.
            viewModel.teamData.Observe(this, this);
            // Rebuilds the pager link on each resume, because OnPause detaches the mediator and
            // clears the pager's adapter.
            SetViewPager();
            viewPager.Visibility = ViewStates.Visible;
            tabLayout.Visibility = ViewStates.Visible;
            if (viewModel.prop != null)
                playerHeadshot.Visibility = ViewStates.Visible;
            bottomNavigationView.Visibility = ViewStates.Gone;
            // Shown again on every resume; in this file only the end of OnCreate's loading hides
            // it.
            progressBar.Visibility = ViewStates.Visible;
        }

        private void SetHeaderColors(SAOColors colors)
        {
            // These fallback hex colors are used when the team has no primary or secondary color.
            string primaryColor = "#cf4845";
            string secondaryColor = "#c5d151";

            if (colors?.primary != null)
            {
                primaryColor = colors.primary;
            }

            if (colors?.secondary != null)
            {
                secondaryColor = colors.secondary;
            }
            // Each decoration drawable is tinted with its parsed color and then set as the
            // background; Color.ParseColor throws on a string it cannot parse.
            var primaryDecorationColor = ContextCompat.GetDrawable(Context, Resource.Drawable.player_tab_decoration);
            DrawableCompat.SetTint(primaryDecorationColor, global::Android.Graphics.Color.ParseColor(primaryColor));
            primaryDecoration.SetBackgroundDrawable(primaryDecorationColor);

            var secondaryDecorationColor = ContextCompat.GetDrawable(Context, Resource.Drawable.player_vertical_tab_decoration);
            DrawableCompat.SetTint(secondaryDecorationColor, global::Android.Graphics.Color.ParseColor(secondaryColor));
            secondaryDecoration.SetBackgroundDrawable(secondaryDecorationColor);
            primaryDecoration.Visibility = ViewStates.Visible;
            secondaryDecoration.Visibility = ViewStates.Visible;
            teamLogo.Visibility = ViewStates.Visible;
        }

        private void SetViewPager()
        {
            // The adapter and mediator are created once and reused across resumes; only their
            // attachment is renewed.
            if (fragmentAdapter == null)
            {
                fragmentAdapter = new PlayerProfileFragmentAdapter(this);
            }
            viewPager.Adapter = fragmentAdapter;

            if (tabMediator == null)
            {
                // The two true flags make the tabs follow adapter changes and scroll smoothly on
                // selection, and this fragment supplies the tab titles.
                tabMediator = new TabLayoutMediator(tabLayout, viewPager, true, true, this);
            }
            // Attach throws if the mediator is already attached, so this relies on OnPause having
            // detached it.
            tabMediator.Attach();


        }

        public override void OnPause()
        {
            base.OnPause();
            viewPager.Visibility = ViewStates.Gone;
            tabLayout.Visibility = ViewStates.Gone;
            primaryDecoration.Visibility = ViewStates.Invisible;
            secondaryDecoration.Visibility = ViewStates.Invisible;
            teamLogo.Visibility = ViewStates.Gone;
            playerHeadshot.Visibility = ViewStates.Gone;
            // Undoes OnResume: observation stops here and the activity's bottom navigation comes
            // back.
            viewModel.teamData.RemoveObserver(this);
            bottomNavigationView.Visibility = ViewStates.Visible;
            tabMediator?.Detach();
            // Clearing the adapter after detaching leaves the pager without tab fragments until
            // the next OnResume sets it again.
            viewPager.Adapter = null;
        }

        /// <summary>
        /// Tab titles follow the adapter's page order, with position 0 as prop comparison and 1 as
        /// game logs; any other position gets no text.
        /// </summary>
        public void OnConfigureTab(TabLayout.Tab tab, int position)
        {
            switch (position)
            {
                case 0:
                    tab.SetText("PROP COMPARE");
                    break;
                case 1:
                    tab.SetText("GAME LOGS");
                    break;
            }
        }

        public void OnChanged(Java.Lang.Object p0)
        {
            // Only Team values are handled; Glide loads the logo and the team's colors tint the
            // header.
            if (p0 is Team team)
            {
                Glide.With(teamLogo.Context).Load(team?.team?.logo).Into(teamLogo);
                SetHeaderColors(team.team.colors);
            }
        }
    }
}
