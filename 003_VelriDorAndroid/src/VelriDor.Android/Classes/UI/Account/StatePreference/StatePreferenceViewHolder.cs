/*
 * Binds one state row and reports checkbox toggles to the adapter through ISingleSelectListener,
 * passing its adapter position. It also sets the row background to match the new checked state at
 * once, before the adapter redraws.
 */
using Android.Widget;
using Android.Views;
using AndroidX.AppCompat.Widget;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Account.StatePreference
{

public class StatePreferenceViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder, CompoundButton.IOnCheckedChangeListener
{
    private ISingleSelectListener singleSelectListener;
    private TextView state;
    public CheckBox checkBox;

    private SAOLocation location;

    public StatePreferenceViewHolder(View itemView, ISingleSelectListener singleSelectListener) : base(itemView)
    {
        this.singleSelectListener = singleSelectListener;
        state = itemView.FindViewById<TextView>(Resource.Id.state_name);
        checkBox = itemView.FindViewById<CheckBox>(Resource.Id.checkBox);
    }

    public void BindView(SAOLocation state)
    {
        location = state;
        this.state.Text = state.Name;

        // Listening starts only after binding; the adapter detaches it again through
        // RemoveListener when the row is recycled.
        checkBox.SetOnCheckedChangeListener(this);
    }

    public void RemoveListener()
    {
        checkBox.SetOnCheckedChangeListener(null);
    }

    public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
    {
        if (isChecked)
        {
            ItemView.SetBackgroundResource(Resource.Drawable.state_backing_navy);
        }
        else
        {
            ItemView.SetBackgroundResource(Resource.Drawable.state_backing_dark_navy);
        }
        // Both checking and unchecking are reported; the adapter tells them apart by comparing
        // this position with its current choice.
        singleSelectListener.singleSelectItemClicked(AbsoluteAdapterPosition);
    }
}

}
