/*
 * Shows the best available line for one bet type of a game: the matchup, a label, the winning
 * book's logo, the line text and the price. BindView fills in the matchup and label, then, when
 * the game carries a favorite for that bet type, calls the matching SetBest method. Each of those
 * methods asks DataManager.getBestOddsList for a best pair and picks its top or bottom side from
 * the favorite, which selects both the book and the price. getFavorite resolves the favored team
 * from the moneyline favorite and supplies the team name in the spread and moneyline lines.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using VelriDor.Android;
using Bumptech.Glide;
using JetBrains.Annotations;
using Newtonsoft.Json;
using JallaTra.Core.Models;
using String = Java.Lang.String;

namespace VelriDor.Android.Classes.UI.Home.Widgets
{
    public class BestOddsView : FrameLayout
    {
        private TextView betType;

        private TextView game;

        private ImageView logo;

        private TextView odds;

        private TextView value;

        public BestOddsView([NotNull] Context context) : base(context)
        {
            Init(context);
        }
        public BestOddsView([NotNull] Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
        }
        public BestOddsView([NotNull] Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init(context);
        }
        public BestOddsView([NotNull] Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Init(context);
        }
        /// <summary>
        /// Inflates the row layout into this frame and caches its child views; every constructor
        /// calls this before BindView can be used.
        /// </summary>
        private void Init(Context context)
        {
            Inflate(context,Resource.Layout.layout_home_best_odds,  this);
            betType = FindViewById<TextView>(Resource.Id.bet_type);
            game = FindViewById<TextView>(Resource.Id.game);
            odds = FindViewById<TextView>(Resource.Id.odds);
            value = FindViewById<TextView>(Resource.Id.value);
            logo = FindViewById<ImageView>(Resource.Id.bet_book_logo);
        }
        public void BindView(SAOGame game, string betType, List<SAOBookObject> books)
        {
            // Builds the matchup as away then home, uppercased: hashtags "abc" and "xyz" give "ABC
            // @ XYZ".
            this.game.Text = game.away.hashtag.ToUpper() + " @ " + game.home.hashtag.ToUpper();
            // The bet type key must be exactly "spread", "total" or "moneyline"; any other key
            // leaves only the matchup filled. Each case binds odds only when the game has a
            // favorite for that bet type.
            switch (betType)
            {
                case "spread":
                {
                    this.betType.Text = "Spread";
                    if (game.odds?.current?.spread?.favorite != null)
                    {
                        SetBestSpreadOdds(books, game, game.odds?.current?.spread?.favorite);
                    }

                    break;
                }
                case "total":
                {
                    this.betType.Text = "Total";
                    if (game.odds?.current?.total?.favorite != null)
                    {
                        SetBestTotalOdds(books, game, game.odds?.current.total.favorite);
                    }

                    break;
                }
                case "moneyline":
                {
                    this.betType.Text = "Moneyline";
                    if (game != null)
                    {
                        if (game.odds?.current?.moneyline?.favorite != null)
                        {
                            SetBestMoneylineOdds(books, game, game.odds.current.moneyline.favorite);
                        }
                    }

                    break;
                }
            }
        }
        /// <summary>
        /// A favorite of "away", in any letter case, takes the pair's top side and its away price;
        /// any other value takes the bottom side and its home price.
        /// </summary>
        public void SetBestSpreadOdds(List<SAOBookObject> books, SAOGame game, string favorite)
        {
            var bestOddsPair = DataManager.Manager.getBestOddsList(game?.odds?.current?.spread, books, "spread");
            // The team name comes from getFavorite, which reads the moneyline favorite, not the
            // spread favorite.
            var teamHashtag = getFavorite(game).hashtag;
            var value = " ";
            SAOBookObject book = null;
            SAOOdds odds = null;
            long? price = null;
            if (game != null && game.odds?.current?.spread?.favorite != null && game.odds.current.spread.favorite.ToLower().Equals("away"))
            {
                book =  bestOddsPair.topBook;
                odds =  bestOddsPair.top;
                price = odds?.away;
            }
            else
            {
                book =  bestOddsPair.bottomBook;
                odds =  bestOddsPair.bottom;
                price = odds?.home;
            }
            // A nonzero value gets a minus sign and zero shows "Even": value 3.5 gives "-3.5", 0
            // gives "Even", and a null odds object gives just "-".
            var theValue = (odds == null || odds.value != 0) ? "-" + odds?.value :"Even";
            // Joins the team hashtag, a space and the value, e.g. "XYZ -3.5".
            var line = teamHashtag + value + theValue;

            // When there is no book, an empty icon string and a fallback color string are used, so
            // Glide and ParseColor always receive a value.
            Glide.With(Context).Load(book?.icon ?? "").Into(logo);
            logo.SetBackgroundColor(Color.ParseColor(book?.color ?? "#00000000"));
            this.odds.Text = line;
            this.value.Text = price.HasValue ? price.Value.ToString() : "";
        }
        /// <summary>
        /// Picks the side the same way as the spread method, from the moneyline favorite. The line
        /// text is the favored team's mascot, and the price is the away or home figure, or empty
        /// when there is none.
        /// </summary>
        public void SetBestMoneylineOdds(List<SAOBookObject> books, SAOGame game, string favorite)
        {
            var bestOddsPair = DataManager.Manager.getBestOddsList(game?.odds?.current?.moneyline, books, "moneyline");
            SAOBookObject? book = null;
            SAOOdds? odds = null;
            long? price = null;
            if (game != null && game.odds?.current?.moneyline?.favorite != null && game.odds.current.moneyline.favorite.ToLower().Equals("away"))
            {
                book = bestOddsPair.topBook;
                odds = bestOddsPair.top;
                price = odds?.away;
            }
            else
            {
                book = bestOddsPair.bottomBook;
                odds = bestOddsPair.bottom;
                price = odds?.home;
            }

            Glide.With(Context).Load(book?.icon ?? "").Into(logo);
            logo.SetBackgroundColor(Color.ParseColor(book?.color ?? "#00000000"));
            this.odds.Text= getFavorite(game).mascot;
            value.Text = price != null ? price.ToString() : "";
        }
        /// <summary>
        /// A favorite of "over", in any letter case, shows "Over" with the top side's value and
        /// over price; anything else shows "Under" with the bottom side's value and under price.
        /// For example, top value 47.5 with over -110 gives "Over 47.5" and "-110". A missing price
        /// falls back to 0, so the price text is never empty.
        /// </summary>
        public void SetBestTotalOdds(List<SAOBookObject> books, SAOGame game, string favorite)
        {
            var bestOddsPair = DataManager.Manager.getBestOddsList(game?.odds?.current?.total, books, "total");
            SAOBookObject? book = null;
            long val = 0;
            var odds = "";
            if (game != null && game.odds?.current?.total?.favorite != null && game.odds.current.total.favorite.ToLower().Equals("over"))
            {
                odds = "Over " +  bestOddsPair?.top?.value;
                book = bestOddsPair?.topBook;
                val = (long) (bestOddsPair?.top?.over ?? 0);
            }
            else
            {
                odds = "Under " +  bestOddsPair?.bottom?.value;
                book =  bestOddsPair?.bottomBook;
                val = (long)(bestOddsPair?.bottom?.under ?? 0);
            }

            Glide.With(Context).Load(book?.icon ?? "").Into(logo);
            logo.SetBackgroundColor(Color.ParseColor(book?.color ?? "#00000000"));
            this.odds.Text= odds;
            value.Text = val.ToString();
        }
        /// <summary>
        /// Returns the away team only when the moneyline favorite is "away", in any letter case;
        /// otherwise it returns the home team, and null when the game is null.
        /// </summary>
        private SAOTeam getFavorite(SAOGame game)
        {
            if (game != null)
            {
                if (game.odds?.current?.moneyline?.favorite != null && game.odds.current.moneyline.favorite.ToLower().Equals("away"))
                {
                    return game?.away;
                }
            }
            return game?.home;
        }
    }
}
