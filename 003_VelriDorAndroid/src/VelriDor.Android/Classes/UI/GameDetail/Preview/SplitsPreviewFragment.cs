/*
 * Shows one game's betting splits for a single bet type. Two proportional bars give each side's
 * share of bets and of money, with their percentages, and a row shows the best available price
 * from the user's books. OnCreate takes the activity-scoped GameDetailViewModel, and OnViewCreated
 * looks up every view. The fragment then observes the view model's game LiveData only between
 * OnResume and OnPause. Each change runs OnChanged, which calls BindView. BindView hands off to a
 * per-type setter that fills labels, tints the bar layers with team colors, re-weights the bars
 * through a ConstraintSet chain and fills the best-odds row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using Bumptech.Glide;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using Console = System.Console;

namespace VelriDor.Android.Classes.UI.GameDetail.Preview
{
    /// <summary>
    /// Acts as its own LiveData observer and as the click listener for the shortcut button. All
    /// view fields are null until OnViewCreated runs, and the setters use them without null checks,
    /// so no Set or Bind call may come before the view exists.
    /// </summary>
    public class SplitsPreviewFragment : Fragment, IObserver, View.IOnClickListener
    {
        /// <summary>
        /// Set only by the one-argument constructor. When the fragment is built with the
        /// parameterless constructor it stays null and OnClick falls back to the parent fragments.
        /// </summary>
        private IShortcutClickListener shortcutClickListener;
        private GameDetailViewModel viewModel;
        private ConstraintLayout constraintParent;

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

        private TextView bestAwayBet;
        private TextView bestAwayValue;
        private ImageView bestAwayBookLogo;

        private TextView bestHomeBet;
        private TextView bestHomeValue;
        private ImageView bestHomeBookLogo;
        private TextView bestAwayLabel;
        private TextView bestHomeLabel;
        private TextView shortcut;

        /// <summary>
        /// Android recreates fragments through a public parameterless constructor, so a recreated
        /// instance has no shortcut listener of its own.
        /// </summary>
        public SplitsPreviewFragment()
        {
        }

        public SplitsPreviewFragment(IShortcutClickListener shortcutClickListener)
        {
            this.shortcutClickListener = shortcutClickListener;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The provider is keyed on the activity, so every fragment of the same activity asking
            // for GameDetailViewModel gets the same instance. RequireActivity throws if the
            // fragment is not attached.
            viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            return inflater.Inflate(Resource.Layout.game_detail_splits_preview, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            bestAwayLabel = view.FindViewById<TextView>(Resource.Id.best_away_label);
            bestHomeLabel = view.FindViewById<TextView>(Resource.Id.best_home_label);

            bestAwayBet = view.FindViewById<TextView>(Resource.Id.best_away_odds);
            bestAwayValue = view.FindViewById<TextView>(Resource.Id.best_away_value);
            bestAwayBookLogo = view.FindViewById<ImageView>(Resource.Id.best_away_bookmaker_logo);

            bestHomeBet = view.FindViewById<TextView>(Resource.Id.best_home_odds);
            bestHomeValue = view.FindViewById<TextView>(Resource.Id.best_home_value);
            bestHomeBookLogo = view.FindViewById<ImageView>(Resource.Id.best_home_bookmaker_logo);

            awayMoneyBar = view.FindViewById<ImageView>(Resource.Id.view_splits_away_money_bar);
            homeMoneyBar = view.FindViewById<ImageView>(Resource.Id.view_splits_home_money_bar);

            awayMoneyPercentage = view.FindViewById<TextView>(Resource.Id.view_splits_away_money_percentage);
            homeMoneyPercentage = view.FindViewById<TextView>(Resource.Id.view_splits_home_money_percentage);

            awayBetBar = view.FindViewById<ImageView>(Resource.Id.view_splits_away_bet_bar);
            homeBetBar = view.FindViewById<ImageView>(Resource.Id.view_splits_home_bet_bar);

            betType = view.FindViewById<TextView>(Resource.Id.view_splits_type);

            awayBetPercentage = view.FindViewById<TextView>(Resource.Id.view_splits_away_bet_percentage);
            homeBetPercentage = view.FindViewById<TextView>(Resource.Id.view_splits_home_bet_percentage);

            homeTeam = view.FindViewById<TextView>(Resource.Id.view_splits_home_team);
            awayTeam = view.FindViewById<TextView>(Resource.Id.view_splits_away_team);

            homeValue = view.FindViewById<TextView>(Resource.Id.view_splits_home_value);
            awayValue = view.FindViewById<TextView>(Resource.Id.view_splits_away_value);

            // The ConstraintLayout whose constraints the bar methods clone, re-chain and apply
            // back; all four bars and their percentage labels must be its direct children for the
            // chain ids to resolve.
            constraintParent = view.FindViewById<ConstraintLayout>(Resource.Id.constraint_details_splits);

            shortcut = view.FindViewById<TextView>(Resource.Id.splits_see_all_button);

            // Routes taps on the "see all" view to OnClick below.
            shortcut.SetOnClickListener(this);
        }

        public override void OnResume()
        {
            base.OnResume();
            // Observing here and removing in OnPause keeps updates to the resumed state. A
            // LiveData observer that becomes active is sent the current value if one is set, so
            // each resume triggers a rebind through OnChanged.
            viewModel.liveDataGames.Observe(this, this);
        }

        public override void OnPause()
        {
            base.OnPause();
            viewModel.liveDataGames.RemoveObserver(this);
        }

        public void BindView(string betType, SAOGame saoGame, List<SAOBookObject> myBooks)
        {
            // The bet-type label is hidden for every type, though each setter still writes its
            // text.
            this.betType.Visibility = ViewStates.Gone;
            // Matching is exact and case-sensitive. Any other string returns with the views left
            // as they were, apart from the hidden label.
            switch (betType)
            {
                case "spread":
                    SetSpreadData(saoGame, myBooks);
                    break;
                case "total":
                    SetTotalData(saoGame, myBooks);
                    break;
                case "moneyline":
                    SetMoneyLineData(saoGame, myBooks);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Fills the spread view: signed line values, team names, both bars, bar colors and the
        /// best spread. With no current odds only the texts change, and bars, colors and best row
        /// keep their previous state.
        /// </summary>
        public void SetSpreadData(SAOGame game, List<SAOBookObject> myBooks)
        {
            if (game == null)
                return;

            betType.Text = "SPREAD";

            // Falls back to 0 when any link in the chain is null.
            double value = game?.odds?.current?.spread?.value ?? 0;
            string away = "";
            string home = "";

            // getFavorite names the favored side. When it returns null, both value texts stay
            // empty. The favored side gets a minus and the other a plus: with value 3.5 and "away"
            // favored, away shows "-3.5" and home "+3.5".
            if (DataManager.Manager.getFavorite(game?.odds?.current?.spread) != null)
            {
                if (DataManager.Manager.getFavorite(game?.odds?.current?.spread).Equals("away"))
                {
                    away = "-" + value;
                    home = "+" + value;
                }
                else
                {
                    away = "+" + value;
                    home = "-" + value;
                }
            }

            homeValue.Text = home;
            awayValue.Text = away;

            // Missing teams or hashtags show as empty text rather than null.
            homeTeam.Text = game.home?.hashtag ?? "";
            awayTeam.Text = game.away?.hashtag ?? "";

            if (game.odds?.current != null)
            {
                // Percentages and bar widths are set before the colors. Both methods clone the
                // parent's current constraints, so the second keeps the first one's chain.
                SetSpreadBetBar(game);
                SetSpreadMoneyBar(game);

                // The tints are nested. The away bet bar and both money bars are recolored only
                // when the home bet bar holds a LayerDrawable and both teams are present. A
                // missing primary color uses the fallback string. Color.ParseColor throws
                // IllegalArgumentException for a string it cannot read.
                if (homeBetBar.Drawable is LayerDrawable homeBetLayerDrawable)
                {
                    Drawable drawable = homeBetLayerDrawable.FindDrawableByLayerId(Resource.Id.bet_bar_home_bar);

                    if (game.home != null)
                    {
                        DrawableCompat.SetTint(drawable, Color.ParseColor(game.home?.colors?.primary ?? "#1a155c"));
                        // The text-container layer is always tinted white so the percentage label
                        // over the bar keeps a fixed background.
                        DrawableCompat.SetTint(homeBetLayerDrawable.FindDrawableByLayerId(Resource.Id.bet_bar_home_text_container), Color.White);

                        if (awayBetBar.Drawable is LayerDrawable layerDrawable1)
                        {
                            Drawable drawable1 = layerDrawable1.FindDrawableByLayerId(Resource.Id.bet_bar_away_bar);
                            if (game.away != null)
                            {
                                DrawableCompat.SetTint(drawable1, Color.ParseColor(game.away?.colors?.primary ?? "#cf4845"));
                                DrawableCompat.SetTint(layerDrawable1.FindDrawableByLayerId(Resource.Id.bet_bar_away_text_container), Color.White);

                                //Money Bar
                                if (homeMoneyBar.Drawable is LayerDrawable homeMoneyLayerDrawable1)
                                {
                                    DrawableCompat.SetTint(homeMoneyLayerDrawable1.FindDrawableByLayerId(Resource.Id.bet_bar_home_bar), Color.ParseColor(game.home?.colors?.primary ?? "#1a155c"));
                                    DrawableCompat.SetTint(homeMoneyLayerDrawable1.FindDrawableByLayerId(Resource.Id.bet_bar_home_text_container), Color.White);
                                }

                                if (awayMoneyBar.Drawable is LayerDrawable awayMoneyLayerDrawable1)
                                {
                                    DrawableCompat.SetTint(awayMoneyLayerDrawable1.FindDrawableByLayerId(Resource.Id.bet_bar_away_bar), Color.ParseColor(game.away?.colors?.primary ?? "#cf4845"));
                                    DrawableCompat.SetTint(awayMoneyLayerDrawable1.FindDrawableByLayerId(Resource.Id.bet_bar_away_text_container), Color.White);
                                }
                            }
                        }
                    }
                }

                // The best-spread row is filled only inside this block, so a game without current
                // odds keeps whatever that row showed before.
                SetBestSpread(game, myBooks);
            }
        }

        /// <summary>
        /// Shows the best spread per side from the user's books. The pair's top entry and topBook
        /// fill the away side, and bottom and bottomBook fill the home side. getBestOddsList must
        /// return a pair object even when no book qualifies, since its fields are read directly.
        /// </summary>
        public void SetBestSpread(SAOGame game, List<SAOBookObject> myBooks)
        {
            bestAwayBet.Visibility = ViewStates.Visible;
            bestHomeBet.Visibility = ViewStates.Visible;
            bestAwayLabel.Text = "BEST AWAY";
            bestHomeLabel.Text = "BEST HOME";

            VIOddsPair oddsPair = DataManager.Manager.getBestOddsList(game?.odds?.current?.spread, myBooks,
                "spread");

            SAOBookObject topBook = oddsPair.topBook;
            SAOBookObject bottomBook = oddsPair.bottomBook;

            if (topBook != null)
            {
                // Without an icon the logo view keeps its previous image; without a color it keeps
                // its previous background.
                if (topBook.icon != null)
                    Glide.With(Activity).Load(topBook.icon).Into(bestAwayBookLogo);

                if (topBook.color != null)
                {
                    // The book's color is shown as a tinted oval behind its logo.
                    Drawable drawable = ContextCompat.GetDrawable(Activity, Resource.Drawable.oval_bg);
                    DrawableCompat.SetTint(drawable, Color.ParseColor(topBook.color));
                    bestAwayBookLogo.SetBackgroundDrawable(drawable);
                }
            }

            if (bottomBook != null)
            {
                if (bottomBook.icon != null)
                    Glide.With(Activity).Load(bottomBook.icon).Into(bestHomeBookLogo);

                if (bottomBook.color != null)
                {
                    Drawable drawable = ContextCompat.GetDrawable(Activity, Resource.Drawable.oval_bg);
                    DrawableCompat.SetTint(drawable, Color.ParseColor(bottomBook.color));
                    bestHomeBookLogo.SetBackgroundDrawable(drawable);
                }
            }

            if (oddsPair.top != null)
            {
                SAOOdds odds = oddsPair.top;
                // The line value gets a minus when away is the favorite and a plus otherwise,
                // including when no favorite is returned. The price gets a plus only when
                // positive. For example, value 3.5 with away at -110 and favored gives "-3.5" and
                // "-110", and an unfavored away at 120 gives "+3.5" and "+120".
                string awayVal = odds.value.ToString();
                string awayOdds = odds.away + "";

                // Calling Equals on the literal lets a null favorite fall to the else branch
                // instead of throwing.
                if ("away".Equals(DataManager.Manager.getFavorite(odds)))
                {
                    awayVal = "-" + awayVal;
                    awayOdds = odds.away > 0 ? "+" + odds.away : odds.away.ToString();
                }
                else
                {
                    awayVal = "+" + awayVal;
                    awayOdds = odds.away > 0 ? "+" + odds.away : odds.away.ToString();
                }

                bestAwayValue.Text = awayVal;
                bestAwayBet.Text = awayOdds;
            }

            if (oddsPair.bottom != null)
            {
                SAOOdds odds = oddsPair.bottom;
                string homeVal = odds.value.ToString();
                string homeOdds = odds.home + "";

                // Mirrors the away logic with the home favorite and home price.
                if ("home".Equals(DataManager.Manager.getFavorite(odds)))
                {
                    homeVal = "-" + homeVal;
                    homeOdds = odds.home > 0 ? "+" + odds.home : odds.home.ToString();
                }
                else
                {
                    homeVal = "+" + homeVal;
                    homeOdds = odds.home > 0 ? "+" + odds.home : odds.home.ToString();
                }

                bestHomeValue.Text = homeVal;
                bestHomeBet.Text = homeOdds;
            }
        }

        /// <summary>
        /// Spread money shares: parity fields are fractions, shown as rounded percents. Math.Round
        /// rounds halves to even by default, so 0.625 becomes 62.5 and shows "62%". If either side
        /// is null, both labels read "0%", though the bars still use the value that is present.
        /// </summary>
        private void SetSpreadMoneyBar(SAOGame game)
        {
            if (game?.odds?.current?.spread?.parity?.home_money == null ||
            game?.odds?.current?.spread?.parity?.away_money == null)
            {
                homeMoneyPercentage.Text = "0%";
                awayMoneyPercentage.Text = "0%";
            }
            else
            {
                homeMoneyPercentage.Text = Math.Round((double)game.odds.current.spread.parity.home_money * 100).ToString() + "%";
                awayMoneyPercentage.Text = Math.Round((double)game.odds.current.spread.parity.away_money * 100).ToString() + "%";
            }

            // Cloning the parent's live constraints means only the four chained views change; all
            // other constraints are written back unchanged.
            ConstraintSet awayConstraints = new ConstraintSet();
            awayConstraints.Clone(constraintParent);

            // Chain order, left to right: home percentage label, away bar, home bar, away
            // percentage label.
            int[] ids = { Resource.Id.view_splits_home_money_percentage, Resource.Id.view_splits_away_money_bar, Resource.Id.view_splits_home_money_bar, Resource.Id.view_splits_away_money_percentage };

            // A missing share defaults to 0.5, so with both missing the bars split evenly.
            double away = game?.odds?.current?.spread?.parity?.away_money ?? 0.5;
            double home = game?.odds?.current?.spread?.parity?.home_money ?? 0.5;

            // Keeps a very small side visible. Away is checked first: away 0.01 with home 0.99
            // becomes 0.04 and 0.96. If both are below 0.04, away is the one raised.
            if (away < 0.04f)
            {
                away = 0.04f;
                home = 0.96f;
            }
            else if (home < 0.04f)
            {
                home = 0.04f;
                away = 0.96f;
            }

            try
            {
                // The labels get a fixed weight of 0.10 each and the bars take their shares. With
                // away 0.3 and home 0.7 the weights total 1.2, so the bars get 25% and about 58%
                // of the row. The double goes through an invariant-culture string so Java's
                // ParseFloat always sees a period as the decimal separator. A
                // NumberFormatException is logged and the layout is left unchanged.
                float[] weights = { 0.10f, Java.Lang.Float.ParseFloat(away.ToString(System.Globalization.CultureInfo.InvariantCulture)), Java.Lang.Float.ParseFloat(home.ToString(System.Globalization.CultureInfo.InvariantCulture)), 0.10f };

                awayConstraints.CreateHorizontalChain(ConstraintLayout.LayoutParams.ParentId, ConstraintSet.Left, ConstraintLayout.LayoutParams.ParentId, ConstraintSet.Right, ids, weights, ConstraintSet.ChainSpread);
                // ApplyTo writes the edited constraints back onto the parent, which re-lays out
                // the row.
                awayConstraints.ApplyTo(constraintParent);
            }
            catch (Java.Lang.NumberFormatException e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Same as SetSpreadMoneyBar but uses the bet-count parity fields and the bet bar views;
        /// the clamp and weight rules are identical.
        /// </summary>
        private void SetSpreadBetBar(SAOGame game)
        {
            if (game?.odds?.current?.spread?.parity?.home == null ||
                game?.odds?.current?.spread?.parity?.away == null)
            {
                homeBetPercentage.Text = "0%";
                awayBetPercentage.Text = "0%";
            }
            else
            {
                homeBetPercentage.Text = Math.Round((double)game.odds.current.spread.parity.home * 100).ToString() + "%";
                awayBetPercentage.Text = Math.Round((double)game.odds.current.spread.parity.away * 100).ToString() + "%";
            }

            ConstraintSet awayConstraints = new ConstraintSet();
            awayConstraints.Clone(constraintParent);

            int[] ids = { Resource.Id.view_splits_home_bet_percentage, Resource.Id.view_splits_away_bet_bar, Resource.Id.view_splits_home_bet_bar, Resource.Id.view_splits_away_bet_percentage };

            try
            {
                double away = game?.odds?.current?.spread?.parity?.away ?? 0.5;
                double home = game?.odds?.current?.spread?.parity?.home ?? 0.5;

                if (away < 0.04f)
                {
                    away = 0.04f;
                    home = 0.96f;
                }
                else if (home < 0.04f)
                {
                    home = 0.04f;
                    away = 0.96f;
                }

                float[] weights = { 0.10f, Java.Lang.Float.ParseFloat(away.ToString(System.Globalization.CultureInfo.InvariantCulture)), Java.Lang.Float.ParseFloat(home.ToString(System.Globalization.CultureInfo.InvariantCulture)), 0.10f };

                awayConstraints.CreateHorizontalChain(ConstraintLayout.LayoutParams.ParentId, ConstraintSet.Left, ConstraintLayout.LayoutParams.ParentId, ConstraintSet.Right, ids, weights, ConstraintSet.ChainSpread);
                awayConstraints.ApplyTo(constraintParent);
            }
            catch (Java.Lang.NumberFormatException e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Fills the moneyline view. Unlike the spread, each bar layer is tinted on its own check,
        /// so one missing drawable or team does not block the others.
        /// </summary>
        public void SetMoneyLineData(SAOGame game, List<SAOBookObject> myBooks)
        {
            if (game == null)
                return;

            betType.Text = "MONEYLINE";
            // Hashtags are assigned without a fallback here, so a missing team shows as a null
            // text.
            homeTeam.Text = game?.home?.hashtag;
            awayTeam.Text = game?.away?.hashtag;

            if (homeBetBar.Drawable is LayerDrawable homeBetLayerDrawable)
            {
                Drawable drawable = homeBetLayerDrawable.FindDrawableByLayerId(Resource.Id.bet_bar_home_bar);

                if (game.home != null)
                    DrawableCompat.SetTint(drawable, Color.ParseColor(game.home?.colors?.primary ?? "#1a155c"));
            }

            if (homeBetBar.Drawable is LayerDrawable homeBetLayerDrawable1)
                DrawableCompat.SetTint(homeBetLayerDrawable1.FindDrawableByLayerId(Resource.Id.bet_bar_home_text_container), Color.White);

            if (awayBetBar.Drawable is LayerDrawable awayBetLayerDrawable)
            {
                Drawable drawable = awayBetLayerDrawable.FindDrawableByLayerId(Resource.Id.bet_bar_away_bar);

                if (game.away != null)
                    DrawableCompat.SetTint(drawable, Color.ParseColor(game.away?.colors?.primary ?? "#00cf4845"));
            }

            if (awayBetBar.Drawable is LayerDrawable awayBetLayerDrawable1)
                DrawableCompat.SetTint(awayBetLayerDrawable1.FindDrawableByLayerId(Resource.Id.bet_bar_away_text_container), Color.White);

            //MONEY BAR

            if (homeMoneyBar.Drawable is LayerDrawable homeMoneyLayerDrawable)
            {
                Drawable drawable = homeMoneyLayerDrawable.FindDrawableByLayerId(Resource.Id.bet_bar_home_bar);

                if (game.home != null)
                    DrawableCompat.SetTint(drawable, Color.ParseColor(game?.home?.colors?.primary ?? "#001a155c"));
            }

            if (homeMoneyBar.Drawable is LayerDrawable homeMoneyLayerDrawable1)
                DrawableCompat.SetTint(homeMoneyLayerDrawable1.FindDrawableByLayerId(Resource.Id.bet_bar_home_text_container), Color.White);

            if (awayMoneyBar.Drawable is LayerDrawable awayMoneyLayerDrawable)
            {
                Drawable drawable = awayMoneyLayerDrawable.FindDrawableByLayerId(Resource.Id.bet_bar_away_bar);

                if (game.away != null)
                    DrawableCompat.SetTint(drawable, Color.ParseColor(game.away?.colors?.primary ?? "#00cf4845"));
            }

            if (awayMoneyBar.Drawable is LayerDrawable awayMoneyLayerDrawable1)
                DrawableCompat.SetTint(awayMoneyLayerDrawable1.FindDrawableByLayerId(Resource.Id.bet_bar_away_text_container), Color.White);

            //END MONEY BAR

            string awayML = (game?.odds?.current?.moneyline?.away ?? 0) + "";

            // The moneyline price shows "0" when missing and gets a plus only when positive: 150
            // shows "+150", -170 shows "-170".
            if (game?.odds?.current?.moneyline?.away != null && game.odds.current.moneyline.away > 0)
                awayML = "+" + game?.odds?.current?.moneyline?.away;

            awayValue.Text = awayML;

            string homeML = (game?.odds?.current?.moneyline?.home ?? 0) + "";

            if (game?.odds?.current?.moneyline?.home != null && game.odds.current.moneyline.home > 0)
                homeML = "+" + game?.odds?.current?.moneyline?.home;
            
            homeValue.Text = homeML;

            // Bars, percentages and the best row update only when both bet-count shares exist. The
            // money shares are not checked here; SetMoneyLineMoneyBar handles their nulls itself.
            if (game?.odds?.current?.moneyline?.parity?.home == null || 
                game?.odds?.current?.moneyline?.parity?.away == null)
                return;

            SetMoneyLineBetBar(game);
            SetMoneyLineMoneyBar(game);
            SetBestMoneyLine(game, myBooks);
        }

        /// <summary>
        /// Moneyline has a single price per side, so it goes into the value texts and the bet texts
        /// are set Invisible, keeping their space in the layout. Books and prices are placed as in
        /// SetBestSpread: top is away, bottom is home.
        /// </summary>
        private void SetBestMoneyLine(SAOGame game, List<SAOBookObject> myBooks)
        {
            bestAwayBet.Visibility = ViewStates.Invisible;
            bestHomeBet.Visibility = ViewStates.Invisible;
            bestAwayLabel.Text = "BEST AWAY";
            bestHomeLabel.Text = "BEST HOME";

            VIOddsPair oddsPair = DataManager.Manager.getBestOddsList(game?.odds?.current?.moneyline, myBooks,
                "moneyline");

            SAOBookObject topBook = oddsPair.topBook;
            SAOBookObject bottomBook = oddsPair.bottomBook;

            if (topBook != null)
            {
                if (topBook.icon != null)
                    Glide.With(Activity).Load(topBook.icon).Into(bestAwayBookLogo);

                if (topBook.color != null)
                {
                    Drawable drawable = ContextCompat.GetDrawable(Activity, Resource.Drawable.oval_bg);
                    DrawableCompat.SetTint(drawable, Color.ParseColor(topBook.color));
                    bestAwayBookLogo.SetBackgroundDrawable(drawable);
                }
            }

            if (bottomBook != null)
            {
                if (bottomBook.icon != null)
                    Glide.With(Activity).Load(bottomBook.icon).Into(bestHomeBookLogo);

                if (bottomBook.color != null)
                {
                    Drawable drawable = ContextCompat.GetDrawable(Activity, Resource.Drawable.oval_bg);
                    DrawableCompat.SetTint(drawable, Color.ParseColor(bottomBook.color));
                    bestHomeBookLogo.SetBackgroundDrawable(drawable);
                }
            }

            if (oddsPair.top != null)
            {
                SAOOdds odds = oddsPair.top;
                string awayML = odds.away + "";

                // Positive prices get an explicit plus: 130 shows "+130", and -145 keeps its own
                // minus.
                if (odds.away > 0)
                    awayML = "+" + odds.away;

                bestAwayValue.Text = awayML;
            }

            if (oddsPair.bottom != null)
            {
                SAOOdds odds = oddsPair.bottom;
                string homeML = odds.home + "";

                if (odds.home > 0)
                    homeML = "+" + odds.home;

                bestHomeValue.Text = homeML;
            }
        }

        /// <summary>
        /// Same percentages, clamp and chain as the spread money bar, but the shares are cast
        /// straight to float and used as weights, so there is no string parse and no exception
        /// handler.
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
                // The cast is reached only after both money shares were checked for null.
                double homePercentage = Math.Round(((double)game.odds.current.moneyline.parity.home_money) * 100);
                homeMoneyPercentage.Text = homePercentage + "%";

                double awayPercentage = Math.Round(((double)game.odds.current.moneyline.parity.away_money) * 100);
                awayMoneyPercentage.Text = awayPercentage + "%";
            }

            // game is not null here because SetMoneyLineData returns early on a null game.
            float away = (float)(game.odds?.current?.moneyline?.parity?.away_money ?? 0.5f);
            float home = (float)(game.odds?.current?.moneyline?.parity?.home_money ?? 0.5f);

            if (away < .04f)
            {
                away = .04f;
                home = .96f;
            }
            else if (home < .04f)
            {
                home = .04f;
                away = .96f;
            }

            ConstraintSet awayConstraints = new ConstraintSet();
            awayConstraints.Clone(constraintParent);

            int[] ids = { Resource.Id.view_splits_home_money_percentage, Resource.Id.view_splits_away_money_bar, Resource.Id.view_splits_home_money_bar, Resource.Id.view_splits_away_money_percentage };

            float[] weights = { 0.10f, away, home, 0.10f };

            awayConstraints.CreateHorizontalChain(ConstraintLayout.LayoutParams.ParentId, ConstraintSet.Left, ConstraintLayout.LayoutParams.ParentId, ConstraintSet.Right, ids, weights, ConstraintSet.ChainSpread);
            awayConstraints.ApplyTo(constraintParent);
        }

        /// <summary>
        /// The bet-count version of SetMoneyLineMoneyBar, applied to the bet bar views.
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
                // The casts run only in the branch where both shares were found non-null.
                double homePercentage = Math.Round(((double)game?.odds?.current?.moneyline?.parity?.home) * 100);
                homeBetPercentage.Text = homePercentage + "%";

                double awayPercentage = Math.Round(((double)game?.odds?.current?.moneyline?.parity?.away) * 100);
                awayBetPercentage.Text = awayPercentage + "%";
            }

            // The 0.5 defaults never apply here, since the caller returns early unless both bet
            // shares exist.
            float away = (float)(game.odds?.current?.moneyline?.parity?.away ?? 0.5f);
            float home = (float)(game.odds?.current?.moneyline?.parity?.home ?? 0.5f);

            if (away < .04f)
            {
                away = .04f;
                home = .96f;
            }
            else if (home < .04f)
            {
                home = .04f;
                away = .96f;
            }

            ConstraintSet awayConstraints = new ConstraintSet();
            awayConstraints.Clone(constraintParent);

            int[] ids = { Resource.Id.view_splits_home_bet_percentage, Resource.Id.view_splits_away_bet_bar, Resource.Id.view_splits_home_bet_bar, Resource.Id.view_splits_away_bet_percentage };

            float[] weights = { 0.10f, away, home, 0.10f };

            awayConstraints.CreateHorizontalChain(ConstraintLayout.LayoutParams.ParentId, ConstraintSet.Left, ConstraintLayout.LayoutParams.ParentId, ConstraintSet.Right, ids, weights, ConstraintSet.ChainSpread);
            awayConstraints.ApplyTo(constraintParent);
        }

        /// <summary>
        /// Fills the total view. The home-side views show OVER and the away-side views show UNDER,
        /// yet the bars are still tinted with team colors.
        /// </summary>
        public void SetTotalData(SAOGame game, List<SAOBookObject> myBooks)
        {
            if (game == null)
                return;

            betType.Text = "TOTAL";
            homeTeam.Text = "OVER";
            awayTeam.Text = "UNDER";
            
            //BET BAR
            LayerDrawable homeBetLayerDrawable = homeBetBar.Drawable as LayerDrawable;
            // The casts use as with no type check, so each of the four bar views must hold a
            // LayerDrawable with these layer ids, or the following calls fail.
            Drawable homeBetDrawable = homeBetLayerDrawable.FindDrawableByLayerId(Resource.Id.bet_bar_home_bar);
            DrawableCompat.SetTint(homeBetDrawable, Color.ParseColor(game.home?.colors?.primary ?? "#1a155c"));
            DrawableCompat.SetTint(homeBetLayerDrawable.FindDrawableByLayerId(Resource.Id.bet_bar_home_text_container), Color.White);

            LayerDrawable awayBetLayerDrawable = awayBetBar.Drawable as LayerDrawable;
            Drawable awayBetDrawable = awayBetLayerDrawable.FindDrawableByLayerId(Resource.Id.bet_bar_away_bar);
            DrawableCompat.SetTint(awayBetDrawable, Color.ParseColor(game.away?.colors?.primary ?? "#00cf4845"));
            DrawableCompat.SetTint(awayBetLayerDrawable.FindDrawableByLayerId(Resource.Id.bet_bar_away_text_container), Color.White);

            //MONEY BAR

            LayerDrawable homeMoneyLayerDrawable = homeMoneyBar.Drawable as LayerDrawable;
            // The money bars get the same coloring as the bet bars: team color on the bar layer
            // and white on the text container.
            Drawable homeMoneyDrawable = homeMoneyLayerDrawable.FindDrawableByLayerId(Resource.Id.bet_bar_home_bar);
            DrawableCompat.SetTint(homeMoneyDrawable, Color.ParseColor(game.home?.colors?.primary ?? "#001a155c"));
            DrawableCompat.SetTint(homeMoneyLayerDrawable.FindDrawableByLayerId(Resource.Id.bet_bar_home_text_container), Color.White);

            LayerDrawable awayMoneyLayerDrawable = awayMoneyBar.Drawable as LayerDrawable;
            Drawable awayMoneyDrawable = awayMoneyLayerDrawable.FindDrawableByLayerId(Resource.Id.bet_bar_away_bar);
            DrawableCompat.SetTint(awayMoneyDrawable, Color.ParseColor(game.away?.colors?.primary ?? "#00cf4845"));
            DrawableCompat.SetTint(awayMoneyLayerDrawable.FindDrawableByLayerId(Resource.Id.bet_bar_away_text_container), Color.White);
            //END MONEYBAR

            SetTotalBetBar(game);
            // SetTotalBetBar runs just before this, and both bar methods write the total's value
            // into both value texts.
            SetTotalMoneyBar(game);
            SetBestTotal(game, myBooks);
        }

        /// <summary>
        /// Shows the best over and under prices. Unlike spread and moneyline, the top entry and
        /// topBook go to the home-side views (over), and bottom and bottomBook go to the away-side
        /// views (under). The labels are made visible as well.
        /// </summary>
        private void SetBestTotal(SAOGame game, List<SAOBookObject> myBooks)
        {
            bestAwayBet.Visibility = ViewStates.Visible;
            bestHomeBet.Visibility = ViewStates.Visible;
            bestAwayLabel.Visibility = ViewStates.Visible;
            bestHomeLabel.Visibility = ViewStates.Visible;
            bestAwayLabel.Text = "BEST UNDER";
            bestHomeLabel.Text = "BEST OVER";

            VIOddsPair oddsPair = DataManager.Manager.getBestOddsList(game?.odds?.current?.total, myBooks,
                "total");

            SAOBookObject topBook = oddsPair.topBook;
            SAOBookObject bottomBook = oddsPair.bottomBook;

            if (topBook != null)
            {
                if (topBook.icon != null)
                    Glide.With(Activity).Load(topBook.icon).Into(bestHomeBookLogo);

                if (topBook.color != null)
                {
                    Drawable drawable = ContextCompat.GetDrawable(Activity, Resource.Drawable.oval_bg);
                    DrawableCompat.SetTint(drawable, Color.ParseColor(topBook.color));
                    bestHomeBookLogo.SetBackgroundDrawable(drawable);
                }
            }

            if (bottomBook != null)
            {
                if (bottomBook.icon != null)
                    Glide.With(Activity).Load(bottomBook.icon).Into(bestAwayBookLogo);

                if (bottomBook.color != null)
                {
                    Drawable drawable = ContextCompat.GetDrawable(Activity, Resource.Drawable.oval_bg);
                    DrawableCompat.SetTint(drawable, Color.ParseColor(bottomBook.color));
                    bestAwayBookLogo.SetBackgroundDrawable(drawable);
                }
            }

            if (oddsPair.top != null)
            {
                SAOOdds odds = oddsPair.top;

                if (odds != null)
                {
                    // The value gets an "o" prefix and the price a plus when positive: value 47.5
                    // with over at -110 shows "o47.5" and "-110".
                    bestHomeValue.Text = "o" + odds.value;
                    bestHomeBet.Text = odds.over > 0 ? "+" + odds.over : odds.over.ToString();
                }
            }

            if (oddsPair.bottom != null)
            {
                SAOOdds odds = oddsPair.bottom;

                if (odds != null)
                {
                    // Under mirrors over with a "u" prefix, for example "u47.5" and "+105".
                    bestAwayValue.Text = "u" + odds.value;
                    bestAwayBet.Text = odds.under > 0 ? "+" + odds.under : odds.under.ToString();
                }
            }
        }

        /// <summary>
        /// Over maps to the home-side views and under to the away-side views, for both the
        /// percentages and the bar weights.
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
                homeMoneyPercentage.Text = Math.Round((double)game.odds.current.total.parity.over_money * 100) + "%";
                awayMoneyPercentage.Text = Math.Round((double)game.odds.current.total.parity.under_money * 100) + "%";
            }

            // The same total line goes into both value texts; a missing total turns into an empty
            // string through the concatenation.
            awayValue.Text = game.odds?.current?.total?.value + "";
            homeValue.Text = game.odds?.current?.total?.value + "";

            // A missing share defaults to 0.5 before the 0.04 clamp, exactly as in the other bar
            // methods.
            float away = (float)(game.odds?.current?.total?.parity?.under_money ?? 0.5);
            float home = (float)(game.odds?.current?.total?.parity?.over_money ?? 0.5);

            if (away < .04f)
            {
                away = .04f;
                home = .96f;
            }
            else if (home < .04f)
            {
                home = .04f;
                away = .96f;
            }

            ConstraintSet awayConstraints = new ConstraintSet();
            awayConstraints.Clone(constraintParent);

            int[] ids = { Resource.Id.view_splits_home_money_percentage, Resource.Id.view_splits_away_money_bar, Resource.Id.view_splits_home_money_bar, Resource.Id.view_splits_away_money_percentage };

            float[] weights = { 0.10f, away, home, 0.10f };

            awayConstraints.CreateHorizontalChain(ConstraintLayout.LayoutParams.ParentId, ConstraintSet.Left, ConstraintLayout.LayoutParams.ParentId, ConstraintSet.Right, ids, weights, ConstraintSet.ChainSpread);
            awayConstraints.ApplyTo(constraintParent);
        }

        /// <summary>
        /// The bet-count counterpart of SetTotalMoneyBar, using the over and under parity fields
        /// and the bet bar views.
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
                // Rounded the same way as the money labels: 0.515 gives 51.5, which rounds to even
                // and shows "52%".
                homeBetPercentage.Text = Math.Round((double)game.odds.current.total.parity.over * 100) + "%";
                awayBetPercentage.Text = Math.Round((double)game.odds.current.total.parity.under * 100) + "%";
            }

            awayValue.Text = game.odds?.current?.total?.value + "";
            homeValue.Text = game.odds?.current?.total?.value + "";

            float away = (float)(game.odds?.current?.total?.parity?.under ?? 0.5f);
            float home = (float)(game.odds?.current?.total?.parity?.over ?? 0.5f);

            if (away < .04f)
            {
                away = .04f;
                home = .96f;
            }
            else if (home < .04f)
            {
                home = .04f;
                away = .96f;
            }

            ConstraintSet awayConstraints = new ConstraintSet();
            awayConstraints.Clone(constraintParent);

            int[] ids = { Resource.Id.view_splits_home_bet_percentage, Resource.Id.view_splits_away_bet_bar, Resource.Id.view_splits_home_bet_bar, Resource.Id.view_splits_away_bet_percentage };

            float[] weights = { 0.10f, away, home, 0.10f };

            awayConstraints.CreateHorizontalChain(ConstraintLayout.LayoutParams.ParentId, ConstraintSet.Left, ConstraintLayout.LayoutParams.ParentId, ConstraintSet.Right, ids, weights, ConstraintSet.ChainSpread);
            awayConstraints.ApplyTo(constraintParent);
        }

        /// <summary>
        /// The changed value p0 is ignored. The game is read from viewModel.game.saoGame, the
        /// user's books are taken from the values of GetGameBooks, and the view is always bound as
        /// a spread.
        /// </summary>
        public void OnChanged(Java.Lang.Object p0)
        {
            List<SAOBookObject> myBooks = viewModel.GetGameBooks().Values.ToList();
            BindView("spread", viewModel.game.saoGame, myBooks);
        }

        public void OnClick(View v)
        {
            // After logging the tap, the listener is looked up in order: the one from the
            // constructor, then the parent fragment, then the grandparent. If none implements
            // IShortcutClickListener, the tap only logs. The chosen listener is asked to move to
            // tab index 2.
            EventLogger.Logger.logEvent("splits_shortcut_clicked", null, null);
            (shortcutClickListener ?? ParentFragment as IShortcutClickListener ?? ParentFragment?.ParentFragment as IShortcutClickListener)?.ShiftToTab(2);
        }
    }
}
