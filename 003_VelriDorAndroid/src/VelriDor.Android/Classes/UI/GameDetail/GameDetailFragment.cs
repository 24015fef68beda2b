/*
 * Shows one game's detail screen: a header with both teams' logos, colors, hashtags, records and
 * either the start time or the scores, above a tab strip backed by a ViewPager2. OnCreate rebuilds
 * the game and sport from JSON fragment arguments, falling back to a network fetch when neither
 * parses, and stores the game on an activity-scoped GameDetailViewModel that the other methods
 * read back through GetSaoGameFromViewModel. OnViewCreated binds views, paints the header,
 * registers this fragment as observer of the view model's LiveData, builds the tabs and awaits
 * event loading. OnResume re-registers observers and rebuilds the header and tabs; OnPause tears
 * the tabs down and saves the selected tab in Arguments for SelectStartTab to restore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.Navigation;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Tabs;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using JallaTra.Core.Networking;
using Google.Android.Material.BottomNavigation;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Firebase.Crashlytics;

namespace VelriDor.Android.Classes.UI.GameDetail
{
    /// <summary>
    /// The fragment serves as its own LiveData observer (OnChanged), as the tab-title strategy for
    /// TabLayoutMediator (OnConfigureTab) and as an attach listener, and it passes itself to
    /// GameDetailPagerAdapter when the adapter is built.
    /// </summary>
    public class GameDetailFragment : Fragment, IObserver, TabLayoutMediator.ITabConfigurationStrategy, IFragmentOnAttachListener, IShortcutClickListener
    {
        /// <summary>
        /// Arguments key for the tab position: OnPause writes the selected tab, OnDestroyView
        /// resets it to 0, and SelectStartTab reads it with -1 as the "nothing saved" default.
        /// </summary>
        public const string START_TAB_KEY = "START_TAB_KEY";
        GameDetailViewModel viewModel;
        /// <summary>
        /// Shared by DeserializeGameData and DeserializeData for the JSON strings passed in the
        /// fragment arguments.
        /// </summary>
        static JsonSerializerSettings DefaultSerializerSettings = new Newtonsoft.Json.JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        };
        /// <summary>
        /// Set in OnCreate either from the SPORT_DETAIL argument or from DataManager's sport list,
        /// and read in OnResume to build the screen name.
        /// </summary>
        ISport sport;
        TextView toolbarTitle;

        ImageView awayDecorationPrimary;
        ImageView awayDecorationSecondary;
        ImageView awayLogo;

        ImageView homeDecorationPrimary;
        ImageView homeDecorationSecondary;
        ImageView homeLogo;

        TextView awayHashTag;
        TextView awayMascot;
        TextView awayScore;

        TextView homeHashTag;
        TextView homeMascot;
        TextView homeScore;

        TextView gameStatus;
        TextView downDistance;

        TextView gameDate;
        TextView channel;

        TextView awayRecord;
        TextView homeRecord;

        TabLayout tabLayout;
        ViewPager2 viewPager;
        TabLayoutMediator tabMediator;

        ProgressBar progressBar;

        /// <summary>
        /// Created in SetupViewPagerWithTabs and set to null in OnPause; OnChanged and
        /// SetPicksTabCustomView return early while it is null, and OnConfigureTab reads its tab
        /// title lists.
        /// </summary>
        GameDetailPagerAdapter fragmentPagerAdapter;

        /// <summary>
        /// Three indicator images per team, tinted or hidden by setupTimeouts.
        /// </summary>
        ImageView homeTimeout1;
        ImageView homeTimeout2;
        ImageView homeTimeout3;
        ImageView awayTimeout1;
        ImageView awayTimeout2;
        ImageView awayTimeout3;

        /// <summary>
        /// Stays null until OnViewCreated finishes its await or OnResume runs; the logo click
        /// handler calls Navigate through ?. so a tap before that does nothing.
        /// </summary>
        NavController navController;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            HasOptionsMenu = true;

            // Both values are JSON strings; a missing Arguments bundle leaves both null.
            var gameData = Arguments?.GetString("GAME_DETAIL");
            var sportData = Arguments?.GetString("SPORT_DETAIL");

            global::Android.Util.Log.Debug(Class.SimpleName, "Game data: " + gameData);

            // These helpers return null instead of throwing when parsing fails, which is what the
            // fallback below tests.
            var saoGame = DeserializeGameData(gameData);
            sport = (ISport)DeserializeData<Sport>(sportData);

            Dictionary<string, SAOBookObject> books = null;

            // The fallback runs only when both parses failed: the raw argument strings are then
            // passed to GamesClient.GetEventData, and the calling thread waits on Result for the
            // response.
            if (saoGame == null && sport == null)
            {
                saoGame = Task.Run(() => GamesClient.GetEventData(sportData, gameData)).Result?.data?.@event;
                if (saoGame == null)
                {
                    // With no event data the view model is never given a game, so later callbacks
                    // find a null game and skip most of their setup.
                    return;
                }
                // Picks the first DataManager sport whose lower-cased hashtag equals the raw
                // SPORT_DETAIL string.
                sport = DataManager.Manager.Sports.Where(arg => arg.Hashtag.ToLower().Equals(sportData)).ToList()[0];
            }

            var game = new Game()
            {
                saoGame = saoGame
            };

            // The argument's sport is a deserialized copy, so DataManager's own instance is looked
            // up by Id; the record format and the live header later branch on PreferredSport.Id.
            if (sport?.Id != null)
            {
                DataManager.Manager.PreferredSport = DataManager.Manager.GetSport(sport.Id);
            }

            // The provider is keyed on the activity, so every fragment of that activity that asks
            // for GameDetailViewModel gets this same instance and sees the game stored here.
            viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;

            if (viewModel != null)
            {
                viewModel.game = game;
            }

            if (books != null)
            {
                viewModel.books = books;
            }

            return;
        }

        public override global::Android.Views.View OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager attaches the returned view
            // itself.
            global::Android.Views.View view = inflater.Inflate(Resource.Layout.fragment_gameoverview, container, false);

            return view;
        }

        /// <summary>
        /// The method is async void: the lifecycle goes on while LoadEventData is awaited, so the
        /// code after the await can run after OnResume has already rebuilt the header and tabs.
        /// </summary>
        public override async void OnViewCreated(global::Android.Views.View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            AppCompatActivity activity = Activity as AppCompatActivity;

            // The toolbar setup below needs the AppCompat action bar API, so nothing is bound when
            // the host is another kind of activity.
            if (activity == null)
            {
                return;
            }

            global::Android.Views.View toolbar = view.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);

            activity.SetSupportActionBar((AndroidX.AppCompat.Widget.Toolbar)toolbar);
            activity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            activity.SupportActionBar.SetDisplayShowTitleEnabled(false);

            toolbarTitle = view.FindViewById<global::Android.Widget.TextView>(Resource.Id.toolbarTitle);

            tabLayout = view.FindViewById<Google.Android.Material.Tabs.TabLayout>(Resource.Id.tabLayout);
            viewPager = view.FindViewById<AndroidX.ViewPager2.Widget.ViewPager2>(Resource.Id.viewPager);

            awayScore = view.FindViewById<global::Android.Widget.TextView>(Resource.Id.awayScore);
            awayMascot = view.FindViewById<global::Android.Widget.TextView>(Resource.Id.awayMascot);
            awayHashTag = view.FindViewById<global::Android.Widget.TextView>(Resource.Id.awayHashtag);
            awayRecord = view.FindViewById<global::Android.Widget.TextView>(Resource.Id.awayRecord);

            gameStatus = view.FindViewById<global::Android.Widget.TextView>(Resource.Id.gameStatus);
            gameDate = view.FindViewById<global::Android.Widget.TextView>(Resource.Id.gameDate);
            channel = view.FindViewById<global::Android.Widget.TextView>(Resource.Id.channel);

            homeMascot = view.FindViewById<global::Android.Widget.TextView>(Resource.Id.homeMascot);
            homeHashTag = view.FindViewById<global::Android.Widget.TextView>(Resource.Id.homeHashtag);
            homeRecord = view.FindViewById<global::Android.Widget.TextView>(Resource.Id.homeRecord);
            homeScore = view.FindViewById<global::Android.Widget.TextView>(Resource.Id.homeScore);

            awayDecorationPrimary = view.FindViewById<global::Android.Widget.ImageView>(Resource.Id.awayDecorationPrimary);
            awayDecorationSecondary = view.FindViewById<global::Android.Widget.ImageView>(Resource.Id.awayDecorationSecondary);

            awayLogo = view.FindViewById<global::Android.Widget.ImageView>(Resource.Id.awayLogo);

            homeDecorationPrimary = view.FindViewById<global::Android.Widget.ImageView>(Resource.Id.homeDecorationPrimary);
            homeDecorationSecondary = view.FindViewById<global::Android.Widget.ImageView>(Resource.Id.homeDecorationSecondary);

            homeLogo = view.FindViewById<global::Android.Widget.ImageView>(Resource.Id.homeLogo);

            downDistance = view.FindViewById<global::Android.Widget.TextView>(Resource.Id.downDistance);

            homeTimeout1 = view.FindViewById<ImageView>(Resource.Id.homeTimeout1);
            homeTimeout2 = view.FindViewById<ImageView>(Resource.Id.homeTimeout2);
            homeTimeout3 = view.FindViewById<ImageView>(Resource.Id.homeTimeout3);
            awayTimeout1 = view.FindViewById<ImageView>(Resource.Id.awayTimeout1);
            awayTimeout2 = view.FindViewById<ImageView>(Resource.Id.awayTimeout2);
            awayTimeout3 = view.FindViewById<ImageView>(Resource.Id.awayTimeout3);


            // The spinner is looked up in the activity's layout, not in this fragment's view.
            progressBar = Activity.FindViewById<ProgressBar>(Resource.Id.progressbar);

            SAOGame saoGame = viewModel?.game?.saoGame;

            // For away hashtag "AAA" and home hashtag "BBB" the title reads "AAA @ BBB".
            toolbarTitle?.SetText(SetToolbarTitle(), global::Android.Widget.TextView.BufferType.Normal);

            if(awayMascot != null)
            {
                awayMascot.Text = saoGame?.away?.mascot;
            }

            if (awayHashTag != null)
            {
                awayHashTag.Text = saoGame?.away?.hashtag;
            }

            if (homeMascot != null)
            {
                homeMascot.Text = saoGame?.home?.mascot;
            }

            if (homeHashTag != null)
            {
                homeHashTag.Text = saoGame?.home?.hashtag;
            }

            // Colors are applied only when the team has a colors object; SetHomeHeaderColors and
            // SetAwayHeaderColors also fall back to built-in hex values for a missing primary or
            // secondary.
            if (saoGame?.home?.colors != null)
            {
                SetHomeHeaderColors(saoGame.home?.colors);
            }

            if (saoGame?.away?.colors != null)
            {
                SetAwayHeaderColors(saoGame.away?.colors);
            }

            // Glide loads each team's logo source into its ImageView.
            Bumptech.Glide.Glide.With(homeLogo).Load(saoGame?.home?.logo).Into(homeLogo);
            Bumptech.Glide.Glide.With(awayLogo).Load(saoGame?.away?.logo).Into(awayLogo);
            // Tapping a logo serializes that team to JSON under
            // TeamProfileParentFragment.TEAM_DATA_KEY and navigates to the team profile
            // destination.
            void ShowTeam(SAOTeam team) { var b = new Bundle(); b.PutString(Teams.TeamProfileParentFragment.TEAM_DATA_KEY, JsonConvert.SerializeObject(team)); navController?.Navigate(Resource.Id.teamProfileFragment, b); }
            homeLogo.Click += (s, e) => ShowTeam(saoGame?.home);
            awayLogo.Click += (s, e) => ShowTeam(saoGame?.away);

            // The two hashtag views are given the smaller of their two text sizes.
            SetTeamHashtagTextSize();

            SetRecords();

            // The spinner stays up while tabs are built and event data loads;
            // SetupViewPagerWithTabs and the code after the await both hide it.
            if (progressBar != null && progressBar.Visibility != ViewStates.Visible)
            {
                progressBar.Visibility = ViewStates.Visible;
            }

            // The fragment is both lifecycle owner and observer, so these streams are delivered
            // while it is started and all land in OnChanged.
            viewModel?.expertPicksForEvent?.Observe(this, this);

            viewModel?.arePicksEligibleForSale.Observe(this, this);
            
            viewModel?.gameLiveData.Observe(this, this);

            // Observers are registered even without a game, but building tabs and loading event
            // data need both the view model and a game.
            if(viewModel == null || saoGame == null) return;

            try
            {
                // Tabs are built from the game passed in the arguments before the await, so the
                // pager shows up before fresh event data arrives.
                SetupTabs(viewModel.game.saoGame);

                await viewModel.LoadEventData(saoGame, true);
            }
            catch (Exception)
            {
                // Load failures are not rethrown: the game id is logged as an analytics event and
                // recorded in Crashlytics as a non-fatal error, and setup continues.
                List<string> keys = new List<string>();
                List<string> values = new List<string>();
                keys.Add("game_id");
                values.Add(saoGame?.id.ToString());
                EventLogger.Logger.logEvent("game_detail_load_event_error", keys, values);
                FirebaseCrashlytics.Instance.RecordException(new Java.Lang.Throwable("game_detail_load_event_error:game_id:" + saoGame?.id));
            }


            // OnResume also calls InitSocketManager, so this call can run after it when the load
            // above was slow.
            viewModel?.InitSocketManager();

            if (Activity != null)
            {
                navController = Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment);
            }
            
            if (progressBar != null)
            {
                progressBar.Visibility = ViewStates.Gone;
            }
                
            // viewModel is known to be non-null here because of the early return above; this
            // observer is removed again in OnPause.
            viewModel.liveDataGames.Observe(this, this);
        }

        void SetRecords()
        {
            SetAwayTeamRecord();
            SetHomeTeamRecord();
        }

        /// <summary>
        /// Each team's indicators show a remaining count of 0 to 3: for a home value of 2 the first
        /// two images get the "#ffd32e" tint and the third gets "#D3D3D3", while any other value,
        /// including null when status or timeouts is missing, hides all three.
        /// </summary>
        void setupTimeouts(SAOGame game)
        {
            // Start off with the timeouts visible. They are hidden below if the value is out of range
            homeTimeout1.Visibility = ViewStates.Visible;
            homeTimeout2.Visibility = ViewStates.Visible;
            homeTimeout3.Visibility = ViewStates.Visible;
            awayTimeout1.Visibility = ViewStates.Visible;
            awayTimeout2.Visibility = ViewStates.Visible;
            awayTimeout3.Visibility = ViewStates.Visible;

            // Setup default drawables for each timeout.
            Drawable homeDrawable1 = ContextCompat.GetDrawable(Activity, Resource.Drawable.timeout);
            Drawable homeDrawable2 = ContextCompat.GetDrawable(Activity, Resource.Drawable.timeout);
            Drawable homeDrawable3 = ContextCompat.GetDrawable(Activity, Resource.Drawable.timeout);

            // Fill each timeout image in with a different hue depending on how many timeouts the team has remaining
            switch (game?.status?.timeouts?.home)
            {
                case 0:
                    DrawableCompat.SetTint(homeDrawable1, Color.ParseColor("#D3D3D3"));
                    homeTimeout1.SetImageDrawable(homeDrawable1);

                    DrawableCompat.SetTint(homeDrawable2, Color.ParseColor("#D3D3D3"));
                    homeTimeout2.SetImageDrawable(homeDrawable2);

                    DrawableCompat.SetTint(homeDrawable3, Color.ParseColor("#D3D3D3"));
                    homeTimeout3.SetImageDrawable(homeDrawable3);
                    break;
                case 1:
                    DrawableCompat.SetTint(homeDrawable1, Color.ParseColor("#ffd32e"));
                    homeTimeout1.SetImageDrawable(homeDrawable1);

                    DrawableCompat.SetTint(homeDrawable2, Color.ParseColor("#D3D3D3"));
                    homeTimeout2.SetImageDrawable(homeDrawable2);

                    DrawableCompat.SetTint(homeDrawable3, Color.ParseColor("#D3D3D3"));
                    homeTimeout3.SetImageDrawable(homeDrawable3);
                    break;
                case 2:
                    DrawableCompat.SetTint(homeDrawable1, Color.ParseColor("#ffd32e"));
                    homeTimeout1.SetImageDrawable(homeDrawable1);

                    DrawableCompat.SetTint(homeDrawable2, Color.ParseColor("#ffd32e"));
                    homeTimeout2.SetImageDrawable(homeDrawable2);

                    DrawableCompat.SetTint(homeDrawable3, Color.ParseColor("#D3D3D3"));
                    homeTimeout3.SetImageDrawable(homeDrawable3);
                    break;
                case 3:
                    DrawableCompat.SetTint(homeDrawable1, Color.ParseColor("#ffd32e"));
                    homeTimeout1.SetImageDrawable(homeDrawable1);

                    DrawableCompat.SetTint(homeDrawable2, Color.ParseColor("#ffd32e"));
                    homeTimeout2.SetImageDrawable(homeDrawable2);

                    DrawableCompat.SetTint(homeDrawable3, Color.ParseColor("#ffd32e"));
                    homeTimeout3.SetImageDrawable(homeDrawable3);
                    break;
                default:
                    // Hide the timeouts if the value isn't in the expected range (0-3)
                    homeTimeout1.Visibility = ViewStates.Gone;
                    homeTimeout2.Visibility = ViewStates.Gone;
                    homeTimeout3.Visibility = ViewStates.Gone;
                    break;
            }

            // Setup default drawables for each timeout.
            Drawable awayDrawable1 = ContextCompat.GetDrawable(Activity, Resource.Drawable.timeout);
            Drawable awayDrawable2 = ContextCompat.GetDrawable(Activity, Resource.Drawable.timeout);
            Drawable awayDrawable3 = ContextCompat.GetDrawable(Activity, Resource.Drawable.timeout);

            switch (game?.status?.timeouts?.away)
            {
                case 0:
                    DrawableCompat.SetTint(awayDrawable1, Color.ParseColor("#D3D3D3"));
                    awayTimeout1.SetImageDrawable(awayDrawable1);

                    DrawableCompat.SetTint(awayDrawable2, Color.ParseColor("#D3D3D3"));
                    awayTimeout2.SetImageDrawable(awayDrawable2);

                    DrawableCompat.SetTint(awayDrawable3, Color.ParseColor("#D3D3D3"));
                    awayTimeout3.SetImageDrawable(awayDrawable3);
                    break;
                case 1:
                    DrawableCompat.SetTint(awayDrawable1, Color.ParseColor("#ffd32e"));
                    awayTimeout1.SetImageDrawable(awayDrawable1);

                    DrawableCompat.SetTint(awayDrawable2, Color.ParseColor("#D3D3D3"));
                    awayTimeout2.SetImageDrawable(awayDrawable2);

                    DrawableCompat.SetTint(awayDrawable3, Color.ParseColor("#D3D3D3"));
                    awayTimeout3.SetImageDrawable(awayDrawable3);
                    break;
                case 2:
                    DrawableCompat.SetTint(awayDrawable1, Color.ParseColor("#ffd32e"));
                    awayTimeout1.SetImageDrawable(awayDrawable1);

                    DrawableCompat.SetTint(awayDrawable2, Color.ParseColor("#ffd32e"));
                    awayTimeout2.SetImageDrawable(awayDrawable2);

                    DrawableCompat.SetTint(awayDrawable3, Color.ParseColor("#D3D3D3"));
                    awayTimeout3.SetImageDrawable(awayDrawable3);
                    break;
                case 3:
                    DrawableCompat.SetTint(awayDrawable1, Color.ParseColor("#ffd32e"));
                    awayTimeout1.SetImageDrawable(awayDrawable1);

                    DrawableCompat.SetTint(awayDrawable2, Color.ParseColor("#ffd32e"));
                    awayTimeout2.SetImageDrawable(awayDrawable2);

                    DrawableCompat.SetTint(awayDrawable3, Color.ParseColor("#ffd32e"));
                    awayTimeout3.SetImageDrawable(awayDrawable3);
                    break;
                default:
                    // Hide the timeouts if the value isn't in the expected range (0-3)
                    awayTimeout1.Visibility = ViewStates.Gone;
                    awayTimeout2.Visibility = ViewStates.Gone;
                    awayTimeout3.Visibility = ViewStates.Gone;
                    break;
            }
        }

        /// <summary>
        /// Builds "wins-losses" from the moneyline record, adding "-ties" when the preferred
        /// sport's Id is 1 or 4; wins 10, losses 5, ties 1 gives "10-5" or "10-5-1", and a missing
        /// record gives "0-0" or "0-0-0".
        /// </summary>
        void SetHomeTeamRecord()
        {

            var saoGame = viewModel?.game?.saoGame;

            var homeWins = saoGame?.home?.records?.moneyline != null ? saoGame.home?.records?.moneyline.wins.ToString() : "0";
            var homeLoss = saoGame?.home?.records?.moneyline != null ? saoGame.home?.records?.moneyline.losses.ToString() : "0";
            var homeTies = saoGame?.home?.records?.moneyline != null ? saoGame.home?.records?.moneyline.ties.ToString() : "0";

            var rec = "";


            rec = homeWins + "-" + homeLoss;

            if (DataManager.Manager.PreferredSport?.Id == 1 || DataManager.Manager.PreferredSport?.Id == 4)
            {
                rec += "-" + homeTies;
            }

            homeRecord.Text = rec;
        }

        /// <summary>
        /// Same format as SetHomeTeamRecord, for the away team.
        /// </summary>
        void SetAwayTeamRecord()
        {

            var saoGame = viewModel?.game?.saoGame;

            var awayWins = saoGame?.away?.records?.moneyline != null ? saoGame.away?.records?.moneyline.wins.ToString() : "0";
            var awayLoss = saoGame?.away?.records?.moneyline != null ? saoGame.away?.records?.moneyline.losses.ToString() : "0";
            var awayTies = saoGame?.away?.records?.moneyline != null ? saoGame.away?.records?.moneyline.ties.ToString() : "0";

            var rec = "";

            rec = awayWins + "-" + awayLoss;

            if (DataManager.Manager.PreferredSport?.Id == 1 || DataManager.Manager.PreferredSport?.Id == 4)
            {
                rec += "-" + awayTies;
            }

            awayRecord.Text = rec;
        }

        public override void OnResume()
        {
            base.OnResume();
            // The screen name is "/matchup/" followed by the lower-cased sport hashtag, or just
            // "/matchup/" when it is missing.
            EventLogger.Logger.setCurrentScreen(Activity, "/matchup/" + sport?.Hashtag?.ToLower());
            viewModel?.InitSocketManager();

            if (Activity != null)
            {
                navController = Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment);
            }
            // Re-registers observers that OnPause removed; registering the same observer again for
            // the same owner is accepted by LiveData.
            viewModel?.expertPicksForEvent?.Observe(this, this);
            viewModel?.arePicksEligibleForSale.Observe(this, this);
            viewModel?.gameLiveData.Observe(this, this);

            // Rebuilds the header and the tabs, because OnPause detached the mediator and removed
            // the pager adapter.
            FinishSetup();
        }

        public override void OnPause()
        {
            base.OnPause();
            viewModel?.expertPicksForEvent?.RemoveObserver(this);
            viewModel?.arePicksEligibleForSale?.RemoveObserver(this);
            viewModel?.liveDataGames?.RemoveObserver(this);
            // The mediator and adapter are released here and rebuilt by FinishSetup on resume.
            tabMediator?.Detach();
            if (viewPager != null) viewPager.Adapter = null;
            fragmentPagerAdapter = null;
            if (tabLayout != null)
            {
                // Arguments stay with the fragment instance, so the selected tab outlives the
                // pause and SelectStartTab can restore it.
                Arguments?.PutInt(START_TAB_KEY, tabLayout.SelectedTabPosition);
            }
        }

        public override void OnStop()
        {
            base.OnStop();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            // When the view is destroyed the saved tab is reset, so a new view starts on the first
            // tab.
            Arguments?.PutInt(START_TAB_KEY, 0);
        }

        /// <summary>
        /// TextSize is in pixels, so the common size is applied with the Px unit to avoid scaling
        /// it again; sizes 48 and 42 leave both views at 42.
        /// </summary>
        void SetTeamHashtagTextSize()
        {
            if (homeHashTag.TextSize == awayHashTag.TextSize)
            {
                return;
            }

            var size = Math.Min(homeHashTag.TextSize, awayHashTag.TextSize);

            homeHashTag.SetTextSize(global::Android.Util.ComplexUnitType.Px, size);
            awayHashTag.SetTextSize(global::Android.Util.ComplexUnitType.Px, size);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // The odds value is cleared and the socket manager is closed only when the fragment
            // itself is destroyed, not on pause.
            viewModel?.singleGameOdds?.PostValue(null);
            viewModel?.CloseSocketManager();
        }

        /// <summary>
        /// Tints the two away decoration backgrounds with the team's colors or the built-in
        /// defaults; a color string that Color.ParseColor cannot parse makes it throw.
        /// </summary>
        void SetAwayHeaderColors(SAOColors awayColors)
        {
            string primaryColor = "#1a155c";
            string secondaryColor = "#d66835";

            if (awayColors?.primary != null)
            {
                primaryColor = awayColors.primary;
            }

            if (awayColors?.secondary != null)
            {
                secondaryColor = awayColors.secondary;
            }

            var primaryDrawable = ContextCompat.GetDrawable(this.Context, Resource.Drawable.away_primary_background);
            DrawableCompat.SetTint(primaryDrawable, Color.ParseColor(primaryColor));
            awayDecorationPrimary.SetBackgroundDrawable(primaryDrawable);

            var secondaryDrawable = ContextCompat.GetDrawable(this.Context, Resource.Drawable.away_secondary_background);
            DrawableCompat.SetTint(secondaryDrawable, Color.ParseColor(secondaryColor));
            awayDecorationSecondary.SetBackgroundDrawable(secondaryDrawable);
        }

        /// <summary>
        /// Same as SetAwayHeaderColors, with home drawables and home defaults.
        /// </summary>
        void SetHomeHeaderColors(SAOColors homeColors)
        {

            string primaryColor = "#cf4845";
            string secondaryColor = "#c5d151";

            if (homeColors?.primary != null)
            {
                primaryColor = homeColors.primary;
            }

            if (homeColors?.secondary != null)
            {
                secondaryColor = homeColors.secondary;
            }

            var primaryDrawable = ContextCompat.GetDrawable(this.Context, Resource.Drawable.home_primary_background);
            DrawableCompat.SetTint(primaryDrawable, Color.ParseColor(primaryColor));
            homeDecorationPrimary.SetBackgroundDrawable(primaryDrawable);

            var secondaryDrawable = ContextCompat.GetDrawable(this.Context, Resource.Drawable.home_secondary_background);
            DrawableCompat.SetTint(secondaryDrawable, Color.ParseColor(secondaryColor));
            homeDecorationSecondary.SetBackgroundDrawable(secondaryDrawable);
        }

        /// <summary>
        /// Null teams or hashtags concatenate as empty, so a missing game yields " @ ".
        /// </summary>
        string SetToolbarTitle()
        {
            var saoGame = GetSaoGameFromViewModel();
            return saoGame?.away?.hashtag + " @ " + saoGame?.home?.hashtag;
        }

        SAOGame GetSaoGameFromViewModel()
        {
            var game = viewModel?.game;
            return game?.saoGame;
        }
        /// <summary>
        /// Called from OnResume; does nothing until the view model holds a game.
        /// </summary>
        void FinishSetup()
        {

            var saoGame = GetSaoGameFromViewModel(); 
            if (saoGame == null)
            {
                return;
            }

            SetupHeader(saoGame);
            SetupTabs(saoGame);
        }


        /// <summary>
        /// Picks one of three layouts from game.state, compared case-insensitively: "pregame" shows
        /// date, channel and records; "live" shows scores, channel and status only when the current
        /// user id counts as an internal tester; every other state, including live for other users,
        /// shows scores, status and records without channel or date.
        /// </summary>
        void SetupHeader(SAOGame game)
        {
            if (game == null)
            {
                return;
            }

            if (game?.state != null && game.state.ToLower().Equals("pregame"))
            {
                gameStatus.Visibility = ViewStates.Gone;
                homeScore.Visibility = ViewStates.Gone;
                awayScore.Visibility = ViewStates.Gone;
                gameDate.Visibility = ViewStates.Visible;
                channel.Visibility = ViewStates.Visible;
                homeRecord.Visibility = ViewStates.Visible;
                awayRecord.Visibility = ViewStates.Visible;
                // game.date is a Unix timestamp; a kickoff of 5 September at 19:30 renders as
                // "9/05" on one line and "7:30 PM" below it, with the AM/PM marker from the
                // current culture.
                var pregameDate = Utils.UnixTimeStampToDateTime(game.date);

                if(game.channel != null)
                {
                    channel.Text = game.channel;
                }


                gameDate.Text = pregameDate.ToString("M/dd")
                    + "\n"
                    + pregameDate.ToString("h:mm tt");
            }
            else if (game?.state != null && game.state.ToLower().Equals("live") &&
                EventLogger.Logger.isInternalTester(Utils.GetUserId(Activity)))
            {
                channel.Visibility = ViewStates.Visible;
                gameDate.Visibility = ViewStates.Gone;
                homeScore.Visibility = ViewStates.Visible;
                awayScore.Visibility = ViewStates.Visible;
                gameStatus.Visibility = ViewStates.Visible;
                homeRecord.Visibility = ViewStates.Gone;
                awayRecord.Visibility = ViewStates.Gone;

                // A missing score is written back to the model as 0, so the view shows "0" rather
                // than an empty field.
                if (game.home != null && !game.home.score.HasValue)
                {
                    game.home.score = 0;
                }

                if (game.away != null && !game.away.score.HasValue)
                {
                    game.away.score = 0;
                }

                homeScore.Text = game?.home?.score?.ToString() ?? "";
                awayScore.Text = game?.away?.score?.ToString() ?? "";
                
                // The down-and-distance line and the timeout indicators are used only when the
                // preferred sport's Id is 1.
                if (DataManager.Manager.PreferredSport?.Id == 1)
                {
                    downDistance.Visibility = ViewStates.Visible;
                    setupTimeouts(game);
                } else
                {
                    downDistance.Visibility = ViewStates.Gone;
                }

                channel.Text = game?.channel ?? "";

                if (game != null)
                {
                    if (game.status?.state != null)
                    {
                        // A delayed or suspended game puts the upper-cased state on a line above
                        // the channel, such as "DELAYED" followed by the channel name.
                        if (game.status.state.ToLower().Equals("delayed") ||
                            game.status.state.ToLower().Equals("suspended"))
                        {
                            channel.Text = game.status.state.ToUpper() + "\n" + channel.Text;
                        }
                    }
                }

                if (game?.status != null)
                {
                    // Both texts come from DataManager formatters applied to the game's status
                    // object.
                    gameStatus.Text = DataManager.Manager.getGameStatus(game?.status);
                    downDistance.Text = DataManager.Manager.getDownDistance(game?.status);
                }
                else
                {
                    gameStatus.Text = "";
                    downDistance.Text = "";
                }
            }
            else
            {
                channel.Visibility = ViewStates.Gone;
                gameDate.Visibility = ViewStates.Gone;
                homeScore.Visibility = ViewStates.Visible;
                awayScore.Visibility = ViewStates.Visible;
                gameStatus.Visibility = ViewStates.Visible;
                homeRecord.Visibility = ViewStates.Visible;
                awayRecord.Visibility = ViewStates.Visible;

                // As in the live branch, missing scores are stored back on the model as 0.
                if (game?.home != null && (game == null || game.home == null || !game.home.score.HasValue))
                {
                    game.home.score = 0;
                }

                if (game.away != null && !game.away.score.HasValue)
                {
                    game.away.score = 0;
                }

                homeScore.Text = game?.home?.score?.ToString() ?? "";
                awayScore.Text = game?.away?.score?.ToString() ?? "";

            }
        }

        /// <summary>
        /// The order matters: the adapter and mediator must exist before the picks tab can be
        /// styled, and the tabs must exist before a start tab can be selected.
        /// </summary>
        void SetupTabs(SAOGame game)
        {
            if (game == null)
            {
                return;
            }

            SetupViewPagerWithTabs(game);
            SetPicksTabCustomView();
            SelectStartTab();
        }

        void SetupViewPagerWithTabs(SAOGame game)
        {
            // The adapter needs ChildFragmentManager and Lifecycle, which need the fragment to be
            // added; the spinner is hidden either way.
            if (IsAdded)
            {
                fragmentPagerAdapter = new GameDetailPagerAdapter(ChildFragmentManager, Lifecycle, game, this);
                viewPager.Adapter = fragmentPagerAdapter;

                // The mediator calls OnConfigureTab for each page to set its title, and with
                // autoRefresh true it rebuilds the tabs when the adapter's data changes.
                tabMediator = new TabLayoutMediator(tabLayout, viewPager, true, true, this);

                tabMediator.Attach();
            }

            if (progressBar != null)
            {
                progressBar.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// For a pregame game with no expert picks, the last tab gets the new_tab_background view;
        /// in every other case the last tab's custom view is cleared.
        /// </summary>
        void SetPicksTabBackground(bool isPreGame)
        {
            if (isPreGame)
            {
                if (viewModel.GetExpertPicks() == null || viewModel.GetExpertPicks().Count == 0)
                {
                    if (Activity.LayoutInflater?.Inflate(Resource.Layout.new_tab_background, null) is not TextView lockedText) return;
                    tabLayout.GetTabAt(tabLayout.TabCount - 1)?.SetCustomView(lockedText);
                }
                else
                {
                    tabLayout.GetTabAt(tabLayout.TabCount - 1)?.SetCustomView(null);
                }
            }
            else
            {
                if (tabLayout.GetTabAt(tabLayout.TabCount - 1) is not { } tab) return;
                tab.SetCustomView(null);
            }
        }

        /// <summary>
        /// -1 means no position was saved; the pager jumps without animation and the matching tab
        /// is selected, so a saved 2 opens the third page directly.
        /// </summary>
        void SelectStartTab()
        {
            if (Arguments == null) return;

            int startTab = Arguments.GetInt(START_TAB_KEY, -1);

            if (startTab < 0 || startTab > tabLayout.TabCount) return;

            if (tabLayout.GetTabAt(startTab) == null) return;

            viewPager.SetCurrentItem(startTab, false);
            tabLayout.SelectTab(tabLayout.GetTabAt(startTab));
        }

        /// <summary>
        /// A null or malformed string makes Json.NET throw, which is logged and turned into a null
        /// result.
        /// </summary>
        SAOGame DeserializeGameData(string gameData)
        {
            try
            {
                return JsonConvert.DeserializeObject<SAOGame>(gameData, DefaultSerializerSettings);
            }
            catch (Exception err)
            {
                global::Android.Util.Log.Debug(Class.SimpleName, err.Message);
            }
            return null;
        }

        /// <summary>
        /// Returns object, so the caller casts the result to the type it needs.
        /// </summary>
        object DeserializeData<T>(string data)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(data, DefaultSerializerSettings);
            }
            catch (Exception err)
            {
                global::Android.Util.Log.Debug(Class.SimpleName, err.Message);
            }
            return null;
        }

        /// <summary>
        /// Only writes a debug log line.
        /// </summary>
        private void ScrollViewPager(Java.Lang.Integer i)
        {
            global::Android.Util.Log.Debug(Class.SimpleName, "See all Clicked");
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // Hides the activity's bottom navigation bar while this screen is shown.
            Activity.FindViewById<BottomNavigationView>(Resource.Id.nav_view).Visibility = ViewStates.Gone;
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            inflater.Inflate(Resource.Menu.overview_menu, menu);
        }

        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);
            // The first menu item reads "Logout" when a user is stored in DataManager and "Login"
            // otherwise.
            menu.GetItem(0).SetTitle((DataManager.Manager.thisUser != null) ? "Logout" : "Login");
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // Up pops the activity's fragment back stack.
                case global::Android.Resource.Id.Home:
                    Activity.SupportFragmentManager.PopBackStack();
                    return true;
                // Clears the stored user and opens the login destination whatever the current
                // login state.
                case Resource.Id.account:
                    DataManager.Manager.thisUser = null;
                    navController.Navigate(Resource.Id.loginLocationFragment);
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        //LiveData Observer
        public void OnChanged(Java.Lang.Object p0)
        {
            // Routes by payload type: a Boolean sets the adapter's picks-for-sale flag and is
            // dropped while no adapter exists; ExpertPicks restyles the picks tab; a Game with
            // event data redraws the header.
            if (p0 is Java.Lang.Boolean booleanRes)
            {
                if (fragmentPagerAdapter == null) return;
                fragmentPagerAdapter.areEventPicksEligibleForSale = booleanRes.BooleanValue();
            }
            else if (p0 is ExpertPicks)
            {
                SetPicksTabCustomView();
            }
            else if (p0 is Game game1)
            {
                if (game1.saoGame == null) return;
                SetupHeader(game1.saoGame);
            }
        }

        /// <summary>
        /// Finds the "$ PICKS" title in the tab list for the current state; if it is absent,
        /// IndexOf gives -1, GetTabAt returns null and the ?. chains do nothing.
        /// </summary>
        void SetPicksTabCustomView()
        {
            var saoGame = GetSaoGameFromViewModel();
            if (fragmentPagerAdapter == null || saoGame == null) return;
            var isPreGame = saoGame.state != null && (saoGame.state.ToLower().Equals("pregame"));
            int index = (isPreGame ? fragmentPagerAdapter.pregameTabs : fragmentPagerAdapter.ingameTabs).IndexOf("$ PICKS");

            // Events with picks get the custom_tab_text view and the rest get the
            // new_tab_background view; the old custom view is cleared before the new one is set.
            if (viewModel.eventHasPicks)
            {

                var tabView = (TextView)this.Activity.LayoutInflater?.Inflate(Resource.Layout.custom_tab_text, null);

                tabLayout?.GetTabAt(index)?.SetCustomView(null);
                tabLayout?.GetTabAt(index)?.SetCustomView(tabView);
            }
            else
            {
                var tabView = (TextView)this.Activity.LayoutInflater?.Inflate(Resource.Layout.new_tab_background, null);

                tabLayout?.GetTabAt(index)?.SetCustomView(null);
                tabLayout?.GetTabAt(index)?.SetCustomView(tabView);
            }
        }

        // TabLayoutMediator.TabConfigurationStrategy
        public void OnConfigureTab(Google.Android.Material.Tabs.TabLayout.Tab tab, int position)
        {
            var saoGame = GetSaoGameFromViewModel();
            var isPreGame = saoGame.state != null && (saoGame.state.ToLower().Equals("pregame"));

            tab.SetText(
                isPreGame
                ? fragmentPagerAdapter.pregameTabs[position]
                : fragmentPagerAdapter.ingameTabs[position]);
        }

        public void OnAttachFragment(FragmentManager p0, Fragment p1)
        {
            // Only writes a debug log line naming the attached fragment.
            global::Android.Util.Log.Debug(Class.SimpleName, "fragment attached: " + p1.Class.SimpleName);
        }

        /// <summary>
        /// Moves the pager to the given page with smooth scrolling, unlike the immediate jump in
        /// SelectStartTab.
        /// </summary>
        public void ShiftToTab(int pos)
        {
            viewPager.SetCurrentItem(pos, true);
        }

    }
}
