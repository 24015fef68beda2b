/*
 * Shows a list of SAOSet line movements in a RecyclerView, inflating each row from
 * line_movement_history_item and binding it through LineMovementsViewHolder with the current
 * SAOGame. SetMovements swaps in a new list and runs DiffUtil against the previous one, so only
 * rows the diff reports are redrawn. The nested callback compares entries with Equals. Until
 * SetMovements is first called the list is null and ItemCount reports 0.
 */
using System;
using System.Collections.Generic;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Android.Widget;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.GameDetail.LineMovements
{
    public class LineMovementsAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {
        /// <summary>
        /// Null until the first SetMovements call. After that it is the very list passed in,
        /// replaced by reference on each update.
        /// </summary>
        List<SAOSet> movements;
        SAOGame game;
        public void SetMovements(List<SAOSet> freshMovements, SAOGame game)
        {
            // The game is stored before the dispatch, so rows that the diff rebinds use it. Rows
            // the diff leaves unchanged keep what they were bound with under the earlier game.
            this.game = game;
            // The diff has to be computed while movements still holds the old list, and dispatched
            // only after the swap, so rebinding reads the fresh list. For example, going from
            // [A,B] to [A,B,C] dispatches one insertion at position 2.
            var diffCallback = new MovementsDiffUtil(movements, freshMovements);
            var diffResult = AndroidX.RecyclerView.Widget.DiffUtil.CalculateDiff(diffCallback);
            movements = freshMovements;
            diffResult.DispatchUpdatesTo(this);
        }
        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            // A holder of any other type is left unbound.
            if (holder is not LineMovementsViewHolder viewHolder) return;

            SAOSet set = movements[position];
            viewHolder.BindView(set, game);
        }

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.line_movement_history_item, parent, false);
            return new LineMovementsViewHolder(view);
        }

        public override int ItemCount => movements?.Count ?? 0;
        /// <summary>
        /// A null old list on the first call counts as size 0, so every fresh entry is reported as
        /// inserted.
        /// </summary>
        class MovementsDiffUtil : AndroidX.RecyclerView.Widget.DiffUtil.Callback
        {
            private List<SAOSet> staleMovements;
            private List<SAOSet> freshMovements;

            public MovementsDiffUtil(List<SAOSet> staleMovements, List<SAOSet> freshMovements)
            {
                this.staleMovements = staleMovements;
                this.freshMovements = freshMovements;
            }

            public override bool AreContentsTheSame(int oldItemPosition, int newItemPosition)
            {
                return staleMovements[oldItemPosition].Equals(freshMovements[newItemPosition]);
            }

            public override bool AreItemsTheSame(int oldItemPosition, int newItemPosition)
            {
                // Identity and contents both use Equals, so an entry that is not Equal is reported
                // as a removal plus an insertion rather than a change in place.
                return staleMovements[oldItemPosition].Equals(freshMovements[newItemPosition]);
            }

            public override int NewListSize => freshMovements?.Count ?? 0;

            public override int OldListSize => staleMovements?.Count ?? 0;
        }
    }
}
