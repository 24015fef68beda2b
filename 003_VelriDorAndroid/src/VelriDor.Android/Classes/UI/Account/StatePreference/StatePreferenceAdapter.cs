/*
 * Shows the US states from DataManager.Manager.GetUsStates as a single-choice list and stores the
 * chosen state as userPreferenceData.Location. The adapter tracks the chosen row index and sets
 * each row's checkbox and background from it on bind. Holders report check changes through
 * ISingleSelectListener. Each choice or clearing writes the location in the background, then
 * redraws every row, which is what unchecks the previous choice.
 */
using System.Linq;
using System.Runtime;
using System.Threading.Tasks;
using Android.App;
using Android.Views;
using JallaTra.Core.Data;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Account.StatePreference
{
public class StatePreferenceAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter, ISingleSelectListener
{
    private readonly Activity activity;
    private SAOLocation[] states = DataManager.Manager.GetUsStates();

    /// <summary>
    /// Index into states of the checked row, or -1 when none is chosen.
    /// </summary>
    private int selectedPosition = -1;

    public StatePreferenceAdapter(Activity activity)
    {
        this.activity = activity;

        // The stored location is matched by Name and the first match's index is used. For example,
        // a stored name equal to states[4].Name gives selectedPosition 4; no match leaves -1.
        if (DataManager.Manager.userPreferenceData.Location != null)
        {
            var loc = states.Where(args => args.Name.Equals(DataManager.Manager.userPreferenceData.Location.Name)).ToList();
            if (loc != null && loc.Count > 0)
            {
                var location = loc[0];
                var position = System.Array.IndexOf(states, location);
                selectedPosition = position;
            }
        }
    }

    public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
    {
        if (holder is StatePreferenceViewHolder viewHolder)
        {
            // Checked is set before BindView attaches the holder as listener, so on a new or
            // recycled holder this does not call singleSelectItemClicked.
            if (selectedPosition == position) 
            {
                viewHolder.checkBox.Checked = true;
                viewHolder.ItemView.SetBackgroundResource(Resource.Drawable.state_backing_navy);
            }
            else
            {
                viewHolder.checkBox.Checked = false;
                viewHolder.ItemView.SetBackgroundResource(Resource.Drawable.state_backing_dark_navy);
            }

            viewHolder.BindView(states[position]);
        }
    }

    public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
    {
        return new StatePreferenceViewHolder(LayoutInflater.From(activity)?.Inflate(Resource.Layout.viewholder_state_preference, parent, false), this);
    }

    public override void OnViewRecycled(Java.Lang.Object holder)
    {
        base.OnViewRecycled(holder);

        // Detaching here keeps the next bind's programmatic Checked change from being reported as
        // a user choice.
        if (holder is StatePreferenceViewHolder preferenceViewHolder)
        {
            preferenceViewHolder.RemoveListener();
        }
    }

    public override int ItemCount => states?.Length ?? 0;

    public async void singleSelectItemClicked(int selectedPos)
    {
        // A toggle on the already chosen row, as when the user unchecks it, clears the choice.
        // With row 5 chosen, a toggle at 5 sets -1 and a null Location.
        if (selectedPos == selectedPosition)
        {
            this.selectedPosition = -1;
            DataManager.Manager.userPreferenceData.Location = null;
            await Task.Run(() => DataManager.Manager.writeMyLocationData());

            activity.RunOnUiThread(() =>
            {
                NotifyDataSetChanged();
            });

            return;
        }

        global::Android.Util.Log.Debug(this.Class.SimpleName, $"selectedPos: {selectedPos}");
        var state = states[selectedPos];
        DataManager.Manager.userPreferenceData.Location = state;
        await Task.Run(() => DataManager.Manager.writeMyLocationData());
        // selectedPosition moves only after the write finishes. With row 2 chosen, tapping row 5
        // stores states[5] and sets 5, and the full redraw then unchecks row 2.
        this.selectedPosition = selectedPos;
        
        activity.RunOnUiThread(() =>
        {
            NotifyDataSetChanged();
        });
    }
}

}
