/*
 * Shows one game's betting splits on a home-screen card: a team header, the current line for each
 * side, bars for bet share and money share, and the best lines among the user's books. Data comes
 * from the HomeViewModel shared with the parent fragment. While the card is resumed it observes
 * that model's splits LiveData, and each change that has at least one game binds the first game as
 * a spread. BindView fills the header and then hands off to the spread, moneyline or total path.
 * Each path, as far as its odds allow, sets the line text, tints the bar drawables, resizes the
 * bars through a weighted ConstraintSet chain, and fills the best-line slots from DataManager.
 * View references are cached in OnViewCreated and must exist before any binding; tapping the icon,
 * the label or the arrow opens the splits screen.
 */
namespace VelriDor.Android.Classes.UI.Home.Widgets
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using global::Android.Content;
    using global::Android.Graphics;
    using global::Android.Graphics.Drawables;
    using global::Android.OS;
    using global::Android.Views;
    using global::Android.Widget;
    using AndroidX.ConstraintLayout.Widget;
    using AndroidX.Core.Content;
    using AndroidX.Core.Graphics.Drawable;
    using AndroidX.Fragment.App;
    using AndroidX.Lifecycle;
    using AndroidX.Navigation;
    using Bumptech.Glide;
    using static VelriDor.Android.Classes.UI.Home.Models.HomeViewItems;
    using JallaTra.Core.Data;
    using JallaTra.Core.Models;
    using Fragment = AndroidX.Fragment.App.Fragment;

    /// <summary>
    /// The fragment is its own LiveData observer and click listener, so OnChanged and OnClick are
    /// where data and taps enter; both registrations are made in OnResume and removed in OnPause.
    /// </summary>
    public class SplitsHomeFragment : Fragment, IObserver, View.IOnClickListener
    {
        /// <summary>
        /// OnCreate discards this first instance and replaces it with the one scoped to the parent
        /// fragment, so the card reads the same splits data the parent holds.
        /// </summary>
        private HomeViewModel viewModel = new HomeViewModel();

        /// <summary>
        /// Root of the card's constraints; each bar method clones it into a ConstraintSet, rebuilds
        /// one chain and applies the result back onto it.
        /// </summary>
        private ConstraintLayout constraintParent;
        /// <summary>
        /// Bet-share bars and labels; in the total view the home side carries the over share and
        /// the away side the under share.
        /// </summary>
        private ImageView awayBetBar;
        private ImageView homeBetBar;
        private TextView homeBetPercentage;
        private TextView awayBetPercentage;
        /// <summary>
        /// Money-share bars and labels, sized by the same weighted-chain scheme as the bet bars.
        /// </summary>
        private ImageView awayMoneyBar;
        private ImageView homeMoneyBar;
        private TextView homeMoneyPercentage;
        private TextView awayMoneyPercentage;
        private TextView betType;
        private TextView homeTeam;
        private TextView awayTeam;
        private TextView homeValue;
        private TextView awayValue;
        /// <summary>
        /// Best-line slots: for spread and moneyline the away slots take the pair's top entry and
        /// the home slots its bottom entry, while totals swap them so the over lands in the home
        /// slots.
        /// </summary>
        private TextView bestAwayBet;
        private TextView bestAwayValue;
        private ImageView bestAwayBookLogo;
        private TextView bestHomeBet;
        private TextView bestHomeValue;
        private ImageView bestHomeBookLogo;
        private TextView bestAwayLabel;
        private TextView bestHomeLabel;
        /// <summary>
        /// Header decorations, tinted with team colors by SetHomeHeaderColors and
        /// SetAwayHeaderColors on every bind.
        /// </summary>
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
        /// <summary>
        /// The three views that, while the card is resumed, open the splits screen when tapped.
        /// </summary>
        private ImageView oddsIcon;
        private TextView navText;
        private ImageView arrow;
    
        /// <summary>
        /// Stays null if the fragment had no activity when its view was created; OnClick depends on
        /// it being set there.
        /// </summary>
        private NavController navController;
    
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Scoping the provider to the parent fragment means every child asking the same owner
            // gets one shared HomeViewModel, so the LiveData observed in OnResume is the one the
            // parent fills.
            this.viewModel = new ViewModelProvider(this.RequireParentFragment()).Get(Java.Lang.Class.FromType(typeof(HomeViewModel))) as HomeViewModel;
        }
    
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            View view = inflater.Inflate(VelriDor.Android.Resource.Layout.simple_rectangle_widget, container, false);
            return view;
        }
    
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
    
            // Every view is looked up once per view creation, and all binding methods use these
            // cached fields, so no binding may run before this point.
            this.oddsIcon = view.FindViewById<ImageView>(VelriDor.Android.Resource.Id.picks_icon);
            this.navText = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.nav_text);
            this.arrow = view.FindViewById<ImageView>(VelriDor.Android.Resource.Id.arrow);

            this.bestAwayLabel = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.best_spread_home_label);
            this.bestHomeLabel = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.best_away_home_label);
            this.bestAwayBet = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.best_away_line);
            this.bestAwayValue = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.best_away_number);
            this.bestAwayBookLogo = view.FindViewById<ImageView>(VelriDor.Android.Resource.Id.best_moneyline_book_logo);
            this.bestHomeBet = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.best_home_line);
            this.bestHomeValue = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.best_home_number);
            this.bestHomeBookLogo = view.FindViewById<ImageView>(VelriDor.Android.Resource.Id.best_total_book_logo);

            this.awayMoneyBar = view.FindViewById<ImageView>(VelriDor.Android.Resource.Id.away_money_bar);
            this.homeMoneyBar = view.FindViewById<ImageView>(VelriDor.Android.Resource.Id.home_money_bar);
            this.awayMoneyPercentage = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.spread_total_away_percent);
            this.homeMoneyPercentage = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.spread_total_home_percent);
            this.awayBetBar = view.FindViewById<ImageView>(VelriDor.Android.Resource.Id.away_bet_bar);
            this.homeBetBar = view.FindViewById<ImageView>(VelriDor.Android.Resource.Id.home_bet_bar);
            this.betType = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.bet_type);
            this.awayBetPercentage = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.spread_away_percent);
            this.homeBetPercentage = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.spread_home_percent);
            this.homeTeam = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.home_team);
            this.awayTeam = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.away_team);
            this.homeValue = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.home_number);
            this.awayValue = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.away_number);

            // This must be the ConstraintLayout that parents the bars and the percentage labels,
            // because the chain methods clone and apply constraints on it by those ids.
            this.constraintParent = view.FindViewById<ConstraintLayout>(VelriDor.Android.Resource.Id.ConstraintLayout);

            this.awayScore = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.away_score);
            this.awayMascot = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.away_mascot);
            this.awayHashTag = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.away_hashtag);
            this.awayRecord = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.away_record);
            this.gameStatus = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.game_status);
            this.gameDate = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.game_time);
            this.channel = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.channel);
            this.homeMascot = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.home_mascot);
            this.homeHashTag = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.home_hashtag);
            this.homeRecord = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.home_record);
            this.homeScore = view.FindViewById<TextView>(VelriDor.Android.Resource.Id.home_score);

            this.awayDecorationPrimary = view.FindViewById<ImageView>(VelriDor.Android.Resource.Id.away_decoration_primary);
            this.awayDecorationSecondary = view.FindViewById<ImageView>(VelriDor.Android.Resource.Id.away_decoration_secondary);
            this.awayLogo = view.FindViewById<ImageView>(VelriDor.Android.Resource.Id.away_logo);
            this.homeDecorationPrimary = view.FindViewById<ImageView>(VelriDor.Android.Resource.Id.home_decoration_primary);
            this.homeDecorationSecondary = view.FindViewById<ImageView>(VelriDor.Android.Resource.Id.home_decoration_secondary);
            this.homeLogo = view.FindViewById<ImageView>(VelriDor.Android.Resource.Id.home_logo);

            if (this.Activity != null)
            {
                // The nav host is found through the activity, so a controller is obtained only
                // while the fragment is attached.
                this.navController = AndroidX.Navigation.Navigation.FindNavController(this.Activity, VelriDor.Android.Resource.Id.nav_host_fragment);
            }
        }
    
        public override void OnResume()
        {
            base.OnResume();
            // This fragment is the lifecycle owner. LiveData hands its latest value to an observer
            // when it becomes active, so a card that resumes after data has already arrived is
            // bound right away.
            this.viewModel.splitsData.Observe(this, this);
            // Click listeners are set here and cleared in OnPause, matching the observer's
            // lifetime, so taps navigate only while the card is resumed.
            this.oddsIcon.SetOnClickListener(this);
            this.navText.SetOnClickListener(this);
            this.arrow.SetOnClickListener(this);
        }
    
        public override void OnPause()
        {
            base.OnPause();
            // Pairs with Observe in OnResume so that updates stop reaching the card while it is
            // paused.
            this.viewModel.splitsData.RemoveObserver(this);
            this.oddsIcon.SetOnClickListener(null);
            this.navText.SetOnClickListener(null);
            this.arrow.SetOnClickListener(null);
        }
    
        /// <summary>
        /// Fills the header for any bet type, then passes the odds to the path named by betType.
        /// Any other betType value leaves the odds area untouched. A null game still resets the
        /// header: mascot texts become null, both logos load from a null model and the default
        /// header colors apply, but the date keeps its earlier text.
        /// </summary>
        public void BindView(string betType, SAOGame saoGame, List<SAOBookObject> myBooks)
        {
            // The bet-type label and both hashtags are hidden on this card, even though every path
            // below still sets the bet-type text.
            this.betType.Visibility = ViewStates.Gone;
            this.homeHashTag.Visibility = ViewStates.Gone;
            this.awayHashTag.Visibility = ViewStates.Gone;
            // The mascot views are null-checked here; every other cached field is used directly
            // and must exist in the inflated layout.
            if (this.awayMascot != null)
            {
                this.awayMascot.Text = saoGame?.away?.mascot;
            }
    
            if (this.homeMascot != null)
            {
                this.homeMascot.Text = saoGame?.home?.mascot;
            }
    
            this.SetHomeHeaderColors(saoGame?.home?.colors);
            this.SetAwayHeaderColors(saoGame?.away?.colors);
            // Glide.With on the view ties each request to that view's host lifecycle, and Into
            // replaces whatever was loaded into the view before.
            Glide.With(this.homeLogo).Load(saoGame?.home?.logo).Into(this.homeLogo);
            Glide.With(this.awayLogo).Load(saoGame?.away?.logo).Into(this.awayLogo);
    
            if (saoGame != null)
            {
                var dateTime = Utils.UnixTimeStampToDateTime(saoGame.date);
                // The converted time is shown on two lines using the current culture, for example
                // "3/07" above "7:30 PM"; the '/' date separator and the AM/PM designator follow
                // that culture.
                this.gameDate.Text = dateTime.ToString("M/dd") + "\n" + dateTime.ToString("h:mm tt");
            }
    
            // Cases match exactly and are case-sensitive; OnChanged passes "spread".
            switch (betType)
            {
                case "spread":
                    this.SetSpreadData(saoGame, myBooks);
                    break;
                case "total":
                    this.SetTotalData(saoGame, myBooks);
                    break;
                case "moneyline":
                    this.SetMoneyLineData(saoGame, myBooks);
                    break;
            }
        }
    
        /// <summary>
        /// Returns before touching any view when the game is null. Otherwise it sets the signed
        /// spread line and the team hashtags. Only when current odds exist does it also set the
        /// bars, their tints and the best-spread slots; without current odds those keep whatever
        /// they showed before.
        /// </summary>
        public void SetSpreadData(SAOGame game, List<SAOBookObject> myBooks)
        {
            if (game == null)
            {
                return;
            }

            this.betType.Text = "SPREAD";
            // A missing spread value is shown as 0 in the signed texts below.
            var spread = game?.odds?.current?.spread?.value ?? 0;
            var awayTeamValue = "";
            var homeTeamValue = "";
    
            // getFavorite decides which side gets the minus sign. For example, value 3.5 with
            // favorite "away" gives away "-3.5" and home "+3.5". Any other non-null result gives
            // the reverse, and a null result leaves both texts empty.
            if (DataManager.Manager.getFavorite(game?.odds?.current?.spread) != null)
            {
                if (DataManager.Manager.getFavorite(game?.odds?.current?.spread).Equals("away"))
                {
                    awayTeamValue = "-" + spread;
                    homeTeamValue = "+" + spread;
                }
                else
                {
                    awayTeamValue = "+" + spread;
                    homeTeamValue = "-" + spread;
                }
            }
    
            this.homeValue.Text = homeTeamValue;
            this.awayValue.Text = awayTeamValue;
            this.homeTeam.Text = game.home?.hashtag ?? "";
            this.awayTeam.Text = game.away?.hashtag ?? "";
    
            // Without current odds the bars and best lines have nothing to show, so the method
            // stops after the line texts.
            if (game.odds?.current == null)
            {
                return;
            }
    
            // Widths and percentage labels are set before tinting; the tinting below changes only
            // colors, not layout.
            this.SetSpreadBetBar(game);
            this.SetSpreadMoneyBar(game);
    
            // Tinting is nested: the away bet bar and both money bars are tinted only when the
            // home bet bar is a LayerDrawable and both teams are present. Each bar colors one
            // layer with its team's primary color, falling back to a fixed color, and colors
            // another layer white. The literal layer ids must match the layers in the bar
            // drawables.
            var homeBetBarDrawable = this.homeBetBar.Drawable as LayerDrawable;
            if (homeBetBarDrawable != null)
            {
                Drawable primaryHomeShape = homeBetBarDrawable.FindDrawableByLayerId(2131427938);
                if (game.home != null)
                {
                    // A team's primary string must be something Color.ParseColor accepts, or the
                    // call throws and binding stops here.
                    DrawableCompat.SetTint(primaryHomeShape, Color.ParseColor(game.home?.colors?.primary ?? "#1a155c"));
                    DrawableCompat.SetTint(homeBetBarDrawable.FindDrawableByLayerId(2131427980), Color.White);
        
                    LayerDrawable awayBetBarDrawable = this.awayBetBar.Drawable as LayerDrawable;
                    if (awayBetBarDrawable != null)
                    {
                        Drawable primaryAwayShape = awayBetBarDrawable.FindDrawableByLayerId(2131427453);
                        if (game.away != null)
                        {
                            DrawableCompat.SetTint(primaryAwayShape, Color.ParseColor(game.away?.colors?.primary ?? "#cf4845"));
                            DrawableCompat.SetTint(awayBetBarDrawable.FindDrawableByLayerId(2131427500), Color.White);
                
                            LayerDrawable homeMoneyBarDrawable = this.homeMoneyBar.Drawable as LayerDrawable;
                            if (homeMoneyBarDrawable != null)
                            {
                                DrawableCompat.SetTint(homeMoneyBarDrawable.FindDrawableByLayerId(2131427938), Color.ParseColor(game.home?.colors?.primary ?? "#1a155c"));
                                DrawableCompat.SetTint(homeMoneyBarDrawable.FindDrawableByLayerId(2131427980), Color.White);
                            }
                
                            LayerDrawable awayMoneyBarDrawable = this.awayMoneyBar.Drawable as LayerDrawable;
                            if (awayMoneyBarDrawable != null)
                            {
                                DrawableCompat.SetTint(awayMoneyBarDrawable.FindDrawableByLayerId(2131427453), Color.ParseColor(game.away?.colors?.primary ?? "#cf4845"));
                                DrawableCompat.SetTint(awayMoneyBarDrawable.FindDrawableByLayerId(2131427500), Color.White);
                            }
                        }
                    }
                }
            }
    
            // Reached only when current odds exist, and only after the bars have been laid out.
            this.SetBestSpread(game, myBooks);
        }
    
        /// <summary>
        /// Makes both bet texts visible and asks DataManager for the best spread pair among
        /// myBooks. The top entry is written to the away slots and the bottom entry to the home
        /// slots. Each book and entry is checked on its own, so a missing one leaves that side's
        /// earlier logo or text in place.
        /// </summary>
        public void SetBestSpread(SAOGame game, List<SAOBookObject> myBooks)
        {
            this.bestAwayBet.Visibility = ViewStates.Visible;
            this.bestHomeBet.Visibility = ViewStates.Visible;
            this.bestAwayLabel.Text = "BEST AWAY";
            this.bestHomeLabel.Text = "BEST HOME";
    
            // The pair object itself is used without a null check, while its books and entries may
            // each be null and are tested one by one below.
            VIOddsPair pair = DataManager.Manager.getBestOddsList(game?.odds?.current?.spread, myBooks, "spread");
            SAOBookObject topBook = pair.topBook;
            SAOBookObject bottomBook = pair.bottomBook;
    
            if (topBook != null)
            {
                if (topBook.icon != null)
                {
                    // Glide.With on the activity ties these loads to the activity rather than to
                    // the logo view.
                    Glide.With(this.Activity).Load(topBook.icon).Into(this.bestAwayBookLogo);
                }
    
                if (topBook.color != null)
                {
                    // The book color tints an oval drawable loaded for this call, which becomes
                    // the logo background so the icon sits on a colored circle.
                    Drawable background = ContextCompat.GetDrawable(this.Activity, VelriDor.Android.Resource.Drawable.oval_shape);
                    DrawableCompat.SetTint(background, Color.ParseColor(topBook.color));
                    this.bestAwayBookLogo.SetBackgroundDrawable(background);
                }
            }
    
            if (bottomBook != null)
            {
                if (bottomBook.icon != null)
                {
                    Glide.With(this.Activity).Load(bottomBook.icon).Into(this.bestHomeBookLogo);
                }
    
                if (bottomBook.color != null)
                {
                    Drawable background = ContextCompat.GetDrawable(this.Activity, VelriDor.Android.Resource.Drawable.oval_shape);
                    DrawableCompat.SetTint(background, Color.ParseColor(bottomBook.color));
                    this.bestHomeBookLogo.SetBackgroundDrawable(background);
                }
            }
            
            // The sign of the value follows this entry's own favorite, not that of the game's
            // current spread. For example, value 3 with favorite away gives "-3", away odds of 105
            // show "+105" and -115 shows "-115". Both branches format the odds the same way.
            if (pair.top != null)
            {
                var topOddsObject = pair.top;
                var favorite = DataManager.Manager.getFavorite(topOddsObject);
                
                if ("away".Equals(favorite))
                {
                    this.bestAwayValue.Text = "-" + topOddsObject.value;
                    this.bestAwayBet.Text = topOddsObject.away > 0 ? "+" + topOddsObject.away : topOddsObject.away.ToString();
                }
                else
                {
                    this.bestAwayValue.Text = "+" + topOddsObject.value;
                    this.bestAwayBet.Text = topOddsObject.away > 0 ? "+" + topOddsObject.away : topOddsObject.away.ToString();
                }
            }
            
            // Mirrors the away side: the value gets a minus when this entry's favorite is home,
            // and the home odds get a plus sign when positive.
            if (pair.bottom != null)
            {
                var bottomOddsObject = pair.bottom;
                var favorite = DataManager.Manager.getFavorite(bottomOddsObject);

                if ("home".Equals(favorite))
                {
                    this.bestHomeValue.Text = "-" + bottomOddsObject.value;
                    this.bestHomeBet.Text = bottomOddsObject.home > 0 ? "+" + bottomOddsObject.home : bottomOddsObject.home.ToString();
                }
                else
                {
                    this.bestHomeValue.Text = "+" + bottomOddsObject.value;
                    this.bestHomeBet.Text = bottomOddsObject.home > 0 ? "+" + bottomOddsObject.home : bottomOddsObject.home.ToString();
                }
            }
        }
    
        /// <summary>
        /// Sets the spread money-share labels and resizes the money bars. The labels show 0% unless
        /// both money fractions exist, while the bars use 0.5 for any missing side, so with no data
        /// the two bars get equal weight.
        /// </summary>
        private void SetSpreadMoneyBar(SAOGame game)
        {
            if (game?.odds?.current?.spread?.parity?.home_money == null ||
                game?.odds?.current?.spread?.parity?.away_money == null)
            {
                this.homeMoneyPercentage.Text = "0%";
                this.awayMoneyPercentage.Text = "0%";
            }
            else
            {
                // Fractions become whole percents using Math.Round's default round-half-to-even.
                // For example, 0.625 gives 62.5, which rounds to 62 and shows "62%", and 0.4 shows
                // "40%".
                this.homeMoneyPercentage.Text = Math.Round((double)game.odds.current.spread.parity.home_money * 100).ToString() + "%";
                this.awayMoneyPercentage.Text = Math.Round((double)game.odds.current.spread.parity.away_money * 100).ToString() + "%";
            }
            
            // Cloning copies the layout's current constraints, so applying the set later changes
            // only the chain rebuilt here and keeps every other constraint.
            ConstraintSet constraintSet = new ConstraintSet();
            constraintSet.Clone(this.constraintParent);
            // Chain order from left to right: home money label, away money bar, home money bar,
            // away money label.
            var ids = new int[] { VelriDor.Android.Resource.Id.spread_total_home_percent, VelriDor.Android.Resource.Id.away_money_bar, VelriDor.Android.Resource.Id.home_money_bar, VelriDor.Android.Resource.Id.spread_total_away_percent };
            var awayMoneyPerc = game?.odds?.current?.spread?.parity?.away_money ?? 0.5;
            var homeMoneyPerc = game?.odds?.current?.spread?.parity?.home_money ?? 0.5;
    
            // Keeps a thin sliver of a small share visible. If away is below 0.04 the pair becomes
            // 0.04 and 0.96, and likewise for home; if both are below, the away rule wins. Away
            // 0.01 with home 0.99 becomes 0.04 and 0.96, while 0.30 and 0.70 stay as they are.
            // Values are not normalised, so the weights need not sum to 1.
            if (awayMoneyPerc < 0.04f)
            {
                awayMoneyPerc = 0.04f;
                homeMoneyPerc = 0.96f;
            }
            else if (homeMoneyPerc < 0.04f)
            {
                homeMoneyPerc = 0.04f;
                awayMoneyPerc = 0.96f;
            }
    
            try
            {
                // The doubles pass through invariant-culture text into Java's float parser, so a
                // comma decimal separator from the device culture cannot reach ParseFloat. The
                // labels get weight 0.1 each and the bars their shares; for example, shares 0.3
                // and 0.7 give weights 0.1, 0.3, 0.7 and 0.1.
                var weights = new float[] { .1f, Java.Lang.Float.ParseFloat(awayMoneyPerc.ToString(CultureInfo.InvariantCulture) ?? "0"), Java.Lang.Float.ParseFloat(homeMoneyPerc.ToString(CultureInfo.InvariantCulture) ?? "0"), .1f };            
                // Chains from the parent's left (id 0, side 1 = LEFT) to the parent's right (side
                // 2 = RIGHT) with chain style 0, the spread style; the chain is recreated on every
                // call.
                constraintSet.CreateHorizontalChain(0, 1, 0, 2, ids, weights, 0);
                constraintSet.ApplyTo(this.constraintParent);
            } catch (Java.Lang.NumberFormatException error) {
                // A parse failure is only logged. The constraints then stay as they were, while
                // the percentage labels above have already been updated.
                System.Console.WriteLine(error);
            }
        }
    
        /// <summary>
        /// Applies the money-bar scheme to bet shares, using the bet labels and bars; here the 0.5
        /// fallback and the clamp also sit inside the try.
        /// </summary>
        private void SetSpreadBetBar(SAOGame game)
        {
            if (game?.odds?.current?.spread?.parity?.home == null ||
                game?.odds?.current?.spread?.parity?.away == null)
            {
                this.homeBetPercentage.Text = "0%";
                this.awayBetPercentage.Text = "0%";
            }
            else
            {
                this.homeBetPercentage.Text = Math.Round((double)game.odds.current.spread.parity.home * 100).ToString() + "%";
                this.awayBetPercentage.Text = Math.Round((double)game.odds.current.spread.parity.away * 100).ToString() + "%";
            }
            
            ConstraintSet constraintSet = new ConstraintSet();
            constraintSet.Clone(this.constraintParent);
            // Chain order from left to right: home bet label, away bet bar, home bet bar, away bet
            // label.
            var ids = new int[] { VelriDor.Android.Resource.Id.spread_home_percent, VelriDor.Android.Resource.Id.away_bet_bar, VelriDor.Android.Resource.Id.home_bet_bar, VelriDor.Android.Resource.Id.spread_away_percent };
            
            try
            {
                var awayBetPerc = game?.odds?.current?.spread?.parity?.away ?? 0.5;
                var homeBetPerc = game?.odds?.current?.spread?.parity?.home ?? 0.5;
    
                if (awayBetPerc < 0.04f)
                {
                    awayBetPerc = 0.04f;
                    homeBetPerc = 0.96f;
                }
                else if (homeBetPerc < 0.04f)
                {
                    homeBetPerc = 0.04f;
                    awayBetPerc = 0.96f;
                }
                
                var weights = new float[] { .1f, Java.Lang.Float.ParseFloat(awayBetPerc.ToString(CultureInfo.InvariantCulture) ?? "0"), Java.Lang.Float.ParseFloat(homeBetPerc.ToString(CultureInfo.InvariantCulture) ?? "0"), .1f };            
                constraintSet.CreateHorizontalChain(0, 1, 0, 2, ids, weights, 0);
                constraintSet.ApplyTo(this.constraintParent);
            } catch (Java.Lang.NumberFormatException error) {
                System.Console.WriteLine(error);
            }
        }
    
        /// <summary>
        /// Returns for a null game. Otherwise it sets the hashtags, tints all four bars and shows
        /// American odds for both sides. The bars and best lines are refreshed only when both
        /// bet-share fractions exist; otherwise they keep their earlier contents.
        /// </summary>
        public void SetMoneyLineData(SAOGame game, List<SAOBookObject> myBooks)
        {
            if (game == null)
            {
                return;
            }

            this.betType.Text = "MONEYLINE";
            this.homeTeam.Text = game?.home?.hashtag;
            this.awayTeam.Text = game?.away?.hashtag;
            // Each bar is tinted on its own when its drawable is a LayerDrawable. The
            // primary-color layer needs the team object, but the white layer does not.
            LayerDrawable homeBetBarDrawable = this.homeBetBar.Drawable as LayerDrawable;
            if (homeBetBarDrawable != null)
            {
                Drawable primaryHomeShape = homeBetBarDrawable.FindDrawableByLayerId(2131427938);
                if (game.home != null)
                {
                    DrawableCompat.SetTint(primaryHomeShape, Color.ParseColor(game.home?.colors?.primary ?? "#1a155c"));
                }
            }
    
            if (homeBetBarDrawable != null)
            {
                DrawableCompat.SetTint(homeBetBarDrawable.FindDrawableByLayerId(2131427980), Color.White);
            }
    
            LayerDrawable awayBetBarDrawable = this.awayBetBar.Drawable as LayerDrawable;
            if (awayBetBarDrawable != null)
            {
                Drawable primaryAwayShape = awayBetBarDrawable.FindDrawableByLayerId(2131427453);
                if (game.away != null)
                {
                    DrawableCompat.SetTint(primaryAwayShape, Color.ParseColor(game.away?.colors?.primary ?? "#00cf4845"));
                }
            }
    
            if (awayBetBarDrawable != null)
            {
                DrawableCompat.SetTint(awayBetBarDrawable.FindDrawableByLayerId(2131427500), Color.White);
            }
    
            LayerDrawable homeMoneyBarDrawable = this.homeMoneyBar.Drawable as LayerDrawable;
            if (homeMoneyBarDrawable != null)
            {
                Drawable primaryHomeShape = homeMoneyBarDrawable.FindDrawableByLayerId(2131427938);
                if (game.home != null)
                {
                    DrawableCompat.SetTint(primaryHomeShape, Color.ParseColor(game?.home?.colors?.primary ?? "#001a155c"));
                }
            }
    
            if (homeMoneyBarDrawable != null)
            {
                DrawableCompat.SetTint(homeMoneyBarDrawable.FindDrawableByLayerId(2131427980), Color.White);
            }
    
            LayerDrawable awayMoneyBarDrawable = this.awayMoneyBar.Drawable as LayerDrawable;
            if (awayMoneyBarDrawable != null)
            {
                Drawable primaryAwayShape = awayMoneyBarDrawable.FindDrawableByLayerId(2131427453);
                if (game.away != null)
                {
                    DrawableCompat.SetTint(primaryAwayShape, Color.ParseColor(game.away?.colors?.primary ?? "#00cf4845"));
                }
            }

            if (awayMoneyBarDrawable != null)
            {
                DrawableCompat.SetTint(awayMoneyBarDrawable.FindDrawableByLayerId(2131427500), Color.White);
            }
            
            // Missing odds show as 0. For example, away 150 gives "+150", -170 gives "-170", and 0
            // has no sign.
            var awayValueTemp = game?.odds?.current?.moneyline?.away ?? 0;
            var awayValueTempString = awayValueTemp.ToString();
            if (awayValueTemp > 0)
            {
                awayValueTempString = "+" + awayValueTemp.ToString();
            }
            this.awayValue.Text = awayValueTempString;
    
            var homeValueTemp = game?.odds?.current?.moneyline?.home ?? 0;
            var homeValueTempString = homeValueTemp.ToString();
            if (homeValueTemp > 0)
            {
                homeValueTempString = "+" + homeValueTemp.ToString();
            }
            this.homeValue.Text = homeValueTempString;
    
            // The guard checks only the bet shares; money shares may still be missing and then
            // show as 0% in SetMoneyLineMoneyBar.
            if (game?.odds?.current?.moneyline?.parity?.home == null ||
                game?.odds?.current?.moneyline?.parity?.away == null)
            {
                return;
            }
            
            this.SetMoneyLineBetBar(game);
            this.SetMoneyLineMoneyBar(game);
    
            this.SetBestMoneyLine(game, myBooks);
        }
    
        /// <summary>
        /// A moneyline has one number per side, so the bet texts are made invisible, which keeps
        /// their space unlike Gone, and the odds go into the value slots. The top entry goes to
        /// away and the bottom entry to home.
        /// </summary>
        private void SetBestMoneyLine(SAOGame game, List<SAOBookObject> myBooks)
        {
            this.bestAwayBet.Visibility = ViewStates.Invisible;
            this.bestHomeBet.Visibility = ViewStates.Invisible;
            this.bestAwayLabel.Text = "BEST AWAY";
            this.bestHomeLabel.Text = "BEST HOME";
    
            var pair = DataManager.Manager.getBestOddsList(game?.odds?.current?.moneyline, myBooks, "moneyline");
            var topBook = pair.topBook;
            var bottomBook = pair.bottomBook;
            
            if (topBook != null)
            {
                if (topBook.icon != null)
                {
                    Glide.With(this.Activity).Load(topBook.icon).Into(this.bestAwayBookLogo);
                }

                if (topBook.color != null)
                {
                    var background = ContextCompat.GetDrawable(this.Activity, VelriDor.Android.Resource.Drawable.oval_shape);
                    DrawableCompat.SetTint(background, Color.ParseColor(topBook.color));
                    this.bestAwayBookLogo.SetBackgroundDrawable(background);
                }
            }

            if (bottomBook != null)
            {
                if (bottomBook.icon != null)
                {
                    Glide.With(this.Activity).Load(bottomBook.icon).Into(this.bestHomeBookLogo);
                }

                if (bottomBook.color != null)
                {
                    var background = ContextCompat.GetDrawable(this.Activity, VelriDor.Android.Resource.Drawable.oval_shape);
                    DrawableCompat.SetTint(background, Color.ParseColor(bottomBook.color));
                    this.bestHomeBookLogo.SetBackgroundDrawable(background);
                }
            }
    
            // For example, away 120 gives "+120", while -130 or a missing value falls through to
            // ToString and gives "-130" or an empty string.
            if (pair.top != null)
            {
                var topOddsObject = pair.top;
                if (topOddsObject.away > 0)
                {
                    this.bestAwayValue.Text = "+" + topOddsObject.away;
                }
                else
                {
                    this.bestAwayValue.Text = topOddsObject.away?.ToString() ?? "";
                }
            }
    
            if (pair.bottom != null)
            {
                var bottomOddsObject = pair.bottom;
                if (bottomOddsObject.home > 0)
                {
                    this.bestHomeValue.Text = "+" + bottomOddsObject.home;
                }
                else
                {
                    this.bestHomeValue.Text = bottomOddsObject.home?.ToString() ?? "";
                }
            }
        }
    
        /// <summary>
        /// Moneyline money-share labels and bars, using the same clamp and chain as the spread
        /// version. The shares are cast straight to float, so there is no text parsing and no
        /// catch. game must be non-null, which SetMoneyLineData ensures.
        /// </summary>
        private void SetMoneyLineMoneyBar(SAOGame game)
        {
            if (game?.odds?.current?.moneyline?.parity?.home_money == null ||
                game?.odds?.current?.moneyline?.parity?.away_money == null)
            {
                this.homeMoneyPercentage.Text = "0%";
                this.awayMoneyPercentage.Text = "0%";
            }
            else
            {
                this.homeMoneyPercentage.Text = Math.Round((double)game.odds.current.moneyline.parity.home_money * 100).ToString() + "%";
                this.awayMoneyPercentage.Text = Math.Round((double)game.odds.current.moneyline.parity.away_money * 100).ToString() + "%";
            }
    
            // A missing share falls back to 0.5 for that side only; the clamp below then works on
            // the values after the fallback.
            float awayMoneyPerc = (float?)(game.odds?.current?.moneyline?.parity?.away_money) ?? 0.5f;
            float homeMoneyPerc = (float?)(game.odds?.current?.moneyline?.parity?.home_money) ?? 0.5f;
    
            if (awayMoneyPerc < 0.04f)
            {
                awayMoneyPerc = 0.04f;
                homeMoneyPerc = 0.96f;
            }
            else if (homeMoneyPerc < 0.04f)
            {
                homeMoneyPerc = 0.04f;
                awayMoneyPerc = 0.96f;
            }
    
            ConstraintSet constraintSet = new ConstraintSet();
            constraintSet.Clone(this.constraintParent);
            var ids = new int[] { VelriDor.Android.Resource.Id.spread_total_home_percent, VelriDor.Android.Resource.Id.away_money_bar, VelriDor.Android.Resource.Id.home_money_bar, VelriDor.Android.Resource.Id.spread_total_away_percent };
            var weights = new float[] { .1f, awayMoneyPerc, homeMoneyPerc, .1f };
            constraintSet.CreateHorizontalChain(0, 1, 0, 2, ids, weights, 0);
            constraintSet.ApplyTo(this.constraintParent);
        }
    
        /// <summary>
        /// Moneyline bet-share labels and bars, built the same way as the money version but over
        /// the bet bars and their labels.
        /// </summary>
        private void SetMoneyLineBetBar(SAOGame game)
        {
            if (game?.odds?.current?.moneyline?.parity?.home == null ||
                game?.odds?.current?.moneyline?.parity?.away == null)
            {
                this.homeBetPercentage.Text = "0%";
                this.awayBetPercentage.Text = "0%";
            }
            else
            {
                // Same whole-percent rounding as the other bars, for example 0.55 shows "55%".
                this.homeBetPercentage.Text = Math.Round((double)game?.odds?.current?.moneyline?.parity?.home * 100).ToString() + "%";
                this.awayBetPercentage.Text = Math.Round((double)game?.odds?.current?.moneyline?.parity?.away * 100).ToString() + "%";
            }

            float awayBetPerc = (float?)(game.odds?.current?.moneyline?.parity?.away) ?? 0.5f;
            float homeBetPerc = (float?)(game.odds?.current?.moneyline?.parity?.home) ?? 0.5f;

            if (awayBetPerc < 0.04f)
            {
                awayBetPerc = 0.04f;
                homeBetPerc = 0.96f;
            }
            else if (homeBetPerc < 0.04f)
            {
                homeBetPerc = 0.04f;
                awayBetPerc = 0.96f;
            }
    
            ConstraintSet constraintSet = new ConstraintSet();
            constraintSet.Clone(this.constraintParent);
            var ids = new int[] { VelriDor.Android.Resource.Id.spread_home_percent, VelriDor.Android.Resource.Id.away_bet_bar, VelriDor.Android.Resource.Id.home_bet_bar, VelriDor.Android.Resource.Id.spread_away_percent };
            var weights = new float[] { .1f, awayBetPerc, homeBetPerc, .1f };            
            constraintSet.CreateHorizontalChain(0, 1, 0, 2, ids, weights, 0);
            constraintSet.ApplyTo(this.constraintParent);
        }
    
        /// <summary>
        /// A total is over against under, so the home side is labelled OVER and the away side
        /// UNDER, while the tints still follow home and away colors. Unlike the other paths, the
        /// four bar drawables are cast and used without checks, so each must be a LayerDrawable
        /// containing the expected layer ids.
        /// </summary>
        public void SetTotalData(SAOGame game, List<SAOBookObject> myBooks)
        {
            if (game == null)
            {
                return;
            }

            this.betType.Text = "TOTAL";
            this.homeTeam.Text = "OVER";
            this.awayTeam.Text = "UNDER";
    
            LayerDrawable homeBetBarDrawable = this.homeBetBar.Drawable as LayerDrawable;
            Drawable primaryHomeShape = homeBetBarDrawable.FindDrawableByLayerId(2131427938);
            DrawableCompat.SetTint(primaryHomeShape, Color.ParseColor(game.home?.colors?.primary ?? "#1a155c"));
            DrawableCompat.SetTint(homeBetBarDrawable.FindDrawableByLayerId(2131427980), Color.White);
    
            LayerDrawable awayBetBarDrawable = this.awayBetBar.Drawable as LayerDrawable;
            Drawable primaryAwayShape = awayBetBarDrawable.FindDrawableByLayerId(2131427453);
            DrawableCompat.SetTint(primaryAwayShape, Color.ParseColor(game.away?.colors?.primary ?? "#00cf4845"));
            DrawableCompat.SetTint(awayBetBarDrawable.FindDrawableByLayerId(2131427500), Color.White);
    
            LayerDrawable homeMoneyBarDrawable = this.homeMoneyBar.Drawable as LayerDrawable;
            Drawable primaryHomeMoneyShape = homeMoneyBarDrawable.FindDrawableByLayerId(2131427938);
            DrawableCompat.SetTint(primaryHomeMoneyShape, Color.ParseColor(game.home?.colors?.primary ?? "#001a155c"));
            DrawableCompat.SetTint(homeMoneyBarDrawable.FindDrawableByLayerId(2131427980), Color.White);
    
            LayerDrawable awayMoneyBarDrawable = this.awayMoneyBar.Drawable as LayerDrawable;
            Drawable primaryAwayMoneyShape = awayMoneyBarDrawable.FindDrawableByLayerId(2131427453);
            DrawableCompat.SetTint(primaryAwayMoneyShape, Color.ParseColor(game.away?.colors?.primary ?? "#00cf4845"));
            DrawableCompat.SetTint(awayMoneyBarDrawable.FindDrawableByLayerId(2131427500), Color.White);
            
            // The bars run before the best lines, and both bar methods also write the total value
            // into the two line texts.
            this.SetTotalBetBar(game);
            this.SetTotalMoneyBar(game);
            this.SetBestTotal(game, myBooks);
        }
    
        /// <summary>
        /// Top entry, the over, fills the home slots under "BEST OVER"; bottom entry, the under,
        /// fills the away slots under "BEST UNDER". Book logos follow the same swap.
        /// </summary>
        private void SetBestTotal(SAOGame game, List<SAOBookObject> myBooks)
        {
            this.bestAwayBet.Visibility = ViewStates.Visible;
            this.bestHomeBet.Visibility = ViewStates.Visible;
            // The labels are forced visible here, whereas the spread and moneyline paths only set
            // their text.
            this.bestAwayLabel.Visibility = ViewStates.Visible;
            this.bestHomeLabel.Visibility = ViewStates.Visible;
            this.bestAwayLabel.Text = "BEST UNDER";
            this.bestHomeLabel.Text = "BEST OVER";
    
            VIOddsPair pair = DataManager.Manager.getBestOddsList(game?.odds?.current?.total, myBooks, "total");
            SAOBookObject topBook = pair.topBook;
            SAOBookObject bottomBook = pair.bottomBook;
            
            if (topBook != null)
            {
                if (topBook.icon != null)
                {
                    Glide.With(this.Activity).Load(topBook.icon).Into(this.bestHomeBookLogo);
                }
    
                if (topBook.color != null)
                {
                    Drawable background = ContextCompat.GetDrawable(this.Activity, VelriDor.Android.Resource.Drawable.oval_shape);
                    DrawableCompat.SetTint(background, Color.ParseColor(topBook.color));
                    this.bestHomeBookLogo.SetBackgroundDrawable(background);
                }
            }
    
            if (bottomBook != null)
            {
                if (bottomBook.icon != null)
                {
                    Glide.With(this.Activity).Load(bottomBook.icon).Into(this.bestAwayBookLogo);
                }
    
                if (bottomBook.color != null)
                {
                    Drawable background = ContextCompat.GetDrawable(this.Activity, VelriDor.Android.Resource.Drawable.oval_shape);
                    DrawableCompat.SetTint(background, Color.ParseColor(bottomBook.color));
                    this.bestAwayBookLogo.SetBackgroundDrawable(background);
                }
            }
    
            if (pair.top != null)
            {
                var topOddsObject = pair.top;
                if (topOddsObject != null)
                {
                    // For example, value 47.5 with over odds of -110 gives "o47.5" and "-110", and
                    // over odds of 105 give "+105".
                    this.bestHomeValue.Text = "o" + topOddsObject.value;
                    this.bestHomeBet.Text = topOddsObject.over > 0 ? "+" + topOddsObject.over : topOddsObject.over.ToString();
                }
            }
    
            if (pair.bottom != null)
            {
                var bottomOddsObject = pair.bottom;
                if (bottomOddsObject != null)
                {
                    // Same format for the under side, for example "u47.5" with "-110".
                    this.bestAwayValue.Text = "u" + bottomOddsObject.value;
                    this.bestAwayBet.Text = bottomOddsObject.under > 0 ? "+" + bottomOddsObject.under : bottomOddsObject.under.ToString();
                }
            }
        }
    
        /// <summary>
        /// Over money maps to the home label and bar, and under money to the away ones. The method
        /// also puts the total value into both line texts, so each side shows the same number, for
        /// example 47.5 on both, or empty text when no total exists.
        /// </summary>
        private void SetTotalMoneyBar(SAOGame game)
        {
            if (game?.odds?.current?.total?.parity?.over_money == null ||
                game?.odds?.current?.total?.parity?.under_money == null)
            {
                this.homeMoneyPercentage.Text = "0%";
                this.awayMoneyPercentage.Text = "0%";
            }
            else
            {
                this.homeMoneyPercentage.Text = Math.Round((double)game.odds.current.total.parity.over_money * 100).ToString() + "%";
                this.awayMoneyPercentage.Text = Math.Round((double)game.odds.current.total.parity.under_money * 100).ToString() + "%";
            }
    
            this.awayValue.Text = game?.odds?.current?.total?.value.ToString() ?? "";
            this.homeValue.Text = game?.odds?.current?.total?.value.ToString() ?? "";
    
            // The 0.5 fallback is applied before the cast, so a missing share becomes 0.5f and the
            // clamp then applies as usual.
            float awayMoneyPerc = (float)(game.odds?.current?.total?.parity?.under_money ?? 0.5);
            float homeMoneyPerc = (float)(game.odds?.current?.total?.parity?.over_money ?? 0.5);
    
            if (awayMoneyPerc < 0.04f)
            {
                awayMoneyPerc = 0.04f;
                homeMoneyPerc = 0.96f;
            }
            else if (homeMoneyPerc < 0.04f)
            {
                homeMoneyPerc = 0.04f;
                awayMoneyPerc = 0.96f;
            }
    
            ConstraintSet constraintSet = new ConstraintSet();
            constraintSet.Clone(this.constraintParent);
            var ids = new int[] { VelriDor.Android.Resource.Id.spread_total_home_percent, VelriDor.Android.Resource.Id.away_money_bar, VelriDor.Android.Resource.Id.home_money_bar, VelriDor.Android.Resource.Id.spread_total_away_percent };
            var weights = new float[] { .1f, awayMoneyPerc, homeMoneyPerc, .1f };
            constraintSet.CreateHorizontalChain(0, 1, 0, 2, ids, weights, 0);
            constraintSet.ApplyTo(this.constraintParent);
        }
    
        /// <summary>
        /// Over bet share goes to the home label and bar and under bet share to the away ones,
        /// using the same clamp and chain as the money version.
        /// </summary>
        private void SetTotalBetBar(SAOGame game)
        {
            if (game?.odds?.current?.total?.parity?.over == null ||
                game?.odds?.current?.total?.parity?.under == null)
            {
                this.homeBetPercentage.Text = "0%";
                this.awayBetPercentage.Text = "0%";
            }
            else
            {
                this.homeBetPercentage.Text = Math.Round((double)game.odds.current.total.parity.over * 100).ToString() + "%";
                this.awayBetPercentage.Text = Math.Round((double)game.odds.current.total.parity.under * 100).ToString() + "%";
            }
    
            // Writes the same line texts as SetTotalMoneyBar, so whichever runs last leaves
            // identical values.
            this.awayValue.Text = game?.odds?.current?.total?.value.ToString() ?? "";
            this.homeValue.Text = game?.odds?.current?.total?.value.ToString() ?? "";
    
            float awayBetPerc = (float)(game.odds?.current?.total?.parity?.under ?? 0.5);
            float homeBetPerc = (float)(game.odds?.current?.total?.parity?.over ?? 0.5);
    
            if (awayBetPerc < 0.04f)
            {
                awayBetPerc = 0.04f;
                homeBetPerc = 0.96f;
            }
            else if (homeBetPerc < 0.04f)
            {
                homeBetPerc = 0.04f;
                awayBetPerc = 0.96f;
            }
    
            ConstraintSet constraintSet = new ConstraintSet();
            constraintSet.Clone(this.constraintParent);
            var ids = new int[] { VelriDor.Android.Resource.Id.spread_home_percent, VelriDor.Android.Resource.Id.away_bet_bar, VelriDor.Android.Resource.Id.home_bet_bar, VelriDor.Android.Resource.Id.spread_away_percent };
            var weights = new float[] { .1f, awayBetPerc, homeBetPerc, .1f };            
            constraintSet.CreateHorizontalChain(0, 1, 0, 2, ids, weights, 0);
            constraintSet.ApplyTo(this.constraintParent);
        }
    
        /// <summary>
        /// Tints the home header's right-half border shapes with the team's primary and secondary
        /// colors. Each color falls back to a fixed default on its own, and null colors use both
        /// defaults. Supplied strings must be accepted by Color.ParseColor, or it throws.
        /// </summary>
        private void SetHomeHeaderColors(SAOColors homeColors)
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
    
            // The drawables come from the activity, so this needs the fragment to be attached when
            // BindView runs.
            Drawable primaryHomeShape = ContextCompat.GetDrawable(this.Activity, VelriDor.Android.Resource.Drawable.right_half_border);
            DrawableCompat.SetTint(primaryHomeShape, Color.ParseColor(primaryColor));
            this.homeDecorationPrimary.SetBackgroundDrawable(primaryHomeShape);
    
            Drawable secondaryHomeShape = ContextCompat.GetDrawable(this.Activity, VelriDor.Android.Resource.Drawable.right_half_border_secondary);
            DrawableCompat.SetTint(secondaryHomeShape, Color.ParseColor(secondaryColor));
            this.homeDecorationSecondary.SetBackgroundDrawable(secondaryHomeShape);
        }
    
        /// <summary>
        /// Away counterpart of SetHomeHeaderColors, using the left-half border shapes and its own
        /// default colors.
        /// </summary>
        private void SetAwayHeaderColors(SAOColors awayColors)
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
    
            Drawable primaryAwayShape = ContextCompat.GetDrawable(this.Activity, VelriDor.Android.Resource.Drawable.left_half_border);
            DrawableCompat.SetTint(primaryAwayShape, Color.ParseColor(primaryColor));
            this.awayDecorationPrimary.SetBackgroundDrawable(primaryAwayShape);
    
            Drawable secondaryAwayShape = ContextCompat.GetDrawable(this.Activity, VelriDor.Android.Resource.Drawable.left_half_border_secondary);
            DrawableCompat.SetTint(secondaryAwayShape, Color.ParseColor(secondaryColor));
            this.awayDecorationSecondary.SetBackgroundDrawable(secondaryAwayShape);
        }
    
        /// <summary>
        /// Ignores anything that is not a Splits or that has no games. Otherwise it binds only the
        /// first game, always as a spread, together with the user's books taken from the same
        /// object.
        /// </summary>
        public void OnChanged(Java.Lang.Object p0)
        {
            if (p0 is Splits splits)
            {
                if (splits != null)
                {
                    if (splits.games?.Count > 0)
                    {
                        var game = splits?.games?[0];
                        this.BindView("spread", game, splits.myBooks);
                    }
                }
            }
        }
    
        /// <summary>
        /// Each of the three registered views leads to the same destination; the view argument is
        /// not used.
        /// </summary>
        public void OnClick(View v)
        {
            this.navController.Navigate(Resource.Id.laSplits);
        }
    }
}
