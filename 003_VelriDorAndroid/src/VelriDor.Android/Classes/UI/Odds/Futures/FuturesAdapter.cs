/*
 * Feeds a RecyclerView with futures entries, one FuturesViewHolder per row, and turns a tap on a
 * row into a call on the listener supplied at construction. SetFutures swaps in the entries and
 * the book list together and redraws every row. Binding hands the same book list to each holder.
 * When no listener is given, rows are still drawn, but binding attaches no click handler and hides
 * their arrow.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using static System.Net.WebRequestMethods;

namespace VelriDor.Android.Classes.UI.Odds.Futures
{
    public class FuturesAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {
        private Activity activity;
        private IShowFuturesOddsListener showOddsListener;
        private List<SAOOdds> saoGolfOdds = new List<SAOOdds>();
        public List<SAOBookObject> futureBooks = new List<SAOBookObject>();

        public FuturesAdapter(Activity activity, IShowFuturesOddsListener showOddsListener )
        {
            this.activity = activity;
            this.showOddsListener = showOddsListener;   
        }

        /// <summary>
        /// BindData makes the arrow visible, so the listener check must run after it to have the
        /// final say. SetOnClickListener replaces any handler already on the recycled item view
        /// rather than adding a second one.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (!(holder is FuturesViewHolder oddsViewHolder))
            {
                return;
            }
            var odd = saoGolfOdds[position];
            oddsViewHolder.BindData(odd, futureBooks);

            if (showOddsListener != null)
            {
                oddsViewHolder.arrow.Visibility = ViewStates.Visible;
                oddsViewHolder.ItemView.SetOnClickListener(new OnClickShowGolfSheet(showOddsListener, odd, futureBooks, null));
            }
            else
            {
                oddsViewHolder.arrow.Visibility = ViewStates.Gone;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = LayoutInflater.From(this.activity)?.Inflate(Resource.Layout.futures_odds, parent, false);
            return new FuturesViewHolder(this.activity, view);
        }

        /// <summary>
        /// Counts zero when SetFutures was handed a null list, so the RecyclerView draws nothing
        /// instead of failing.
        /// </summary>
        public override int ItemCount => saoGolfOdds?.Count ?? 0;

        /// <summary>
        /// Both lists are replaced by reference, and NotifyDataSetChanged rebinds every visible row
        /// rather than animating individual changes.
        /// </summary>
        public void SetFutures(List<SAOOdds> saoGolfOdds, List<SAOBookObject> futureBooks)
        {
            this.saoGolfOdds = saoGolfOdds;
            this.futureBooks = futureBooks;
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Captures the entry and the book list at bind time. The adapter above constructs it with
        /// a null game.
        /// </summary>
        public class OnClickShowGolfSheet : Java.Lang.Object, View.IOnClickListener
        {

            private IShowFuturesOddsListener showOddsListener;
            private SAOOdds saoGolfOdds;
            private List<SAOBookObject> golfBooks;
            private SAOGame game;
            public OnClickShowGolfSheet(IShowFuturesOddsListener showOddsListener, SAOOdds saoGolfOdds, List<SAOBookObject> golfBooks, SAOGame game)
            {
                this.showOddsListener = showOddsListener;
                this.saoGolfOdds = saoGolfOdds;
                this.golfBooks = golfBooks;
                this.game = game;
            }

            public void OnClick(View v)
            {
                this.showOddsListener.OnShowCard(this.saoGolfOdds, this.golfBooks, this.game);
                
            }
        }




        public interface IShowFuturesOddsListener
        {
            void OnShowCard(SAOOdds saoGolfOdds, List<SAOBookObject> golfBooks, SAOGame game);
        }

    }

}
