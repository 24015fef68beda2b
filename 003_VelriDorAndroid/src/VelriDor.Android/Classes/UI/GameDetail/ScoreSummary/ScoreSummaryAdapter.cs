/*
 * Feeds a RecyclerView with score summary rows held as key/value pairs, one row per pair.
 * SetScores runs DiffUtil over the current and incoming lists using the nested callback. It then
 * swaps the new list in and sends the computed insert, remove, move and change notifications, so
 * rows are matched by key and rebound when their item differs.
 */
using System.Collections.Generic;
using AndroidX.RecyclerView.Widget;

namespace VelriDor.Android.Classes.UI.GameDetail.ScoreSummary;

public class ScoreSummaryAdapter : RecyclerView.Adapter
{
    /// <summary>
    /// Compares two snapshots for DiffUtil: keys decide row identity, values decide whether a
    /// matched row needs rebinding. A null list counts as empty.
    /// </summary>
    public class ScoreDiffUtil : DiffUtil.Callback
    {
        private List<KeyValuePair<string, ScoreSummaryItem>> staleScores;
        private List<KeyValuePair<string, ScoreSummaryItem>> freshScores;

        public ScoreDiffUtil(List<KeyValuePair<string, ScoreSummaryItem>> staleScores, List<KeyValuePair<string, ScoreSummaryItem>> freshScores)
        {
            this.staleScores = staleScores;
            this.freshScores = freshScores;
        }

        public override bool AreContentsTheSame(int oldItemPosition, int newItemPosition)
        {
            // Uses ScoreSummaryItem's own Equals, so whatever equality that type defines decides
            // whether a row with an unchanged key is redrawn.
            return staleScores[oldItemPosition].Value.Equals(freshScores[newItemPosition].Value);
        }

        public override bool AreItemsTheSame(int oldItemPosition, int newItemPosition)
        {
            return staleScores[oldItemPosition].Key.Equals(freshScores[newItemPosition].Key);
        }

        public override int NewListSize { get { return freshScores?.Count ?? 0; } }

        public override int OldListSize { get { return staleScores?.Count ?? 0; } }
    }

    private global::Android.App.Activity activity;
    private List<KeyValuePair<string, ScoreSummaryItem>> scores { get; set; }

    public ScoreSummaryAdapter(global::Android.App.Activity activity)
    {
        this.activity = activity;
    }

    public void SetScores(List<KeyValuePair<string, ScoreSummaryItem>> freshScores)
    {
        // On the first call scores is still null, so OldListSize is 0 and every fresh entry is
        // dispatched as an insert.
        DiffUtil.DiffResult diff = DiffUtil.CalculateDiff(new ScoreDiffUtil(scores, freshScores));
        // The list must be replaced before dispatching, because the notifications can trigger
        // OnBindViewHolder, which reads scores by position.
        scores = freshScores;
        diff.DispatchUpdatesTo(this);
    }

    public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
    {
        // A holder of any other type is left unbound.
        var viewHolder = holder as ScoreSummaryViewHolder;
        if (viewHolder == null)
        {
            return;
        }

        var score = scores[position];
        viewHolder.BindView(score);
    }

    public override RecyclerView.ViewHolder OnCreateViewHolder(global::Android.Views.ViewGroup parent, int viewType)
    {
        // Every row uses the same cell layout and viewType is ignored; the view is not attached to
        // parent because RecyclerView attaches it itself.
        return new ScoreSummaryViewHolder(global::Android.Views.LayoutInflater.From(activity)?.Inflate(Resource.Layout.fragment_score_summary_cell, parent, false));
    }

    public override int ItemCount { get { return scores?.Count ?? 0; } }
}
