/*
 * Shows one game's matchup header and a tabbed pager of its betting markets. The game is handed in
 * through NewInstance and kept in a field that every later step reads. OnViewCreated fills the
 * header from that game: team names, hashtags, logos, tinted side decorations, records and, before
 * the game starts, its date and time. OnResume turns on the activity's progress bar, loads the
 * market data for the game on a background thread, then builds the pager adapter and links the
 * tabs to the pager. OnPause unlinks the tabs.
 */
using System;
using Android.OS;
using Android.Views;
using AndroidX.ViewPager2.Widget;
using JallaTra.Core.Models;
using Xamarin.Essentials;
using Google.Android.Material.Tabs;
using AndroidX.Lifecycle;
using AndroidX.Core.Content;
using Android.Graphics.Drawables;
using AndroidX.Core.Graphics.Drawable;
using Android.Content;
using Android.App;
using Android.Widget;
using AndroidX.Fragment.App;
using Firebase.Crashlytics;
using Bumptech.Glide;
using System.Threading.Tasks;
using SharedParlayIQ;

namespace VelriDor.Android
{
    public class ParlayChildFragment : AndroidX.Fragment.App.Fragment, TabLayoutMediator.ITabConfigurationStrategy
    {
        /// <summary>
        /// Comes from the host activity's ViewModelProvider, so other fragments of that activity
        /// asking for the same type share this instance.
        /// </summary>
        private ParlayViewModel viewModel;
        private TabLayout tabLayout;
        private ViewPager2 viewPager;
        private TabLayoutMediator tabMediator;
        private SAOGame game;
        /// <summary>
        /// Created in OnResume once data arrives; OnConfigureTab reads its markets list for the tab
        /// titles.
        /// </summary>
        private ParlayMarketsFragmentPager pagerAdapter;
        private ImageView awayDecorationPrimary;
        private ImageView awayDecorationSecondary;
        private ImageView awayLogo;
        private ImageView homeDecorationPrimary;
        private ImageView homeDecorationSecondary;
        private ImageView homeLogo;
        private TextView awayHashTag;
        private TextView awayMascot;
        private TextView awayScore;
        private TextView homeHashTag;
        private TextView homeMascot;
        private TextView homeScore;
        private TextView gameStatus;
        private TextView gameDate;
        private TextView channel;
        private TextView awayRecord;
        private TextView homeRecord;
        private ProgressBar progressBar;

        /// <summary>
        /// Sets the game field directly. OnViewCreated and OnResume read it, and OnResume
        /// dereferences game.id.
        /// </summary>
        public static ParlayChildFragment NewInstance(SAOGame game)
        {
            return new ParlayChildFragment { game = game };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Obtained in OnCreate so it is ready before OnResume asks it for data.
            viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(ParlayViewModel))) as ParlayViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_parlay_child, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            try
            {
                // The progress bar is looked up in the host activity's layout, not in this
                // fragment's view, and may be null when the activity has none.
                progressBar = Activity?.FindViewById<ProgressBar>(Resource.Id.progressbar);

                tabLayout = view.FindViewById<TabLayout>(Resource.Id.tab_layout);
                viewPager = view.FindViewById<ViewPager2>(Resource.Id.view_pager);
                awayScore = view.FindViewById<TextView>(Resource.Id.away_score);
                awayMascot = view.FindViewById<TextView>(Resource.Id.away_mascot);
                awayHashTag = view.FindViewById<TextView>(Resource.Id.away_hashtag);
                awayRecord = view.FindViewById<TextView>(Resource.Id.away_record);
                gameStatus = view.FindViewById<TextView>(Resource.Id.game_status);
                gameDate = view.FindViewById<TextView>(Resource.Id.game_date);
                channel = view.FindViewById<TextView>(Resource.Id.channel);
                homeMascot = view.FindViewById<TextView>(Resource.Id.home_mascot);
                homeHashTag = view.FindViewById<TextView>(Resource.Id.home_hashtag);
                homeRecord = view.FindViewById<TextView>(Resource.Id.home_record);
                homeScore = view.FindViewById<TextView>(Resource.Id.home_score);
                awayDecorationPrimary = view.FindViewById<ImageView>(Resource.Id.away_decoration_primary);
                awayDecorationSecondary = view.FindViewById<ImageView>(Resource.Id.away_decoration_secondary);
                awayLogo = view.FindViewById<ImageView>(Resource.Id.away_logo);
                homeDecorationPrimary = view.FindViewById<ImageView>(Resource.Id.home_decoration_primary);
                homeDecorationSecondary = view.FindViewById<ImageView>(Resource.Id.home_decoration_secondary);
                homeLogo = view.FindViewById<ImageView>(Resource.Id.home_logo);

                // The null checks let the header fill in even if the layout lacks a view; the ?.
                // chains turn a missing team into empty text.
                if (awayMascot != null)
                    awayMascot.Text = game?.away?.mascot;
                if (awayHashTag != null)
                    awayHashTag.Text = game?.away?.hashtag;

                if (homeMascot != null)
                    homeMascot.Text = game?.home?.mascot;
                if (homeHashTag != null)
                    homeHashTag.Text = game?.home?.hashtag;

                // Each side is tinted only when its colors object exists. Inside, the primary and
                // secondary values still fall back to built-in defaults one at a time.
                if (game?.home?.colors != null)
                {
                    SetHomeHeaderColors(game.home?.colors);
                }

                if (game?.away?.colors != null)
                {
                    SetAwayHeaderColors(game.away?.colors);
                }

                if (game?.home?.logo != null)
                {
                    // Glide loads the logo asynchronously into the view and ties the request to
                    // that view's lifecycle.
                    Glide.With(homeLogo).Load(game?.home?.logo).Into(homeLogo);
                }

                if (game?.away?.logo != null)
                {
                    Glide.With(awayLogo).Load(game?.away?.logo).Into(awayLogo);
                }

                // Must run after the hashtags are set, since it compares their current sizes.
                SetTeamHashtagTextSize();
                SetRecords();

                // The state check ignores case, so "Pregame" or "PREGAME" also takes this branch.
                // In that branch the status, scores and channel are hidden and a date label shows
                // in their place.
                if (game?.state != null && game.state.ToLower().Equals("pregame"))
                {
                    gameStatus.Visibility = ViewStates.Gone;
                    homeScore.Visibility = ViewStates.Gone;
                    awayScore.Visibility = ViewStates.Gone;
                    gameDate.Visibility = ViewStates.Visible;
                    channel.Visibility = ViewStates.Gone;

                    var date = Utils.UnixTimeStampToDateTime(game.date);
                    // A game starting March 7 at 19:30 shows "3/07" above "7:30 PM", because
                    // "M/dd" pads only the day.
                    gameDate.Text = date.ToString("M/dd") + "\n" + date.ToString("h:mm tt");
                }
            }
            catch (NullReferenceException e)
            {
                // Only null references are caught and reported; the message gets a prefix naming
                // this method.
                FirebaseCrashlytics.Instance.RecordException(new Java.Lang.Throwable("ParlayChildFragment OnViewCreated" + e.Message));
            }
        }

        public override async void OnResume()
        {
            base.OnResume();
            try
            {
                if (Activity != null)
                {
                    // Screen name is "parlayiq/" plus the preferred sport's hashtag in lower case
                    // plus "/matchup".
                    EventLogger.Logger.setCurrentScreen(Activity, "parlayiq/" + DataManager.Manager.PreferredSport.Hashtag.ToLower() + "/matchup");
                }
                Activity?.RunOnUiThread(() =>
                {
                    if (progressBar != null)
                        progressBar.Visibility = ViewStates.Visible;
                });

                // GetData runs off the UI thread. After the await, execution goes back to the
                // captured UI context, so the adapter and tab setup below touch views on the UI
                // thread.
                var data = await Task.Run(() => viewModel?.GetData(game.id));
                if (data != null)
                {
                    pagerAdapter = new ParlayMarketsFragmentPager(this, data, game);

                    if (viewPager != null)
                    {
                        viewPager.Adapter = pagerAdapter;

                        // Looks the tab layout up again through the fragment's view in case the
                        // field was not set in OnViewCreated.
                        if (tabLayout == null)
                            tabLayout = View?.FindViewById<TabLayout>(Resource.Id.tab_layout);

                        // A new mediator is built on each resume. The two true flags turn on
                        // automatic refresh when the adapter changes and smooth scrolling on tab
                        // clicks, and this fragment supplies the tab titles.
                        if (tabLayout != null)
                            tabMediator = new TabLayoutMediator(tabLayout, viewPager, true, true, this);

                        // Attach creates the tabs and calls OnConfigureTab once per page, so
                        // pagerAdapter must be set before this point.
                        if (viewPager.Adapter != null && tabMediator != null)
                            tabMediator.Attach();
                    }
                }

                // Hides the progress bar whether or not data came back.
                Activity?.RunOnUiThread(() =>
                {
                    if (progressBar != null)
                        progressBar.Visibility = ViewStates.Gone;
                });
            }
            catch (NullReferenceException e)
            {
                FirebaseCrashlytics.Instance.RecordException(new Java.Lang.Throwable(e.Message));

                // This code runs after the await, which is on the UI thread, so the bar is changed
                // directly rather than through RunOnUiThread.
                if (progressBar != null)
                    progressBar.Visibility = ViewStates.Gone;
            }
            catch (Exception e)
            {
                FirebaseCrashlytics.Instance.RecordException(new Java.Lang.Throwable(e.Message));

                if (progressBar != null)
                    progressBar.Visibility = ViewStates.Gone;
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            // Detaching here pairs with the new mediator that OnResume builds and attaches, so a
            // later resume starts from unlinked tabs.
            tabMediator?.Detach();
            Activity.RunOnUiThread(() =>
            {
                if (progressBar != null)
                    progressBar.Visibility = ViewStates.Gone;
            });
        }

        /// <summary>
        /// TextSize is in pixels, so both hashtags are set back in pixels to the smaller one. With
        /// 48px home and 40px away, both end at 40px. Equal sizes return early.
        /// </summary>
        private void SetTeamHashtagTextSize()
        {
            if (homeHashTag.TextSize == awayHashTag.TextSize)
                return;

            var smallest = Math.Min(homeHashTag.TextSize, awayHashTag.TextSize);

            homeHashTag.SetTextSize(global::Android.Util.ComplexUnitType.Px, smallest);
            awayHashTag.SetTextSize(global::Android.Util.ComplexUnitType.Px, smallest);
        }

        private void SetRecords()
        {
            SetAwayTeamRecord();
            SetHomeTeamRecord();
        }

        private void SetHomeTeamRecord()
        {
            // With no moneyline record, each count falls back to "0".
            var wins = game?.home?.records?.moneyline != null ? game?.home?.records?.moneyline.wins.ToString() : "0";
            var loss = game?.home?.records?.moneyline != null ? game?.home?.records?.moneyline.losses.ToString() : "0";
            var ties = game?.home?.records?.moneyline != null ? game?.home?.records?.moneyline.ties.ToString() : "0";
            var record = wins + "-" + loss;
            // For preferred sport Ids 1 and 4 the ties count is added. Wins 10, losses 5, ties 1
            // give "10-5-1" there and "10-5" for other sports.
            if (DataManager.Manager.PreferredSport.Id == 1 || DataManager.Manager.PreferredSport.Id == 4)
            {
                record = record + "-" + ties;
            }
            homeRecord.Text = record;
        }

        private void SetAwayTeamRecord()
        {
            // Same steps as SetHomeTeamRecord, applied to the away team's record view.
            var wins = game?.away?.records?.moneyline != null ? game?.away?.records?.moneyline.wins.ToString() : "0";
            var loss = game?.away?.records?.moneyline != null ? game?.away?.records?.moneyline.losses.ToString() : "0";
            var ties = game?.away?.records?.moneyline != null ? game?.away?.records?.moneyline.ties.ToString() : "0";
            var record = wins + "-" + loss;
            if (DataManager.Manager.PreferredSport.Id == 1 || DataManager.Manager.PreferredSport.Id == 4)
            {
                record = record + "-" + ties;
            }
            awayRecord.Text = record;
        }

        private void SetAwayHeaderColors(SAOColors awayColors)
        {
            // Defaults are used when the team sends no color. Each value, default or sent, goes to
            // Color.ParseColor, which reads "#RRGGBB" and "#AARRGGBB" strings.
            var primary = "#1a155c";
            var secondary = "#d66835";

            if (awayColors?.primary != null)
                primary = awayColors.primary;
            if (awayColors?.secondary != null)
                secondary = awayColors.secondary;

            // The away side uses the left-side drawables: the main shape takes the primary color
            // and the line takes the secondary.
            var awayDecorationMainDrawable = ContextCompat.GetDrawable(Context, Resource.Drawable.ic_left_side_main);
            DrawableCompat.SetTint(awayDecorationMainDrawable, global::Android.Graphics.Color.ParseColor(primary));
            awayDecorationPrimary.SetBackgroundDrawable(awayDecorationMainDrawable);

            var awayDecorationLineDrawable = ContextCompat.GetDrawable(Context, Resource.Drawable.ic_left_side_line);
            DrawableCompat.SetTint(awayDecorationLineDrawable, global::Android.Graphics.Color.ParseColor(secondary));
            awayDecorationSecondary.SetBackgroundDrawable(awayDecorationLineDrawable);
        }

        private void SetHomeHeaderColors(SAOColors homeColors)
        {
            var primary = "#cf4845";
            var secondary = "#c5d151";

            if (homeColors?.primary != null)
                primary = homeColors.primary;
            if (homeColors?.secondary != null)
                secondary = homeColors.secondary;

            // The home side mirrors the away side with the right-side drawables.
            var homeDecorationMainDrawable = ContextCompat.GetDrawable(Context, Resource.Drawable.ic_right_side_main);
            DrawableCompat.SetTint(homeDecorationMainDrawable, global::Android.Graphics.Color.ParseColor(primary));
            homeDecorationPrimary.SetBackgroundDrawable(homeDecorationMainDrawable);

            var homeDecorationLineDrawable = ContextCompat.GetDrawable(Context, Resource.Drawable.ic_right_side_line);
            DrawableCompat.SetTint(homeDecorationLineDrawable, global::Android.Graphics.Color.ParseColor(secondary));
            homeDecorationSecondary.SetBackgroundDrawable(homeDecorationLineDrawable);
        }

        public void OnConfigureTab(TabLayout.Tab tab, int position)
        {
            // The position indexes the adapter's markets list, so tab N is titled with market N. A
            // null adapter or list gives a null title.
            tab.SetText(pagerAdapter?.markets?[position]);
        }
    }
}
