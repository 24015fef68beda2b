/*
 * Feeds premium picks to a RecyclerView, inflating one item layout per row and handing each pick
 * to a TopPicksHomeViewHolder. SetPicks swaps in a whole new list and triggers a full rebind.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Home.Widgets
{
    public class TopPicksHomeAdapter : RecyclerView.Adapter
    {
        private Activity activity;
        private List<SAOPremiumPick> picks = new List<SAOPremiumPick>();

        public TopPicksHomeAdapter(Activity activity)
        {
            this.activity = activity;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var pick = picks[position];

            // If a holder of another type ever arrives, binding is skipped rather than throwing.
            var h = holder as TopPicksHomeViewHolder;

            if (h == null)
            {
                return;
            }

            h.BindView(pick);
        }
        
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(activity)?.Inflate(Resource.Layout.view_top_picks_item, parent, false);

            // When the activity is not a MainActivity, the cast yields null and the holder is
            // built without one.
            return new TopPicksHomeViewHolder((activity as MainActivity), itemView);
        }

        /// <summary>
        /// A null list reports zero rows, because SetPicks assigns whatever list it is given.
        /// </summary>
        public override int ItemCount => picks?.Count ?? 0;
        
        public void SetPicks(List<SAOPremiumPick> picks)
        {
            // Keeps the caller's list reference, so later changes the caller makes to that list
            // show up after the next notify.
            this.picks = picks;
            NotifyDataSetChanged();
        }
    }
}
