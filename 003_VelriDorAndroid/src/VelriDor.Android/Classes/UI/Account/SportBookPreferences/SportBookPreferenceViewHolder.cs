/*
 * RecyclerView holder for sport-book rows that keeps only the base item view.
 */
using Android.Views;

namespace VelriDor.Android.Classes.UI.Account.SportBookPreferences
{
    public class SportBookPreferenceViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
    {
        public SportBookPreferenceViewHolder(View itemView) : base(itemView)
        {
        }
    }
}
