/*
 * Fills an inflated futures odds comparison layout from one SAOOdds entry and a list of
 * sportsbooks. The three-argument BindOddsCompareData stores the activity, odds and books in
 * fields, then binds the prop layout on the UI thread. The two-argument overload reads the stored
 * odds, so it needs that call first. Per-book odds, icons and colors are packed into a
 * PickOddsObject for a horizontal RecyclerView. The game path also asks DataManager for the best
 * top/bottom pair and writes signed values into two containers, and two tab labels switch between
 * the best-odds group and the full list.
 */
using Android.App;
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
using static VelriDor.Android.Classes.UI.Odds.Futures.FuturesCompareViewHolder;

namespace VelriDor.Android.Classes.UI.Odds.Futures
{
    public class FuturesCompareView : FrameLayout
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

        FuturesOddsCompareAdapter pickOddsAdapter;
        /// <summary>
        /// Book order sets the order of the icon, color and per-book odds lists built below, so
        /// index i in each refers to the same book.
        /// </summary>
        List<SAOBookObject> saoBookObjects;

        /// <summary>
        /// Read by the game branch and SetGameSummary; when it is null the game branch stops after
        /// setting visibilities.
        /// </summary>
        SAOGame? game;
        SAOOdds? odds;
        /// <summary>
        /// Set only by the three-argument bind; Glide and the adapter use it as their context, so
        /// binding must go through that overload first.
        /// </summary>
        Activity activity;

        /// <summary>
        /// Every constructor calls this, so the child views exist before any bind method runs.
        /// </summary>
        public void Init(Context context)
        {
            Inflate(context, Resource.Layout.futures_compare_odds, this);

            this.betType = FindViewById<TextView>(Resource.Id.betType);

            this.awayLogo = FindViewById<ImageView>(Resource.Id.awayLogo);
            this.awayHashtag = FindViewById<TextView>(Resource.Id.awayHashtag);
            this.awayMascot = FindViewById<TextView>(Resource.Id.awayMascot);

            this.time = FindViewById<TextView>(Resource.Id.time);

            this.homeLogo = FindViewById<ImageView>(Resource.Id.homeLogo);
            this.homeHashtag = FindViewById<TextView>(Resource.Id.homeHashtag);
            this.homeMascot = FindViewById<TextView>(Resource.Id.homeMascot);

            this.player = FindViewById<TextView>(Resource.Id.player);
            this.gameSummary = FindViewById<TextView>(Resource.Id.gameSummary);
            this.bet = FindViewById<TextView>(Resource.Id.bet);
            this.betTop = FindViewById<TextView>(Resource.Id.betTop);
            this.betBottom = FindViewById<TextView>(Resource.Id.betBottom);

            this.pickOddsRecycler = FindViewById<RecyclerView>(Resource.Id.pickOddsRecycler);
            this.bestBetGroup = FindViewById<Group>(Resource.Id.bestBetGroup);
            this.bestOddsBottomContainer = FindViewById<FrameLayout>(Resource.Id.bestOddsBottomContainer);
            this.bestOddsTopContainer = FindViewById<FrameLayout>(Resource.Id.bestOddsTopContainer);
            this.bestOddsTopLogo = FindViewById<ImageView>(Resource.Id.bestOddsTopLogo);
            this.bestOddsBottomLogo = FindViewById<ImageView>(Resource.Id.bestOddsBottomLogo);

            this.allOdds = FindViewById<TextView>(Resource.Id.allOdds);
            this.bestOdds = FindViewById<TextView>(Resource.Id.bestOdds);

            this.bottomContainerBottomValue = FindViewById<TextView>(Resource.Id.bottomContainerBottomValue);
            this.bottomContainerTopValue = FindViewById<TextView>(Resource.Id.bottomContainerTopValue);

            this.topContainerBottomValue = FindViewById<TextView>(Resource.Id.topContainerBottomValue);
            this.topContainerTopValue = FindViewById<TextView>(Resource.Id.topContainerTopValue);

            // The projection label starts hidden, and both bind branches hide it again.
            projectionLabel = FindViewById<TextView>(Resource.Id.projectionLabel);
            projectionLabel.Visibility = ViewStates.Gone;


            // FindViewById returns null when the id is absent from the inflated layout, so the tab
            // handlers are only attached when both labels were found.
            if(this.bestOdds != null)
            {
                // Shows the best-odds group and hides the per-book list, moving the highlight
                // gradient and white text to this tab; the all-odds handler below is its exact
                // mirror.
                this.bestOdds.Click += (object sender, System.EventArgs args) =>
                {
                    this.bestBetGroup.Visibility = ViewStates.Visible;
                    this.pickOddsRecycler.Visibility = ViewStates.Gone;

                    this.bestOdds.SetTextColor(Color.White);
                    this.allOdds.SetTextColor(Color.Black);

                    this.bestOdds.SetBackgroundResource(Resource.Drawable.gradient_main);
                    this.allOdds.SetBackgroundColor(Color.Transparent);
                };
            }

            if(this.allOdds != null)
            {
                this.allOdds.Click += (object sender, System.EventArgs args) =>
                {
                    this.bestBetGroup.Visibility = ViewStates.Gone;
                    this.pickOddsRecycler.Visibility = ViewStates.Visible;

                    this.bestOdds.SetTextColor(Color.Black);
                    this.allOdds.SetTextColor(Color.White);

                    this.bestOdds.SetBackgroundColor(Color.Transparent);
                    this.allOdds.SetBackgroundResource(Resource.Drawable.gradient_main);
                };
            }
        }

        public FuturesCompareView(Context context) : base(context)
        {
            Init(context);
        }

        /// <summary>
        /// Uses this.odds from an earlier three-argument bind rather than anything in
        /// oddsCompareData. The upper-cased type text stays only when the game branch returns
        /// early; the prop branch overwrites it with "PROP TYPE".
        /// </summary>
        public void BindOddsCompareData(SAOOddsCompareExpertPick oddsCompareData, List<SAOBookObject> saoBookObjects)
        {
            this.saoBookObjects = saoBookObjects;
            this.betType.Text = oddsCompareData.type.ToUpper();
            if (oddsCompareData.player_prop)
            {
                BindPlayerPropData(this.odds!);
            } else
            {
                BindGameOddsCompareData(this.odds!);
            }
        }

        /// <summary>
        /// Fields are assigned before posting to the UI thread, so the runnable and the adapter it
        /// creates see this activity, odds and book list.
        /// </summary>
        public void BindOddsCompareData(Activity activity, SAOOdds oddsCompareData, List<SAOBookObject> saoBookObjects)
        {
            this.activity = activity;
            this.odds = oddsCompareData;
            this.saoBookObjects = saoBookObjects;

            activity.RunOnUiThread(() =>
            {
                this.betType.Visibility = ViewStates.Visible;
                BindPlayerPropData(oddsCompareData);
            });
        }

        /// <summary>
        /// Shows the team and time views and hides the prop rows before the game null check, so an
        /// absent game still leaves the layout in game mode.
        /// </summary>
        private void BindGameOddsCompareData(SAOOdds oddsCompareData)
        {
            this.awayHashtag.Visibility = ViewStates.Visible;
            this.awayLogo.Visibility = ViewStates.Visible;
            this.awayMascot.Visibility = ViewStates.Visible;
            this.homeHashtag.Visibility = ViewStates.Visible;
            this.homeLogo.Visibility = ViewStates.Visible;
            this.homeMascot.Visibility = ViewStates.Visible;
            this.time.Visibility = ViewStates.Visible;

            this.betTop.Visibility = ViewStates.Gone;
            this.betBottom.Visibility = ViewStates.Gone;
            this.projectionLabel.Visibility = ViewStates.Gone;

            if (this.game == null) return;

            // A line value of 0 selects moneyline and any other value total; for example value
            // 47.5 gives "total", shown as "TOTAL".
            string betType = "total";
            if (oddsCompareData.value == 0) betType = "moneyline";

            this.betType.Text = betType.ToUpper();

            this.awayHashtag.Text = game!.away.hashtag;
            this.awayMascot.Text = game!.away.mascot;
            Glide.With(this.activity)
                .Load(game.away.logo)
                .Into(this.awayLogo);

            this.homeHashtag.Text = game!.home.hashtag;
            this.homeMascot.Text = game!.home.mascot;
            Glide.With(this.activity)
                .Load(game.home.logo)
                .Into(this.homeLogo);

            // The timestamp becomes local month/day and 12-hour time, such as "03/07 7:05 PM".
            DateTime gameTime = Utils.UnixTimeStampToDateTime(game.date);
            this.time.Text = gameTime.ToString("MM/dd h:mm tt");

            // The recycler gets the type as built above, while the best-odds lookup gets it
            // lower-cased.
            SetupOddsRecyclerData(this.odds!, betType);
            setupBestOdds(this.odds!, betType.ToLower());
        }

        /// <summary>
        /// Hides team logos, names and time, shows the description and projection rows, and builds
        /// the recycler with the default "total" type.
        /// </summary>
        private void BindPlayerPropData(SAOOdds oddsCompareData)
        {
            this.awayHashtag.Visibility = ViewStates.Gone;
            this.awayLogo.Visibility = ViewStates.Gone;
            this.awayMascot.Visibility = ViewStates.Gone;
            this.homeHashtag.Visibility = ViewStates.Gone;
            this.homeLogo.Visibility = ViewStates.Gone;
            this.homeMascot.Visibility = ViewStates.Gone;
            this.time.Visibility = ViewStates.Gone;

            this.player.Visibility = ViewStates.Gone;
            this.gameSummary.Visibility = ViewStates.Visible;
            this.bet.Visibility = ViewStates.Visible;
            this.betTop.Visibility = ViewStates.Visible;
            this.betBottom.Visibility = ViewStates.Visible;
            this.projectionLabel.Visibility = ViewStates.Gone;

            this.betType.Text = "PROP TYPE";
            this.bet.Text = oddsCompareData.description;
            this.setBet(oddsCompareData);
            SetupOddsRecyclerData(oddsCompareData);
        }

        /// <summary>
        /// A home side gives "HOME vs AWAY", any other side "AWAY @ HOME", using team hashtags;
        /// game must be non-null here.
        /// </summary>
        private void SetGameSummary(SAOOdds playerProp)
        {
            String gameSummary = "";
            if(playerProp.side.ToLower().Equals("home")) gameSummary = game!.home.hashtag + " vs " + game!.away.hashtag;
            else gameSummary = game!.away.hashtag + " @ " + game!.home.hashtag;
            this.gameSummary.Text = gameSummary;
        }

        /// <summary>
        /// The difference is projection minus line. If either is null the result is null, and since
        /// null &lt; 0 is false it gets the non-negative color. Example: projection 24.5, value 22
        /// gives "2.50" in the non-negative color.
        /// </summary>
        private void setBet(SAOOdds odds)
        {
            double? minNum = odds.projection - odds.value;
            betBottom.SetTextColor(minNum < 0 ? Color.ParseColor("#F04444") : Color.ParseColor("#00BD6E"));
            betTop.Text = odds.projection.ToString();
            betBottom.Text = $"{minNum:0.00}";
        }

        /// <summary>
        /// Combines the entry, type and the three parallel per-book lists into one object for the
        /// adapter.
        /// </summary>
        private void SetupOddsRecyclerData(SAOOdds odds, string type = "total")
        {
            PickOddsObject pickOddsObject = new PickOddsObject
            {
                odds = odds,
                betType = type,
                bookOdds = this.setupOdds(odds, type),
                sites = this.setupSites(),
                color = this.setupColors()
            };

            this.SetupBooksRecycler(pickOddsObject);
        }

        /// <summary>
        /// DataManager picks the best top and bottom quotes from the books. Each side's logo
        /// background and icon are set only when that book has a color, since Color.ParseColor
        /// needs a color string.
        /// </summary>
        private void setupBestOdds(SAOOdds odds, string type = "total")
        {
            VIOddsPair oddsPair = DataManager.Manager.getBestOddsList(odds, saoBookObjects, type);

            if (oddsPair.topBook?.color != null)
            {
                bestOddsTopLogo.SetBackgroundColor(Color.ParseColor(oddsPair.topBook?.color));
                Glide.With(this.activity)
                    .Load(oddsPair.topBook?.icon)
                    .Into(bestOddsTopLogo);
            }

            if (oddsPair.bottomBook?.color != null)
            {
                bestOddsBottomLogo.SetBackgroundColor(Color.ParseColor(oddsPair.bottomBook?.color));
                Glide.With(this.activity)
                    .Load(oddsPair.bottomBook?.icon)
                    .Into(bestOddsBottomLogo);
            }

            // For spreads the favorite decides the signs: an away favorite shows "-value" on top
            // and "+value" on the bottom, otherwise the reverse. Prices above zero get "+"; for
            // example value 3.5, away 110 shows "-3.5" over "+110".
            if (type.Equals("spread"))
            {
                SAOOdds? topOdds = oddsPair.top;
                if ("away".Equals(DataManager.Manager.getFavorite(topOdds!)))
                {
                    topContainerTopValue.Text = "-" + topOdds!.value.ToString();
                    topContainerBottomValue.Text = topOdds!.away != null && topOdds!.away > 0 ? "+" + topOdds!.away.ToString() : topOdds!.away.ToString();
                }
                else
                {
                    topContainerTopValue.Text = "+" + topOdds!.value.ToString();
                    topContainerBottomValue.Text = topOdds!.home != null && topOdds!.home > 0 ? "+" + topOdds!.home.ToString() : topOdds!.home.ToString();
                }

                SAOOdds? bottomOdds = oddsPair.bottom;
                if ("away".Equals(DataManager.Manager.getFavorite(bottomOdds!)))
                {
                    bottomContainerTopValue.Text = "+" + bottomOdds!.value.ToString();
                    bottomContainerBottomValue.Text = bottomOdds!.away != null && bottomOdds!.away > 0 ? "+" + bottomOdds!.away.ToString() : bottomOdds!.away.ToString();
                }
                else
                {
                    bottomContainerTopValue.Text = "-" + bottomOdds!.value.ToString();
                    bottomContainerBottomValue.Text = bottomOdds!.home != null && bottomOdds!.home > 0 ? "+" + bottomOdds!.home.ToString() : bottomOdds!.home.ToString();
                }
            }
            else if (type.Contains("total"))
            {
                SAOOdds? topOdds = oddsPair.top;
                if(topOdds != null)
                {
                    this.bestOddsTopContainer.Visibility = ViewStates.Visible;
                    this.topContainerTopValue.Visibility = ViewStates.Visible;
                    this.topContainerBottomValue.Visibility = ViewStates.Visible;

                    topContainerTopValue.Text = $"o{topOdds!.value}";
                    topContainerBottomValue.Text = topOdds!.over > 0 ? "+" + topOdds!.over.ToString() : topOdds!.over.ToString();
                } else
                {
                    this.bestOddsTopContainer.Visibility = ViewStates.Gone;
                    this.topContainerTopValue.Visibility = ViewStates.Gone;
                    this.topContainerBottomValue.Visibility = ViewStates.Gone;
                }

                SAOOdds? bottomOdds = oddsPair.bottom;
                if (bottomOdds != null)
                {
                    this.bestOddsBottomContainer.Visibility = ViewStates.Visible;
                    this.bottomContainerTopValue.Visibility = ViewStates.Visible;
                    this.bottomContainerBottomValue.Visibility = ViewStates.Visible;

                    bottomContainerTopValue.Text = $"u{bottomOdds!.value}";
                    bottomContainerBottomValue.Text = bottomOdds!.under > 0 ? "+" + bottomOdds!.under.ToString() : bottomOdds!.under.ToString();
                }
                else
                {
                    this.bestOddsBottomContainer.Visibility = ViewStates.Gone;
                    this.bottomContainerTopValue.Visibility = ViewStates.Gone;
                    this.bottomContainerBottomValue.Visibility = ViewStates.Gone;
                }
            }
            else if(type.Equals("moneyline"))
            {
                SAOOdds? topOdds = oddsPair.top;
                if (topOdds != null)
                {
                    if(topOdds!.away > 0)
                    {
                        topContainerTopValue.Text = "+" + topOdds!.away;
                    } else
                    {
                        topContainerTopValue.Text = "" + topOdds!.away;
                    }
                }

                SAOOdds? bottomOdds = oddsPair.bottom;
                if (bottomOdds != null)
                {
                    if (bottomOdds!.home > 0)
                    {
                        bottomContainerTopValue.Text = "+" + bottomOdds!.home;
                    }
                    else
                    {
                        bottomContainerTopValue.Text = "" + bottomOdds!.home;
                    }
                }
            }
        }

        /// <summary>
        /// Returns one icon per book in list order; a null icon stays in the list as null.
        /// </summary>
        private List<string> setupSites()
        {
            return this.saoBookObjects.ToList().Select(book => book.icon!).ToList();
        }

        /// <summary>
        /// Returns one color per book in list order, aligned with the icon list.
        /// </summary>
        private List<string> setupColors()
        {
            return this.saoBookObjects.ToList().Select(book => book.color!).ToList();
        }

        /// <summary>
        /// Looks up each book by lower-cased name in the comparison map and adds the result. A
        /// missing book or null odds adds a null entry, keeping indexes aligned with icons and
        /// colors. A type that matches none of the three branches adds nothing and yields an empty
        /// list.
        /// </summary>
        private List<SAOOdds> setupOdds(SAOOdds odds, string type = "total")
        {
            if (this.saoBookObjects == null) return null;

            List<SAOOdds> bookOddsList = new List<SAOOdds>();

            foreach (SAOBookObject book in this.saoBookObjects.ToList())
            {
                SAOOdds? bookOdds = null;
                if (type.Equals("spread"))
                {
                    odds?.comparison.TryGetValue(book.name.ToLower(), out bookOdds);
                    bookOddsList.Add(bookOdds!);
                }
                else if (type.Contains(("total")))
                {
                    odds?.comparison.TryGetValue(book.name.ToLower(), out bookOdds);
                    bookOddsList.Add(bookOdds!);
                }
                else if (type.Equals("moneyline"))
                {
                    odds?.comparison.TryGetValue(book.name.ToLower(), out bookOdds);
                    bookOddsList.Add(bookOdds!);
                }
            }

            return bookOddsList;
        }

        /// <summary>
        /// Each call builds a new adapter and horizontal, non-reversed layout manager, replacing
        /// whatever the recycler held before.
        /// </summary>
        private void SetupBooksRecycler(PickOddsObject pickOddsObject)
        {
            this.pickOddsRecycler.Visibility = ViewStates.Visible;

            this.pickOddsAdapter = new FuturesOddsCompareAdapter(activity, pickOddsObject);
            LinearLayoutManager layoutManager = new LinearLayoutManager(activity, LinearLayoutManager.Horizontal, false);

            this.pickOddsRecycler.SetLayoutManager(layoutManager);
            this.pickOddsRecycler.SetAdapter(pickOddsAdapter);
        }

        /// <summary>
        /// Constructor used for XML inflation; like the others it only passes through to
        /// FrameLayout and then runs Init.
        /// </summary>
        public FuturesCompareView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
        }

        public FuturesCompareView(Context context, IAttributeSet attrs, int defStyleAttr) :
            base(context, attrs, defStyleAttr)
        {
            Init(context);
        }

        public FuturesCompareView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Init(context);
        }
    }
}
