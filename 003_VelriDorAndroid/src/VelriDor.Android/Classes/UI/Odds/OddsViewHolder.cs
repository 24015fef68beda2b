/*
 * Fills one row with a horizontal strip of per-book tiles for player props, moneylines, totals or
 * spreads. Each method first clears horizontalHolder, then inflates a tile per book and looks up
 * that book's prices in a comparison dictionary. A tile is added even when no price exists, so the
 * strip keeps one column per book. Prices are coloured in three tiers: green when DataManager says
 * they are best in the comparison, light green when a second, book-specific query accepts them,
 * and a dark default otherwise. The three game methods read their comparison from the game stored
 * by SetOddsGame, which must be called first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using JallaTra.Core.Data;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Odds
{
    public class OddsViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
    {
        private readonly LinearLayout horizontalHolder;
        /// <summary>
        /// Source of the comparisons for the moneyline, total and spread setups; while it is null
        /// those methods log and leave the strip empty.
        /// </summary>
        private SAOGame oddsGame;
        private readonly Activity activity;

        public OddsViewHolder(Activity activity, View itemView) : base(itemView)
        {
            this.activity = activity;
            this.horizontalHolder = itemView.FindViewById<LinearLayout>(Resource.Id.horizontalHolder);
        }

        public void SetOddsGame(SAOGame game)
        {
            this.oddsGame = game;
        }


        /// <summary>
        /// Unlike the game setups, this uses the books dictionary's keys directly as comparison
        /// keys, with no lowercasing. A null odds argument still yields one blank tile per book.
        /// </summary>
        public void SetPlayerPropCompare(SAOOdds odds, Dictionary<string, SAOBookObject> books)
        {
            // Clearing first is needed because the holder is reused. Without it, tiles from the
            // previous bind would stay and the strip would keep growing.
            horizontalHolder.RemoveAllViews();

            foreach (var book in books.ToList())
            {
                SAOOdds theseOdds = null;
                if (odds != null)
                {
                    odds.comparison.TryGetValue(book.Key, out theseOdds);
                }

                var view = LayoutInflater.From(activity)?.Inflate(Resource.Layout.player_prop_book_odds, horizontalHolder, false);

                if (view != null)
                {
                    var oddsTabLayout = view.FindViewById<LinearLayout>(Resource.Id.oddsTabLayout);
                    var upperOdds = view.FindViewById<TextView>(Resource.Id.upperOdds);
                    var upperOddsDescription = view.FindViewById<TextView>(Resource.Id.upperOddsDescription);

                    var belowOddsTabLayout = view.FindViewById<LinearLayout>(Resource.Id.belowOddsTabLayout);
                    var lowerOdds = view.FindViewById<TextView>(Resource.Id.lowerOdds);
                    var lowerOddsDescription = view.FindViewById<TextView>(Resource.Id.lowerOddsDescription);

                    // A blank tile keeps the column aligned with its book. Past this point
                    // theseOdds is non-null, which only happens when odds is non-null, so the
                    // later odds.comparison reads always have a value.
                    if (theseOdds == null)
                    {
                        horizontalHolder?.AddView(view);
                        continue;
                    }

                    // With a missing over or under price, both rows show the bare line value
                    // tagged More and Less. With both present, a line of 5.5 shows o5.5 above the
                    // over price and u5.5 above the under price.
                    if (theseOdds.over == null || theseOdds.under == null)
                    {
                        upperOdds?.SetText(theseOdds.value.ToString(), TextView.BufferType.Normal);
                        upperOddsDescription?.SetText("More", TextView.BufferType.Normal);
                        lowerOdds?.SetText(theseOdds.value.ToString(), TextView.BufferType.Normal);
                        lowerOddsDescription?.SetText("Less", TextView.BufferType.Normal);
                    }
                    else
                    {
                        upperOdds?.SetText("o" + theseOdds.value.ToString(), TextView.BufferType.Normal);
                        upperOddsDescription?.SetText(theseOdds.over.ToString(), TextView.BufferType.Normal);
                        lowerOdds?.SetText("u" + theseOdds.value.ToString(), TextView.BufferType.Normal);
                        lowerOddsDescription?.SetText(theseOdds.under.ToString(), TextView.BufferType.Normal);
                    }

                    // The upper tab is green when the first query with true accepts this price. It
                    // is light green when the second query, given this book's key and an extra
                    // true flag, accepts it, and dark otherwise. The lower tab repeats the same
                    // tiers passing false.
                    if (DataManager.Manager.isBestTotal(odds.comparison, theseOdds, true, null))
                    {
                        oddsTabLayout?.SetBackgroundResource(Resource.Color.greenTabColor);
                    }
                    else if (DataManager.Manager.isBestTotal(odds.comparison, theseOdds, true, book.Key, true))
                    {
                        oddsTabLayout?.SetBackgroundResource(Resource.Color.lightGreenTabColor);
                    }
                    else
                    {
                        oddsTabLayout?.SetBackgroundResource(Resource.Color.darkPrimaryColor);
                    }

                    if (DataManager.Manager.isBestTotal(odds.comparison, theseOdds, false, null))
                    {
                        belowOddsTabLayout?.SetBackgroundResource(Resource.Color.greenTabColor);
                    }
                    else if (DataManager.Manager.isBestTotal(odds.comparison, theseOdds, false, book.Key, true))
                    {
                        belowOddsTabLayout?.SetBackgroundResource(Resource.Color.lightGreenTabColor);
                    }
                    else
                    {
                        belowOddsTabLayout?.SetBackgroundResource(Resource.Color.darkPrimaryColor);
                    }

                }
                horizontalHolder?.AddView(view);
            }

        }

        /// <summary>
        /// Away and home prices come from the stored game's current moneyline comparison, looked up
        /// by the book's lowercased name.
        /// </summary>
        public void SetupMoneyLineOdds(List<SAOBookObject> books)
        {
            horizontalHolder?.RemoveAllViews();
            var comparison = oddsGame?.odds?.current?.moneyline?.comparison;
            // A game without moneyline comparison data leaves the strip empty, because the holder
            // was already cleared above.
            if (comparison == null)
            {
                global::Android.Util.Log.Debug(Class.SimpleName, "Comparisons null");
                return;

            }

            foreach (var book in books)
            {
                var inflatedView = LayoutInflater.From(activity)?.Inflate(Resource.Layout.odds_book_object, horizontalHolder, false);

                if (inflatedView != null)
                {
                    var awayLayout = inflatedView.FindViewById<TextView>(Resource.Id.awayoddsval);
                    var homeLayout = inflatedView.FindViewById<TextView>(Resource.Id.homeoddsval);

                    // TryGetValue leaves theseOdds null on a missing key, which the next check
                    // turns into a blank tile.
                    comparison.TryGetValue(book.name.ToLower(), out SAOOdds theseOdds);

                    if (theseOdds == null)
                    {
                        horizontalHolder?.AddView(inflatedView);
                        continue;
                    }


                    if (awayLayout != null)
                    {
                        // Handlers are attached with +=, but each tile is newly inflated per bind
                        // and the old ones were removed, so handlers do not pile up on a reused
                        // view.
                        awayLayout.Click += (sender, args) => { EventLogger.Logger.logEvent("away_odds_clicked"); };

                        // A missing away price sets null text, leaving the field blank, while its
                        // background is still coloured below.
                        awayLayout.SetText(theseOdds.away != null ? theseOdds.away.ToString() : null,
                            TextView.BufferType.Normal);

                        // The away block passes false and the home block passes true. Otherwise
                        // the green, light green and dark tiering matches the other setups.
                        if (DataManager.Manager.isBestMoneyline(comparison, theseOdds, false))
                        {
                            awayLayout.SetBackgroundResource(Resource.Color.greenTabColor);
                        }
                        else if (DataManager.Manager.isBestMoneyline(comparison, theseOdds, false, book.name, true))
                        {
                            awayLayout.SetBackgroundResource(Resource.Color.lightGreenTabColor);
                        }
                        else
                        {
                            awayLayout.SetBackgroundResource(Resource.Color.darkPrimaryColor);
                        }
                    }

                    if (homeLayout != null)
                    {
                        homeLayout.Click += (sender, args) => { EventLogger.Logger.logEvent("home_odds_clicked"); };

                        if (DataManager.Manager.isBestMoneyline(comparison, theseOdds, true))
                        {
                            homeLayout.SetBackgroundResource(Resource.Color.greenTabColor);
                        }
                        else if (DataManager.Manager.isBestMoneyline(comparison, theseOdds, true, book.name, true))
                        {
                            homeLayout.SetBackgroundResource(Resource.Color.lightGreenTabColor);
                        }
                        else
                        {
                            homeLayout.SetBackgroundResource(Resource.Color.darkPrimaryColor);
                        }

                        // Unlike the away field, the home text is set after the background, which
                        // has no effect on the result since the two are independent.
                        homeLayout.SetText(theseOdds.home != null ? theseOdds.home.ToString() : null,
                            TextView.BufferType.Normal);
                    }
                }

                horizontalHolder?.AddView(inflatedView);
            }
        }

        /// <summary>
        /// Uses the same tile layout as the player-prop strip, filled from the stored game's
        /// current total comparison, keyed by lowercased book name.
        /// </summary>
        public void SetupTotalOdds(List<SAOBookObject> books)
        {
            horizontalHolder.RemoveAllViews();

            // With no total comparison, the strip stays empty after the clear above, and nothing
            // is inflated.
            var comparison = oddsGame?.odds?.current?.total?.comparison;
            if (comparison == null)
            {
                global::Android.Util.Log.Debug(Class.SimpleName, "Comparisons null");
                return;

            }

            foreach (var book in books)
            {
                var view = LayoutInflater.From(activity)?.Inflate(Resource.Layout.player_prop_book_odds, horizontalHolder, false);

                if (view != null)
                {
                    var oddsTabLayout = view.FindViewById<LinearLayout>(Resource.Id.oddsTabLayout);
                    var upperOdds = view.FindViewById<TextView>(Resource.Id.upperOdds);
                    var upperOddsDescription = view.FindViewById<TextView>(Resource.Id.upperOddsDescription);

                    var belowOddsTabLayout = view.FindViewById<LinearLayout>(Resource.Id.belowOddsTabLayout);
                    var lowerOdds = view.FindViewById<TextView>(Resource.Id.lowerOdds);
                    var lowerOddsDescription = view.FindViewById<TextView>(Resource.Id.lowerOddsDescription);

                    comparison.TryGetValue(book.name.ToLower(), out SAOOdds theseOdds);

                    if (theseOdds == null)
                    {
                        horizontalHolder?.AddView(view);
                        continue;
                    }

                    if (oddsTabLayout != null)
                    {
                        oddsTabLayout.Click += (sender, args) => { OpenAffiliatePage("Total", book, theseOdds); };
                        // Ranking passes true for the upper tab and false for the lower one, each
                        // with the null-key query first and the book-specific query second.
                        if (DataManager.Manager.isBestTotal(comparison, theseOdds, true, null))
                        {
                            oddsTabLayout.SetBackgroundResource(Resource.Color.greenTabColor);
                        }
                        else if (DataManager.Manager.isBestTotal(comparison, theseOdds, true, book.name, true))
                        {
                            oddsTabLayout.SetBackgroundResource(Resource.Color.lightGreenTabColor);
                        }
                        else
                        {
                            oddsTabLayout.SetBackgroundResource(Resource.Color.darkPrimaryColor);
                        }

                    }

                    // Text follows the same rule as the player-prop strip: without both over and
                    // under prices, both rows repeat the line value tagged More and Less.
                    if (theseOdds.over == null || theseOdds.under == null)
                    {
                        upperOdds?.SetText(theseOdds.value.ToString(), TextView.BufferType.Normal);
                        upperOddsDescription?.SetText("More", TextView.BufferType.Normal);
                        lowerOdds?.SetText(theseOdds.value.ToString(), TextView.BufferType.Normal);
                        lowerOddsDescription?.SetText("Less", TextView.BufferType.Normal);
                    }
                    else
                    {
                        upperOdds?.SetText("o" + theseOdds.value.ToString(), TextView.BufferType.Normal);
                        upperOddsDescription?.SetText(theseOdds.over.ToString(), TextView.BufferType.Normal);
                        lowerOdds?.SetText("u" + theseOdds.value.ToString(), TextView.BufferType.Normal);
                        lowerOddsDescription?.SetText(theseOdds.under.ToString(), TextView.BufferType.Normal);
                    }

                    if (belowOddsTabLayout != null)
                    {
                        belowOddsTabLayout.Click += (sender, args) => { OpenAffiliatePage("Total", book, theseOdds); };
                        if (DataManager.Manager.isBestTotal(comparison, theseOdds, false, null))
                        {
                            belowOddsTabLayout.SetBackgroundResource(Resource.Color.greenTabColor);
                        }
                        else if (DataManager.Manager.isBestTotal(comparison, theseOdds, false, book.name, true))
                        {
                            belowOddsTabLayout.SetBackgroundResource(Resource.Color.lightGreenTabColor);
                        }
                        else
                        {
                            belowOddsTabLayout.SetBackgroundResource(Resource.Color.darkPrimaryColor);
                        }
                    }

                    // Here the tile is added only after a successful inflation, inside the null
                    // check.
                    horizontalHolder?.AddView(view);
                }
            }


        }

        /// <summary>
        /// The upper tab holds the away price and the lower tab the home price, both from the
        /// stored game's current spread comparison.
        /// </summary>
        public void SetupSpreadOdds(List<SAOBookObject> books)
        {
            horizontalHolder?.RemoveAllViews();
            var comparison = oddsGame?.odds?.current?.spread?.comparison;

            if (comparison == null)
            {
                global::Android.Util.Log.Debug(Class.SimpleName, "Comparisons null");
                return;
            }

            foreach (var book in books)
            {
                View view = LayoutInflater.From(activity).Inflate(Resource.Layout.player_prop_book_odds, horizontalHolder, false);

                if (view != null)
                {
                    var oddsTabLayout = view.FindViewById<LinearLayout>(Resource.Id.oddsTabLayout);
                    var upperOdds = view.FindViewById<TextView>(Resource.Id.upperOdds);
                    var upperOddsDescription = view.FindViewById<TextView>(Resource.Id.upperOddsDescription);

                    var belowOddsTabLayout = view.FindViewById<LinearLayout>(Resource.Id.belowOddsTabLayout);
                    var lowerOdds = view.FindViewById<TextView>(Resource.Id.lowerOdds);
                    var lowerOddsDescription = view.FindViewById<TextView>(Resource.Id.lowerOddsDescription);

                    SAOOdds theseOdds;
                    comparison.TryGetValue(book.name.ToLower(), out theseOdds);

                    if (theseOdds == null)
                    {
                        horizontalHolder?.AddView(view);
                        continue;
                    }

                    if (oddsTabLayout != null)
                    {
                        oddsTabLayout.Click += (sender, args) =>
                        {
                            OpenAffiliatePage("Away", book, theseOdds);

                        };
                        // The away tab is ranked with false and the home tab with true, as in the
                        // moneyline setup, using the same green, light green and dark sequence.
                        if (DataManager.Manager.isBestSpread(comparison, theseOdds, false))
                        {
                            oddsTabLayout.SetBackgroundResource(Resource.Color.greenTabColor);
                        }
                        else if (DataManager.Manager.isBestSpread(comparison, theseOdds, false, book.name, true))
                        {
                            oddsTabLayout.SetBackgroundResource(Resource.Color.lightGreenTabColor);
                        }
                        else
                        {
                            oddsTabLayout.SetBackgroundResource(Resource.Color.darkPrimaryColor);
                        }
                    }

                    if (belowOddsTabLayout != null)
                    {
                        belowOddsTabLayout.Click += (sender, args) =>
                        {
                            OpenAffiliatePage("Below", book, theseOdds);

                        };
                        if (DataManager.Manager.isBestSpread(comparison, theseOdds, true, null))
                        {
                            belowOddsTabLayout.SetBackgroundResource(Resource.Color.greenTabColor);
                        }
                        else if (DataManager.Manager.isBestSpread(comparison, theseOdds, true, book.name, true))
                        {
                            belowOddsTabLayout.SetBackgroundResource(Resource.Color.lightGreenTabColor);
                        }
                        else
                        {
                            belowOddsTabLayout.SetBackgroundResource(Resource.Color.darkPrimaryColor);
                        }
                    }

                    // The sign on the shared spread value depends on which side getFavorite names.
                    // For a value of 3.5 with away as favourite, the upper row reads -3.5 and the
                    // lower +3.5; any other answer, including home, flips the signs. Prices stay
                    // away above and home below either way.
                    if ("away".Equals(DataManager.Manager.getFavorite(theseOdds)))
                    {
                        upperOdds?.SetText("-" + theseOdds.value.ToString(), TextView.BufferType.Normal);
                        upperOddsDescription?.SetText(theseOdds.away.ToString(), TextView.BufferType.Normal);
                        lowerOdds?.SetText("+" + theseOdds.value.ToString(), TextView.BufferType.Normal);
                        lowerOddsDescription?.SetText(theseOdds.home.ToString(), TextView.BufferType.Normal);
                    }
                    else
                    {
                        upperOdds?.SetText("+" + theseOdds.value.ToString(), TextView.BufferType.Normal);
                        upperOddsDescription?.SetText(theseOdds.away.ToString(), TextView.BufferType.Normal);
                        lowerOdds?.SetText("-" + theseOdds.value.ToString(), TextView.BufferType.Normal);
                        lowerOddsDescription?.SetText(theseOdds.home.ToString(), TextView.BufferType.Normal);
                    }
                }
                horizontalHolder?.AddView(view);


            }
        }

        private void OpenAffiliatePage(string bookname, SAOBookObject book, SAOOdds theseOdds)
        {
        }
    }
}
