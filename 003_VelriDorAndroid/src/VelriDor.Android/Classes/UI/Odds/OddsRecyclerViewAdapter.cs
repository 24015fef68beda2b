/*
 * Lists games and, for each game, the odds from every book for the current bet type. The adapter
 * holds the bet type. BindMoneyLine, BindTotal and BindSpread change it and rebind all rows. Each
 * bind hands the whole book list to the row holder.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Odds
{
    public class OddsRecyclerViewAdapter : RecyclerView.Adapter
    {
        private readonly List<SAOGame> games;
        private List<SAOBookObject> books;
        private string betType;
        private readonly Activity activity;
        
        public OddsRecyclerViewAdapter(Activity activity, List<SAOBookObject> books, List<SAOGame> games, string betType)
        {
            this.books = books;
            this.games = games;
            this.betType = betType;
            this.activity = activity;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Holders of any other type are left untouched.
            if (!(holder is OddsViewHolder oddsViewHolder)) return;
            
            SAOGame game = games[position];
            
            oddsViewHolder.SetOddsGame(game);

            // Lowercased, so "Spread" and "spread" both match. For any other type only SetOddsGame
            // runs.
            switch (betType.ToLower())
            {
                case "spread":
                    oddsViewHolder.SetupSpreadOdds(books);
                    break;
                case "moneyline":
                    oddsViewHolder.SetupMoneyLineOdds(books);
                    break;
                case "total":
                    oddsViewHolder.SetupTotalOdds(books);
                    break;
            }
        }

        public void BindMoneyLine()
        {
            betType = "moneyline";
            // NotifyDataSetChanged rebinds every visible row, so all of them show the new bet
            // type.
            NotifyDataSetChanged();
        }

        public void BindTotal()
        {
            betType = "total";
            NotifyDataSetChanged();
        }

        public void BindSpread()
        {
            betType = "spread";
            NotifyDataSetChanged();
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View v = LayoutInflater.From(this.activity)?.Inflate(Resource.Layout.item_game, parent, false);
            return new OddsViewHolder(activity, v);
        }

        /// <summary>
        /// The count comes from the caller's own list instance, so changes to that list appear
        /// after the next notify.
        /// </summary>
        public override int ItemCount => games.Count;
    }
}
