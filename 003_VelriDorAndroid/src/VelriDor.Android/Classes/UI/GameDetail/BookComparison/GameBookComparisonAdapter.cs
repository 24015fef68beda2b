/*
 * Feeds a RecyclerView one row per sportsbook for a game's odds. The row count is the size of the
 * spread comparison collection. It comes from the live odds set when the game's state is "live" in
 * any letter case, and from the current set otherwise. New data arrives through SetComparisonData,
 * which diffs old against new with the nested callback before swapping it in. Each row is drawn by
 * GameBookComparisonViewHolder from the whole SingleGameOdds and its position.
 */
using System;
using Android.App;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;
using System.Collections.Generic;

namespace VelriDor.Android.Classes.UI.GameDetail.BookComparison;

public class GameBookComparisonAdapter : RecyclerView.Adapter
{
    public SingleGameOdds singleGameOdds { get; set; }

    public Dictionary<string, SAOBookObject> books = new();

    private readonly Activity activity;

    public GameBookComparisonAdapter(Activity activity)
    {
        this.activity = activity;
    }

    public void SetComparisonData(SingleGameOdds singleGameOdds)
    {
        // The previous value is captured before it is overwritten. On the first call it is null,
        // so OldListSize is 0 and every new row is dispatched as an insertion.
        var oldList = this.singleGameOdds;
        var newList = singleGameOdds;
        var diffResult = DiffUtil.CalculateDiff(new GameDetailOddsDiffUtil(oldList, newList));

        // The field is replaced before dispatching, so ItemCount and later binds already read the
        // new data when the RecyclerView reacts to the notifications.
        this.singleGameOdds = newList;

        diffResult.DispatchUpdatesTo(this);
    }

    public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
    {
        if (holder is not GameBookComparisonViewHolder vh)
        {
            return;
        }

        // The holder receives the full odds object and finds its own book by position.
        vh.BindView(position, singleGameOdds);
    }

    public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
    {
        var view = LayoutInflater.From(parent.Context)?.Inflate(Resource.Layout.game_detail_book_item, parent, false);
        return new GameBookComparisonViewHolder(activity, view);
    }
    
    public override int ItemCount
    {
        get
        {
            // Example: state "LIVE" with 5 spread comparison entries under live gives 5 rows. Any
            // null along the chain gives 0.
            if (singleGameOdds?.oddsGame?.state != null && singleGameOdds.oddsGame.state.ToLower().Equals("live"))
            {
                return singleGameOdds?.oddsGame?.odds?.live?.spread?.comparison?.Count ?? 0;
            }
            else
            {
                return singleGameOdds?.oddsGame?.odds?.current?.spread?.comparison?.Count ?? 0;
            }
        }
    }

    /// <summary>
    /// Compares two SingleGameOdds snapshots for DiffUtil. The list sizes follow the same
    /// live/current rule as ItemCount.
    /// </summary>
    private class GameDetailOddsDiffUtil : DiffUtil.Callback
    {
        private SingleGameOdds oldSingleGameOdds;
        private SingleGameOdds newSingleGameOdds;

        public GameDetailOddsDiffUtil(SingleGameOdds oldSingleGameOdds, SingleGameOdds newSingleGameOdds)
        {
            this.oldSingleGameOdds = oldSingleGameOdds;
            this.newSingleGameOdds = newSingleGameOdds;
        }

        /// <summary>
        /// Reads the current odds set of both snapshots. The row counts as unchanged only if the
        /// moneyline, spread and total comparison collections are all non-null and equal to their
        /// new counterparts. A null snapshot, game or odds object throws inside the try and is
        /// caught as false, so the row is redrawn.
        /// </summary>
        public override bool AreContentsTheSame(int oldItemPosition, int newItemPosition)
        {
            try
            {
                var oldOddsSet = oldSingleGameOdds.oddsGame.odds.current;
                var newOddsSet = newSingleGameOdds.oddsGame.odds.current;
                
                var oldMoneyline = oldOddsSet?.moneyline?.comparison;
                var newMoneyline = newOddsSet?.moneyline?.comparison;
                var oldSpread = oldOddsSet?.spread?.comparison;
                var newSpread = newOddsSet?.spread?.comparison;
                var oldTotal = oldOddsSet?.total?.comparison;
                var newTotal = newOddsSet?.total?.comparison;

                return oldMoneyline != null && oldMoneyline.Equals(newMoneyline) &&
                       oldSpread != null && oldSpread.Equals(newSpread) &&
                       oldTotal != null && oldTotal.Equals(newTotal);
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Both positions are ignored. Each snapshot's set is chosen as live or current by its own
        /// state, and the three comparison collections are compared as wholes, so every position
        /// gets the same answer. Any null collection or exception gives false, and DiffUtil then
        /// treats the rows as removed and reinserted.
        /// </summary>
        public override bool AreItemsTheSame(int oldItemPosition, int newItemPosition)
        {
            try
            {
                SAOSet oldOddsSet;
                
                if (oldSingleGameOdds?.oddsGame?.state != null && oldSingleGameOdds.oddsGame.state.ToLower().Equals("live"))
                {
                    oldOddsSet = oldSingleGameOdds?.oddsGame?.odds?.live;
                }
                else
                {
                    oldOddsSet = oldSingleGameOdds?.oddsGame?.odds?.current;
                }

                SAOSet newOddsSet;
                if (newSingleGameOdds?.oddsGame?.state != null && newSingleGameOdds.oddsGame.state.ToLower().Equals("live"))
                {
                    newOddsSet = newSingleGameOdds?.oddsGame?.odds?.live;
                }
                else
                {
                    newOddsSet = newSingleGameOdds?.oddsGame?.odds?.current;
                }

                var oldMoneyline = oldOddsSet?.moneyline?.comparison;
                var newMoneyline = newOddsSet?.moneyline?.comparison;
                var oldSpread = oldOddsSet?.spread?.comparison;
                var newSpread = newOddsSet?.spread?.comparison;
                var oldTotal = oldOddsSet?.total?.comparison;
                var newTotal = newOddsSet?.total?.comparison;

                return oldMoneyline != null && oldMoneyline.Equals(newMoneyline) &&
                       oldSpread != null && oldSpread.Equals(newSpread) &&
                       oldTotal != null && oldTotal.Equals(newTotal);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public override int NewListSize
        {
            get
            {
                // This must use the same rule as ItemCount, so the dispatched changes match the
                // count the adapter reports afterwards.
                if (newSingleGameOdds?.oddsGame?.state != null && newSingleGameOdds.oddsGame.state.ToLower().Equals("live"))
                {
                    return newSingleGameOdds?.oddsGame?.odds?.live?.spread?.comparison?.Count ?? 0;
                }
                else
                {
                    return newSingleGameOdds?.oddsGame?.odds?.current?.spread?.comparison?.Count ?? 0;
                }
            }
        }
        public override int OldListSize
        {
            get
            {
                if (oldSingleGameOdds?.oddsGame?.state != null && oldSingleGameOdds.oddsGame.state.ToLower().Equals("live"))
                {
                    return oldSingleGameOdds?.oddsGame?.odds?.live?.spread?.comparison?.Count ?? 0;
                }
                else
                {
                    return oldSingleGameOdds?.oddsGame?.odds?.current?.spread?.comparison?.Count ?? 0;
                }
            }
        }
    }
}
