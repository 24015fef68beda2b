/*
 * Shows an expert pick's odds across sportsbooks, either for a game market (spread, total or
 * moneyline) or for a player prop. A caller binds data through one of the BindOddsCompareData
 * overloads. The overload that takes market data stores the books, the event and the first market,
 * then picks the game or player-prop path on the UI thread. Each path sets which header views show
 * and feeds two routines: SetupOddsRecyclerData builds a horizontal per-book list, and
 * setupBestOdds fills two best-odds boxes. Init wires two tabs that switch between the best-odds
 * group and the full recycler.
 */
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using JallaTra.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelriDor.Android.Classes.UI.ExpertPicks
{
    public class ExpertPickOddsCompareView : FrameLayout
    {        
        TextView betType;
        
        ImageView awayLogo;
        TextView awayHashtag;
        TextView awayMascot;
        TextView time;
        ImageView homeLogo;
        TextView homeHashtag;
        TextView homeMascot;
        TextView player;
        TextView gameSummary;
        TextView bet;
        TextView betTop;
        TextView betBottom;
        RecyclerView pickOddsRecycler;
        
        /// <summary>
        /// Holds the best-odds boxes as one ConstraintLayout group, so the tab handlers can show or
        /// hide them with a single visibility change.
        /// </summary>
        Group bestBetGroup;
        FrameLayout bestOddsTopContainer;
        FrameLayout bestOddsBottomContainer;
        ImageView bestOddsTopLogo;
        ImageView bestOddsBottomLogo;
        TextView bottomContainerTopValue;
        TextView bottomContainerBottomValue;
        TextView topContainerTopValue;
        TextView topContainerBottomValue;
        TextView projectionLabel;
        TextView allOdds;
        TextView bestOdds;

        /// <summary>
        /// Replaced on every bind by SetupBooksRecycler, so no adapter state carries over from one
        /// pick to the next.
        /// </summary>
        PickOddsCompareAdapter pickOddsAdapter;

        /// <summary>
        /// Keyed by book key. setupOdds, setupSites and setupColors each enumerate this same
        /// dictionary, so entry i of their lists refers to the same book as long as the dictionary
        /// is not changed between the calls.
        /// </summary>
        Dictionary<string, SAOBookObject> saoBookObjects;
        /// <summary>
        /// Set only by the overload that takes SAOMarketOddsData; the game and player-prop paths
        /// read it for team names, logos, start time and player props.
        /// </summary>
        SAOGame game;
        SAOOdds odds;
        /// <summary>
        /// Used as the Glide context and as the adapter and layout-manager context, so it must be
        /// set before either binding path loads images.
        /// </summary>
        global::Android.App.Activity activity;

        /// <summary>
        /// Every constructor calls this, so the layout is inflated and the view fields are found
        /// whichever constructor Android uses. The projection label starts hidden; only the
        /// player-prop path shows it.
        /// </summary>
        public void Init(Context context)
        {
            Inflate(context, Resource.Layout.expert_pick_odds_compare, this);
            betType = FindViewById<TextView>(Resource.Id.odds_compare_type);
            
            awayLogo = FindViewById<ImageView>(Resource.Id.image_logo_away);
            awayHashtag = FindViewById<TextView>(Resource.Id.text_hashtag_away);
            awayMascot = FindViewById<TextView>(Resource.Id.text_mascot_away);
            time = FindViewById<TextView>(Resource.Id.text_time);
            homeLogo = FindViewById<ImageView>(Resource.Id.image_logo_home);
            homeHashtag = FindViewById<TextView>(Resource.Id.text_hashtag_home);
            homeMascot = FindViewById<TextView>(Resource.Id.text_mascot_home);
            player = FindViewById<TextView>(Resource.Id.text_player);
            gameSummary = FindViewById<TextView>(Resource.Id.bet_summary);
            bet = FindViewById<TextView>(Resource.Id.text_bet_value);
            betTop = FindViewById<TextView>(Resource.Id.text_bet_top);
            betBottom = FindViewById<TextView>(Resource.Id.text_bet_bottom);
            pickOddsRecycler = FindViewById<RecyclerView>(Resource.Id.odds_compare_recycler);
            
            bestBetGroup = FindViewById<Group>(Resource.Id.best_bets_group);
            bestOddsBottomContainer = FindViewById<FrameLayout>(Resource.Id.best_odds_bottom_container);
            bestOddsTopContainer = FindViewById<FrameLayout>(Resource.Id.best_odds_top_container);
            bestOddsTopLogo = FindViewById<ImageView>(Resource.Id.best_odds_top_logo);
            bestOddsBottomLogo = FindViewById<ImageView>(Resource.Id.best_odds_bottom_logo);
            allOdds = FindViewById<TextView>(Resource.Id.text_rgpicks_allodds);
            bestOdds = FindViewById<TextView>(Resource.Id.text_rgpicks_bestodds);
            bottomContainerBottomValue = FindViewById<TextView>(Resource.Id.bottom_container_bottom_value);
            bottomContainerTopValue = FindViewById<TextView>(Resource.Id.bottom_container_top_value);
            topContainerBottomValue = FindViewById<TextView>(Resource.Id.top_container_bottom_value);
            topContainerTopValue = FindViewById<TextView>(Resource.Id.top_container_top_value);
            projectionLabel = FindViewById<TextView>(Resource.Id.text_projection_label);
            projectionLabel.Visibility = ViewStates.Gone;

            // The tab handlers are attached only when the tab views exist in the inflated layout.
            // Each handler sets both tabs' text and background, so the two tabs always look
            // mutually exclusive.
            if (bestOdds != null)
            {
                // Best-odds tab: shows the best-bets group, hides the per-book recycler and marks
                // itself as selected with white text on the rounded border.
                bestOdds.Click += (object sender, EventArgs args) =>
                {
                    bestBetGroup.Visibility = ViewStates.Visible;
                    pickOddsRecycler.Visibility = ViewStates.Gone;
                    bestOdds.SetTextColor(Color.White);
                    allOdds.SetTextColor(Color.Black);
                    bestOdds.SetBackgroundResource(Resource.Drawable.rounded_border);
                    allOdds.SetBackgroundColor(Color.Transparent);
                };
            }
            if (allOdds != null)
            {
                // All-odds tab: the reverse of the best-odds handler, showing the recycler and
                // hiding the best-bets group.
                allOdds.Click += (object sender, EventArgs args) =>
                {
                    bestBetGroup.Visibility = ViewStates.Gone;
                    pickOddsRecycler.Visibility = ViewStates.Visible;
                    bestOdds.SetTextColor(Color.Black);
                    allOdds.SetTextColor(Color.White);
                    bestOdds.SetBackgroundColor(Color.Transparent);
                    allOdds.SetBackgroundResource(Resource.Drawable.rounded_border);
                };
            }

        }
        public ExpertPickOddsCompareView(Context context) : base(context)
        {
            Init(context);
        }

        /// <summary>
        /// Stores only the book dictionary; game, odds and activity keep whatever an earlier call
        /// set. The game path returns early when game is null. The type is written upper-cased to
        /// the header, for example "spread" becomes "SPREAD".
        /// </summary>
        public void BindOddsCompareData(SAOOddsCompareExpertPick oddsCompareData, Dictionary<string, SAOBookObject> saoBookObjects)
        {
            this.saoBookObjects = saoBookObjects;
            betType.Text = oddsCompareData.type.ToUpper();

            if (oddsCompareData.player_prop)
            {
                BindPlayerPropData(oddsCompareData);
            }
            else
            {
                BindGameOddsCompareData(oddsCompareData);
            }


        }
        /// <summary>
        /// Takes the book dictionary, the event and only the first entry of markets, then posts all
        /// view changes to the UI thread through the activity.
        /// </summary>
        public void BindOddsCompareData(global::Android.App.Activity activity,SAOOddsCompareExpertPick oddsCompareData, SAOMarketOddsData saoMarketOddsData)
        {
            this.activity = activity;
            saoBookObjects = saoMarketOddsData.books;
            game = saoMarketOddsData.this_event;
            odds = saoMarketOddsData.markets[0];

            activity.RunOnUiThread(() => {
                betType.Visibility = ViewStates.Visible;

                if (oddsCompareData.player_prop)
                {
                    BindPlayerPropData(oddsCompareData);
                }
                else
                {
                    BindGameOddsCompareData(oddsCompareData);
                }
            });


        }

        /// <summary>
        /// Shows the team and time views and hides the prop-only ones before the null check, so the
        /// layout switches even when there is no game to fill in.
        /// </summary>
        private void BindGameOddsCompareData(SAOOddsCompareExpertPick oddsCompareData)
        {
            awayHashtag.Visibility = ViewStates.Visible;
            awayLogo.Visibility = ViewStates.Visible;
            awayMascot.Visibility = ViewStates.Visible;
            homeHashtag.Visibility = ViewStates.Visible;
            homeLogo.Visibility = ViewStates.Visible;
            homeMascot.Visibility = ViewStates.Visible;
            time.Visibility = ViewStates.Visible;
            betTop.Visibility = ViewStates.Gone;
            betBottom.Visibility = ViewStates.Gone;
            projectionLabel.Visibility = ViewStates.Gone;

            if (game == null)
            {
                return;
            }
            betType.Text = oddsCompareData.type.ToUpper();
            awayHashtag.Text = game.away.hashtag;
            awayMascot.Text = game.away.mascot;
            Glide.With(activity).Load(game.away.logo).Into(awayLogo);

            homeHashtag.Text = game.home.hashtag;
            homeMascot.Text = game.home.mascot;
            Glide.With(activity).Load(game.home.logo).Into(homeLogo);

            // game.date is a Unix timestamp; the format gives month/day and a 12-hour clock, for
            // example 03/07 7:05 PM.
            DateTime startTime = Utils.UnixTimeStampToDateTime(game.date);
            time.Text = startTime.ToString("MM/dd h:mm tt");

            // The lower-cased pick type picks the branch in setupOdds and setupBestOdds, which
            // handle "spread", text containing "total", and "moneyline".
            SetupOddsRecyclerData(odds, oddsCompareData.type.ToLower());
            setupBestOdds(odds, oddsCompareData.type.ToLower());

        }

        /// <summary>
        /// Hides the team, logo and time views and shows the bet and projection views. The header
        /// reads the fixed "PROP TYPE" instead of the pick type.
        /// </summary>
        private void BindPlayerPropData(SAOOddsCompareExpertPick oddsCompareData)
        {
            awayHashtag.Visibility = ViewStates.Gone;
            awayLogo.Visibility = ViewStates.Gone;
            awayMascot.Visibility = ViewStates.Gone;
            homeHashtag.Visibility = ViewStates.Gone;
            homeLogo.Visibility = ViewStates.Gone;
            homeMascot.Visibility = ViewStates.Gone;
            time.Visibility = ViewStates.Gone;
            player.Visibility = ViewStates.Gone;
            gameSummary.Visibility = ViewStates.Visible;
            bet.Visibility = ViewStates.Visible;
            betTop.Visibility = ViewStates.Visible;
            betBottom.Visibility = ViewStates.Visible;
            projectionLabel.Visibility = ViewStates.Visible;

            betType.Text = "PROP TYPE";


            // Keeps props whose stat equals the pick type and whose "first last" name equals the
            // pick's player, both compared in lower case. The result is null when game, its odds
            // or player_props is null.
            List<SAOOdds> playerProps = game?.odds?.player_props?.Where(arg => arg.stat.ToLower().Equals(oddsCompareData.type.ToLower()) && (arg.player.first_name + " " + arg.player.last_name).ToLower().Equals(oddsCompareData.player.ToLower())).ToList();
            if (playerProps != null && playerProps.Count > 0)
            {
                // Only the first match is shown. This local shadows the odds field, which keeps
                // the market set at bind time.
                SAOOdds odds = playerProps[0];
                SetGameSummary(odds);
                bet.Text = oddsCompareData.type;
                setBet(odds);

                // Player props are laid out as over/under lines, so both routines get the "total"
                // type whatever the prop's stat is.
                SetupOddsRecyclerData(odds, "total");
                setupBestOdds(odds, "total");
            }
        }
        /// <summary>
        /// A "home" side (any case) gives "home vs away"; any other side gives "away @ home", built
        /// from the teams' hashtags.
        /// </summary>
        private void SetGameSummary(SAOOdds playerProp)
        {
            string gameSummaryText = "";

            if (playerProp.side.ToLower().Equals("home"))
            {
                gameSummaryText = game.home.hashtag + " vs " + game.away.hashtag;
            }
            else
            {
                gameSummaryText = game.away.hashtag + " @ " + game.home.hashtag;
            }
            gameSummary.Text = gameSummaryText;
        }
        /// <summary>
        /// The top line shows the raw projection. The bottom line shows projection minus the line
        /// value, to two decimals, red when below zero and green otherwise. For example, projection
        /// 24.5 and value 22.5 give 2.00 in green. A null difference fails the "&lt; 0" test, so it
        /// also shows green.
        /// </summary>
        private void setBet(SAOOdds odds)
        {
            double? value = odds.projection;
            double? future = odds.projection-odds.value;
            betBottom.SetTextColor(future < 0 ? Color.ParseColor("#F04444") : Color.ParseColor("#00BD6E"));

            betTop.Text = value.ToString();
            betBottom.Text = string.Format("{0:0.00}",future);
        }



        /// <summary>
        /// Bundles the market, its type, the per-book odds, icons and colors into one object for
        /// the adapter, then rebuilds the recycler.
        /// </summary>
        private void SetupOddsRecyclerData(SAOOdds odds,string type="total")
        {
            var holder = new ExpertPickViewHolder.PickOddsObject
            {
                odds = odds,
                betType = type,
                bookOdds = setupOdds(odds,type),
                sites = setupSites(),
                color = setupColors()
            };
            SetupBooksRecycler(holder);
        }
        private void setupBestOdds(SAOOdds odds,string type="total"){
            // The returned pair carries the best top and bottom odds and the book each comes from.
            // A book's logo is drawn only when that book has a color, which is also parsed as its
            // logo background.
            var bestOddsPair = DataManager.Manager.getBestOdds(odds, saoBookObjects, type);
            if (bestOddsPair.topBook.Value?.color != null)
            {
                bestOddsTopLogo.SetBackgroundColor(Color.ParseColor(bestOddsPair.topBook.Value?.color));
                Glide.With(activity)
                    .Load(bestOddsPair.topBook.Value.icon)
                    .Into(bestOddsTopLogo);
            }

            if (bestOddsPair.bottomBook.Value?.color != null)
            {
                bestOddsBottomLogo.SetBackgroundColor(Color.ParseColor(bestOddsPair.bottomBook.Value?.color));
                Glide.With(activity)
                    .Load(bestOddsPair.bottomBook.Value.icon)
                    .Into(bestOddsBottomLogo);

            }



            // Spread boxes show the line with a sign set by DataManager.Manager.getFavorite, plus
            // the price of the matching side. An away favorite gives "-value" in the top box and
            // "+value" in the bottom box, and a home favorite gives the reverse. A positive price
            // gets "+", for example +110. This branch does not hide boxes when odds are missing.
            if (type.Equals("spread")){
                SAOOdds topOdds = bestOddsPair.top;
                if ("away".Equals(DataManager.Manager.getFavorite(topOdds)))
                {
                    topContainerTopValue.Text = "-" + topOdds.value;
                    topContainerBottomValue.Text = topOdds.away > 0 ? "+" + topOdds.away : topOdds.away.ToString();
                }
                else
                {
                    topContainerTopValue.Text = "+" + topOdds.value;
                    topContainerBottomValue.Text = topOdds.home > 0 ? "+" + topOdds.home : topOdds.home.ToString();
                }

                SAOOdds bottomOdds = bestOddsPair.bottom;
                if ("away".Equals(DataManager.Manager.getFavorite(bottomOdds)))
                {
                    bottomContainerTopValue.Text = "+" + bottomOdds.value;
                    bottomContainerBottomValue.Text = bottomOdds.away > 0 ? "+" + bottomOdds.away : bottomOdds.away.ToString();
                }
                else
                {
                    bottomContainerTopValue.Text = "-" + bottomOdds.value;
                    bottomContainerBottomValue.Text = bottomOdds.home > 0 ? "+" + bottomOdds.home : bottomOdds.home.ToString();
                }

            }
            else if (type.Contains("total")){
                SAOOdds topOdds = bestOddsPair.top;
                if (topOdds != null)
                {
                    bestOddsTopContainer.Visibility = ViewStates.Visible;
                    topContainerTopValue.Visibility = ViewStates.Visible;
                    topContainerBottomValue.Visibility = ViewStates.Visible;
                    topContainerTopValue.Text = "o" + topOdds.value;
                    topContainerBottomValue.Text =  topOdds.over>0 ? "+" + topOdds.over : ""+ topOdds.over;
                }else{
                    bestOddsTopContainer.Visibility = ViewStates.Gone;
                    topContainerTopValue.Visibility = ViewStates.Gone;
                    topContainerBottomValue.Visibility = ViewStates.Gone;
                }

                SAOOdds bottomOdds = bestOddsPair.bottom;
                if (bottomOdds != null)
                {
                    bestOddsBottomContainer.Visibility = ViewStates.Visible;
                    bottomContainerTopValue.Visibility = ViewStates.Visible;
                    bottomContainerBottomValue.Visibility = ViewStates.Visible;
                    bottomContainerTopValue.Text = "u" + bottomOdds.value;
                    bottomContainerBottomValue.Text = bottomOdds.under>0 ? "+" + bottomOdds.under : ""+bottomOdds.under;
                }else{
                    bestOddsBottomContainer.Visibility = ViewStates.Gone;
                    bottomContainerTopValue.Visibility = ViewStates.Gone;
                    bottomContainerBottomValue.Visibility = ViewStates.Gone;
                }
            }
            else if (type.Equals("moneyline"))
            {
                SAOOdds topOdds = bestOddsPair.top;
                if (topOdds != null)
                {
                    if (topOdds.away > 0)
                    {
                        topContainerTopValue.Text = "+" + topOdds.away;
                    }
                    else
                    {
                        topContainerTopValue.Text = topOdds.away.ToString();
                    }
                }
                SAOOdds bottomOdds = bestOddsPair.bottom;
                if(bottomOdds != null)
                {
                    if (bottomOdds.home > 0)
                    {
                        bottomContainerTopValue.Text = "+" + bottomOdds.home;
                    }
                    else
                    {
                        bottomContainerTopValue.Text = bottomOdds.home.ToString();
                    }
                }
            }





        }
        /// <summary>
        /// Book icon URLs in dictionary order, or null when no books are stored.
        /// </summary>
        private List<string> setupSites()
        {
            return saoBookObjects?.ToList().Select(book => book.Value.icon).ToList();
        }
        /// <summary>
        /// Book colors in the same order as setupSites.
        /// </summary>
        private List<string> setupColors()
        {
            return saoBookObjects?.ToList().Select(book => book.Value.color).ToList();
        }
        /// <summary>
        /// Builds one entry per book in dictionary order by looking up the book's key in the
        /// market's comparison map. A book with no entry, or a null market, adds null, so the list
        /// stays aligned with the icons and colors. A type matching none of the three branches adds
        /// nothing and returns an empty list.
        /// </summary>
        private List<SAOOdds> setupOdds(SAOOdds odds, string type = "total")
        {
            if (saoBookObjects == null)
            {
                return null;
            }
            List<SAOOdds> theOdds = new List<SAOOdds>();
            foreach (var book in saoBookObjects.ToList())
            {
                SAOOdds theOdd = null;
                if (type.Equals("spread"))
                {
                    odds?.comparison.TryGetValue(book.Key, out theOdd);
                    theOdds.Add(theOdd);
                }
                else if (type.Contains("total"))
                {
                    odds?.comparison.TryGetValue(book.Key, out theOdd);
                    theOdds.Add(theOdd);
                }
                else if (type.Equals("moneyline"))
                {
                    odds?.comparison.TryGetValue(book.Key, out theOdd);
                    theOdds.Add(theOdd);
                }
            }
            return theOdds;
        }
        /// <summary>
        /// Always makes the recycler visible, whichever tab was last chosen. The list scrolls
        /// horizontally, one item per book.
        /// </summary>
        private void SetupBooksRecycler(ExpertPickViewHolder.PickOddsObject pickOddsObject)
        {
            pickOddsRecycler.Visibility = ViewStates.Visible;
            pickOddsAdapter = new PickOddsCompareAdapter(activity, pickOddsObject, saoBookObjects?.Values.ToList());
            var layoutManager = new LinearLayoutManager(activity, LinearLayoutManager.Horizontal, false);
            pickOddsRecycler.SetLayoutManager(layoutManager);
            pickOddsRecycler.SetAdapter(pickOddsAdapter);
        }

        /// <summary>
        /// Used when the view is inflated from XML.
        /// </summary>
        public ExpertPickOddsCompareView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
        }

        public ExpertPickOddsCompareView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init(context);
        }

        public ExpertPickOddsCompareView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Init(context);
        }
    }
}
