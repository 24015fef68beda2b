/*
 * Hosts the parlay screen: a tab row over a ViewPager2 whose first tab is a home tab and whose
 * later tabs each show one game loaded for the preferred sport. OnCreate limits the preferred
 * sport to ids 1, 2 or 3 and takes the activity-scoped ParlayViewModel. OnViewCreated wires the
 * click handlers and the sport label, then SetupTabs loads games on a worker thread through
 * GetGames. On success it builds the pager adapter, attaches the tab mediator and requests premium
 * data. Changing sport from the bottom sheet or the NFL and NBA labels clears bets when the sport
 * actually changes, then runs SetupTabs again.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.Navigation;
using AndroidX.ViewPager2.Widget;
using Firebase.Crashlytics;
using Google.Android.Material.BottomSheet;
using Google.Android.Material.Tabs;
using Java.Lang;
using JallaTra.Core.Models;
using SharedParlayIQ;

namespace VelriDor.Android
{
    public class ParlayParentFragment : Fragment,
        TabLayoutMediator.ITabConfigurationStrategy, View.IOnClickListener
    {
        private ParlayViewModel viewModel;
        private ProgressBar progressBar;
        private TabLayout tabLayout;
        private ViewPager2 viewPager;
        private TabLayoutMediator tabMediator;
        private ImageView info;
        private ImageView account;
        private FrameLayout tutorialFrame;
        private TextView nflLabel;
        private TextView nbaLabel;
        private TextView sportLabel;
        private ImageView hamburger;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Any preferred sport outside ids 1, 2 and 3 is replaced by whatever getDominentSport
            // returns, before the labels and the game load read it.
            if (DataManager.Manager.PreferredSport.Id != 1 &&
                DataManager.Manager.PreferredSport.Id != 2 &&
                DataManager.Manager.PreferredSport.Id != 3)
            {
                DataManager.Manager.PreferredSport = DataManager.Manager.getDominentSport();
            }     
            // This is the same activity-scoped instance the market fragments use, so games, bets
            // and premium data are shared across them.
            viewModel = new ViewModelProvider(RequireActivity()).Get(Class.FromType(typeof(ParlayViewModel))) as ParlayViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_parlay_parent, container, false);
            return view;
        }

        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // The progress bar is looked up in the activity's layout, not in this fragment's view.
            progressBar = Activity.FindViewById<ProgressBar>(Resource.Id.progressbar);
            tabLayout = view.FindViewById<TabLayout>(Resource.Id.tab_layout);
            viewPager = view.FindViewById<ViewPager2>(Resource.Id.view_pager);
            info = view.FindViewById<ImageView>(Resource.Id.info);
            tutorialFrame = view.FindViewById<FrameLayout>(Resource.Id.tutorial_frame);
            nflLabel = view.FindViewById<TextView>(Resource.Id.nfl_label);
            nbaLabel = view.FindViewById<TextView>(Resource.Id.nba_label);
            account = view.FindViewById<ImageView>(Resource.Id.account);
            sportLabel = view.FindViewById<TextView>(Resource.Id.sport_label);
            hamburger = view.FindViewById<ImageView>(Resource.Id.hamburger);
            hamburger.SetOnClickListener(this);
            account.SetOnClickListener(this);
            nflLabel.SetOnClickListener(this);
            nbaLabel.SetOnClickListener(this);
            sportLabel.SetOnClickListener(this);

            info.SetOnClickListener(this);

            // Swiping is off, so pages change only by tapping tabs.
            viewPager.UserInputEnabled = false;
            SetSportSelectLabels();
            // OnViewCreated is async void, so the fragment's view is already on screen while games
            // load.
            await SetupTabs();
        }

        private void SetSportSelectLabels()
        {
            sportLabel.Text = DataManager.Manager.PreferredSport.Hashtag.ToUpper();
        }

        private async Task SetupTabs()
        {
            // The pager is hidden during the load and made visible again at the end, whatever the
            // result; only a true result from GetGames replaces the adapter and tabs.
            viewPager.Visibility = ViewStates.Gone;
            // Task.Run moves GetGames onto a thread-pool thread; it yields true, false or null,
            // and both false and null skip tab setup.
            var hasGames = await Task.Run(GetGames);
            if (hasGames == true)
            {
                viewPager.Visibility = ViewStates.Visible;
                var adapter = new ParlayViewPager(this, viewModel.games);
                viewPager.Adapter = adapter;
                // The two true flags make the mediator rebuild tabs when the adapter's data
                // changes and scroll smoothly on tab taps; it calls OnConfigureTab for each tab.
                tabMediator = new TabLayoutMediator(tabLayout, viewPager, true, true, this);
                if (viewPager.Adapter != null)
                {
                    tabMediator.Attach();
                }
                // Premium data is requested only after games have loaded, for the sport that was
                // just shown.
                viewModel.GetPremiumData(DataManager.Manager.PreferredSport);
            }
            viewPager.Visibility = ViewStates.Visible;
        }

        public override async void OnResume()
        {
            base.OnResume();
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        /// <summary>
        /// Runs off the UI thread, so changes to the progress bar are posted with RunOnUiThread.
        /// Returns null when there is no view model, true when LoadGames returns a non-null
        /// response and false when it returns null. Any exception is sent to Crashlytics and the
        /// console and gives false.
        /// </summary>
        private async Task<bool?> GetGames()
        {
            try
            {
                Activity?.RunOnUiThread(() =>
                {
                    if (progressBar != null)
                    {
                        progressBar.Visibility = ViewStates.Visible;
                    }
                });
                if (viewModel == null)
                {
                    return null;
                }
                var response = await viewModel.LoadGames();
                Activity?.RunOnUiThread(() =>
                {
                    if (progressBar != null)
                    {
                        progressBar.Visibility = ViewStates.Gone;
                    }
                });
                return response != null;
            }
            catch (NullReferenceException nre)
            {
                FirebaseCrashlytics.Instance.RecordException(new Throwable("GetGames nre: " + nre.Message));
                Console.WriteLine(nre);
            }
            catch (System.Exception ex)
            {
                FirebaseCrashlytics.Instance.RecordException(new Throwable("GetGames error: " + ex.Message));
                Console.WriteLine(ex);
            }

            return false;
        }

        public void OnConfigureTab(TabLayout.Tab tab, int position)
        {
            // Tab size is fixed at 88 by 37 dp, converted to pixels for the current screen
            // density.
            var width = (int)Utils.ConvertDpToPx(Activity, 88);
            var height = (int)Utils.ConvertDpToPx(Activity, 37);
            var padding = (int)Utils.ConvertDpToPx(Activity, 2);
            // Position 0 is the home tab; every later position shows the game one place earlier in
            // viewModel.games, so tab 3 shows games[2].
            if (position == 0)
            {
                var view = LayoutInflater.From(Activity)?.Inflate(Resource.Layout.view_parlay_home_tab, null);
                if (view != null)
                {
                    var layoutParams = new LinearLayout.LayoutParams(width, height);
                    view.LayoutParameters = layoutParams;
                    view.SetPadding(padding, padding, padding, padding);
                    tab.SetCustomView(view);
                }
            }
            else
            {
                var view = LayoutInflater.From(Activity)?.Inflate(Resource.Layout.view_parlay_game_tab, null);
                // If inflation fails, the tab keeps its default look.
                if (view == null)
                {
                    return;
                }
                var gameLabel = view.FindViewById<TextView>(Resource.Id.game);
                var date = view.FindViewById<TextView>(Resource.Id.date);
                var layoutParams = new LinearLayout.LayoutParams(width, height);
                view.LayoutParameters = layoutParams;
                tab.SetCustomView(view);
                var game = viewModel.games[position - 1];
                var dateTime = Utils.UnixTimeStampToDateTime(game.date);
                // Shows month/day and 12-hour time, for example 9/07 1:25 PM, using the current
                // culture's AM/PM designator.
                date.Text = dateTime.ToString("M/dd") + " " + dateTime.ToString("h:mm tt");
                // The away team comes first, as away hashtag @ home hashtag.
                gameLabel.Text = game.away.hashtag + " @ " + game.home.hashtag;
            }
        }

        /// <summary>
        /// Builds a bottom sheet listing every sport in ParlayIQSports, each as a 1-pixel gray
        /// divider followed by a centred 16sp label with 16dp of vertical padding.
        /// </summary>
        public void ShowSportOfferSheet()
        {
            var dialog = new BottomSheetDialog(Activity);
            dialog.SetContentView(Resource.Layout.bottom_sheet_sport_offers);
            var parent = dialog.FindViewById<LinearLayout>(Resource.Id.parent);
            foreach (var sport in DataManager.Manager.ParlayIQSports)
            {
                var line0Params = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 1);
                var line0 = new View(Activity) { LayoutParameters = line0Params };
                line0.SetBackgroundColor(global::Android.Graphics.Color.Gray);
                parent?.AddView(line0);
                var layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent){Gravity = GravityFlags.CenterVertical};
                var label = new TextView(Activity)
                {
                    Text = sport.Hashtag,
                    LayoutParameters = layoutParams,
                    Gravity = GravityFlags.Center,
                };
                label.SetTextSize(global::Android.Util.ComplexUnitType.Sp, 16);
                label.SetTextColor(global::Android.Graphics.Color.Black);
                var padding = Utils.ConvertDpToPx(Activity, 16);
                label.SetPadding(0, (int)padding, 0, (int)padding);
                label.Click += (sender, args) =>
                {
                    // Bets are cleared only when the tapped sport differs from the current one, so
                    // picking the same sport again keeps them.
                    if (DataManager.Manager.PreferredSport.Id != sport.Id)
                    {
                        viewModel.ClearBets();
                    }
                    DataManager.Manager.PreferredSport = sport;
                    sportLabel.Text = DataManager.Manager.PreferredSport.Hashtag.ToUpper();
                    // SetupTabs is not awaited, so the sheet closes at once while games reload in
                    // the background.
                    SetupTabs();
                    dialog.Dismiss();
                };
                parent?.AddView(label);
            }
            dialog.Show();
        }

        /// <summary>
        /// Views are told apart by the text of their Tag, not by their id, so a view without one of
        /// these tags does nothing.
        /// </summary>
        public async void OnClick(View v)
        {
            switch (v?.Tag?.ToString())
            {
                case "TUTORIAL":
                    Activity.SupportFragmentManager.BeginTransaction().Add(Resource.Id.content_frame, new ParlayTutorialFragment()).AddToBackStack(null).Commit();
                    break;
                case "SPORT_LABEL":
                    ShowSportOfferSheet();
                    break;
                // This label selects sport id 3; as with the bottom sheet, bets are cleared only
                // when the sport actually changes.
                case "NBA_LABEL":
                    {
                        if (DataManager.Manager.PreferredSport.Id != 3)
                        {
                            viewModel.ClearBets();
                        }
                        DataManager.Manager.PreferredSport = DataManager.Manager.GetSport(3);
                        SetSportSelectLabels();
                        await SetupTabs();
                    }
                    break;
                // Same flow, with sport id 1.
                case "NFL_LABEL":
                    {
                        if (DataManager.Manager.PreferredSport.Id != 1)
                        {
                            viewModel.ClearBets();
                        }
                        DataManager.Manager.PreferredSport = DataManager.Manager.GetSport(1);
                        SetSportSelectLabels();
                        await SetupTabs();
                    }
                    break;
                case "ACCOUNT":
                    {
                        // The package name decides between adding the more screen through a
                        // fragment transaction into content_frame and navigating to it through the
                        // navigation graph.
                        if (Context.PackageName.Equals("com.velridor.parlayiq_fd"))
                        {
                            Activity.SupportFragmentManager.BeginTransaction().Add(Resource.Id.content_frame, new MoreFragment()).AddToBackStack(null).Commit();
                        }
                        else
                        {
                            Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment).Navigate(Resource.Id.moreFragment);
                        }
                        break;
                    }
                default:
                    break;
            }
        }
    }
}
