/*
 * Feeds a list of MoreItem rows to a RecyclerView, inflating one row layout per holder and passing
 * each item to MoreViewHolder, which binds it and navigates on tap.
 */
using Android.App;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using System.Collections.Generic;
using static Android.Views.View;

namespace VelriDor.Android
{
    public class MoreAdapter : RecyclerView.Adapter
    {
        private Activity activity;
        private List<MoreItem> moreItems = new List<MoreItem>();

        public MoreAdapter(Activity activity, List<MoreItem> items)
        {
            this.activity = activity;
            this.moreItems = items;
        }

        public override int ItemCount
        {
            get
            {
                // A null list is shown as an empty list rather than throwing.
                if (moreItems == null)
                    return 0;
                return moreItems.Count;
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // A holder of any other type is left unbound.
            MoreViewHolder viewHolder = holder as MoreViewHolder;
            if (viewHolder != null)
            {
                MoreItem moreItem = moreItems[position];
                viewHolder.BindView(moreItem);
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // The activity is passed to each holder because the holder finds its navigation
            // controller through the activity.
            View view = LayoutInflater.From(parent.Context)?.Inflate(SharedParlayIQ.Resource.Layout.viewholder_more, parent, false);
            return new MoreViewHolder(view, activity);
        }
    }
}
