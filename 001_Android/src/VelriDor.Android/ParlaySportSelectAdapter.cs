/*
 * Adapter that lists the sports held in DataManager.Manager.SAOPremiumSports, one
 * ParlaySportViewHolder row per sport, each inflated from the shared viewholder_parlay_sport
 * layout.
 */
using System.Collections.Generic;

using Android.App;
using Android.Views;
using AndroidX.RecyclerView.Widget;

using JallaTra.Core.Models;

namespace VelriDor.Android
{
    public class ParlaySportSelectAdapter : RecyclerView.Adapter
    {
        private Activity activity;
        /// <summary>
        /// The list reference is read once, when the adapter is built, so a later reassignment of
        /// the manager's property is not seen here. A null list shows zero rows through ItemCount.
        /// </summary>
        private List<Sport> sports = DataManager.Manager.SAOPremiumSports;

        public ParlaySportSelectAdapter(Activity activity)
        {
            this.activity = activity;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // A holder of any other type is left unbound.
            if (!(holder is ParlaySportViewHolder viewHolder))
            {
                return;
            }

            var sport = sports[position];
            viewHolder.BindView(sport);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new ParlaySportViewHolder(LayoutInflater.From(activity)?.Inflate(SharedParlayIQ.Resource.Layout.viewholder_parlay_sport, parent, false), activity);
        }

        public override int ItemCount
        {
            get
            {
                return sports?.Count ?? 0;
            }
        }
    }
}
