/*
 * Feeds a recycler with one PossessionItemView row per possession. It keeps the positions of
 * expanded rows, which each holder reports through OnExpandedChanged when tapped, and sets that
 * state again on every bind so recycled views match their row. SetPossessions runs a DiffUtil pass
 * between the old and new lists and dispatches only the resulting inserts, removes and moves. The
 * showPlays, shouldAnimate and oddsGame values are copied into each holder at bind time, so
 * changing them affects rows only when those rows are bound again.
 */
using System;
using System.Collections.Generic;
using Firebase.Crashlytics;
using JallaTra.Core.Data;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Android.Content;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.GameDetail.PlayByPlay;
using Android.Graphics;
using Bumptech.Glide;
using AndroidX.Core.Content;
using Android.Net;
using AndroidX.Interpolator.View.Animation;
using Android.Animation;
using Java.Lang;
using Android.Util;
using Android.Views.Animations;

namespace VelriDor.Android.Classes.UI.GameDetail.Possession
{
    public class PossessionAdapter : RecyclerView.Adapter, IViewHolderExpandedListener
    {
        /// <summary>
        /// Holds adapter positions, not possessions, so an entry keeps marking the same row index
        /// after the list changes.
        /// </summary>
        private List<int> expandedPossessions = new List<int>();

        public bool showPlays;
        public bool shouldAnimate;

        private global::Android.App.Activity activity;
        private List<SAOPossession> possessions { get; set;}

        public SAOGame oddsGame { get; set; }

        public PossessionAdapter(global::Android.App.Activity activity)
        {
            this.activity = activity;
        }

        public void SetPossessions(List<SAOPossession> possessions)
        {
            // The diff must run before the field is replaced, because the callback reads both
            // lists; a null old list counts as size zero, so the first call reports every item as
            // inserted.
            var result = DiffUtil.CalculateDiff(new PlayByPlayDiffUtil(this.possessions, possessions));
            this.possessions = possessions;
            result.DispatchUpdatesTo(this);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is not PossessionItemView viewHolder)
                return;
            
            var possession = this.possessions[position];
            viewHolder.showPlays = this.showPlays;
            
            if (this.expandedPossessions.Contains(position))
                viewHolder.isExpanded = true;
            else
                viewHolder.isExpanded = false;

            viewHolder.shouldAnimate = shouldAnimate;

            viewHolder.BindView(possession, this.oddsGame);


        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(this.activity)?.Inflate(Resource.Layout.possession_item_layout, parent, false);
            // The adapter passes itself as the holder's expand listener, which is how taps reach
            // OnExpandedChanged.
            return new PossessionItemView(this.activity, itemView, this);
        }

        public override int ItemCount
        {
            // The list is null until SetPossessions is first called, so the count is zero before
            // then.
            get { return this.possessions?.Count ?? 0; }
        }
        
        public void OnExpandedChanged(int pos)
        {
            // Toggles membership: the first call for a position adds it and the next call removes
            // it; Remove(pos) removes the value pos, not the entry at index pos.
            if (this.expandedPossessions.Contains(pos))
            {
                this.expandedPossessions.Remove(pos);
            }
            else
            {
                this.expandedPossessions.Add(pos);
            }
        }

        private class PlayByPlayDiffUtil : DiffUtil.Callback
        {
            private List<SAOPossession> oldList;
            private List<SAOPossession> newList;

            public PlayByPlayDiffUtil(List<SAOPossession> oldList, List<SAOPossession> newList)
            {
                this.oldList = oldList;
                this.newList = newList;
            }

            /// <summary>
            /// Both checks use the same Equals test, so items that match are always also treated as
            /// unchanged; DiffUtil then never reports in-place changes, only inserts, removes and
            /// moves.
            /// </summary>
            public override bool AreContentsTheSame(int oldItemPosition, int newItemPosition)
            {
                return this.oldList[oldItemPosition].Equals(this.newList[newItemPosition]);
            }

            public override bool AreItemsTheSame(int oldItemPosition, int newItemPosition)
            {
                return this.oldList[oldItemPosition].Equals(this.newList[newItemPosition]);
            }

            public override int NewListSize
            {
                get { return this.newList?.Count ?? 0; }
            }

            public override int OldListSize
            {
                get { return this.oldList?.Count ?? 0; }
            }
        }
    }
}
