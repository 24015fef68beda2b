/*
 * Feeds a RecyclerView of bet rows, each built from a GameCategory's game through a BetViewHolder.
 * SetGames replaces the whole list and lets DiffUtil, through the nested GamesDiffUtil callback,
 * work out which rows changed so only those are rebound. After binding, each holder's text is
 * tinted green on even positions and orange on odd ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Java.Lang;
using Newtonsoft.Json;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.Games;
using VelriDor.Android.TV;
using Object = Java.Lang.Object;

namespace VelriDor.Android.TV
{
    public class BetsAdapter : RecyclerView.Adapter
    {
        public void SetGames(JavaList<GameCategory> freshGames)
        {
            // The diff is computed before Clear because the callback holds this same games list,
            // not a copy. Clearing first would make the old and new lists look identical.
            // CalculateDiff finishes within this call, so later changes to games do not alter the
            // result.
            var diffResult = DiffUtil.CalculateDiff(new GamesDiffUtil(games, freshGames.ToList()));
            games.Clear();
            games.AddRange(freshGames);
            diffResult.DispatchUpdatesTo(this);
        }
        
        private List<GameCategory> games = new List<GameCategory>();

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Determine the item type and bind the data accordingly
            if (holder is BetViewHolder viewHolder)
            {
                // An entry whose game is null leaves the holder as it was.
                var item = games[position]?.mSaoGame;
                if(item == null) return;
                
                viewHolder.BindView(item);
                var textViews = viewHolder.GetTextViews();
                foreach (TextView t in textViews)
                {
                    // Coloring follows the position, so position 0 is green, 1 is orange and 2 is
                    // green again.
                    if (position % 2 == 0)
                        t.SetTextColor(Color.Green);
                    else
                        t.SetTextColor(Color.Orange);
                }
            }
        }

        /// <summary>
        /// Every view type gets the same layout and the same holder type.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Inflate the item layout
            var v = LayoutInflater.From(parent.Context)?.Inflate(Resource.Layout.tv_bet_item_view, parent, false);
            
            // Return the corresponding view holder implementation
            return new BetViewHolder(v);
        }

        public ISport sport;
        
        /// <summary>
        /// Returns -1 for a null entry.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            // Determine the type of item at the given position
            return games[position]?.GetItemType() ?? -1;
        }

        /// <summary>
        /// Only GameViewHolder instances are reset: their logos are cleared and three views are
        /// hidden. Other holders get just the base behavior.
        /// </summary>
        public override void OnViewRecycled(Object holder)
        {
            base.OnViewRecycled(holder);
            if (!(holder is GameViewHolder gvh)) return;
            
            gvh.mHomeLogo.SetImageDrawable(null);
            gvh.mAwayLogo.SetImageDrawable(null);
            gvh.progressView.Visibility = ViewStates.Gone;
            gvh.closingTotal.Visibility = ViewStates.Gone;
            gvh.currentTotal.Visibility = ViewStates.Gone;
        }

        public override int ItemCount => games?.Count ?? 0;

        private class GamesDiffUtil : DiffUtil.Callback
        {
            private readonly List<GameCategory> oldGames;
            private readonly List<GameCategory> newGames;

            public GamesDiffUtil(List<GameCategory> oldGames, List<GameCategory> newGames)
            {
                this.newGames = newGames;
                this.oldGames = oldGames;
            }

            /// <summary>
            /// Contents are compared with the game's Equals. Any exception, such as an out-of-range
            /// index, reports the item as changed so it is rebound.
            /// </summary>
            public override bool AreContentsTheSame(int oldItemPosition, int newItemPosition)
            {
                try
                {
                    var oldItem = oldGames[oldItemPosition];
                    var newItem = newGames[newItemPosition];
                    return oldItem?.mSaoGame?.Equals(newItem?.mSaoGame) ?? false;
                }
                catch (System.Exception e)
                {
                    return false;
                }
            }

            /// <summary>
            /// Items match by game id, so two entries without a game count as the same item.
            /// </summary>
            public override bool AreItemsTheSame(int oldItemPosition, int newItemPosition)
            {
                try
                {
                    var oldItem = oldGames[oldItemPosition];
                    var newItem = newGames[newItemPosition];
                    return oldItem?.mSaoGame?.id == newItem?.mSaoGame?.id;
                }
                catch (System.Exception e)
                {
                    return false;
                }
            }

            public override int NewListSize => newGames?.Count ?? 0;

            public override int OldListSize => oldGames?.Count ?? 0;
        }
    }
}
