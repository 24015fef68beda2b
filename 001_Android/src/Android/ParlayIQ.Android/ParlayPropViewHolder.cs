using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;
using static VelriDor.Android.ParlayMarketsFragment;

namespace VelriDor.Android
{
    public abstract class ParlayPropViewHolder : RecyclerView.ViewHolder
    {
        public ParlayPropViewHolder(View itemView, IParlayOddsSelected propSelectedListener) : base(itemView)
        {
        }

        public abstract void BindView(SAOOdds odds, SAOGame game);
        public abstract void SetGame(SAOGame game);
    }
}
