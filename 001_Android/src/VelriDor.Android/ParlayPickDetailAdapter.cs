/*
 * Lists the premium picks for one game, one ParlayPickDetailViewHolder row per pick, each built
 * with the same activity and game.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;
using SharedParlayIQ;

namespace VelriDor.Android
{
    public class ParlayPickDetailAdapter : RecyclerView.Adapter
    {
        readonly global::Android.App.Activity activity;
        public SAOGame game;
        /// <summary>
        /// This list is never replaced, only refilled, so the list given to SetPicks is copied in
        /// rather than kept.
        /// </summary>
        readonly List<SAOPremiumPick> picks = new();

        public ParlayPickDetailAdapter(global::Android.App.Activity activity, SAOGame game)
        {
            this.activity = activity;
            this.game = game;
        }

        public void SetPicks(List<SAOPremiumPick> freshPicks)
        {
            // Clearing first means the list then holds exactly freshPicks, in order, with nothing
            // left over from earlier calls.
            picks?.Clear();
            picks?.AddRange(freshPicks);
            NotifyDataSetChanged();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // The pick is read before the type check, so position must lie within picks even for
            // holders of another type.
            var expertPick = picks[position];

            if (holder is not ParlayPickDetailViewHolder homeHolder)
            {
                return;
            }
            homeHolder.BindView(expertPick);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(activity)?.Inflate(Resource.Layout.viewholder_expert_pick, parent, false);
            return new ParlayPickDetailViewHolder(activity, game, view);
        }

        public override int ItemCount => picks == null ? 0 : picks.Count;
    }
}
