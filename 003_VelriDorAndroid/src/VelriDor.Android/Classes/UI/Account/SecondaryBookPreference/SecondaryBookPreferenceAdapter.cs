/*
 * Feeds a RecyclerView of books straight from the shared DataManager.Manager.allBooksList. The row
 * count is that list's count and each row is bound to the book at its position, so the list must
 * be filled before the adapter is attached. Rows use the viewholder_sports_preference layout,
 * inflated through the hosting activity.
 */
using Android.App;
using Android.Views;
using JallaTra.Core.Data;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Account.SecondaryBookPreference
{
    public class SecondaryBookPreferenceAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {
        private readonly Activity activity;
        public SecondaryBookPreferenceAdapter(Activity activity)
        {
            this.activity = activity;
        }

        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            // Holders of any other type are left unbound.
            if (holder is SecondaryBookPreferenceViewHolder viewHolder)
            {
                viewHolder.BindView(DataManager.Manager.allBooksList[position]);
            }
        }

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new SecondaryBookPreferenceViewHolder(LayoutInflater.From(activity)?.Inflate(Resource.Layout.viewholder_sports_preference, parent, false));
        }

        public override int ItemCount => DataManager.Manager.allBooksList.Count;
    }
}
