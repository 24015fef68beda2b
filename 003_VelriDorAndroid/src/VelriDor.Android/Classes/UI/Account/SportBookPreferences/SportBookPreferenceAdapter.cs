/*
 * Declares a RecyclerView adapter for sport-book preferences. Its bind step does nothing, its
 * holder factory returns null, and its get-only ItemCount is never assigned here, so it reads
 * zero.
 */
using Android.Views;
using JallaTra.Core.Data;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Account.SportBookPreferences
{
    public class SportBookPreferenceAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {
        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            
        }

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return null;
        }

        public override int ItemCount { get; }
    }
}
