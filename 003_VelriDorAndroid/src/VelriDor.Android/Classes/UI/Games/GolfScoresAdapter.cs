/*
 * Feeds the golf leaderboard list, where each row is one golfer's odds object drawn by
 * GolfScoresViewHolder. Tapping a row hands that golfer's odds and the shared book dictionary to
 * the listener, which opens the detail sheet. Data arrives only through SetGolfProps, which swaps
 * both the list and the books and then redraws every row.
 */
using Android.App;
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using System;
using System.Collections.Generic;

namespace VelriDor.Android.Classes.UI.Games
{
    public class GolfScoresAdapter : RecyclerView.Adapter
    {
        private Activity activity;

        private List<SAOGolfOddsObject> saoGolfOdds = new List<SAOGolfOddsObject>();

        public Dictionary<string, SAOBookObject> golfBooks = new Dictionary<string, SAOBookObject>();
        private ISport sport;
        private IShowGolfOddsListener showOddsListener;

        public GolfScoresAdapter(Activity activity, ISport sport, IShowGolfOddsListener showOddsListener) : base()
        {
            this.sport = sport;
            this.activity = activity;
            this.showOddsListener = showOddsListener;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is not GolfScoresViewHolder viewHolder)
                return;

            var saoGolfOddsObject = saoGolfOdds[position];
            viewHolder.BindData(saoGolfOddsObject, golfBooks);
            // A new listener is set on each bind because holders are reused across positions. The
            // listener must carry the odds object of the row shown now, not of a row bound
            // earlier.
            viewHolder.ItemView.SetOnClickListener(new OnClickShowGolfSheet(showOddsListener, saoGolfOddsObject, golfBooks));
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(activity)?.Inflate(Resource.Layout.item_golf_holder, parent, false);

            var viewHolder = new GolfScoresViewHolder(activity, itemView, sport);
            return viewHolder;

        }

        public override int ItemCount => saoGolfOdds?.Count ?? 0;

        public void SetGolfProps(List<SAOGolfOddsObject> saoGolfOdds, Dictionary<string, SAOBookObject> golfBooks)
        {
            this.saoGolfOdds = saoGolfOdds;
            this.golfBooks = golfBooks;
            // NotifyDataSetChanged rebinds every visible row, which is needed since both the list
            // and the books may differ entirely from before.
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Extends Java.Lang.Object so Android can hold it as a Java click listener. It only
        /// captures one row's data and forwards it when clicked.
        /// </summary>
        public class OnClickShowGolfSheet : Java.Lang.Object, View.IOnClickListener
        {
            private IShowGolfOddsListener showOddsListener;
            private SAOGolfOddsObject saoGolfOdds;
            private Dictionary<string, SAOBookObject> golfBooks;

            public OnClickShowGolfSheet(IShowGolfOddsListener showOddsListener, SAOGolfOddsObject saoGolfOdds, Dictionary<string, SAOBookObject> golfBooks)
            {
                this.showOddsListener = showOddsListener;
                this.saoGolfOdds = saoGolfOdds;
                this.golfBooks = golfBooks;
            }
            public void OnClick(View v)
            {
                showOddsListener.OnShowCard(saoGolfOdds, golfBooks);
            }
        }

        public interface IShowGolfOddsListener
        {
            void OnShowCard(SAOGolfOddsObject saoGolfOdds, Dictionary<string, SAOBookObject> golfBooks);
        }
    }
}
