/*
 * Backs the splits RecyclerView with one row per game. A SplitsViewHolder binds each row together
 * with the bet type and the book list. SetSplits replaces all three at once and redraws the whole
 * list. The row count follows the games list and is 0 when that list is null.
 */
using Android.App;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;
using System.Collections.Generic;

namespace VelriDor.Android.Classes.UI.Splits
{
    public class SplitsRecyclerAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {
        private Activity activity;
        private string betType;
        private List<SAOGame> games = new List<SAOGame>();
        private List<SAOBookObject> myBooks = new List<SAOBookObject>();

        public SplitsRecyclerAdapter(Activity activity)
        {
            this.activity = activity;
        }

        public void SetSplits(string betType, List<SAOGame> games, List<SAOBookObject> books)
        {
            this.betType = betType;
            // The lists are stored by reference, so later changes the caller makes to them show up
            // on the next bind.
            this.games = games;
            myBooks = books;

            NotifyDataSetChanged();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if(holder is SplitsViewHolder splitsViewHolder == false) { return; }

            var odds = games[position];

            splitsViewHolder.BindView(betType, odds, myBooks);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            switch (viewType)
            {
                // Every view type, 1 or any other, uses the same item layout.
                case 1:
                default:
                    var v = LayoutInflater.From(activity)?.Inflate(Resource.Layout.item_splits, parent, false);
                    return new SplitsViewHolder(activity, v);
            }
        }

        public override int ItemCount
        {
            get
            {
                return games?.Count ?? 0;
            }
        }
    }
}
