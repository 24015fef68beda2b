/*
 * Fills one game card in a RecyclerView list: a header with mascots, team-coloured shield
 * decorations, logos and kickoff date, plus an odds section for a spread, total or moneyline bet.
 * The constructor caches every child view once. BindView fills the header, then picks
 * SetSpreadData, SetTotalData or SetMoneyLineData from the bet type string. Each of these writes
 * labels and line values, tints the layered bar drawables, and resizes the bet and money bars by
 * rebuilding horizontal ConstraintSet chains inside one shared ConstraintLayout. It then fills the
 * two best-odds columns from the pair returned by DataManager.Manager.getBestOddsList, using the
 * stored activity as the context for drawables and Glide.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Splits
{
    public class SplitsViewHolder : RecyclerView.ViewHolder
    {

        /// <summary>
        /// Context used by the best-odds methods and the header colour methods for
        /// ContextCompat.GetDrawable and Glide.With. It is set in the constructor, so every bind
        /// can rely on it.
        /// </summary>
        Activity activity;
        /// <summary>
        /// Layout that holds both bar chains. Each bar method clones its current constraints,
        /// rewrites one chain and applies the result back, so the chain set by an earlier call
        /// survives the next one.
        /// </summary>
        ConstraintLayout constraintParent;

        //OddsPage Cards
        ImageView awayBetBar, homeBetBar;
        /// <summary>
        /// Percentage labels are the outer links of the bet chain: the home label sits leftmost and
        /// the away label rightmost, around the two bars.
        /// </summary>
        TextView homeBetPercentage, awayBetPercentage;

        /// <summary>
        /// Money bars are expected to carry a LayerDrawable with fill and text-colour layers, which
        /// the bind methods tint per team.
        /// </summary>
        ImageView awayMoneyBar, homeMoneyBar;
        TextView homeMoneyPercentage, awayMoneyPercentage;

        /// <summary>
        /// Filled with the bet type name by each Set...Data method, although BindView sets it to
        /// Gone on every bind.
        /// </summary>
        TextView betType;
        /// <summary>
        /// The line value shown beside each side: a signed spread, a moneyline price, or the total
        /// on both sides. homeTeam and awayTeam hold hashtags, or OVER and UNDER for totals.
        /// </summary>
        TextView homeTeam, awayTeam, homeValue, awayValue;

        /// <summary>
        /// Left best-odds column. The spread and moneyline methods feed it from the top of the odds
        /// pair, while SetBestTotal feeds it from the bottom (under).
        /// </summary>
        TextView bestAwayBet, bestAwayValue;
        ImageView bestAwayBookLogo;

        /// <summary>
        /// Right best-odds column, fed from the bottom of the pair except in SetBestTotal, where it
        /// shows the top (over).
        /// </summary>
        TextView bestHomeBet, bestHomeValue;
        ImageView bestHomeBookLogo;

        /// <summary>
        /// Column captions, rewritten by each best-odds method to suit the bet type.
        /// </summary>
        TextView bestAwayLabel, bestHomeLabel;

        //GameHeader
        ImageView awayDecorationPrimary;
        /// <summary>
        /// Decoration images receive tinted shield backgrounds from SetAwayHeaderColors and
        /// SetHomeHeaderColors.
        /// </summary>
        ImageView awayDecorationSecondary;
        ImageView awayLogo;
        ImageView homeDecorationPrimary;
        ImageView homeDecorationSecondary;
        ImageView homeLogo;

        /// <summary>
        /// The hashtag views are hidden on every bind. Team hashtags are shown in homeTeam and
        /// awayTeam instead.
        /// </summary>
        TextView awayHashTag;
        TextView awayMascot;
        TextView awayScore;

        TextView homeHashTag;
        TextView homeMascot;
        TextView homeScore;

        TextView gameStatus;
        /// <summary>
        /// Receives two lines, month/day and clock time, from BindView.
        /// </summary>
        TextView gameDate;
        TextView channel;

        TextView awayRecord, homeRecord;

        /// <summary>
        /// Looks up all child views once, so later binds only write to cached references.
        /// FindViewById returns null for an ID that is not in the inflated layout. Only the mascot
        /// views are null-checked later; any other missing view would fail when first written.
        /// </summary>
        public SplitsViewHolder(Activity activity, View itemView) : base(itemView)
        {
            this.activity = activity;

            bestAwayLabel = itemView.FindViewById<TextView>(Resource.Id.bestAwayLabel);
            bestHomeLabel = itemView.FindViewById<TextView>(Resource.Id.bestHomeLabel);
            bestAwayBet = itemView.FindViewById<TextView>(Resource.Id.bestAwayBet);
            bestAwayValue = itemView.FindViewById<TextView>(Resource.Id.bestAwayValue);
            bestAwayBookLogo = itemView.FindViewById<ImageView>(Resource.Id.bestAwayBookLogo);
            bestHomeBet = itemView.FindViewById<TextView>(Resource.Id.bestHomeBet);
            bestHomeValue = itemView.FindViewById<TextView>(Resource.Id.bestHomeValue);
            bestHomeBookLogo = itemView.FindViewById<ImageView>(Resource.Id.bestHomeBookLogo);

            awayMoneyBar = itemView.FindViewById<ImageView>(Resource.Id.awayMoneyBar);
            homeMoneyBar = itemView.FindViewById<ImageView>(Resource.Id.homeMoneyBar);
            awayMoneyPercentage = itemView.FindViewById<TextView>(Resource.Id.awayMoneyPercentage);
            homeMoneyPercentage = itemView.FindViewById<TextView>(Resource.Id.homeMoneyPercentage);
            awayBetBar = itemView.FindViewById<ImageView>(Resource.Id.awayBetBar);
            homeBetBar = itemView.FindViewById<ImageView>(Resource.Id.homeBetBar);
            betType = itemView.FindViewById<TextView>(Resource.Id.betType);
            awayBetPercentage = itemView.FindViewById<TextView>(Resource.Id.awayBetPercentage);
            homeBetPercentage = itemView.FindViewById<TextView>(Resource.Id.homeBetPercentage);
            homeTeam = itemView.FindViewById<TextView>(Resource.Id.homeTeam);
            awayTeam = itemView.FindViewById<TextView>(Resource.Id.awayTeam);
            homeValue = itemView.FindViewById<TextView>(Resource.Id.homeValue);
            awayValue = itemView.FindViewById<TextView>(Resource.Id.awayValue);

            // The bar methods clone this layout's constraints, so it must be found before any
            // bind.
            constraintParent = itemView.FindViewById<ConstraintLayout>(Resource.Id.constraintParent);

            awayDecorationPrimary = itemView.FindViewById<ImageView>(Resource.Id.awayDecorationPrimary);
            awayDecorationSecondary = itemView.FindViewById<ImageView>(Resource.Id.awayDecorationSecondary);
            awayLogo = itemView.FindViewById<ImageView>(Resource.Id.awayLogo);
            awayScore = itemView.FindViewById<TextView>(Resource.Id.awayScore);
            awayMascot = itemView.FindViewById<TextView>(Resource.Id.awayMascot);
            awayHashTag = itemView.FindViewById<TextView>(Resource.Id.awayHashTag);
            awayRecord = itemView.FindViewById<TextView>(Resource.Id.awayRecord);


            //GameHeader
            gameStatus = itemView.FindViewById<TextView>(Resource.Id.gameStatus);
            gameDate = itemView.FindViewById<TextView>(Resource.Id.gameDate);
            channel = itemView.FindViewById<TextView>(Resource.Id.channel);

            homeDecorationPrimary = itemView.FindViewById<ImageView>(Resource.Id.homeDecorationPrimary);
            homeDecorationSecondary = itemView.FindViewById<ImageView>(Resource.Id.homeDecorationSecondary);
            homeLogo = itemView.FindViewById<ImageView>(Resource.Id.homeLogo);
            homeMascot = itemView.FindViewById<TextView>(Resource.Id.homeMascot);
            homeHashTag = itemView.FindViewById<TextView>(Resource.Id.homeHashTag);
            homeRecord = itemView.FindViewById<TextView>(Resource.Id.homeRecord);
            homeScore = itemView.FindViewById<TextView>(Resource.Id.homeScore);
        }

        /// <summary>
        /// Tints the two home shield decorations. Each colour falls back to its own default
        /// independently. For example, a colours object with primary set and secondary null uses
        /// the team primary for the outlined shield and the default for the filled one. A fresh
        /// drawable is fetched from resources on every call before tinting.
        /// </summary>
        private void SetHomeHeaderColors(SAOColors? homeColors)
        {
            string primaryHomeColor = "#cf4845", secondaryHomeColor = "#c5d151";
            // The null-conditional access means a null colours object keeps both defaults.
            if (homeColors?.primary != null)
            {
                primaryHomeColor = homeColors.primary;
            }
            if (homeColors?.secondary != null)
            {
                secondaryHomeColor = homeColors.secondary;
            }

            // The outlined shield takes the primary colour and the filled shield the secondary.
            // Color.ParseColor throws on a string it cannot parse, so an unparseable team colour
            // aborts the bind at this point.
            Drawable homePrimaryBlobDrawable = ContextCompat.GetDrawable(activity, Resource.Drawable.hashield_outlined_home);
            DrawableCompat.SetTint(homePrimaryBlobDrawable, Color.ParseColor(primaryHomeColor));
            homeDecorationPrimary.SetBackgroundDrawable(homePrimaryBlobDrawable);

            Drawable homeSecondaryBlobDrawable = ContextCompat.GetDrawable(activity, Resource.Drawable.hashield_filled_home);
            DrawableCompat.SetTint(homeSecondaryBlobDrawable, Color.ParseColor(secondaryHomeColor));
            homeDecorationSecondary.SetBackgroundDrawable(homeSecondaryBlobDrawable);
        }

        /// <summary>
        /// Mirror of SetHomeHeaderColors for the away shields, with its own pair of default
        /// colours.
        /// </summary>
        private void SetAwayHeaderColors(SAOColors? awayColors)
        {
            string primaryAwayColor = "#1a155c";
            string secondaryAwayColor = "#d66835";

            if (awayColors?.primary != null)
            {
                primaryAwayColor = awayColors.primary;
            }
            if (awayColors?.secondary != null)
            {
                secondaryAwayColor = awayColors.secondary;
            }

            Drawable awayPrimaryBlobDrawable = ContextCompat.GetDrawable(activity, Resource.Drawable.hashield_outlined_away);
            DrawableCompat.SetTint(awayPrimaryBlobDrawable, Color.ParseColor(primaryAwayColor));
            awayDecorationPrimary.SetBackgroundDrawable(awayPrimaryBlobDrawable);

            Drawable awaySecondaryBlobDrawable = ContextCompat.GetDrawable(activity, Resource.Drawable.hashield_filled_away);
            DrawableCompat.SetTint(awaySecondaryBlobDrawable, Color.ParseColor(secondaryAwayColor));
            awayDecorationSecondary.SetBackgroundDrawable(awaySecondaryBlobDrawable);
        }

        /// <summary>
        /// Entry point for each bind. It resets visibility, writes the header fields and then
        /// dispatches on the bet type. A null game still runs the header steps: mascots become null
        /// text, shields get default tints, and Glide receives null models.
        /// </summary>
        public void BindView(string betType, SAOGame saoGame, List<SAOBookObject> myBooks)
        {
            // Reset on every bind, so a recycled holder does not keep these views visible from an
            // earlier layout state.
            this.betType.Visibility = ViewStates.Gone;
            homeHashTag.Visibility = ViewStates.Gone;
            awayHashTag.Visibility = ViewStates.Gone;

            // Only the mascot views are null-checked. Every other cached view is written without a
            // check.
            if (awayMascot != null)
            {
                awayMascot.Text = saoGame?.away?.mascot;
            }

            if (homeMascot != null)
            {
                homeMascot.Text = saoGame?.home?.mascot;
            }

            // Passing null colours when the game or team is missing makes both header methods fall
            // back to their defaults.
            SetHomeHeaderColors(saoGame?.home?.colors);
            SetAwayHeaderColors(saoGame?.away?.colors);

            // Load images using Glide
            Glide.With(homeLogo)
                .Load(saoGame?.home?.logo)
                .Into(homeLogo);

            // Glide is keyed to the ImageView itself. Loading into the same view replaces any
            // request still pending from the holder's previous binding.
            Glide.With(awayLogo)
                .Load(saoGame?.away?.logo)
                .Into(awayLogo);

            // The date is only written when a game exists. Otherwise gameDate keeps whatever text
            // it had before. The result is two lines: a value formatting as 3/07 then 7:05 PM
            // gives "3/07\n7:05 PM". The AM/PM marker follows the current culture.
            if (saoGame != null)
            {
                var time = Utils.UnixTimeStampToDateTime(saoGame.date);
                gameDate.Text = time.ToString("M/dd") + "\n" + time.ToString("h:mm tt");
            }

            // Exact, case-sensitive match. Any other string leaves the odds section, bars and best
            // columns as they were from the previous bind.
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
            }
        }

        /// <summary>
        /// Spread flow: title, bet percentages, signed line values, hashtags, both bar chains, then
        /// bar tints and best odds only when current odds exist. A null game returns before
        /// anything in the odds section changes.
        /// </summary>
        public void SetSpreadData(SAOGame? game, List<SAOBookObject?> myBooks)
        {
            if (game == null)
            {
                return;
            }

            this.betType.Text = "SPREAD";

            // Both home and away parity must be present, otherwise both labels read 0%. Math.Round
            // uses banker's rounding: 0.634 gives 63.4, shown as "63%", while 0.625 gives 62.5,
            // which rounds to "62%".
            if (game?.odds?.current?.spread?.parity?.home is not null && game?.odds?.current?.spread?.parity?.away is not null)
            {
                homeBetPercentage.Text = Math.Round((double)game?.odds?.current?.spread?.parity?.home * 100) + "%";
                awayBetPercentage.Text = Math.Round((double)game?.odds?.current?.spread?.parity?.away * 100) + "%";
            }
            else
            {
                homeBetPercentage.Text = "0%";
                awayBetPercentage.Text = "0%";
            }

            // A missing spread value shows as 0. The values stay empty strings unless a favourite
            // is found.
            double spreadValue = game?.odds?.current?.spread?.value ?? 0;
            string awayValue1 = "";
            string homeValue1 = "";

            // getFavorite is called twice on the same spread. Any result other than "away",
            // including "home", takes the else branch. Example: value 3.5 with an away favourite
            // gives away "-3.5" and home "+3.5".
            if (DataManager.Manager.getFavorite(game?.odds?.current?.spread) is not null)
            {
                if (DataManager.Manager.getFavorite(game?.odds?.current?.spread).Equals("away"))
                {
                    awayValue1 = "-" + spreadValue;
                    homeValue1 = "+" + spreadValue;
                }
                else
                {
                    awayValue1 = "+" + spreadValue;
                    homeValue1 = "-" + spreadValue;
                }
            }

            this.homeValue.Text = homeValue1;
            this.awayValue.Text = awayValue1;

            // Missing hashtags show as empty text rather than null.
            this.homeTeam.Text = game.home?.hashtag ?? "";
            this.awayTeam.Text = game.away?.hashtag ?? "";

            // The bars are rebuilt before the null check below. With no current odds they still
            // render using the 0.5 default shares.
            SetSpreadBetBar(game);
            SetSpreadMoneyBar(game);

            // Without current odds the best columns are emptied and the bar tints below are
            // skipped, so the bars keep their previous tint.
            if (game.odds?.current == null)
            {
                ClearBestOdds();
                return;
            };

            // The tints are nested. The money bars are only tinted when both bet bars hold
            // LayerDrawables and both teams exist. Fill layers take the team primary or a fallback
            // string, and text layers are set to white.
            if (homeBetBar.Drawable is LayerDrawable layerDrawable)
            {
                Drawable homeBGD = layerDrawable.FindDrawableByLayerId(Resource.Id.homefill);
                if (game.home is not null)
                {
                    DrawableCompat.SetTint(homeBGD, Color.ParseColor(game.home?.colors?.primary ?? "#001a155c"));
                    DrawableCompat.SetTint(layerDrawable.FindDrawableByLayerId(Resource.Id.homeTextColor), Color.White);

                    if (awayBetBar.Drawable is LayerDrawable awayLayerDrawable)
                    {
                        Drawable awayBGD = awayLayerDrawable.FindDrawableByLayerId(Resource.Id.awayfill);
                        if (game.away is not null)
                        {
                            DrawableCompat.SetTint(awayBGD, Color.ParseColor(game.away?.colors?.primary ?? "#00cf4845"));
                            DrawableCompat.SetTint(awayLayerDrawable.FindDrawableByLayerId(Resource.Id.awayTextColor), Color.White);


                            if (homeMoneyBar.Drawable is LayerDrawable homeLayerDrawable)
                            {
                                DrawableCompat.SetTint(homeLayerDrawable.FindDrawableByLayerId(Resource.Id.homefill), Color.ParseColor(game.home?.colors?.primary ?? "#001a155c"));
                                DrawableCompat.SetTint(homeLayerDrawable.FindDrawableByLayerId(Resource.Id.homeTextColor), Color.White);
                            }

                            if (awayMoneyBar.Drawable is LayerDrawable awayLayerDrawable1)
                            {
                                DrawableCompat.SetTint(awayLayerDrawable1.FindDrawableByLayerId(Resource.Id.awayfill), Color.ParseColor(game.away?.colors?.primary ?? "#00cf4845"));
                                DrawableCompat.SetTint(awayLayerDrawable1.FindDrawableByLayerId(Resource.Id.awayTextColor), Color.White);

                            }
                        }
                    }
                }
            }

            // Runs only when current odds exist, after all tinting.
            SetBestSpread(game, myBooks);
        }

        /// <summary>
        /// Fills both best-odds columns for a spread: the top of the pair goes to the away side and
        /// the bottom to the home side. For each book, the icon is loaded by Glide and the book
        /// colour tints a rounded background. A null book, icon or colour leaves that logo or
        /// background as set by the previous bind.
        /// </summary>
        public void SetBestSpread(SAOGame game, List<SAOBookObject?> myBooks)
        {
            bestAwayBet.Visibility = ViewStates.Visible;
            bestHomeBet.Visibility = ViewStates.Visible;

            bestAwayLabel.Text = "BEST AWAY";
            bestHomeLabel.Text = "BEST HOME";

            // The returned pair is used without a null check, so getBestOddsList must return an
            // object even when no book matches.
            VIOddsPair bestSpreadOdds = DataManager.Manager.getBestOddsList(game?.odds?.current?.spread, myBooks, "spread");

            //the best odds in the left column is the top result of the VIOddsPair
            SAOBookObject? topBook = bestSpreadOdds.topBook;
            SAOBookObject? botBook = bestSpreadOdds.bottomBook;

            if (topBook is not null)
            {
                if (topBook.icon is not null)
                {
                    Glide.With(activity)
                    .Load(topBook.icon)
                    .Into(bestAwayBookLogo);
                }
                if (topBook.color is not null)
                {
                    Drawable bg = ContextCompat.GetDrawable(activity, Resource.Drawable.bg_logo_rounded);
                    DrawableCompat.SetTint(bg, Color.ParseColor(topBook.color));

                    bestAwayBookLogo.SetBackgroundDrawable(bg);  // Set the background with tint applied
                }
            }

            //since there are only two columns, the best odds on the right column will typically be the bottom result of of the VIOddsPair
            if (botBook is not null)
            {
                if (botBook.icon is not null)
                {
                    Glide.With(activity)
                    .Load(botBook.icon)
                    .Into(bestHomeBookLogo);
                }
                if (botBook.color is not null)
                {
                    Drawable bgh = ContextCompat.GetDrawable(activity, Resource.Drawable.bg_logo_rounded);
                    DrawableCompat.SetTint(bgh, Color.ParseColor(botBook.color));

                    bestHomeBookLogo.SetBackgroundDrawable(bgh);
                }
            }

            // The sign of the line depends on the favourite of this specific odds entry, not on
            // the game-level spread. In both branches the price is the away price, with "+" added
            // when it is positive. Example: value 3.5, away favourite and price -110 give "-3.5"
            // and "-110".
            if (bestSpreadOdds.top is not null)
            {
                SAOOdds topOdds = bestSpreadOdds.top;

                if ("away".Equals(DataManager.Manager.getFavorite(topOdds)))
                {
                    bestAwayValue.Text = "-" + topOdds.value.ToString();
                    bestAwayBet.Text = topOdds.away > 0 ? "+" + topOdds.away : topOdds.away.ToString();
                }
                else
                {
                    bestAwayValue.Text = "+" + topOdds.value.ToString();
                    bestAwayBet.Text = topOdds.away > 0 ? "+" + topOdds.away : topOdds.away.ToString();
                }
            }

            // Home column, with the sign chosen by a "home" favourite. Example: value 3.5 with a
            // non-home favourite and price 105 gives "+3.5" and "+105".
            if (bestSpreadOdds.bottom is not null)
            {
                SAOOdds botOdds = bestSpreadOdds.bottom;

                if ("home".Equals(DataManager.Manager.getFavorite(botOdds)))
                {
                    bestHomeValue.Text = "-" + botOdds.value.ToString();
                    bestHomeBet.Text = botOdds.home > 0 ? "+" + botOdds.home : botOdds.home.ToString();
                }
                else
                {
                    bestHomeValue.Text = "+" + botOdds.value.ToString();
                    bestHomeBet.Text = botOdds.home > 0 ? "+" + botOdds.home : botOdds.home.ToString();
                }
            }
        }

        /// <summary>
        /// Writes the spread money percentages, then lays out the money chain. From left to right
        /// the chain is home label, away bar, home bar, away label, with weights 0.1, away share,
        /// home share, 0.1. Example: shares 0.7 and 0.3 give a weight total of 1.2, so the away bar
        /// takes about 58% of the weighted space. The split follows the weights for views set to
        /// match-constraint width.
        /// </summary>
        private void SetSpreadMoneyBar(SAOGame game)
        {
            if (game?.odds?.current?.spread?.parity?.home_money is not null && game?.odds?.current?.spread?.parity?.away_money is not null)
            {
                homeMoneyPercentage.Text = Math.Round((double)game.odds.current.spread.parity.home_money * 100) + "%";
                awayMoneyPercentage.Text = Math.Round((double)game.odds.current.spread.parity.away_money * 100) + "%";
            }
            else
            {
                homeMoneyPercentage.Text = "0%";
                awayMoneyPercentage.Text = "0%";
            }

            ConstraintSet constraintSetBar = new ConstraintSet();
            constraintSetBar.Clone(constraintParent);

            int[] viewIds = { Resource.Id.homeMoneyPercentage, Resource.Id.awayMoneyBar, Resource.Id.homeMoneyBar, Resource.Id.awayMoneyPercentage };

            // Missing shares default to 0.5 each. The clamp keeps a sliver visible: away 0.02
            // becomes 0.04 with home forced to 0.96 whatever its value. The away check runs first,
            // so it wins when both sides are under 0.04.
            double percentAway = game?.odds?.current?.spread?.parity?.away_money ?? .5;
            double percentHome = game?.odds?.current?.spread?.parity?.home_money ?? .5;

            if (percentAway < 0.04f)
            {
                percentAway = 0.04f;
                percentHome = 0.96f;
            }
            else if (percentHome < 0.04f)
            {
                percentHome = 0.04f;
                percentAway = 0.96f;
            }

            // Each share is printed with the invariant culture so the decimal separator is '.',
            // which Java's ParseFloat accepts. If parsing still fails, the exception is logged and
            // the layout keeps its previous constraints.
            try
            {
                double awayPercent = percentAway;
                double homePercent = percentHome;

                float[] proportions = {
                0.1f,
                Java.Lang.Float.ParseFloat(awayPercent.ToString(CultureInfo.InvariantCulture) ?? "0"),
                Java.Lang.Float.ParseFloat(homePercent.ToString(CultureInfo.InvariantCulture) ?? "0"),
                0.1f
                };
                constraintSetBar.CreateHorizontalChain(ConstraintSet.ParentId, ConstraintSet.Left, ConstraintSet.ParentId, ConstraintSet.Right, viewIds, proportions, ConstraintSet.ChainSpread);

                constraintSetBar.ApplyTo(constraintParent);
            }
            catch (Java.Lang.NumberFormatException e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Same chain layout for the spread bet bars, using bet parity instead of money parity. Its
        /// percentage text is written by SetSpreadData, not here.
        /// </summary>
        private void SetSpreadBetBar(SAOGame game)
        {
            ConstraintSet constraintSetBar = new ConstraintSet();
            constraintSetBar.Clone(constraintParent);

            int[] viewIds = { Resource.Id.homeBetPercentage, Resource.Id.awayBetBar, Resource.Id.homeBetBar, Resource.Id.awayBetPercentage };

            try
            {
                double percentAway = game?.odds?.current?.spread?.parity?.away ?? .5;
                double percentHome = game?.odds?.current?.spread?.parity?.home ?? .5;

                if (percentAway < 0.04f)
                {
                    percentAway = 0.04f;
                    percentHome = 0.96f;
                }
                else if (percentHome < 0.04f)
                {
                    percentHome = 0.04f;
                    percentAway = 0.96f;
                }


                float[] proportions = {
                1f/10,
                Java.Lang.Float.ParseFloat(percentAway.ToString(CultureInfo.InvariantCulture) ?? "0"),
                Java.Lang.Float.ParseFloat(percentHome.ToString(CultureInfo.InvariantCulture) ?? "0"),
                1f/10
            };

                constraintSetBar.CreateHorizontalChain(ConstraintSet.ParentId, ConstraintSet.Left, ConstraintSet.ParentId, ConstraintSet.Right, viewIds, proportions, ConstraintSet.ChainSpread);

                constraintSetBar.ApplyTo(constraintParent);
            }
            catch (Java.Lang.NumberFormatException e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Moneyline flow: title, hashtags, independent tints for all four bars, signed prices,
        /// then bars and best odds only when both bet parity values exist. A null game returns
        /// before anything changes.
        /// </summary>
        public void SetMoneyLineData(SAOGame game, List<SAOBookObject?> myBooks)
        {
            if (game == null)
            {
                return;
            }

            betType.Text = "MONEYLINE";

            // Unlike the spread path, a missing hashtag is passed through as null text.
            homeTeam.Text = game?.home?.hashtag;
            awayTeam.Text = game?.away?.hashtag;

            // Each bar is tinted on its own. The fill is tinted only when the team exists, but the
            // text layer is set to white whenever the drawable is a LayerDrawable.
            var layerDrawable1 = homeBetBar.Drawable as LayerDrawable;
            if (layerDrawable1 is not null)
            {
                var homeBGD = layerDrawable1.FindDrawableByLayerId(Resource.Id.homefill);
                if (game.home is not null)
                {
                    DrawableCompat.SetTint(homeBGD, Color.ParseColor(game.home?.colors?.primary ?? "#1a155c"));
                }
            }

            if (layerDrawable1 is not null)
                DrawableCompat.SetTint(layerDrawable1.FindDrawableByLayerId(Resource.Id.homeTextColor), Color.White);

            var layerDrawable2 = awayBetBar.Drawable as LayerDrawable;
            if (layerDrawable2 is not null)
            {
                var awayBGD = layerDrawable2.FindDrawableByLayerId(Resource.Id.awayfill);
                if (game.away is not null)
                {
                    DrawableCompat.SetTint(awayBGD, Color.ParseColor(game.away?.colors?.primary ?? "#00cf4845"));
                }
            }
            if (layerDrawable2 is not null)
                DrawableCompat.SetTint(layerDrawable2.FindDrawableByLayerId(Resource.Id.awayTextColor), Color.White);

            //helps keep the colors consistent with other bars
            var layerDrawable3 = homeMoneyBar.Drawable as LayerDrawable;
            if (layerDrawable3 is not null)
            {
                var homeMoneyBGD = layerDrawable3.FindDrawableByLayerId(Resource.Id.homefill);
                if (game.home is not null)
                {
                    DrawableCompat.SetTint(homeMoneyBGD, Color.ParseColor((game?.home?.colors?.primary) ?? "#001a155c"));
                }
            }

            if (layerDrawable3 is not null)
                DrawableCompat.SetTint(layerDrawable3.FindDrawableByLayerId(Resource.Id.homeTextColor), Color.White);

            var layerDrawable4 = awayMoneyBar.Drawable as LayerDrawable;
            if (layerDrawable4 is not null)
            {
                var awayMoneyBGD = layerDrawable4.FindDrawableByLayerId(Resource.Id.awayfill);
                if (game.away is not null)
                {
                    DrawableCompat.SetTint(awayMoneyBGD, Color.ParseColor(game.away?.colors?.primary ?? "#00cf4845"));
                }
            }

            if (layerDrawable4 is not null)
                DrawableCompat.SetTint(layerDrawable4.FindDrawableByLayerId(Resource.Id.awayTextColor), Color.White);


            // Positive prices get an explicit plus sign, and a missing price shows as 0. For
            // example 150 becomes "+150" and -170 stays "-170".
            long away = game?.odds?.current?.moneyline?.away ?? 0;
            string awayString = away.ToString();
            if (away > 0)
            {
                awayString = "+" + away;
            }
            awayValue.Text = awayString;

            long home = game?.odds?.current?.moneyline?.home ?? 0;
            string homeString = home.ToString();
            if (home > 0)
            {
                homeString = "+" + home;
            }
            homeValue.Text = homeString;

            // Without both parity values the best columns are cleared and the bars keep the chain
            // last applied to this holder's layout.
            if (game?.odds?.current?.moneyline?.parity?.home == null || game?.odds?.current?.moneyline?.parity?.away == null)
            {
                ClearBestOdds();
                return;
            }

            // The bet bar runs first, then the money bar, then the best columns. Each bar call
            // clones the layout after the previous call has applied its changes.
            SetMoneyLineBetBar(game);
            SetMoneyLineMoneyBar(game);
            SetBestMoneyLine(game, myBooks);
        }

        /// <summary>
        /// Empties the four best-odds texts, cancels pending Glide loads, and removes the tinted
        /// book backgrounds. The column labels are left unchanged.
        /// </summary>
        private void ClearBestOdds()
        {
            bestAwayValue.Text = "";
            bestAwayBet.Text = "";
            bestHomeValue.Text = "";
            bestHomeBet.Text = "";
            Glide.With(activity).Clear(bestAwayBookLogo);
            Glide.With(activity).Clear(bestHomeBookLogo);
            bestAwayBookLogo.SetBackgroundDrawable(null);
            bestHomeBookLogo.SetBackgroundDrawable(null);
        }

        /// <summary>
        /// Moneyline has no separate line value, so the bet texts are set to Invisible, which keeps
        /// their space in the layout unlike Gone. The price goes into the value text instead.
        /// </summary>
        private void SetBestMoneyLine(SAOGame game, List<SAOBookObject?> myBooks)
        {
            bestAwayBet.Visibility = ViewStates.Invisible;
            bestHomeBet.Visibility = ViewStates.Invisible;

            bestAwayLabel.Text = "BEST AWAY";
            bestHomeLabel.Text = "BEST HOME";

            VIOddsPair bestMoneyLineOdds = DataManager.Manager.getBestOddsList(game?.odds?.current?.moneyline, myBooks, "moneyline");

            //the best odds in the left column is the top result of the VIOddsPair
            SAOBookObject? topBook = bestMoneyLineOdds.topBook;
            SAOBookObject? botBook = bestMoneyLineOdds.bottomBook;

            if (topBook is not null)
            {
                if (topBook.icon is not null)
                {
                    Glide.With(activity)
                    .Load(topBook.icon)
                    .Into(bestAwayBookLogo);
                }
                if (topBook.color is not null)
                {
                    Drawable bg = ContextCompat.GetDrawable(activity, Resource.Drawable.bg_logo_rounded);
                    DrawableCompat.SetTint(bg, Color.ParseColor(topBook.color));

                    bestAwayBookLogo.SetBackgroundDrawable(bg);  // Set the background with tint applied
                }
            }

            //since there are only two columns, the best odds on the right column will typically be the bottom result of of the VIOddsPair
            if (botBook is not null)
            {
                if (botBook.icon is not null)
                {
                    Glide.With(activity)
                    .Load(botBook.icon)
                    .Into(bestHomeBookLogo);
                }
                if (botBook.color is not null)
                {
                    Drawable bg = ContextCompat.GetDrawable(activity, Resource.Drawable.bg_logo_rounded);
                    DrawableCompat.SetTint(bg, Color.ParseColor(botBook.color));

                    bestHomeBookLogo.SetBackgroundDrawable(bg);  // Set the background with tint applied
                }
            }

            // Example: a top away price of 120 shows "+120", and -135 shows "-135".
            if (bestMoneyLineOdds.top is not null)
            {
                SAOOdds topOdds = bestMoneyLineOdds.top;

                if (topOdds?.away > 0)
                {
                    bestAwayValue.Text = "+" + topOdds?.away;
                }
                else
                {
                    bestAwayValue.Text = topOdds?.away + "";
                }
            }

            if (bestMoneyLineOdds.bottom is not null)
            {
                SAOOdds botOdds = bestMoneyLineOdds.bottom;
                if (botOdds.home > 0)
                {
                    bestHomeValue.Text = "+" + botOdds.home;
                }
                else
                {
                    bestHomeValue.Text = botOdds.home + "";
                }
            }
        }

        /// <summary>
        /// Writes the bet percentage labels from the moneyline home and away parity, then builds
        /// the money bar chain from the away_money and home_money shares. The shares are cast
        /// straight to float, so there is no parse step and no try/catch.
        /// </summary>
        private void SetMoneyLineMoneyBar(SAOGame game)
        {
            if (game?.odds?.current?.moneyline?.parity?.home is not null && game?.odds?.current?.moneyline?.parity?.away is not null)
            {
                homeBetPercentage.Text = Math.Round((double)game?.odds?.current?.moneyline?.parity?.home * 100) + "%";
                awayBetPercentage.Text = Math.Round((double)game?.odds?.current?.moneyline?.parity?.away * 100) + "%";
            }
            else
            {
                homeBetPercentage.Text = "0%";
                awayBetPercentage.Text = "0%";
            }

            // The game is dereferenced without a null check; the caller has already returned on a
            // null game. Missing shares default to 0.5 before the same 0.04 clamp used elsewhere.
            float percentAway = (float)(game.odds?.current?.moneyline?.parity?.away_money ?? 0.5), percentHome = (float)(game.odds?.current?.moneyline?.parity?.home_money ?? 0.5);

            if (percentAway < 0.04f)
            {
                percentAway = 0.04f;
                percentHome = 0.96f;
            }
            else if (percentHome < 0.04f)
            {
                percentHome = 0.04f;
                percentAway = 0.96f;
            }

            ConstraintSet constraintSetBar = new ConstraintSet();
            constraintSetBar.Clone(constraintParent);

            int[] viewIds = { Resource.Id.homeMoneyPercentage, Resource.Id.awayMoneyBar, Resource.Id.homeMoneyBar, Resource.Id.awayMoneyPercentage };

            float[] proportions = {
                1f/10,
                percentAway,
                percentHome,
                1f/10
            };

            constraintSetBar.CreateHorizontalChain(ConstraintSet.ParentId, ConstraintSet.Left, ConstraintSet.ParentId, ConstraintSet.Right, viewIds, proportions, ConstraintSet.ChainSpread);

            constraintSetBar.ApplyTo(constraintParent);
        }

        /// <summary>
        /// Writes the money percentage labels from home_money and away_money, then builds the bet
        /// bar chain from the home and away parity shares. It uses the same 0.1 end weights and
        /// 0.04 clamp.
        /// </summary>
        private void SetMoneyLineBetBar(SAOGame game)
        {
            if (game?.odds?.current?.moneyline?.parity?.home_money is not null && game?.odds?.current?.moneyline?.parity?.away_money is not null)
            {
                homeMoneyPercentage.Text = Math.Round((double)game.odds.current.moneyline.parity.home_money * 100) + "%";
                awayMoneyPercentage.Text = Math.Round((double)game.odds.current.moneyline.parity.away_money * 100) + "%";
            }
            else
            {
                homeMoneyPercentage.Text = "0%";
                awayMoneyPercentage.Text = "0%";
            }

            float percentAway = (float)(game?.odds?.current?.moneyline?.parity?.away ?? 0.5), percentHome = (float)(game?.odds?.current?.moneyline?.parity?.home ?? 0.5);

            if (percentAway < 0.04f)
            {
                percentAway = 0.04f;
                percentHome = 0.96f;
            }
            else if (percentHome < 0.04f)
            {
                percentHome = 0.04f;
                percentAway = 0.96f;
            }

            ConstraintSet constraintSetBar = new ConstraintSet();
            constraintSetBar.Clone(constraintParent);

            int[] viewIds = { Resource.Id.homeBetPercentage, Resource.Id.awayBetBar, Resource.Id.homeBetBar, Resource.Id.awayBetPercentage };

            float[] proportions = {
                1f/10,
                percentAway,
                percentHome,
                1f/10
            };

            constraintSetBar.CreateHorizontalChain(ConstraintSet.ParentId, ConstraintSet.Left, ConstraintSet.ParentId, ConstraintSet.Right, viewIds, proportions, ConstraintSet.ChainSpread);

            constraintSetBar.ApplyTo(constraintParent);
        }


        /// <summary>
        /// Totals put OVER on the home side and UNDER on the away side, and still tint the bars
        /// with team colours. A null game returns first. The direct casts below throw if a bar's
        /// drawable is not a LayerDrawable.
        /// </summary>
        public void SetTotalData(SAOGame? game, List<SAOBookObject?> myBooks)
        {
            if (game == null)
            {
                return;
            }
            betType.Text = "TOTAL";

            homeTeam.Text = "OVER";
            awayTeam.Text = "UNDER";

            // The fill tint runs unconditionally here, while the text-colour tint below re-checks
            // the drawable type.
            var homeBGD = ((LayerDrawable)homeBetBar.Drawable).FindDrawableByLayerId(Resource.Id.homefill);
            DrawableCompat.SetTint(homeBGD, Color.ParseColor(game.home?.colors?.primary ?? "#1a155c"));

            if (homeBetBar.Drawable is LayerDrawable layerDrawable1)
                DrawableCompat.SetTint(layerDrawable1.FindDrawableByLayerId(Resource.Id.homeTextColor), Color.White);


            var awayBGD = ((LayerDrawable)awayBetBar.Drawable).FindDrawableByLayerId(Resource.Id.awayfill);
            DrawableCompat.SetTint(awayBGD, Color.ParseColor(game.away?.colors?.primary ?? "#00cf4845"));

            if (awayBetBar.Drawable is LayerDrawable layerDrawable2)
                DrawableCompat.SetTint(layerDrawable2.FindDrawableByLayerId(Resource.Id.awayTextColor), Color.White);

            //helps keep the colors consistent with other bars
            var homeMoneyBGD = ((LayerDrawable)homeMoneyBar.Drawable).FindDrawableByLayerId(Resource.Id.homefill);
            DrawableCompat.SetTint(homeMoneyBGD, Color.ParseColor(game.home?.colors?.primary ?? "#001a155c"));

            if (homeMoneyBar.Drawable is LayerDrawable layerDrawable3)
                DrawableCompat.SetTint(layerDrawable3.FindDrawableByLayerId(Resource.Id.homeTextColor), Color.White);


            var awayMoneyBGD = ((LayerDrawable)awayMoneyBar.Drawable).FindDrawableByLayerId(Resource.Id.awayfill);
            DrawableCompat.SetTint(awayMoneyBGD, Color.ParseColor(game.away?.colors?.primary ?? "#00cf4845"));

            if (awayMoneyBar.Drawable is LayerDrawable layerDrawable4)
                DrawableCompat.SetTint(layerDrawable4.FindDrawableByLayerId(Resource.Id.awayTextColor), Color.White);

            // There is no current-odds check on this path: the bars fall back to 0.5 shares, and
            // best totals are requested even when the total is missing.
            SetTotalBetBar(game);
            SetTotalMoneyBar(game);
            SetBestTotal(game, myBooks);
        }

        /// <summary>
        /// Over is the top of the pair and is shown in the right (home) column. Under is the bottom
        /// and is shown in the left (away) column, so the logos are routed the opposite way from
        /// the spread and moneyline methods. The labels are made visible here as well as renamed.
        /// </summary>
        private void SetBestTotal(SAOGame game, List<SAOBookObject?> myBooks)
        {
            bestAwayBet.Visibility = ViewStates.Visible;
            bestHomeBet.Visibility = ViewStates.Visible;
            bestAwayLabel.Visibility = ViewStates.Visible;
            bestHomeLabel.Visibility = ViewStates.Visible;
            bestAwayLabel.Text = "BEST UNDER";
            bestHomeLabel.Text = "BEST OVER";

            VIOddsPair bestTotals = DataManager.Manager.getBestOddsList(game?.odds?.current?.total, myBooks, "total");

            //the best odds in the left column is the top result of the VIOddsPair
            SAOBookObject? topBook = bestTotals.topBook;
            SAOBookObject? botBook = bestTotals.bottomBook;

            if (topBook is not null)
            {
                if (topBook.icon is not null)
                {
                    Glide.With(activity)
                    .Load(topBook.icon)
                    .Into(bestHomeBookLogo);
                }
                if (topBook.color is not null)
                {
                    Drawable bg = ContextCompat.GetDrawable(activity, Resource.Drawable.bg_logo_rounded);
                    DrawableCompat.SetTint(bg, Color.ParseColor(topBook.color));

                    bestHomeBookLogo.SetBackgroundDrawable(bg);  // Set the background with tint applied
                }
            }

            //since there are only two columns, the best odds on the right column will typically be the bottom result of of the VIOddsPair
            if (botBook is not null)
            {
                if (botBook.icon is not null)
                {
                    Glide.With(activity)
                    .Load(botBook.icon)
                    .Into(bestAwayBookLogo);
                }
                if (botBook.color is not null)
                {
                    Drawable bg = ContextCompat.GetDrawable(activity, Resource.Drawable.bg_logo_rounded);
                    DrawableCompat.SetTint(bg, Color.ParseColor(botBook.color));

                    bestAwayBookLogo.SetBackgroundDrawable(bg);  // Set the background with tint applied
                }
            }

            if (bestTotals.top is not null)
            {
                SAOOdds top = bestTotals.top;
                if (top is not null)
                {
                    // Example: a top entry with value 47.5 and over price -110 shows "o47.5" and
                    // "-110". A bottom entry with under price 105 shows "u47.5" and "+105".
                    bestHomeValue.Text = "o" + top.value;
                    bestHomeBet.Text = ((top.over > 0) ? "+" + top.over : top.over.ToString());
                }
            }

            if (bestTotals.bottom is not null)
            {
                SAOOdds bottom = bestTotals.bottom;
                if (bottom is not null)
                {
                    bestAwayValue.Text = "u" + bottom.value;
                    bestAwayBet.Text = ((bottom.under > 0) ? ("+" + bottom.under) : bottom.under.ToString());
                }
            }
        }

        /// <summary>
        /// Over money share feeds the home label and home bar, and under money feeds the away side.
        /// Both line values are also set to the total, which SetTotalBetBar writes again.
        /// </summary>
        private void SetTotalMoneyBar(SAOGame game)
        {
            if (game?.odds?.current?.total?.parity?.over_money is not null && game?.odds?.current?.total?.parity?.under_money is not null)
            {
                homeMoneyPercentage.Text = Math.Round((double)game.odds.current.total.parity.over_money * 100) + "%";
                awayMoneyPercentage.Text = Math.Round((double)game.odds.current.total.parity.under_money * 100) + "%";
            }
            else
            {
                homeMoneyPercentage.Text = "0%";
                awayMoneyPercentage.Text = "0%";
            }

            // A null total value concatenated with an empty string gives empty text. A value of
            // 47.5 gives "47.5" on both sides.
            awayValue.Text = game.odds?.current?.total?.value + "";
            homeValue.Text = game.odds?.current?.total?.value + "";
            float percentAway = (float)(game.odds?.current?.total?.parity?.under_money ?? 0.5), percentHome = (float)(game.odds?.current?.total?.parity?.over_money ?? 0.5);

            if (percentAway < 0.04f)
            {
                percentAway = 0.04f;
                percentHome = 0.96f;
            }
            else if (percentHome < 0.04f)
            {
                percentHome = 0.04f;
                percentAway = 0.96f;
            }

            ConstraintSet constraintSetBar = new ConstraintSet();
            constraintSetBar.Clone(constraintParent);

            int[] viewIds = { Resource.Id.homeMoneyPercentage, Resource.Id.awayMoneyBar, Resource.Id.homeMoneyBar, Resource.Id.awayMoneyPercentage };

            float[] proportions = {
                1f/10,
                percentAway,
                percentHome,
                1f/10
            };

            constraintSetBar.CreateHorizontalChain(ConstraintSet.ParentId, ConstraintSet.Left, ConstraintSet.ParentId, ConstraintSet.Right, viewIds, proportions, ConstraintSet.ChainSpread);

            constraintSetBar.ApplyTo(constraintParent);
        }

        /// <summary>
        /// Bet-share version of SetTotalMoneyBar. Over and under parity set the labels and chain
        /// weights, with 0.5 defaults and the 0.04 clamp.
        /// </summary>
        private void SetTotalBetBar(SAOGame game)
        {
            if (game?.odds?.current?.total?.parity?.over is not null && game?.odds?.current?.total?.parity?.under is not null)
            {
                homeBetPercentage.Text = Math.Round((double)game.odds.current.total.parity.over * 100) + "%";
                awayBetPercentage.Text = Math.Round((double)game.odds.current.total.parity.under * 100) + "%";
            }
            else
            {
                homeBetPercentage.Text = "0%";
                awayBetPercentage.Text = "0%";
            }

            awayValue.Text = game.odds?.current?.total?.value + "";
            homeValue.Text = game.odds?.current?.total?.value + "";
            float percentAway = (float)(game.odds?.current?.total?.parity?.under ?? 0.5), percentHome = (float)(game.odds?.current?.total?.parity?.over ?? 0.5);

            if (percentAway < 0.04f)
            {
                percentAway = 0.04f;
                percentHome = 0.96f;
            }
            else if (percentHome < 0.04f)
            {
                percentHome = 0.04f;
                percentAway = 0.96f;
            }

            ConstraintSet constraintSetBar = new ConstraintSet();
            constraintSetBar.Clone(constraintParent);

            int[] viewIds = { Resource.Id.homeBetPercentage, Resource.Id.awayBetBar, Resource.Id.homeBetBar, Resource.Id.awayBetPercentage };

            float[] proportions = {
                1f/10,
                percentAway,
                percentHome,
                1f/10
            };

            constraintSetBar.CreateHorizontalChain(ConstraintSet.ParentId, ConstraintSet.Left, ConstraintSet.ParentId, ConstraintSet.Right, viewIds, proportions, ConstraintSet.ChainSpread);

            constraintSetBar.ApplyTo(constraintParent);
        }
    }
}
