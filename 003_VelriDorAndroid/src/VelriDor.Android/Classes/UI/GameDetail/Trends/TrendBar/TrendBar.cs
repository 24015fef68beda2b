/*
 * Renders one betting market of a game (spread, moneyline or total) as two split bars, one for bet
 * share and one for money share, plus line values and best-odds rows for the away and home (or
 * under and over) sides. Every constructor inflates the layout and caches its child views in
 * fields, and every later call depends on them. Each public Set...Data method fills the labels,
 * tints the bars' layer drawables with team colors and white buttons, then calls a bet-bar and a
 * money-bar helper and, when the data allow, a best-odds helper. The bar helpers clone
 * constraintParent's constraints into a ConstraintSet, rebuild a four-view horizontal chain
 * weighted by the share fractions, and apply it back, so each call replaces the previous split.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Core.Graphics.Drawable;
using Bumptech.Glide;
using Firebase.Crashlytics;
using Java.Lang;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using Console = System.Console;
using Exception = System.Exception;
using Math = System.Math;
using NumberFormatException = Java.Lang.NumberFormatException;

namespace VelriDor.Android.Classes.UI.GameDetail.Trends.TrendBar
{
    /// <summary>
    /// Custom ConstraintLayout filled from view_trend_bar; a later Set...Data call overwrites the
    /// texts, tints and chain weights that it reaches, leaving the rest as an earlier call set
    /// them.
    /// </summary>
    public class TrendBar : ConstraintLayout
    {
        /// <summary>
        /// Layer ids looked up with FindDrawableByLayerId inside each bar's LayerDrawable: the
        /// background layer gets the team color and the button layer is tinted white. The home pair
        /// is used for both home bars and the away pair for both away bars.
        /// </summary>
        private const int HomeBarBackgroundLayerId = 2131427938;
        private const int HomeBarButtonLayerId = 2131427980;
        private const int AwayBarBackgroundLayerId = 2131427453;
        private const int AwayBarButtonLayerId = 2131427500;

        /// <summary>
        /// Inflate with this view as root attaches the layout to this TrendBar and returns it, so
        /// the lookups in Init search this view's own children.
        /// </summary>
        private View rootView;
        /// <summary>
        /// Inner layout whose constraints every bar helper clones, rewrites and applies back; the
        /// chained views are positioned among its children.
        /// </summary>
        private ConstraintLayout constraintParent;
        /// <summary>
        /// Bet and money bars are ImageViews whose drawables are tinted through the layer ids above
        /// when they are LayerDrawables.
        /// </summary>
        private ImageView awayBetBar;
        private ImageView homeBetBar;
        private TextView homeBetPercentage;
        private TextView awayBetPercentage;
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
        /// Best-odds row views: for spread and moneyline the away row gets the top book, while for
        /// totals it holds the under side taken from the bottom book.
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
        /// Groups switched to Invisible when both sides of a bar are zero; Invisible keeps their
        /// space in the layout. No method in this class makes them visible again, so a hidden group
        /// stays hidden for later calls on the same view.
        /// </summary>
        private Group betPercentGroup;
        private Group moneyPercentGroup;
        private int maxValue = 100;
        private int minValue;
        private int currentValue = 50;
        /// <summary>
        /// Read from the TrendBar_height attribute only by the three-argument constructor; with the
        /// other constructors, or when the attribute is absent, it keeps 0.
        /// </summary>
        private int barHeight;
        /// <summary>
        /// Used for Glide image loads in the best-odds helpers; assigned at the end of Init, after
        /// the view lookups.
        /// </summary>
        private Context context;
        /// <summary>
        /// Code-only constructor; it inflates and caches the children but reads no attributes.
        /// </summary>
        public TrendBar(Context context) :
            base(context)
        {
            Init(context);
        }

        /// <summary>
        /// Layout-inflation constructor; attrs reach the base class, but height is not read here.
        /// </summary>
        public TrendBar(Context context, IAttributeSet attrs) :
            base(context, attrs)
        {
            Init(context);
        }

        public TrendBar(Context context, IAttributeSet attrs, int defStyleAttr) :
            base(context, attrs, defStyleAttr)
        {
            Init(context);
            // Runs after Init, so the children already exist; the height dimension is converted to
            // whole pixels, with 0 when unset.
            var a = context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.TrendBar, 0, 0);
            barHeight = a.GetDimensionPixelSize(Resource.Styleable.TrendBar_height, 0);
        }

        private void Init(Context context)
        {
            rootView = Inflate(context, Resource.Layout.view_trend_bar, this);

            // If inflation yields nothing, every view field and context stay null, and any later
            // Set...Data call with a non-null game throws on the first field it touches.
            if (rootView == null)
                return;

            // FindViewById returns null for an id absent from view_trend_bar, and that field then
            // stays null.
            bestAwayLabel = rootView.FindViewById<TextView>(Resource.Id.awayBestTitle);
            bestHomeLabel = rootView.FindViewById<TextView>(Resource.Id.homeBestTitle);
            bestAwayBet = rootView.FindViewById<TextView>(Resource.Id.awayBestBet);
            bestAwayValue = rootView.FindViewById<TextView>(Resource.Id.awayBestValue);
            bestAwayBookLogo = rootView.FindViewById<ImageView>(Resource.Id.awayBestLogo);
            bestHomeBet = rootView.FindViewById<TextView>(Resource.Id.homeBestBet);
            bestHomeValue = rootView.FindViewById<TextView>(Resource.Id.homeBestValue);
            bestHomeBookLogo = rootView.FindViewById<ImageView>(Resource.Id.homeBestLogo);
            awayMoneyBar = rootView.FindViewById<ImageView>(Resource.Id.awayMoneyBar);
            homeMoneyBar = rootView.FindViewById<ImageView>(Resource.Id.homeMoneyBar);
            awayMoneyPercentage = rootView.FindViewById<TextView>(Resource.Id.awayMoneyPercentage);
            homeMoneyPercentage = rootView.FindViewById<TextView>(Resource.Id.homeMoneyPercentage);
            awayBetBar = rootView.FindViewById<ImageView>(Resource.Id.awayBar);
            homeBetBar = rootView.FindViewById<ImageView>(Resource.Id.homeBar);
            betType = rootView.FindViewById<TextView>(Resource.Id.betType);
            awayBetPercentage = rootView.FindViewById<TextView>(Resource.Id.awayBetPercentage);
            homeBetPercentage = rootView.FindViewById<TextView>(Resource.Id.homeBetPercentage);
            homeTeam = rootView.FindViewById<TextView>(Resource.Id.homeName);
            awayTeam = rootView.FindViewById<TextView>(Resource.Id.awayName);
            homeValue = rootView.FindViewById<TextView>(Resource.Id.homeValue);
            awayValue = rootView.FindViewById<TextView>(Resource.Id.awayValue);
            constraintParent = rootView.FindViewById<ConstraintLayout>(Resource.Id.cl_parent);
            moneyPercentGroup = rootView.FindViewById<Group>(Resource.Id.moneyPercentGroup);
            betPercentGroup = rootView.FindViewById<Group>(Resource.Id.betPercentGroup);
            // Stored last, so it is set only when inflation succeeded.
            this.context = context;
        }

        /// <summary>
        /// Fills the widget for the point-spread market. A null game changes nothing. Otherwise the
        /// bet percentages come first, then the line values from the first movement, team hashtags,
        /// both bar splits, the bar tints and finally the best-spread rows. Early returns inside
        /// the try stop this partway and leave the later parts as a previous call set them.
        /// </summary>
        public void SetSpreadData(SAOGame game, Dictionary<string, SAOBookObject> myBooks)
        {
            if (game == null)
                return;

            betType.Text = "SPREAD";

            if (game?.odds?.current?.spread?.parity?.home != null && game?.odds?.current?.spread?.parity?.away != null)
            {
                // Parity is a 0 to 1 fraction scaled to a whole percent, and Math.Round defaults
                // to round-half-to-even: 0.625 gives 62.5, then 62, shown as "62%", while 0.634
                // shows "63%".
                homeBetPercentage.Text = Math.Round((double) game?.odds?.current?.spread?.parity?.home * 100) + "%";
                awayBetPercentage.Text = Math.Round((double) game?.odds?.current?.spread?.parity?.away * 100) + "%";
            }
            else
            {
                // Missing parity on either side shows 0% on both, although SetSpreadBetBar still
                // splits the bars evenly from its 0.5 defaults.
                homeBetPercentage.Text = "0%";
                awayBetPercentage.Text = "0%";
            }

            // Only NullReferenceException is caught below; other exceptions, such as ParseColor
            // rejecting a color string, reach the caller.
            try
            {
                // The line value comes from movements[0], not from odds.current; an empty or
                // missing list skips the value labels and leaves their old text.
                if (game?.odds?.movements != null && game != null && game.odds?.movements?.Count > 0)
                {
                    var value = game?.odds?.movements?[0]?.spread?.value;
                    // A missing value becomes 0, so a spread without a value shows "-0" and "+0"
                    // when a favorite is known.
                    double dValue = value ?? 0;
                    string away = "";
                    string home = "";

                    // A first movement without a spread ends the whole method here, before team
                    // names, bars, tints and best odds are set.
                    if (game?.odds?.movements?[0]?.spread == null)
                        return;

                    // Signs follow the favorite: with value 3.5 and favorite "away", away shows
                    // "-3.5" and home "+3.5", and any other non-null favorite swaps them. A null
                    // favorite leaves both strings empty, blanking the labels.
                    if (DataManager.Manager.getFavorite(game.odds?.movements?[0]?.spread) != null)
                    {
                        if (DataManager.Manager.getFavorite(game.odds?.movements?[0]?.spread).Equals("away"))
                        {
                            away = "-" + dValue;
                            home = "+" + dValue;
                        }
                        else
                        {
                            away = "+" + dValue;
                            home = "-" + dValue;
                        }
                    }

                    homeValue.Text = home;
                    awayValue.Text = away;
                }

                // Team hashtags fall back to empty text when a team or its hashtag is missing.
                homeTeam.Text = game.home?.hashtag ?? "";
                awayTeam.Text = game.away?.hashtag ?? "";

                // Without current odds the bars, tints and best odds are all skipped.
                if (game.odds?.current == null)
                    return;

                // The bet chain is applied before the money chain; each helper clones the
                // constraints as they stand, so the money helper keeps the bet helper's changes.
                SetSpreadBetBar(game);
                SetSpreadMoneyBar(game);

                // Tinting is nested: the away bet bar and both money bars are tinted only when
                // this drawable is a LayerDrawable and game.home is non-null, and the money bars
                // also need the away bet bar's drawable to be a LayerDrawable.
                if (homeBetBar.Drawable is LayerDrawable homeBetBarDrawable)
                {
                    //cast to <LayerDrawable> drawable to get nested drawable
                    //get the background <drawable> by reference
                    Drawable background = homeBetBarDrawable.FindDrawableByLayerId(HomeBarBackgroundLayerId);

                    if (game.home != null)
                    {
                        // ParseColor needs a recognizable color string such as "#RRGGBB"; a null
                        // primary color leaves the background's existing tint.
                        if(game.home?.colors?.primary != null)
                            //set th custom Brand color as tint for background
                            DrawableCompat.SetTint(background, global::Android.Graphics.Color.ParseColor(game.home.colors.primary));

                        //set the button color to white              
                        DrawableCompat.SetTint(homeBetBarDrawable.FindDrawableByLayerId(HomeBarButtonLayerId),
                            global::Android.Graphics.Color.White);

                        //cast to <LayerDrawable> drawable to get nested drawable
                        //get the inner <drawable>   
                        if (awayBetBar.Drawable is LayerDrawable awayBetBarDrawable)
                        {
                            //get the background <drawable> by reference
                            Drawable awayBackground = awayBetBarDrawable.FindDrawableByLayerId(AwayBarBackgroundLayerId);

                            if (game.away?.colors?.primary != null)
                                //set th custom Brand color as tint for background
                                DrawableCompat.SetTint(awayBackground,
                                global::Android.Graphics.Color.ParseColor(game.away.colors.primary));

                            //set the button color to white          
                            DrawableCompat.SetTint(awayBetBarDrawable.FindDrawableByLayerId(AwayBarButtonLayerId), global::Android.Graphics.Color.White);

                            //cast to <LayerDrawable> drawable to get nested drawable
                            //get the inner <drawable>   
                            if (homeMoneyBar.Drawable is LayerDrawable homeMoneyBarDrawable)
                            {
                                //get the background <drawable> by reference
                                Drawable homeMoneyBackground = homeMoneyBarDrawable.FindDrawableByLayerId(HomeBarBackgroundLayerId);

                                // Home money bar reuses the home layer ids, so its drawable shares
                                // the bet bar's layer layout.
                                if (game.home?.colors?.primary != null)
                                    //set th custom Brand color as tint for background
                                    DrawableCompat.SetTint(homeMoneyBackground,
                                    global::Android.Graphics.Color.ParseColor(game.home.colors.primary));

                                //set the button color to white    
                                DrawableCompat.SetTint(homeMoneyBarDrawable.FindDrawableByLayerId(HomeBarButtonLayerId),
                                    global::Android.Graphics.Color.White);
                            }

                            if (awayMoneyBar.Drawable is LayerDrawable awayMoneyBarDrawable)
                            {
                                //get the background <drawable> by reference
                                Drawable awayMoneyBackground = awayMoneyBarDrawable.FindDrawableByLayerId(AwayBarBackgroundLayerId);

                                if (game.away?.colors?.primary != null)
                                    //set th custom Brand color as tint for background
                                    DrawableCompat.SetTint(awayMoneyBackground,
                                    global::Android.Graphics.Color.ParseColor(game.away.colors.primary));

                                //set the button color to white     
                                DrawableCompat.SetTint(awayMoneyBarDrawable.FindDrawableByLayerId(AwayBarButtonLayerId),
                                    global::Android.Graphics.Color.White);
                            }
                        }
                    }
                }

                // Runs inside the try, so a NullReferenceException from the best-odds lookup is
                // recorded rather than thrown.
                SetBestSpread(game, myBooks);
            }
            catch (NullReferenceException e)
            {
                // Only the exception message goes to Crashlytics, wrapped in a Java Throwable; the
                // view keeps whatever was set before the failure.
                FirebaseCrashlytics.Instance.RecordException(new Throwable($"SetSpreadData NPE: {e.Message}"));
            }
        }

        /// <summary>
        /// Fills the best-odds rows for the spread. getBestOdds returns a pair whose top book and
        /// odds feed the away row and whose bottom ones feed the home row. It is public and, when
        /// called on its own, handles no exceptions itself.
        /// </summary>
        public void SetBestSpread(SAOGame game, Dictionary<string, SAOBookObject> myBooks)
        {
            // Made visible because SetBestMoneyLine hides these rows, so a view switched from
            // moneyline back to spread needs them shown.
            bestAwayBet.Visibility = ViewStates.Visible;
            bestHomeBet.Visibility = ViewStates.Visible;
            bestAwayLabel.Text = "BEST AWAY";
            bestHomeLabel.Text = "BEST HOME";

            var pair = DataManager.Manager.getBestOdds(game?.odds?.current?.spread, myBooks, "spread");

            // Either book may be null; its logo then keeps the previous image and background.
            SAOBookObject topBookObj = pair.topBook.Value;
            SAOBookObject bottomBookObj = pair.bottomBook.Value;

            if (topBookObj != null)
            {
                // Glide loads the icon into the logo asynchronously, and the book's color string
                // becomes the logo's background behind it.
                if (topBookObj.icon != null)
                    Glide.With(context).Load(topBookObj.icon).Into(bestAwayBookLogo);

                if (topBookObj.color != null)
                    bestAwayBookLogo.SetBackgroundColor(
                        global::Android.Graphics.Color.ParseColor(topBookObj.color));
            }

            if (bottomBookObj != null)
            {
                if (bottomBookObj.icon != null)
                    Glide.With(context).Load(bottomBookObj.icon).Into(bestHomeBookLogo);

                if (bottomBookObj.color != null)
                    bestHomeBookLogo.SetBackgroundColor(
                        global::Android.Graphics.Color.ParseColor(bottomBookObj.color));
            }

            if (pair.top != null)
            {
                var topBookOdd = pair.top;

                // The away line's sign depends on the top odds' favorite: with value 3.5, "away"
                // gives "-3.5" and anything else, null included, gives "+3.5". The price gets "+"
                // only when positive, so 120 shows "+120" and -110 keeps its own minus.
                if ("away".Equals(DataManager.Manager.getFavorite(topBookOdd)))
                {
                    bestAwayValue.Text = "-" + topBookOdd.value.ToString();
                    bestAwayBet.Text = (topBookOdd.away > 0 ? "+" : "") + topBookOdd.away.ToString();
                }
                else
                {
                    bestAwayValue.Text = "+" + topBookOdd.value.ToString();
                    bestAwayBet.Text = (topBookOdd.away > 0 ? "+" : "") + topBookOdd.away.ToString();
                }
            }

            if (pair.bottom != null)
            {
                var bottomBookOdd = pair.bottom;

                // The home row mirrors this, testing for "home" as favorite and showing the bottom
                // odds' home price.
                if ("home".Equals(DataManager.Manager.getFavorite(bottomBookOdd)))
                {
                    bestHomeValue.Text = "-" + bottomBookOdd.value.ToString();
                    bestHomeBet.Text = (bottomBookOdd.home > 0 ? "+" : "") + bottomBookOdd.home.ToString();
                }
                else
                {
                    bestHomeValue.Text = "+" + bottomBookOdd.value.ToString();
                    bestHomeBet.Text = (bottomBookOdd.home > 0 ? "+" : "") + bottomBookOdd.home.ToString();
                }
            }
        }

        /// <summary>
        /// Writes the spread money-share percentages and reweights the money bar chain by the same
        /// shares.
        /// </summary>
        private void SetSpreadMoneyBar(SAOGame game)
        {
            // If either money share is missing both texts show 0%, yet the weights below default
            // the missing side to 0.5.
            if (game?.odds?.current?.spread?.parity?.home_money == null ||
                game?.odds?.current?.spread?.parity?.away_money == null)
            {
                homeMoneyPercentage.Text = "0%";
                awayMoneyPercentage.Text = "0%";
            }
            else
            {
                homeMoneyPercentage.Text = Math.Round((double) game?.odds?.current?.spread?.parity?.home_money * 100) + "%";
                awayMoneyPercentage.Text = Math.Round((double) game?.odds?.current?.spread?.parity?.away_money * 100) + "%";
            }

            // Cloning copies constraintParent's current constraints, so only the chain built below
            // changes when ApplyTo writes them back.
            ConstraintSet set = new ConstraintSet();
            set.Clone(constraintParent);

            // Chain order from left to right: home percentage label, away bar, home bar, away
            // percentage label; the outer labels get fixed 0.1 weights and the bars get the
            // shares.
            int[] anchorViews = new int[4];
            anchorViews[0] = Resource.Id.homeMoneyPercentage;
            anchorViews[1] = Resource.Id.awayMoneyBar;
            anchorViews[2] = Resource.Id.homeMoneyBar;
            anchorViews[3] = Resource.Id.awayMoneyPercentage;

            // A missing share defaults to 0.5, an even split.
            var awayMoney = game?.odds?.current?.spread?.parity?.away_money ?? 0.5;
            var homeMoney = game?.odds?.current?.spread?.parity?.home_money ?? 0.5;

            // Both shares at 0 hide the percentage group but still build the chain with zero bar
            // weights. Otherwise a side below 4% is raised to 0.04 and the other set to 0.96 so
            // the small bar stays visible: away 0.01 with home 0.99 becomes 0.04 and 0.96. Away is
            // tested first, so away 0.02 with home 0.01 also gives away 0.04.
            if (awayMoney == 0 && homeMoney == 0)
            {
                moneyPercentGroup.Visibility = ViewStates.Invisible;
            }
            else if (awayMoney < 0.04f)
            {
                awayMoney = 0.04f;
                homeMoney = 0.96f;
            }
            else if(homeMoney < 0.04f)
            {
                homeMoney = 0.04f;
                awayMoney = 0.96f;
            }

            try
            {

                float[] anchorWeights = new float[4];
                anchorWeights[0] = 0.1f; // weight for the relative anchor point
                // Printing with invariant culture keeps '.' as the decimal separator, which Java's
                // Float.parseFloat requires; a comma-decimal culture would otherwise make it throw
                // NumberFormatException.
                anchorWeights[1] = Java.Lang.Float.ParseFloat(awayMoney.ToString(CultureInfo.InvariantCulture) ?? "0"); // weight for the relative anchor point - increase up to 1 for view to shrink
                anchorWeights[2] = Java.Lang.Float.ParseFloat(homeMoney.ToString(CultureInfo.InvariantCulture) ?? "0"); // weight for the relative anchor point - increase up to 1 for view to expand
                anchorWeights[3] = 0.1f; // weight for the relative anchor point

                // ChainSpread stretches the chain between the parent's left and right edges, and
                // the weights share free width among match-constraint views: bar weights 0.3 and
                // 0.7 give the home bar about 2.3 times the away bar's width.
                set.CreateHorizontalChain(ConstraintSet.ParentId, ConstraintSet.Left, ConstraintSet.ParentId, ConstraintSet.Right, anchorViews, anchorWeights, ConstraintSet.ChainSpread);
                set.ApplyTo(constraintParent);
            }
            catch (NumberFormatException nfe)
            {
                // A parse failure is only logged; ApplyTo is skipped, so the previous layout
                // stays.
                Console.WriteLine(nfe);
            }
        }

        /// <summary>
        /// Reweights the spread bet-share chain from parity home and away; the matching percentage
        /// texts are written by SetSpreadData, not here.
        /// </summary>
        private void SetSpreadBetBar(SAOGame game)
        {
            ConstraintSet set = new ConstraintSet();
            set.Clone(constraintParent);

            int[] anchorViews = new int[4];
            anchorViews[0] = Resource.Id.homeBetPercentage;
            anchorViews[1] = Resource.Id.awayBar;
            anchorViews[2] = Resource.Id.homeBar;
            anchorViews[3] = Resource.Id.awayBetPercentage;

            try
            {
                // Despite the variable names these are bet shares; missing values default to 0.5,
                // and the zero and 4% rules match the money bar.
                var awayMoney = game?.odds?.current?.spread?.parity?.away ?? 0.5;
                var homeMoney = game?.odds?.current?.spread?.parity?.home ?? 0.5;

                if (awayMoney == 0 && homeMoney == 0)
                {
                    betPercentGroup.Visibility = ViewStates.Invisible;
                }
                else if (awayMoney < 0.04f)
                {
                    awayMoney = 0.04f;
                    homeMoney = 0.96f;
                }
                else if (homeMoney < 0.04f)
                {
                    homeMoney = 0.04f;
                    awayMoney = 0.96f;
                }

                float[] anchorWeights = new float[4];
                anchorWeights[0] = 0.1f; // weight for the relative anchor point
                anchorWeights[1] = Java.Lang.Float.ParseFloat(awayMoney.ToString(CultureInfo.InvariantCulture) ?? "0"); // weight for the relative anchor point - increase up to 1 for view to shrink
                anchorWeights[2] = Java.Lang.Float.ParseFloat(homeMoney.ToString(CultureInfo.InvariantCulture) ?? "0"); // weight for the relative anchor point - increase up to 1 for view to expand
                anchorWeights[3] = 0.1f; // weight for the relative anchor point

                set.CreateHorizontalChain(ConstraintSet.ParentId, ConstraintSet.Left, ConstraintSet.ParentId, ConstraintSet.Right, anchorViews, anchorWeights, ConstraintSet.ChainSpread);
                set.ApplyTo(constraintParent);
            }
            catch (NumberFormatException nfe)
            {
                Console.WriteLine(nfe);
            }
        }

        /// <summary>
        /// Fills the widget for the moneyline market. Unlike the spread path it has no try/catch,
        /// tints each bar independently, and shows current moneyline prices as the line values.
        /// When either bet share is missing it returns before the bars and best-odds rows, which
        /// keep what a previous call set.
        /// </summary>
        public void SetMoneyLineData(SAOGame game, Dictionary<string, SAOBookObject> myBooks)
        {
            if (game == null)
                return;

            betType.Text = "MONEYLINE";

            // No empty-string fallback here; a missing team or hashtag passes null, which a
            // TextView shows as empty text.
            homeTeam.Text = game?.home?.hashtag;
            awayTeam.Text = game?.away?.hashtag;

            // Each bar is checked separately, so a drawable that is not a LayerDrawable skips only
            // its own tint.
            if (homeBetBar.Drawable is LayerDrawable homeBetBarDrawable)
            {
                Drawable homeBackground = homeBetBarDrawable.FindDrawableByLayerId(HomeBarBackgroundLayerId);

                if (game.home?.colors?.primary != null)
                    DrawableCompat.SetTint(homeBackground, global::Android.Graphics.Color.ParseColor(game.home.colors.primary));
            }

            if (homeBetBar.Drawable is LayerDrawable homeBetBarDrawable2)
            {
                DrawableCompat.SetTint(homeBetBarDrawable2.FindDrawableByLayerId(HomeBarButtonLayerId), global::Android.Graphics.Color.White);
            }

            if (awayBetBar.Drawable is LayerDrawable awayBetBarDrawable)
            {
                Drawable awayBackground = awayBetBarDrawable.FindDrawableByLayerId(AwayBarBackgroundLayerId);

                if (game.away?.colors?.primary != null)
                    DrawableCompat.SetTint(awayBackground, global::Android.Graphics.Color.ParseColor(game.away.colors.primary));
            }

            if (awayBetBar.Drawable is LayerDrawable awayBetBarDrawable2)
            {
                DrawableCompat.SetTint(awayBetBarDrawable2.FindDrawableByLayerId(AwayBarButtonLayerId), global::Android.Graphics.Color.White);
            }

            if (homeMoneyBar.Drawable is LayerDrawable homeMoneyBarDrawable)
            {
                Drawable homeMoneyBackground = homeMoneyBarDrawable.FindDrawableByLayerId(HomeBarBackgroundLayerId);

                if (game.home?.colors?.primary != null)
                    DrawableCompat.SetTint(homeMoneyBackground, global::Android.Graphics.Color.ParseColor(game.home.colors.primary));
            }

            if (homeMoneyBar.Drawable is LayerDrawable homeMoneyBarDrawable2)
            {
                DrawableCompat.SetTint(homeMoneyBarDrawable2.FindDrawableByLayerId(HomeBarButtonLayerId),
                    global::Android.Graphics.Color.White);
            }

            if (awayMoneyBar.Drawable is LayerDrawable awayMoneyBarDrawable)
            {
                Drawable awayMoneyBackground = awayMoneyBarDrawable.FindDrawableByLayerId(AwayBarBackgroundLayerId);

                if (game.away?.colors?.primary != null)
                    DrawableCompat.SetTint(awayMoneyBackground, global::Android.Graphics.Color.ParseColor(game.away.colors.primary));
            }

            if (awayMoneyBar.Drawable is LayerDrawable awayMoneyBarDrawable2)
            {
                DrawableCompat.SetTint(awayMoneyBarDrawable2.FindDrawableByLayerId(AwayBarButtonLayerId), global::Android.Graphics.Color.White);
            }

            // Prices missing from current odds show "0"; a positive price gets a leading "+", so
            // 150 shows "+150" and -170 shows "-170".
            var awayValue1 = game?.odds?.current?.moneyline?.away ?? 0;
            var awayFinalValue = awayValue1.ToString();
            if (awayValue1 > 0)
                awayFinalValue = "+" + awayValue1;
            awayValue.Text = awayFinalValue;
            var homeValue1 = game?.odds?.current?.moneyline?.home ?? 0;
            var homeFinalValue = homeValue1.ToString();
            if (homeValue1 > 0)
                homeFinalValue = "+" + homeValue1;

            homeValue.Text = homeFinalValue;

            // Only bet shares are required here; missing money shares are handled inside
            // SetMoneyLineMoneyBar.
            if (game?.odds?.current?.moneyline?.parity?.home == null ||
                game?.odds?.current?.moneyline?.parity?.away == null)
                return;

            SetMoneyLineBetBar(game);
            SetMoneyLineMoneyBar(game);
            SetBestMoneyLine(game, myBooks);
        }

        /// <summary>
        /// Fills the moneyline best-odds rows from getBestOdds: the top book and away price go to
        /// the away row, the bottom book and home price to the home row. A moneyline has no
        /// separate line, so the price goes into the value text and the bet texts are hidden.
        /// </summary>
        private void SetBestMoneyLine(SAOGame game, Dictionary<string, SAOBookObject> myBooks)
        {
            // Invisible rather than Gone, so the rows keep their space; SetBestSpread and
            // SetBestTotal make them visible again.
            bestAwayBet.Visibility = ViewStates.Invisible;
            bestHomeBet.Visibility = ViewStates.Invisible;
            bestAwayLabel.Text = "BEST AWAY";
            bestHomeLabel.Text = "BEST HOME";

            var pair = DataManager.Manager.getBestOdds(game?.odds?.current?.moneyline, myBooks, "moneyline");

            var topBookObj = pair.topBook.Value;
            var bottomBookObj = pair.bottomBook.Value;

            if (topBookObj != null)
            {
                if (topBookObj.icon != null)
                    Glide.With(context).Load(topBookObj.icon).Into(bestAwayBookLogo);

                if (topBookObj.color != null)
                    bestAwayBookLogo.SetBackgroundColor(
                        global::Android.Graphics.Color.ParseColor(topBookObj.color));
            }

            if (bottomBookObj != null)
            {
                if (bottomBookObj.icon != null)
                    Glide.With(context).Load(bottomBookObj.icon).Into(bestHomeBookLogo);

                if (bottomBookObj.color != null)
                    bestHomeBookLogo.SetBackgroundColor(
                        global::Android.Graphics.Color.ParseColor(bottomBookObj.color));
            }

            if (pair.top != null)
            {
                var topBookOdd = pair.top;

                // Positive prices get a "+", so 135 shows "+135" while -150 shows "-150".
                if (topBookOdd.away > 0)
                {
                    bestAwayValue.Text = "+" + topBookOdd?.away.ToString();
                }
                else
                {
                    bestAwayValue.Text = topBookOdd?.away.ToString() ?? "";
                }
            }

            if (pair.bottom != null)
            {
                var bottomBookOdd = pair.bottom;

                if (bottomBookOdd.home > 0)
                {
                    bestHomeValue.Text = "+" + bottomBookOdd.home;
                }
                else
                {
                    bestHomeValue.Text = bottomBookOdd.home.ToString() ?? "";
                }
            }
        }

        /// <summary>
        /// Writes moneyline money-share percentages and reweights the money chain; the shares are
        /// cast to float and used as weights directly, without the string round trip the spread
        /// helpers use.
        /// </summary>
        private void SetMoneyLineMoneyBar(SAOGame game)
        {
            if (game?.odds?.current?.moneyline?.parity?.home_money == null ||
                game?.odds?.current?.moneyline?.parity?.away_money == null)
            {
                homeMoneyPercentage.Text = "0%";
                awayMoneyPercentage.Text = "0%";
            }
            else
            {
                homeMoneyPercentage.Text = Math.Round((double) game?.odds?.current?.moneyline?.parity?.home_money * 100) +
                                           "%";
                awayMoneyPercentage.Text = Math.Round((double) game?.odds?.current?.moneyline?.parity?.away_money * 100) +
                                           "%";
            }
            // Missing shares default to 0 here, not 0.5. With both missing the group is hidden;
            // with one missing the 4% rule applies, so away 0.6 with home missing becomes away
            // 0.96 and home 0.04 while both texts read 0%.
            var awayVal1 = (float) (game.odds?.current?.moneyline?.parity?.away_money ?? 0);
            var homeVal1 = (float) (game.odds?.current?.moneyline?.parity?.home_money ?? 0);

            if (awayVal1 == 0 && homeVal1 == 0)
            {
                moneyPercentGroup.Visibility = ViewStates.Invisible;
            }
            else if (awayVal1 < 0.04f)
            {
                awayVal1 = 0.04f;
                homeVal1 = 0.96f;
            }
            else if (homeVal1 < 0.04f)
            {
                homeVal1 = 0.04f;
                awayVal1 = 0.96f;
            }


            ConstraintSet set = new ConstraintSet();
            set.Clone(constraintParent);

            int[] anchorViews = new int[4];
            anchorViews[0] = Resource.Id.homeMoneyPercentage;
            anchorViews[1] = Resource.Id.awayMoneyBar;
            anchorViews[2] = Resource.Id.homeMoneyBar;
            anchorViews[3] = Resource.Id.awayMoneyPercentage;

            // Weights match anchorViews by index: index 1 is the away bar and index 2 the home
            // bar.
            float[] anchorWeights = new float[4];
            anchorWeights[0] = 0.1f;
            anchorWeights[1] = awayVal1;
            anchorWeights[2] = homeVal1;
            anchorWeights[3] = 0.1f;

            set.CreateHorizontalChain(ConstraintSet.ParentId, ConstraintSet.Left, ConstraintSet.ParentId, ConstraintSet.Right, anchorViews, anchorWeights,
                ConstraintSet.ChainSpread);
            set.ApplyTo(constraintParent);
        }

        /// <summary>
        /// Writes moneyline bet-share percentages and reweights the bet chain with the same 0
        /// default, zero check and 4% floor as the money bar.
        /// </summary>
        private void SetMoneyLineBetBar(SAOGame game)
        {
            if (game?.odds?.current?.moneyline?.parity?.home == null ||
                game?.odds?.current?.moneyline?.parity?.away == null)
            {
                homeBetPercentage.Text = "0%";
                awayBetPercentage.Text = "0%";
            }
            else
            {
                homeBetPercentage.Text = Math.Round((double) game?.odds?.current?.moneyline?.parity?.home * 100) + "%";
                awayBetPercentage.Text = Math.Round((double) game?.odds?.current?.moneyline?.parity?.away * 100) + "%";
            }

            // Weights and texts can differ: away 0.03 with home 0.97 gives weights 0.04 and 0.96
            // while the texts still read 3% and 97%.
            var awayVal = (float) (game.odds?.current?.moneyline?.parity?.away ?? 0);
            var homeVal = (float) (game.odds?.current?.moneyline?.parity?.home ?? 0);

            if (awayVal == 0 && homeVal == 0)
            {
                betPercentGroup.Visibility = ViewStates.Invisible;
            }
            else if (awayVal < 0.04f)
            {
                awayVal = 0.04f;
                homeVal = 0.96f;
            }
            else if (homeVal < 0.04f)
            {
                homeVal = 0.04f;
                awayVal = 0.96f;
            }

            ConstraintSet set = new ConstraintSet();
            set.Clone(constraintParent);

            int[] anchorViews = new int[4];
            anchorViews[0] = Resource.Id.homeBetPercentage;
            anchorViews[1] = Resource.Id.awayBar;
            anchorViews[2] = Resource.Id.homeBar;
            anchorViews[3] = Resource.Id.awayBetPercentage;

            float[] anchorWeights = new float[4];
            anchorWeights[0] = 0.1f;
            anchorWeights[1] = awayVal;
            anchorWeights[2] = homeVal;
            anchorWeights[3] = 0.1f;

            set.CreateHorizontalChain(ConstraintSet.ParentId, ConstraintSet.Left, ConstraintSet.ParentId, ConstraintSet.Right, anchorViews, anchorWeights,
                ConstraintSet.ChainSpread);
            set.ApplyTo(constraintParent);
        }

        /// <summary>
        /// Fills the widget for the over/under total. Every row's home side is labelled OVER and
        /// its away side UNDER, but the bars are still tinted with the home and away team colors.
        /// Nothing here catches exceptions, so failures reach the caller.
        /// </summary>
        public void SetTotalData(SAOGame game, Dictionary<string, SAOBookObject> myBooks)
        {
            if (game == null)
                return;

            betType.Text = "TOTAL";
            homeTeam.Text = "OVER";
            awayTeam.Text = "UNDER";
            if (homeBetBar.Drawable is LayerDrawable homeBetBarDrawable)
            {
                Drawable homeBackground = homeBetBarDrawable.FindDrawableByLayerId(HomeBarBackgroundLayerId);
                if(game.home?.colors?.primary != null)
                    DrawableCompat.SetTint(homeBackground, global::Android.Graphics.Color.ParseColor(game.home.colors.primary));
            }

            // Unlike the pattern checks, this direct cast throws InvalidCastException when the
            // drawable is not a LayerDrawable, and a null drawable raises NullReferenceException.
            DrawableCompat.SetTint(
                ((LayerDrawable) homeBetBar.Drawable).FindDrawableByLayerId(HomeBarButtonLayerId),
                global::Android.Graphics.Color.White);
            if (awayBetBar.Drawable is LayerDrawable awayBetBarDrawable)
            {
                Drawable awayBackground = awayBetBarDrawable.FindDrawableByLayerId(AwayBarBackgroundLayerId);
                if(game.away?.colors?.primary != null)
                    DrawableCompat.SetTint(awayBackground, global::Android.Graphics.Color.ParseColor(game.away.colors.primary));
            }

            DrawableCompat.SetTint(
                ((LayerDrawable) awayBetBar.Drawable).FindDrawableByLayerId(AwayBarButtonLayerId),
                global::Android.Graphics.Color.White);

            if (homeMoneyBar.Drawable is LayerDrawable homeMoneyBarDrawable)
            {
                Drawable homeMoneyBackground = homeMoneyBarDrawable.FindDrawableByLayerId(HomeBarBackgroundLayerId);
                if(game.home?.colors?.primary != null)
                    DrawableCompat.SetTint(homeMoneyBackground, global::Android.Graphics.Color.ParseColor(game.home.colors.primary));
            }

            DrawableCompat.SetTint(
                ((LayerDrawable) homeMoneyBar.Drawable).FindDrawableByLayerId(HomeBarButtonLayerId),
                global::Android.Graphics.Color.White);
            if (awayMoneyBar.Drawable is LayerDrawable awayMoneyBarDrawable)
            {
                Drawable awayMoneyBackground = awayMoneyBarDrawable.FindDrawableByLayerId(AwayBarBackgroundLayerId);
                if(game.away?.colors?.primary != null)
                    DrawableCompat.SetTint(awayMoneyBackground, global::Android.Graphics.Color.ParseColor(game.away.colors.primary));
            }

            DrawableCompat.SetTint(
                ((LayerDrawable) awayMoneyBar.Drawable).FindDrawableByLayerId(AwayBarButtonLayerId),
                global::Android.Graphics.Color.White);

            // Bet bar, money bar and best-odds rows run unconditionally here, with no share
            // precondition like the moneyline path.
            SetTotalBetBar(game);
            SetTotalMoneyBar(game);
            SetBestTotal(game, myBooks);
        }

        /// <summary>
        /// Fills the total's best-odds rows with the mapping reversed from the other markets: the
        /// top book and over price go to the home row (BEST OVER), the bottom book and under price
        /// to the away row (BEST UNDER).
        /// </summary>
        private void SetBestTotal(SAOGame game, Dictionary<string, SAOBookObject> myBooks)
        {
            bestAwayBet.Visibility = ViewStates.Visible;
            bestHomeBet.Visibility = ViewStates.Visible;
            // Only this helper sets the labels' visibility; the other best-odds helpers change
            // their text alone.
            bestAwayLabel.Visibility = ViewStates.Visible;
            bestHomeLabel.Visibility = ViewStates.Visible;
            bestAwayLabel.Text = "BEST UNDER";
            bestHomeLabel.Text = "BEST OVER";

            var pair = DataManager.Manager.getBestOdds(game?.odds?.current?.total, myBooks, "total");

            var topBookObj = pair.topBook.Value;
            var bottomBookObj = pair.bottomBook.Value;

            if (topBookObj != null)
            {
                if (topBookObj.icon != null)
                    Glide.With(context).Load(topBookObj.icon).Into(bestHomeBookLogo);

                if (topBookObj.color != null)
                    bestHomeBookLogo.SetBackgroundColor(
                        global::Android.Graphics.Color.ParseColor(topBookObj.color));
            }

            if (bottomBookObj != null)
            {
                if (bottomBookObj.icon != null)
                    Glide.With(context).Load(bottomBookObj.icon).Into(bestAwayBookLogo);

                if (bottomBookObj.color != null)
                    bestAwayBookLogo.SetBackgroundColor(
                        global::Android.Graphics.Color.ParseColor(bottomBookObj.color));
            }

            if (pair.top != null)
            {
                var topBookOdd = pair.top;

                if (topBookOdd != null)
                {
                    // The line is prefixed with "o" or "u": a total of 47.5 with over price -110
                    // shows "o47.5" and "-110", while a price of 105 shows "+105".
                    bestHomeValue.Text = "o" + topBookOdd.value;
                    bestHomeBet.Text = (topBookOdd.over > 0 ? "+" : "") + topBookOdd.over.ToString() ?? "";
                }
            }

            if (pair.bottom != null)
            {
                var bottomBookOdd = pair.bottom;

                if (bottomBookOdd != null)
                {
                    bestAwayValue.Text = "u" + bottomBookOdd.value;
                    bestAwayBet.Text = (bottomBookOdd.under > 0 ? "+" : "") + bottomBookOdd.under.ToString() ?? "";
                }
            }
        }

        /// <summary>
        /// Writes over and under money shares to the home and away texts, repeats the total line on
        /// both value labels, and reweights the money chain.
        /// </summary>
        private void SetTotalMoneyBar(SAOGame game)
        {
            if (game?.odds?.current?.total?.parity?.over_money == null ||
                game?.odds?.current?.total?.parity?.under_money == null)
            {
                homeMoneyPercentage.Text = "0%";
                awayMoneyPercentage.Text = "0%";
            }
            else
            {
                homeMoneyPercentage.Text = Math.Round((double) game.odds.current.total.parity.over_money * 100) + "%";
                awayMoneyPercentage.Text = Math.Round((double) game.odds.current.total.parity.under_money * 100) + "%";
            }

            // Both value labels show the same total, such as 47.5, and SetTotalBetBar writes the
            // same texts before this runs; a missing total gives empty text.
            awayValue.Text = game.odds?.current?.total?.value.ToString() ?? "";
            homeValue.Text = game.odds?.current?.total?.value.ToString() ?? "";

            // Missing shares default to 0.5 here, unlike the 0 used by the moneyline helpers.
            var awayVal = (float) (game.odds?.current?.total?.parity?.under_money ?? 0.5);
            var homeVal = (float) (game.odds?.current?.total?.parity?.over_money ?? 0.5);

            if (awayVal == 0 && homeVal == 0)
            {
                moneyPercentGroup.Visibility = ViewStates.Invisible;
            }
            else if (awayVal < 0.04f)
            {
                awayVal = 0.04f;
                homeVal = 0.96f;
            }
            else if(homeVal < 0.04f)
            {
                homeVal = 0.04f;
                awayVal = 0.96f;
            }

            ConstraintSet set = new ConstraintSet();
            set.Clone(constraintParent);

            int[] anchorViews = new int[4];
            anchorViews[0] = Resource.Id.homeMoneyPercentage;
            anchorViews[1] = Resource.Id.awayMoneyBar;
            anchorViews[2] = Resource.Id.homeMoneyBar;
            anchorViews[3] = Resource.Id.awayMoneyPercentage;

            float[] anchorWeights = new float[4];
            anchorWeights[0] = 0.1f;
            anchorWeights[1] = awayVal;
            anchorWeights[2] = homeVal;
            anchorWeights[3] = 0.1f;

            set.CreateHorizontalChain(ConstraintSet.ParentId, ConstraintSet.Left, ConstraintSet.ParentId, ConstraintSet.Right, anchorViews, anchorWeights,
                ConstraintSet.ChainSpread);
            set.ApplyTo(constraintParent);
        }

        /// <summary>
        /// Writes over and under bet shares to the home and away percentage texts and reweights the
        /// bet chain; the 0.5 defaults, zero check and 4% floor match SetTotalMoneyBar.
        /// </summary>
        private void SetTotalBetBar(SAOGame game)
        {
            if (game?.odds?.current?.total?.parity?.over == null ||
                game?.odds?.current?.total?.parity?.under == null)
            {
                homeBetPercentage.Text = "0%";
                awayBetPercentage.Text = "0%";
            }
            else
            {
                homeBetPercentage.Text = Math.Round((double) game.odds.current.total.parity.over * 100) + "%";
                awayBetPercentage.Text = Math.Round((double) game.odds.current.total.parity.under * 100) + "%";
            }

            awayValue.Text = game.odds?.current?.total?.value.ToString() ?? "";
            homeValue.Text = game.odds?.current?.total?.value.ToString() ?? "";

            var awayVal = (float) (game.odds?.current?.total?.parity?.under ?? 0.5);
            var homeVal = (float) (game.odds?.current?.total?.parity?.over ?? 0.5);

            // Example: under 0.02 with over 0.98 gives weights 0.04 and 0.96; both at 0 hide the
            // group but still apply zero weights.
            if (awayVal == 0 && homeVal == 0)
            {
                betPercentGroup.Visibility = ViewStates.Invisible;
            }
            else if (awayVal < 0.04f)
            {
                awayVal = 0.04f;
                homeVal = 0.96f;
            }
            else if(homeVal < 0.04f)
            {
                homeVal = 0.04f;
                awayVal = 0.96f;
            }

            // The clone is taken afresh each call, so SetTotalMoneyBar, which runs next, builds on
            // the chain applied here.
            ConstraintSet set = new ConstraintSet();
            set.Clone(constraintParent);

            int[] anchorViews = new int[4];
            anchorViews[0] = Resource.Id.homeBetPercentage;
            anchorViews[1] = Resource.Id.awayBar;
            anchorViews[2] = Resource.Id.homeBar;
            anchorViews[3] = Resource.Id.awayBetPercentage;

            float[] anchorWeights = new float[4];
            anchorWeights[0] = 0.1f;
            anchorWeights[1] = awayVal;
            anchorWeights[2] = homeVal;
            anchorWeights[3] = 0.1f;

            set.CreateHorizontalChain(ConstraintSet.ParentId, ConstraintSet.Left, ConstraintSet.ParentId, ConstraintSet.Right, anchorViews, anchorWeights,
                ConstraintSet.ChainSpread);
            set.ApplyTo(constraintParent);
        }
    }
}
