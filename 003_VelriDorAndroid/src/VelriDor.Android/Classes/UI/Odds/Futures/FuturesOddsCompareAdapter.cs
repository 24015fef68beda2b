/*
 * Lists one futures outcome's price at each sportsbook, one row per site. The constructor takes
 * the site names, colors and per-book odds from a PickOddsObject and decides once whether rows
 * show a moneyline or a total. FuturesCompareViewHolder.BindView then draws each row.
 */
using System.Collections.Generic;
using Android.App;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Odds.Futures {
    public class FuturesOddsCompareAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter {
        private readonly List<string> sites = new List<string>();
        private readonly List<string> colors = new List<string>();

        private readonly List<SAOOdds> bookOdds = new List<SAOOdds>();

        private readonly SAOOdds odds;

        private readonly string type;

        private readonly Activity activity;

        /// <summary>
        /// The lists are assigned by reference from pickOddsObject, replacing the empty lists the
        /// fields start with.
        /// </summary>
        public FuturesOddsCompareAdapter(Activity activity, FuturesCompareViewHolder.PickOddsObject pickOddsObject) {
            this.activity = activity;
            this.sites = pickOddsObject.sites;
            this.colors = pickOddsObject.color;
            this.bookOdds = pickOddsObject.bookOdds;
            this.odds = pickOddsObject.odds;

            // A value of 0 means moneyline, otherwise total; this holds for every row because the
            // outcome is shared.
            this.type = "total";
            if (odds.value == 0) {
                this.type = "moneyline";
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position) {
            if (holder is not FuturesCompareViewHolder compareViewHolder) return;
            // The three lists are read at the same position, so bookOdds and colors must be at
            // least as long as sites, which sets ItemCount.
            var site = sites[position];
            var bookOdd = bookOdds[position];
            // A null color entry falls back to white.
            var color = colors[position] ?? "#ffffff";

            compareViewHolder.BindView(odds, site, bookOdd, color, type);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType) {
            var v = LayoutInflater.From(activity)?.Inflate(Resource.Layout.item_futures_odds_card, parent, false);
            return new FuturesCompareViewHolder(activity, v);
        }

        public override int ItemCount => sites?.Count ?? 0;
    }
}
