/*
 * Feeds a list of premium expert picks to a RecyclerView, either as compact teaser cards or as
 * full pick cards. SetPicks diffs a new list against the held one and dispatches only the changes.
 * On bind, a full card is matched to a game from the games list by event id, and falls back to the
 * adapter's own game when there is no match. Its odds comparison data comes either from the books
 * already held or from fetching the market on a background task. Nested click listeners carry what
 * they need to open the matchup screen or the odds card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using AndroidX.Navigation;
using JallaTra.Core.Models;
using JallaTra.Core.Data;

using System.Net;
using System.IO;
using VelriDor.Android.Classes.UI.Games;
using Newtonsoft.Json;
using JallaTra.Core.Networking;

namespace VelriDor.Android.Classes.UI.ExpertPicks
{
    public class ExpertPicksAdapter : RecyclerView.Adapter
    {
        private IOnStarClickedListener onStarClickedListener;

        /// <summary>
        /// Receives the fetched market odds and the pick's comparison data when a card's show-odds
        /// button is pressed.
        /// </summary>
        public interface IShowOddsListener
        {
            void OnShowCard(SAOMarketOddsData saoMarketOddsData, SAOOddsCompareExpertPick saoOddsCompareExpertPick);
        }

        private readonly Activity activity;
        public SAOGame game;
        /// <summary>
        /// Bookmaker data keyed by string and set from outside. When it is null, cards with a
        /// matching game fetch the market odds over the network instead.
        /// </summary>
        public Dictionary<string, SAOBookObject> books;
        private IShowOddsListener showOddsListener;
        /// <summary>
        /// Fixed at construction and applied to every row: true builds teaser holders, false builds
        /// full pick holders.
        /// </summary>
        private bool isTeaser;
        private bool hasPremiumProduct;
        private bool isMatchUp;

        /// <summary>
        /// Backing list that the adapter owns. SetPicks replaces its contents but keeps the same
        /// list object, so the list PicksDiffUtil reads as the old list is this one.
        /// </summary>
        private readonly List<SAOPremiumPick> picks = new List<SAOPremiumPick>();

        /// <summary>
        /// Searched by OnBindViewHolder for the game whose id equals a pick's market event_id. A
        /// null list is treated like an empty one.
        /// </summary>
        public List<GameCategory> games = new List<GameCategory>();

        public ExpertPicksAdapter(Activity activity, SAOGame game, IShowOddsListener showOddsListener, bool hasPremiumProduct, bool isMatchUp, IOnStarClickedListener onStarClickedListener, bool isTeaser = false)
        {
            this.onStarClickedListener = onStarClickedListener;
            this.activity = activity;
            this.game = game;
            this.showOddsListener = showOddsListener;
            this.isTeaser = isTeaser;
            this.hasPremiumProduct = hasPremiumProduct;
            this.isMatchUp = isMatchUp;
        }

        /// <summary>
        /// Tells DiffUtil that two picks are the same item when their ids match, and unchanged when
        /// Equals holds. A pick that keeps its id but whose fields change is therefore rebound in
        /// place rather than removed and reinserted.
        /// </summary>
        private class PicksDiffUtil : DiffUtil.Callback
        {
            private readonly List<SAOPremiumPick> stalePicks;

            private readonly List<SAOPremiumPick> freshPicks;

            public PicksDiffUtil(List<SAOPremiumPick> stalePicks, List<SAOPremiumPick> freshPicks)
            {
                this.stalePicks = stalePicks;
                this.freshPicks = freshPicks;
            }

            public override bool AreContentsTheSame(int oldItemPosition, int newItemPosition)
            {
                var stalePick = stalePicks[oldItemPosition];
                var freshPick = freshPicks[newItemPosition];
                return stalePick.Equals(freshPick);
            }

            public override bool AreItemsTheSame(int oldItemPosition, int newItemPosition)
            {
                var stalePick = stalePicks[oldItemPosition];
                var freshPick = freshPicks[newItemPosition];
                return stalePick.id.Equals(freshPick.id);
            }

            /// <summary>
            /// A null list counts as size zero.
            /// </summary>
            public override int NewListSize => freshPicks?.Count ?? 0;

            public override int OldListSize => stalePicks?.Count ?? 0;
        }

        /// <summary>
        /// A null list is ignored rather than clearing the adapter. The diff must be calculated
        /// before picks is cleared, because the callback reads picks as the old list. Updates are
        /// dispatched only after the contents are replaced, so ItemCount already matches the new
        /// list. Example: old ids [1,2,3] and new ids [2,3,4] give a removal at position 0 and an
        /// insertion at position 2.
        /// </summary>
        public void SetPicks(List<SAOPremiumPick> freshPicks)
        {
            if (freshPicks == null)
            {
                return;
            }

            var diffUtil = DiffUtil.CalculateDiff(new PicksDiffUtil(picks, freshPicks));

            if (diffUtil == null)
            {
                return;
            }

            picks?.Clear();
            picks?.AddRange(freshPicks);

            diffUtil.DispatchUpdatesTo(this);
        }

        /// <summary>
        /// Declared async void because the odds fetch is awaited. The RecyclerView does not wait
        /// for it, so everything after the await runs later, possibly after the holder has been
        /// recycled for another row.
        /// </summary>
        public override async void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var pick = picks[position];

            // Only games whose id equals the pick's market event_id are kept, and the first such
            // match is used below.
            var localGames = new List<GameCategory>();

            if (games != null)
            {
                localGames = games.Where(arg => arg != null && arg.mSaoGame != null && arg.mSaoGame.id != null && arg?.mSaoGame?.id == pick?.market?.event_id).ToList();
            }

            // Teaser holders need only the pick itself, so they return before any game or odds
            // work.
            if (holder is ExpertPickTeaserViewHolder teaserViewHolder)
            {
                teaserViewHolder.BindView(pick);
                return;
            }

            if (holder is ExpertPickViewHolder expertPickHolder)
            {
                // Cleared first so that a recycled holder does not keep the previous pick's odds
                // listener while the new one loads, or when no new one is set.
                expertPickHolder.showOddsButton.SetOnClickListener(null);

                var saoOddsCompareExpertPick = DataManager.Manager.getOddsCompareData(pick);

                // A matching game from games takes precedence over the adapter's single game
                // field; that field is the fallback in the else branch.
                if (localGames.Count > 0)
                {
                    SAOGame locaGameListGame = localGames[0].mSaoGame;

                    if (locaGameListGame != null)
                    {
                        expertPickHolder.BindView(pick, locaGameListGame, isMatchUp);
                        expertPickHolder.matchupButton.SetOnClickListener(new OnClickMatchup(activity, locaGameListGame.id.ToString(), locaGameListGame.sport));
                    }

                    // When both comparison data and books are present, the odds are bound directly
                    // and no request is made.
                    if (saoOddsCompareExpertPick != null && books != null)
                    {
                        expertPickHolder.BindOddsCompareData(saoOddsCompareExpertPick, books);
                    }
                    else
                    {
                        SAOMarketOddsData saoMarketOddsData = null;

                        if (saoOddsCompareExpertPick != null)
                        {

                            expertPickHolder.ShowOddsButtons();


                            // The event parameter is the sport and game id joined by a slash:
                            // sport "abc" and game_id "42" give event=abc/42, followed by &market=
                            // and the type.
                            string path = ServerAddress.Map("https://market-comparison.example/prod/market-comparison?event=") + saoOddsCompareExpertPick.sport + "/" + saoOddsCompareExpertPick.game_id + "&market=" + saoOddsCompareExpertPick.type;

                            if (saoOddsCompareExpertPick.player_prop)
                            {
                                // Player props narrow the market by player name. The name is
                                // escaped so that spaces or ampersands don't break the query.
                                path = path + "&filter=" + Uri.EscapeDataString(saoOddsCompareExpertPick.player);
                            }

                            // getThisMarket blocks on the HTTP request, so it runs on a pool
                            // thread. A failed request yields null.
                            saoMarketOddsData = await Task.Run(() => getThisMarket(path));

                            // After the await, the holder may be showing another row. If it has no
                            // position, its position lies past the list, or the pick at that
                            // position has a different id, the result is dropped so it is not
                            // attached to the wrong card.
                            var currentPosition = holder.AdapterPosition;
                            if (currentPosition == RecyclerView.NoPosition || currentPosition >= picks.Count || !picks[currentPosition].id.Equals(pick.id))
                            {
                                return;
                            }

                            // A missing or empty markets list leaves the show-odds button without
                            // a listener.
                            if (saoMarketOddsData?.markets == null || saoMarketOddsData.markets.Count <= 0)
                            {
                                return;
                            }
                            else
                            {
                                if (saoOddsCompareExpertPick.player_prop)
                                {
                                    // For player props, the fetched markets are copied into
                                    // this_event.odds.player_props, replacing any odds this_event
                                    // already carried.
                                    saoMarketOddsData.this_event.odds = new SAOAllOdds { player_props = new List<SAOOdds>() };

                                    saoMarketOddsData.this_event.odds.player_props.AddRange(saoMarketOddsData.markets);
                                }
                            }

                            expertPickHolder.showOddsButton.SetOnClickListener(new OnClickShowAds(showOddsListener, saoMarketOddsData, saoOddsCompareExpertPick));
                        }

                        // Points the matchup button at the comparison data's game and sport,
                        // replacing the listener set from the local game above. This runs only
                        // when the fetch above was not abandoned.
                        if (saoOddsCompareExpertPick != null)
                        {
                            expertPickHolder.matchupButton.SetOnClickListener(new OnClickMatchup(activity, saoOddsCompareExpertPick.game_id, saoOddsCompareExpertPick.sport));
                        }
                    }
                }
                else
                {
                    // Without a matching game, the adapter's own game is passed to BindView even
                    // when it is null. The matchup listener is set only for a non-null game.
                    var saoGame = game;

                    expertPickHolder.BindView(pick, game, isMatchUp);

                    if (saoGame != null)
                    {
                        expertPickHolder.matchupButton.SetOnClickListener(new OnClickMatchup(activity, saoGame.id.ToString(), saoGame.sport));
                    }

                    if (saoOddsCompareExpertPick != null && books != null)
                    {
                        expertPickHolder.BindOddsCompareData(saoOddsCompareExpertPick, books);
                    }
                }
            }
        }

        /// <summary>
        /// viewType is not consulted: isTeaser alone picks the layout and holder type for all rows.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (isTeaser)
            {
                var couponHeaderView = LayoutInflater.From(activity)?.Inflate(Resource.Layout.card_home_page_sao_expert_pick_teaser, parent, false);
                return new ExpertPickTeaserViewHolder(activity, couponHeaderView);
            }

            var elementView = LayoutInflater.From(activity)?.Inflate(Resource.Layout.list_item_sao_premium_pick, parent, false);
            return new ExpertPickViewHolder(activity, elementView, hasPremiumProduct, onStarClickedListener);

        }

        public override int ItemCount => picks?.Count ?? 0;

        /// <summary>
        /// Issues a synchronous GET to path, reads the whole body and deserializes it with the
        /// shared serializer settings. Any exception, whether from the request, the read or the
        /// parsing, returns null, which the caller treats like an empty market.
        /// </summary>
        public SAOMarketOddsData getThisMarket(string path)
        {
            var httpServerRequest = (HttpWebRequest)WebRequest.Create(path);
            httpServerRequest.ContentType = "application/json";
            httpServerRequest.Method = "GET";

            try
            {
                using (var streamReader = new StreamReader(((HttpWebResponse)httpServerRequest.GetResponse()).GetResponseStream()))
                {
                    string result = streamReader.ReadToEnd();
                    return JsonConvert.DeserializeObject<SAOMarketOddsData>(result, Utils.DefaultSerializerSettings);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Opens the matchup screen through the activity's nav host, passing the sport and the game
        /// id under SPORT_DETAIL and GAME_DETAIL.
        /// </summary>
        public class OnClickMatchup : Java.Lang.Object, View.IOnClickListener
        {
            private Activity activity;
            private string gameId;
            private string sportHashTag;

            public OnClickMatchup(Activity activity, string gameId, string sportHashTag)
            {
                this.activity = activity;
                this.gameId = gameId;
                this.sportHashTag = sportHashTag;
            }

            public void OnClick(View v)
            {
                Bundle bundle = new Bundle();

                bundle.PutString("SPORT_DETAIL", sportHashTag);

                bundle.PutString("GAME_DETAIL", gameId);

                Navigation.FindNavController(activity, Resource.Id.nav_host_fragment).Navigate(Resource.Id.match_up_fragment, bundle);
            }
        }

        /// <summary>
        /// Holds the market data and comparison data from one bind and hands both to the odds
        /// listener on click.
        /// </summary>
        public class OnClickShowAds : Java.Lang.Object, View.IOnClickListener
        {
            private IShowOddsListener showOddsListener;
            private SAOMarketOddsData saoMarketOddsData;
            private SAOOddsCompareExpertPick saoOddsCompareExpertPick;

            public OnClickShowAds(IShowOddsListener showOddsListener, SAOMarketOddsData saoMarketOddsData, SAOOddsCompareExpertPick saoOddsCompareExpertPick)
            {
                this.showOddsListener = showOddsListener;
                this.saoMarketOddsData = saoMarketOddsData;
                this.saoOddsCompareExpertPick = saoOddsCompareExpertPick;
            }

            public void OnClick(View v)
            {
                showOddsListener.OnShowCard(saoMarketOddsData, saoOddsCompareExpertPick);
            }
        }
    }
}
