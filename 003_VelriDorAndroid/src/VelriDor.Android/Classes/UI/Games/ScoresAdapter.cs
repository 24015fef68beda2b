/*
 * Backs a RecyclerView with one flat list of GameCategory entries, where header rows are followed
 * by live, past or upcoming game rows. The same adapter serves as the sticky-header source and the
 * item-touch adapter. SetGames diffs a fresh list against the held one with GamesDiffUtil,
 * replaces the contents and dispatches the changes. GetItemViewType reads each entry's
 * GetItemType, which picks both the holder class in OnCreateViewHolder and the bind path in
 * OnBindViewHolder. Each game row is bound through the shared BindGame and then its type-specific
 * method. The sticky-header methods walk back from a position to the nearest header entry and fill
 * the header layout from its state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Java.Lang;
using VelriDor.Android.Classes.UI.SAOItemTouchHelper;
using VelriDor.Android.Classes.UI.StickyHeader;
using JallaTra.Core.Models;
using Exception = System.Exception;

namespace VelriDor.Android.Classes.UI.Games
{
    public class ScoresAdapter : RecyclerView.Adapter, IStickyHeader, IItemTouchHelperAdapter
    {
        /// <summary>
        /// The only source of positions for every method here. SetGames clears and refills this
        /// same list instance rather than replacing it.
        /// </summary>
        private readonly List<GameCategory> games = new List<GameCategory>();

        public List<SAOPremiumPick> picks { get; set; }
        /// <summary>
        /// Handed to every holder on bind, so it should be set before the list is bound.
        /// </summary>
        public ISport sport;

        /// <summary>
        /// Every holder created by OnCreateViewHolder receives the activity and hasPremiumProduct
        /// stored here.
        /// </summary>
        public ScoresAdapter(Activity activity, bool hasPremiumProduct, IOnGameClickedListener listener, IOnStarClickedListener starListener)
        {
            this.hasPremiumProduct = hasPremiumProduct;
            this.parentActivity = activity;
            this.listener = listener;
            this.starListener = starListener;
        }

        private Activity parentActivity;

        private IOnGameClickedListener listener;
        private IOnStarClickedListener starListener;
        private bool hasPremiumProduct;

        /// <summary>
        /// Any of the three caught exception types is written to the console and swallowed, leaving
        /// the list in whatever state it reached.
        /// </summary>
        public void SetGames(global::Android.Runtime.JavaList<GameCategory> freshGames)
        {
            try
            {
                // The callback holds the live games list as the old list, so the diff must be
                // fully computed here before Clear empties it. ToList gives the callback its own
                // copy of the fresh entries.
                var result = DiffUtil.CalculateDiff(new GamesDiffUtil(games, freshGames.ToList()));
                if (result == null)
                {
                    return;
                }

                games?.Clear();

                games?.AddRange(freshGames);

                // Dispatching only after the swap means the RecyclerView sees the new ItemCount
                // and entries when it asks for rebinds.
                result.DispatchUpdatesTo(this);
            }

            catch (System.IndexOutOfRangeException e)
            {
                System.Console.WriteLine(e);
            }
            catch (IndexOutOfBoundsException e)
            {
                System.Console.WriteLine(e);
            }
            catch (System.ArgumentException e)
            {
                System.Console.WriteLine(e);
            }
        }

        /// <summary>
        /// No bounds check: a position outside the list throws from the List indexer.
        /// </summary>
        public SAOGame GetGameByPosition(int position)
        {
            return games[position].mSaoGame;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            GameViewHolder gameViewHolder = holder as GameViewHolder;
            
            if (gameViewHolder == null)
            {
                return;
            }

            // Padding marks the last row of a type group. For types [Header, Live, Live, Past],
            // position 1 gets false because the next type is Live, and position 2 gets true
            // because the next type is Past. Header rows always get false, and the final
            // non-header row gets neither call, keeping its previous padding.
            var currentType = GetItemViewType(position);

            if (position + 1 < ItemCount && currentType != (int)GameCategory.ViewTypes.Header)
            {
                // Get the View type of the item that follows this one
                var nextType = GetItemViewType(position + 1);

                gameViewHolder.AddPadding(currentType != nextType);

            } 
            else if (currentType == (int)GameCategory.ViewTypes.Header)
            {
                gameViewHolder.AddPadding(false);
            }

            // A header-typed position is cast to GameHeader and GameHeaderViewHolder without
            // checks, so a header-typed entry that is not a GameHeader throws here.
            if (currentType.Equals((int)GameCategory.ViewTypes.Header))
            {
                GameHeaderViewHolder gameHeaderViewHolder = gameViewHolder as GameHeaderViewHolder;
                GameHeader gameHeader = games[position] as GameHeader; 
                gameHeaderViewHolder.BindView(gameHeader.state);
            }

            if (games == null)
            {
                return;
                
            }

            if (position < 0 || games.Count <= position)
            {
                return;
            }

            
            // Entries without a game stop here, after any header binding above.
            var game = games[position]?.mSaoGame;

            if (game == null)
            {
                return;
            }
            
            var message = "Binding view for " + game?.away?.city + " @ " + game?.home?.city;
            Log.Debug(Class.SimpleName, message);

            // mGame and mSport are set before BindGame and the type-specific binder, because those
            // read them; PastGameViewHolder colours teams from mGame.
            gameViewHolder.mGame = game;
            gameViewHolder.mSport = sport;
            
            gameViewHolder.BindGame(starListener);

            switch (currentType)
            {
                case (int)GameCategory.ViewTypes.Live:
                    (gameViewHolder as LiveGameViewHolder)?.BindLiveGame(game);
                    break;

                case (int)GameCategory.ViewTypes.Past:
                    (gameViewHolder as PastGameViewHolder)?.BindPastGame(game);
                    break;

                case (int)GameCategory.ViewTypes.Upcoming:
                    UpcomingGameViewHolder upcomingHolder = gameViewHolder as UpcomingGameViewHolder;
                    upcomingHolder?.BindUpcomingGame(game);
                    // The pick label and icon are each applied only when the entry has picks and
                    // that value is non-null.
                    if (games[position].hasPicks)
                    {
                        var pickUrl = games[position].pickUrl;
                        var pickLabel = games[position].pickLabel;
                        if (pickLabel != null) upcomingHolder?.SetPicksLabel(pickLabel);

                        if (pickUrl != null) upcomingHolder?.SetPicksIcon(pickUrl);
                    }

                    break;
                
                case (int)GameCategory.ViewTypes.Header:
                    GameHeaderViewHolder holder3 = gameViewHolder as GameHeaderViewHolder;
                    GameHeader gameHeader2 = games[position] as GameHeader;
                    holder3.BindView(gameHeader2.state);
                    break;
            }

            // A row click reports the game captured by this bind to the listener.
            gameViewHolder.ItemView.Click += (sender, args) => { listener.OnGameClicked(game); };
        }

        /// <summary>
        /// The three game types all inflate layout 2131624305 and differ only in holder class.
        /// Headers inflate 2131624307, the same layout GetHeaderLayout returns. Any other type,
        /// including the -1 from a null entry, yields no holder.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            switch (viewType)
            {
                case (int)GameCategory.ViewTypes.Live:
                    var LiveView = LayoutInflater.From(parentActivity)
                        ?.Inflate(2131624305, parent, false);
                    return new LiveGameViewHolder(LiveView, parentActivity, hasPremiumProduct);
                case (int)GameCategory.ViewTypes.Past:
                    var PastView = LayoutInflater.From(parentActivity)
                        ?.Inflate(2131624305, parent, false);
                    return new PastGameViewHolder(PastView, parentActivity, hasPremiumProduct);
                case (int)GameCategory.ViewTypes.Upcoming:
                    var UpcomingView = LayoutInflater.From(parentActivity)
                        ?.Inflate(2131624305, parent, false);
                    return new UpcomingGameViewHolder(UpcomingView, parentActivity, hasPremiumProduct);
                case (int)GameCategory.ViewTypes.Header:
                    var v = LayoutInflater.From(parentActivity)
                        ?.Inflate(2131624307, parent, false);
                    return new GameHeaderViewHolder(v, parentActivity, hasPremiumProduct);

                default: return null;
            }
        }

        public override int GetItemViewType(int position)
        {
            // A null entry maps to -1, which OnCreateViewHolder does not handle.
            return games[position]?.GetItemType() ?? -1;
        }

        /// <summary>
        /// Header holders have none of the game views, so only game holders get their logos cleared
        /// and their progress and total views hidden before reuse.
        /// </summary>
        public override void OnViewRecycled(Java.Lang.Object holder)
        {
            // reset Images so we dont see flickering
            base.OnViewRecycled(holder);

            if (holder is GameHeaderViewHolder)
            {
                return;
            }
            
            var gameViewHolder = holder as GameViewHolder;

            if (gameViewHolder != null)
            {
                gameViewHolder.mHomeLogo.SetImageDrawable(null);
                gameViewHolder.mAwayLogo.SetImageDrawable(null);
                gameViewHolder.progressView.Visibility = ViewStates.Gone;
                gameViewHolder.closingTotal.Visibility = ViewStates.Gone;
                gameViewHolder.currentTotal.Visibility = ViewStates.Gone;
            }
        }
        
        /// <summary>
        /// A null list counts as empty.
        /// </summary>
        public override int ItemCount => games?.Count ?? 0;

        /// <summary>
        /// Reports any move as handled without reordering the list; OnItemDismiss below likewise
        /// changes nothing.
        /// </summary>
        public bool OnItemMove(int fromPosition, int toPosition)
        {
            return true;
        }

        public void OnItemDismiss(int position)
        {
        }

        /// <summary>
        /// Decides identity by game id and content by GameCategory.Equals. Entries with no game all
        /// have a null id, and null == null is true, so any two such entries count as the same
        /// item.
        /// </summary>
        public class GamesDiffUtil : DiffUtil.Callback
        {
            private List<GameCategory> oldGames;
            private List<GameCategory> newGames;

            public GamesDiffUtil(List<GameCategory> oldGames, List<GameCategory> newGames)
            {
                this.newGames = newGames;
                this.oldGames = oldGames;
            }

            public override bool AreContentsTheSame(int oldItemPosition, int newItemPosition)
            {
                // An index outside either list is caught and reported as different contents.
                try
                {
                    GameCategory oldGame = oldGames[oldItemPosition];
                    GameCategory newGame = newGames[newItemPosition];

                    // A null old entry never matches, even against a null new entry.
                    if (oldGame != null)
                    {
                        return oldGame.Equals(newGame);
                    }

                    return false;
                }
                catch (Exception e)
                {
                    return false;
                }
            }

            public override bool AreItemsTheSame(int oldItemPosition, int newItemPosition)
            {
                try
                {
                    var oldGame = oldGames[oldItemPosition];
                    var newGame = newGames[newItemPosition];

                    var oldGameId = oldGame?.mSaoGame?.id;
                    var newGameId = newGame?.mSaoGame?.id;

                    // Lifted equality on the ids: two equal ids, or two nulls, match.
                    return oldGameId == newGameId;
                }
                catch (Exception e)
                {
                    return false;
                }
            }

            /// <summary>
            /// Null lists count as empty on both sides.
            /// </summary>
            public override int NewListSize => newGames?.Count ?? 0;

            public override int OldListSize => oldGames?.Count ?? 0;
        }
        
        /// <summary>
        /// Walks backwards from the given position to the first header. Example: with headers at 0
        /// and 4, item 6 checks 6, 5 and 4 and returns 4. If no header is found, or the start is
        /// negative, the result is 0.
        /// </summary>
        public int GetHeaderPositionForItem(int itemPosition)
        {
            int headerPosition = 0;
            do
            {
                if (this.IsHeader(itemPosition))
                {
                    headerPosition = itemPosition;
                    break;
                }
                itemPosition -= 1;
            } while (itemPosition >= 0);
            return headerPosition;
        }

        // This method should return the resource ID of the layout you want for the sticky header.
        public int GetHeaderLayout(int headerPosition)
        {
            // The same layout OnCreateViewHolder inflates for header rows, so the sticky header
            // matches the in-list header.
            return 2131624307;
        }

        /// <summary>
        /// headerPosition must index a GameHeader, or the switch dereferences null.
        /// </summary>
        public void BindHeaderData(View header, int headerPosition)
        {
            
            // All three views are looked up by id in the inflated header layout.
            var state = header.FindViewById<TextView>(2131427638);
            var liveStateView = header.FindViewById<TextView>(2131427663);
            var stateLiveText = header.FindViewById<TextView>(2131428468);
            GameHeader gameHeader = games[headerPosition] as GameHeader;
            switch (gameHeader.state)
            {
                // LIVE shows the state text itself and reveals both live indicator views. The
                // other states use fixed labels with the indicators hidden, and an unrecognised
                // state falls back to "SCHEDULED".
                case GameHeader.LIVE:
                    state.Text = gameHeader.state;
                    liveStateView.Visibility = ViewStates.Visible;
                    stateLiveText.Visibility = ViewStates.Visible;
                    break;
                case GameHeader.POSTPONED:
                    state.Text = "POSTPONED";
                    liveStateView.Visibility = ViewStates.Gone;
                    stateLiveText.Visibility = ViewStates.Gone;
                    break;
                case GameHeader.FUTURE:
                    state.Text = "SCHEDULED";
                    liveStateView.Visibility = ViewStates.Gone;
                    stateLiveText.Visibility = ViewStates.Gone;
                    break;
                case GameHeader.PAST:
                    state.Text = "FINAL";
                    liveStateView.Visibility = ViewStates.Gone;
                    stateLiveText.Visibility = ViewStates.Gone;
                    break;
                default:
                    state.Text = "SCHEDULED";
                    liveStateView.Visibility = ViewStates.Gone;
                    stateLiveText.Visibility = ViewStates.Gone;
                    break;
            }
        }

        // This method should return true if this position in the list is a header; and false otherwise.
        public bool IsHeader(int position)
        {
            // Negative positions are not headers. Positions at or past the end throw from the List
            // indexer, and a null entry throws on GetItemType.
            if (position < 0)
            {
                return false;
            }

            return games[position].GetItemType() == (int)GameCategory.ViewTypes.Header;

        }

    }
}
