/*
 * Shows player-prop entries in a RecyclerView, one OddsViewHolder per entry, each bound through
 * SetPlayerPropCompare with the same book dictionary given at construction. The entries and books
 * are fixed once the adapter is built, since nothing here replaces them.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;
using System.Collections.Generic;
using Xamarin.Essentials;

namespace VelriDor.Android.Classes.UI.Odds
{
    public class PlayerPropOddsAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {
        private List<SAOOdds> odds;
        private Dictionary<string, SAOBookObject> books;
        private Activity activity;

        public PlayerPropOddsAdapter(Activity activity, Dictionary<string, SAOBookObject> books, List<SAOOdds> odds)
        {
            this.activity = activity;
            this.books = books;
            this.odds = odds;
        }


        /// <summary>
        /// Every entry is compared against the full book dictionary, so each row has the same tile
        /// count in the same order.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (!(holder is OddsViewHolder oddsViewHolder))
            {
                return;
            }

            var odd = odds[position];
            oddsViewHolder.SetPlayerPropCompare(odd, books);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = LayoutInflater.From(this.activity)?.Inflate(Resource.Layout.player_prop_odds, parent, false);
            return new OddsViewHolder(this.activity, view);
        }

        /// <summary>
        /// Reads the list directly, so the odds list passed to the constructor must not be null.
        /// </summary>
        public override int ItemCount => odds.Count;
    }

}
