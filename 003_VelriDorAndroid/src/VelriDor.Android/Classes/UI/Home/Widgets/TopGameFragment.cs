/*
 * Shows the featured game from the home screen's top games as a card: team logos, color circles,
 * records, spread, total and moneyline odds, and a block that shows the score, closing lines or
 * start time depending on the game state. It gets the HomeViewModel owned by the parent fragment,
 * binds its views once in OnViewCreated, and observes topGames only between OnResume and OnPause.
 * Each change passes the featured game to SetupGame, which fills the odds rows for every state and
 * then branches on the game state. Glide reports back to this fragment, which switches between the
 * logos and the fallback color circles. A tap on the odds icon, the nav text or the arrow opens
 * the odds container screen.
 */
using System;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.Navigation;
using Bumptech.Glide;
using Bumptech.Glide.Load;
using Bumptech.Glide.Load.Engine;
using Bumptech.Glide.Request;
using Bumptech.Glide.Request.Target;
using Java.Lang;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using static VelriDor.Android.Classes.UI.Home.Models.HomeViewItems;
using Exception = System.Exception;

namespace VelriDor.Android.Classes.UI.Home.Widgets
{
    public class TopGameFragment : AndroidX.Fragment.App.Fragment, IObserver, View.IOnClickListener, IRequestListener
    {
        #region Private Variables

        /// <summary>
        /// Comes from the parent fragment's ViewModelStore in OnCreate, so the parent and its other
        /// child fragments get this same instance.
        /// </summary>
        private HomeViewModel viewModel;

        private ImageView awayTeamLogo;
        private TextView awayHashtag;
        private TextView awayRecord;
        private TextView awayScore;
        private TextView awayMascot;
        private TextView awayClosingLine;
        private ImageView awayPrimaryCircle;
        private ImageView awaySecondaryCircle;
        private TextView homeScore;

        private ImageView homeTeamLogo;
        private TextView homeHashtag;
        private TextView homeMascot;
        private TextView homeRecord;
        private TextView homeClosingLine;
        private ImageView homePrimaryCircle;
        private ImageView homeSecondaryCircle;
        private TextView gameInfo;
        private ImageView oddsIcon;
        private TextView navText;
        private ImageView arrow;

        private TextView awaySpread;
        private TextView awayMoneyline;

        /// <summary>
        /// over and under are bound to the home_odds_label and away_odds_label views, and both show
        /// the current total with an o or u prefix.
        /// </summary>
        private TextView over;
        private TextView under;

        private TextView homeSpread;
        private TextView homeMoneyline;

        private ImageView topDivider;
        private ImageView bottomDivider;

        private FrameLayout liveOddsBorder;
        private TextView liveOddsLabel;

        private TextView liveLabel;
        /// <summary>
        /// Stays null if OnViewCreated ran without an attached Activity; OnClick reads it without a
        /// check.
        /// </summary>
        private NavController navController;
        #endregion

        #region Life Cycle
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // RequireParentFragment throws when this fragment is not nested in another fragment,
            // so it must be hosted as a child fragment.
            this.viewModel = new ViewModelProvider((AndroidX.Lifecycle.IViewModelStoreOwner) RequireParentFragment()).Get(Java.Lang.Class.FromType(typeof(HomeViewModel))) as HomeViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            var view = inflater.Inflate(VelriDor.Android.Resource.Layout.layout_top_game, container, false);

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            this.awayTeamLogo = view.FindViewById<ImageView>(VelriDor.Android.Resource.Id.away_circle);
            this.awayHashtag = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.away_hashtag_textview);
            this.awayRecord = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.away_record_textview);
            this.homeTeamLogo = view.FindViewById<ImageView>(VelriDor.Android.Resource.Id.home_circle);
            this.homeHashtag = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.home_hashtag_textview);
            this.homeRecord = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.home_record_textview);
            this.oddsIcon = view.FindViewById<ImageView>(VelriDor.Android.Resource.Id.odds_center_icon);
            this.navText = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.nav_textview);
            this.arrow = view.FindViewById<ImageView>(VelriDor.Android.Resource.Id.arrow);
            this.awaySpread = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.odds_spread_row_away);
            this.awayMoneyline = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.odds_moneyline_row_away);
            this.over = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.home_odds_label);
            this.under = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.away_odds_label);
            this.homeSpread = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.odds_spread_row_home);
            this.homeMoneyline = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.odds_moneyline_row_home);
            this.topDivider = view.FindViewById<ImageView>(VelriDor.Android.Resource.Id.top_divider);
            this.bottomDivider = view.FindViewById<ImageView>(VelriDor.Android.Resource.Id.bottom_divider);
            this.liveOddsBorder = view.FindViewById<FrameLayout>(VelriDor.Android.Resource.Id.live_odds_container);
            this.liveOddsLabel = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.live_odds_label);
            this.gameInfo = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.game_info);
            this.awayScore = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.away_score);
            this.homeScore = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.home_score);
            this.awayMascot = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.away_mascot_textview);
            this.homeMascot = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.home_mascot_textview);
            this.liveLabel = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.live_textview);
            this.awayClosingLine = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.away_closing_line);
            this.homeClosingLine = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.home_closing_line);
            this.awayPrimaryCircle = view.FindViewById<ImageView>(VelriDor.Android.Resource.Id.away_primary);
            this.awaySecondaryCircle = view.FindViewById<ImageView>(VelriDor.Android.Resource.Id.away_secondary);
            this.homePrimaryCircle = view.FindViewById<ImageView>(VelriDor.Android.Resource.Id.home_primary);
            this.homeSecondaryCircle = view.FindViewById<ImageView>(VelriDor.Android.Resource.Id.home_secondary);

            if (Activity != null)
            {
                // The controller is found through the activity's nav_host_fragment view, not
                // through this fragment's own view.
                this.navController = Navigation.FindNavController(Activity, VelriDor.Android.Resource.Id.nav_host_fragment);
            }
        }

        public override void OnResume()
        {
            base.OnResume();

            // LiveData sends the current value to an active observer, so an update already stored
            // in topGames is drawn on resume; removing the observer in OnPause keeps a single
            // registration across pause and resume.
            this.viewModel.topGames.Observe(this, this);
            this.oddsIcon.SetOnClickListener(this);
            this.navText.SetOnClickListener(this);
            this.arrow.SetOnClickListener(this);
        }

        private void SetOdds(SAOGame game)
        {
            // Sets the default non-live layout. For live games SetupGame calls SetLiveOdds
            // afterwards and overrides these same four views, so this must run before the state
            // switch.
            topDivider.Visibility = ViewStates.Visible;
            bottomDivider.Visibility = ViewStates.Visible;
            liveOddsBorder.Visibility = ViewStates.Invisible;
            liveOddsLabel.Visibility = ViewStates.Gone;

            //Spread
            if (game.odds?.current?.spread != null)
            {
                // The favorite is read from the current set's spread. Example: value 3.5 with
                // favorite away shows home +3.5 and away -3.5; any other favorite, or none, shows
                // home -3.5 and away +3.5.
                if (getFavorite(game.odds?.current) != null)
                {
                    if (getFavorite(game.odds?.current).Equals("away"))
                    {
                        this.homeSpread.Text = $"+{game.odds.current.spread.value}";
                        this.awaySpread.Text = $"-{game.odds.current.spread.value}";
                    }
                    else
                    {
                        this.homeSpread.Text = $"-{game.odds.current.spread.value}";
                        this.awaySpread.Text = $"+{game.odds.current.spread.value}";
                    }
                }
                else
                {
                    this.homeSpread.Text = $"-{game.odds.current.spread.value}";
                    this.awaySpread.Text = $"+{game.odds.current.spread.value}";
                }
            }

            //Over/Under
            if (game.odds?.current?.total != null)
            {
                // Both labels show the same total, e.g. 47.5 gives u47.5 and o47.5.
                this.under.Text = $"u{game.odds.current.total.value}";
                this.over.Text = $"o{game.odds.current.total.value}";
            }

            //MoneyLine
            if (game.odds?.current?.moneyline != null)
            {
                // Only positive moneylines get an explicit plus; zero and negative values print as
                // they are, e.g. 150 shows +150, -120 shows -120 and 0 shows 0.
                if (game.odds.current.moneyline.home > 0)
                    this.homeMoneyline.Text = $"+{game.odds.current.moneyline.home}";
                else
                    this.homeMoneyline.Text = $"{game.odds.current.moneyline.home}";

                if (game.odds.current.moneyline.away > 0)
                    this.awayMoneyline.Text = $"+{game.odds.current.moneyline.away}";
                else
                    this.awayMoneyline.Text = $"{game.odds.current.moneyline.away}";
            }


        }

        public override void OnPause()
        {
            base.OnPause();

            // With the observer and click listeners removed, no updates or navigation happen while
            // paused; OnResume adds them back.
            this.viewModel.topGames.RemoveObserver(this);
            this.oddsIcon.SetOnClickListener(null);
            this.navText.SetOnClickListener(null);
            this.arrow.SetOnClickListener(null);
        }

        private void SetupGame(SAOGame game)
        {
            //Away Team
            Glide.With(Activity).Load(game.away.logo).Listener(this).Into(this.awayTeamLogo);
            // hashtag and mascot must be non-null, since ToUpper is called on them directly.
            this.awayHashtag.Text = game.away.hashtag.ToUpper();
            this.awayMascot.Text = game.away.mascot.ToUpper();
            SetAwayTeamRecord(game);

            SetAwayColors(game.away.colors);
            Glide.With(Activity).Load(game.home.logo).Listener(this).Into(this.homeTeamLogo);
            this.homeHashtag.Text = game.home.hashtag.ToUpper();
            this.homeMascot.Text = game.home.mascot.ToUpper();
            SetHomeTeamRecord(game);

            SetHomeColors(game.home.colors);
            // SetOdds runs before the switch for every state, so each branch below only changes
            // what differs from that default layout.
            SetOdds(game);
            

            // The state is compared in lowercase, so Live or LIVE also match. A state other than
            // these three keeps only the team and odds setup. state itself must be non-null for
            // ToLower.
            switch (game.state.ToLower())
            {
               case "live":
                   SetLiveOdds();
                   this.SetCurrentScore(game);
                   this.SetClosingLines(game);
                   break;

               case "postgame":
                    SetPostGameOdds();
                    this.SetFinalScore(game);
                   break;

               case "pregame":
                   SetPreGameOdds();
                   this.SetPreGameInfo(game);
                   break;
           }
        }

        /// <summary>
        /// Highlights with the rounded_rect background the side that is covering the spread: the
        /// favorite's score minus the spread value is compared with the underdog's score, and the
        /// other side gets a transparent background.
        /// </summary>
        private void SetClosingLines(SAOGame game)
        {
            awayClosingLine.Visibility = ViewStates.Visible;
            homeClosingLine.Visibility = ViewStates.Visible;

            double? spread = 0.0;
            double? scoreDiff = 0.0;

            // Without a current spread the closing-line views are still made visible, but they
            // keep whatever text and background they had before.
            if (game.odds?.current?.spread != null)
            {
                // Uses DataManager's favorite lookup on the spread itself. Only an away favorite
                // takes this branch; a home favorite, or none, falls through to the home-favorite
                // code below.
                if (DataManager.Manager.getFavorite(game.odds?.current.spread) != null)
                {
                    if (DataManager.Manager.getFavorite(game.odds?.current.spread).Equals("away"))
                    {
                        this.awayClosingLine.Text = $"-{game.odds.current.spread.value}";
                        this.homeClosingLine.Text = $"+{game.odds.current.spread.value}";

                        // Example: away favored by 3.5 and leading 24 to 20 gives 20.5 > 20, so
                        // the away line is highlighted; at 22 to 20, 18.5 is not greater, so home
                        // is. A null score on either side makes the lifted comparison false, so
                        // the highlight goes to home.
                        spread = game.away?.score - game.odds.current.spread.value;
                        scoreDiff = game.home?.score;

                        if (spread > scoreDiff)
                        {
                            awayClosingLine.SetBackgroundResource(Resource.Drawable.rounded_rect);
                            homeClosingLine.SetBackgroundResource(global::Android.Resource.Color.Transparent);
                        }
                        else
                        {
                            homeClosingLine.SetBackgroundResource(Resource.Drawable.rounded_rect);
                            awayClosingLine.SetBackgroundResource(global::Android.Resource.Color.Transparent);
                        }

                        // Returning here skips the code below, which would otherwise overwrite
                        // both texts and both backgrounds.
                        return;
                    }

                }

                this.awayClosingLine.Text = $"+{game.odds.current.spread.value}";
                this.homeClosingLine.Text = $"-{game.odds.current.spread.value}";

                // Example: home favored by 7 and leading 27 to 21 gives 20 > 21, which is false,
                // so the away line is highlighted; a null score likewise highlights away.
                spread = game.home?.score - game.odds.current.spread.value;
                scoreDiff = game.away?.score;

                if (spread > scoreDiff)
                {
                    homeClosingLine.SetBackgroundResource(Resource.Drawable.rounded_rect);
                    awayClosingLine.SetBackgroundResource(global::Android.Resource.Color.Transparent);
                }
                else
                {
                    awayClosingLine.SetBackgroundResource(Resource.Drawable.rounded_rect);
                    homeClosingLine.SetBackgroundResource(global::Android.Resource.Color.Transparent);
                }
            }
        }

        private void SetPreGameInfo(SAOGame game)
        {
            homeScore.Visibility = ViewStates.Gone;
            awayScore.Visibility= ViewStates.Gone;
            liveLabel.Visibility = ViewStates.Gone;

            // game.date is converted as a Unix timestamp. The format puts the weekday and the
            // 12-hour time with AM/PM on separate lines, e.g. Sunday above 1:05 PM.
            var readableTime = Utils.UnixTimeStampToDateTime(game.date);

            // A postponed game adds the raw status text as its own line between the time and the
            // channel; otherwise a blank line separates the time from the channel.
            if (game.status.state.ToLower().Equals("postponed"))
            {
                gameInfo.Text = $"{readableTime.ToString("dddd\nh:mm tt")}\n{game.status.state}\n\n{game.channel}";
            }
            else
            {
                gameInfo.Text = readableTime.ToString("dddd\nh:mm tt") + "\n\n" + game.channel;
            }
        }

        /// <summary>
        /// Unlike SetFinalScore, this leaves liveLabel and gameInfo unchanged; SetLiveOdds has
        /// already made the live label visible.
        /// </summary>
        private void SetCurrentScore(SAOGame game)
        {
            homeScore.Visibility= ViewStates.Visible;
            awayScore.Visibility = ViewStates.Visible;
            homeScore.Text = $"{game.home.score}";
            awayScore.Text = $"{game.away.score}";
        }

        private void SetFinalScore(SAOGame game)
        {
            homeScore.Visibility= ViewStates.Visible;
            awayScore.Visibility=ViewStates.Visible;
            homeScore.Text = $"{game.home.score}";
            awayScore.Text = $"{game.away.score}";
            liveLabel.Visibility= ViewStates.Gone;

            // Game info then holds only the status text, which replaces any earlier start time and
            // channel.
            gameInfo.Text = game.status.state;
        }

        /// <summary>
        /// Pregame and postgame both hide the closing lines, because only the live branch fills and
        /// shows them.
        /// </summary>
        private void SetPreGameOdds()
        {
            awayClosingLine.Visibility= ViewStates.Gone;
            homeClosingLine.Visibility=ViewStates.Gone;
        }

        private void SetPostGameOdds()
        {
            awayClosingLine.Visibility= ViewStates.Gone;
            homeClosingLine.Visibility= ViewStates.Gone;
        }

        /// <summary>
        /// Replaces the dividers with the bordered live-odds container and hides both records.
        /// SetOdds puts the dividers, the border and the live-odds label back on the next update.
        /// </summary>
        private void SetLiveOdds()
        {
            topDivider.Visibility= ViewStates.Invisible;
            bottomDivider.Visibility=ViewStates.Invisible;
            liveOddsBorder.Visibility=ViewStates.Visible;
            liveOddsLabel.Visibility=ViewStates.Visible;
            liveLabel.Visibility=ViewStates.Visible;

            awayRecord.Visibility = ViewStates.Gone;
            homeRecord.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Returns null when the set, its spread or the favorite is missing. SetOdds then shows the
        /// home side as favorite.
        /// </summary>
        public string getFavorite(SAOSet odds)
        {
            return odds?.spread?.favorite;
        }

        private void SetHomeTeamRecord(SAOGame game)
        {
            // Without moneyline records each part defaults to 0. Example: 10 wins, 5 losses and 1
            // tie show 10-5, or 10-5-1 when the preferred sport id is 1 or 4.
            var wins = game?.home?.records?.moneyline != null ? game.home?.records?.moneyline.wins.ToString() : "0";
            var losses = game?.home?.records?.moneyline != null ? game.home?.records?.moneyline.losses.ToString() : "0";
            var ties = game?.home?.records?.moneyline != null ? game.home?.records?.moneyline.ties.ToString() : "0";

            string record = $"{wins}-{losses}";

            // DataManager.Manager.PreferredSport must be set here; only sport ids 1 and 4 add the
            // ties segment.
            if (DataManager.Manager.PreferredSport.Id == 1 || DataManager.Manager.PreferredSport.Id == 4)
            {
                record = $"{record}-{ties}";
            }

            this.homeRecord.Text = record;
        }

        private void SetAwayTeamRecord(SAOGame game)
        {
            // Any exception while the away record is built is caught. Its stack trace and those of
            // up to two nested inner exceptions go to debug output, and the previous record text
            // stays in place.
            try
            {
                var wins = game?.away?.records?.moneyline != null ? game.away?.records?.moneyline.wins.ToString() : "0";
                var losses = game?.away?.records?.moneyline != null ? game.away?.records?.moneyline.losses.ToString() : "0";
                var ties = game?.away?.records?.moneyline != null ? game.away?.records?.moneyline.ties.ToString() : "0";

                string record = $"{wins}-{losses}";

                if (DataManager.Manager.PreferredSport.Id == 1 || DataManager.Manager.PreferredSport.Id == 4)
                {
                    record = $"{record}-{ties}";
                }

                this.awayRecord.Text = record;
            }
            catch (Exception ex)
            {
                string stackTrace = $"{ex.StackTrace} {ex.InnerException?.StackTrace} {ex.InnerException?.InnerException?.StackTrace}";
                System.Diagnostics.Debug.WriteLine(stackTrace);
            }
        }
        #endregion

        #region IObserver
        public void OnChanged(Java.Lang.Object p0)
        {
            // Only a TopGames value with at least one game reaches SetupGame. A null games list
            // fails the lifted Count > 0 check, so the earlier content stays on screen.
            if (p0 is TopGames topGames)
            {
                if (topGames.games?.Count > 0)
                {
                    // DataManager decides which of the games is featured on the card.
                    var game = DataManager.Manager.getFeaturedGame(topGames.games);
                    this.SetupGame(game);
                }
            }
        }
        #endregion

        #region IOnClickListener
        public void OnClick(View v)
        {
            // The odds icon, the nav text and the arrow all share this handler, so a tap on any of
            // them navigates to the odds container screen.
            this.navController.Navigate(VelriDor.Android.Resource.Id.to_oddsContainerFragment);
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Tints the away circles with the team colors and uses fixed default colors when the
        /// colors object or one of its colors is null. Below Lollipop no tint is set, and the
        /// circles keep their layout appearance. Color strings must be in a form ParseColor
        /// accepts.
        /// </summary>
        private void SetAwayColors(SAOColors awayColors)
        {
            //set colors if team colors not available
            if (awayColors == null) {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    awayPrimaryCircle.ImageTintList = ColorStateList.ValueOf(global::Android.Graphics.Color.ParseColor("#1a155c"));
                    awaySecondaryCircle.ImageTintList = ColorStateList.ValueOf(global::Android.Graphics.Color.ParseColor("#d66835"));
                }

                return;
            }

            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                awayPrimaryCircle.ImageTintList = ColorStateList.ValueOf(global::Android.Graphics.Color.ParseColor(awayColors?.primary ?? "#1a155c"));
                awaySecondaryCircle.ImageTintList = ColorStateList.ValueOf(global::Android.Graphics.Color.ParseColor(awayColors?.secondary ?? "#d66835"));
            }

        }
        private void SetHomeColors(SAOColors homeColors)
        {
            // Same fallback rule as the away side, with a separate pair of default colors for
            // home.
            if (homeColors == null)
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    homePrimaryCircle.ImageTintList = ColorStateList.ValueOf(global::Android.Graphics.Color.ParseColor("#cf4845"));
                    //c5d151
                    homeSecondaryCircle.ImageTintList = ColorStateList.ValueOf(global::Android.Graphics.Color.ParseColor("#c5d151"));
                }

                return;
            }

            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                homePrimaryCircle.ImageTintList = ColorStateList.ValueOf(global::Android.Graphics.Color.ParseColor(homeColors.primary ?? "#cf4845"));
                homeSecondaryCircle.ImageTintList =  ColorStateList.ValueOf(global::Android.Graphics.Color.ParseColor(homeColors.secondary ?? "#c5d151"));
            }
        }
        #endregion

        #region IRequestListener

        /// <summary>
        /// A failed load of either logo hides both logos and shows all four color circles.
        /// Returning false lets Glide go on with its own failure handling for the target.
        /// </summary>
        public bool OnLoadFailed(GlideException p0, Java.Lang.Object p1, ITarget p2, bool p3)
        {
            awayPrimaryCircle.Visibility = ViewStates.Visible;
            awaySecondaryCircle.Visibility= ViewStates.Visible;
            homeSecondaryCircle.Visibility = ViewStates.Visible;
            homePrimaryCircle.Visibility = ViewStates.Visible;
            awayTeamLogo.Visibility = ViewStates.Invisible;
            homeTeamLogo.Visibility = ViewStates.Invisible;

            return false;
        }

        /// <summary>
        /// A successful load of either logo hides all four circles and shows both logos. Returning
        /// false lets Glide put the image into the target as usual.
        /// </summary>
        public bool OnResourceReady(Java.Lang.Object p0, Java.Lang.Object p1, ITarget p2, DataSource p3, bool p4)
        {
            awayPrimaryCircle.Visibility = ViewStates.Invisible;
            awaySecondaryCircle.Visibility = ViewStates.Invisible;
            homeSecondaryCircle.Visibility = ViewStates.Invisible;
            homePrimaryCircle.Visibility = ViewStates.Invisible;
            awayTeamLogo.Visibility= ViewStates.Visible;
            homeTeamLogo.Visibility= ViewStates.Visible;
            return false;
        }

        #endregion
    }
}
