/*
 * Shows every book in DataManager.Manager.allBooksList as a single-choice list and keeps the index
 * of the chosen row in selectedPosition. The constructor turns the stored primary book into a list
 * index, and OnBindViewHolder styles each row from that index. View holders report checkbox
 * changes back through ISingleSelectListener. singleSelectItemClicked then clears or replaces the
 * primary book, saves it on a worker task and redraws the whole list on the UI thread.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Util;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Data;
using VelriDor.Android.Classes.UI.Account.StatePreference;

namespace VelriDor.Android.Classes.UI.Account.PrimaryBookPreference;

public class PrimaryBookPreferenceAdapter : RecyclerView.Adapter, ISingleSelectListener
{
    private Activity activity;

    /// <summary>
    /// Index of the checked row in allBooksList, or -1 when no primary book is set or its id is not
    /// in the list.
    /// </summary>
    private int selectedPosition = -1;

    public PrimaryBookPreferenceAdapter(Activity activity)
    {
        this.activity = activity;
        // The lookup compares ids rather than objects, so the stored primary book resolves to
        // whichever list entry has the same id.
        if (DataManager.Manager.userPreferenceData.primaryBook != null)
        {
            // Get the selected books
            var tempSelected = DataManager.Manager.allBooksList
                .Where(args => args.id.Equals(DataManager.Manager.userPreferenceData.primaryBook.id)).ToList();
        
            // With no match, selectedPosition stays -1 and no row starts checked; with a match at
            // index 3, selectedPosition becomes 3.
            if (tempSelected is { Count: > 0 })
            {
                // Find out which one you want to position
                var sel = tempSelected[0];
                var pos = DataManager.Manager.allBooksList.IndexOf(sel);
                selectedPosition = pos;
            }
        }

    }

    public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
    {
        if (holder is PrimaryBookPreferenceViewHolder viewHolder)
        {
            // Both branches set the checkbox and the background, so a reused row never keeps the
            // look of the book it showed before.
            if (selectedPosition == position)
            {
                viewHolder.checkBox.Checked = true;
                viewHolder.ItemView.SetBackgroundResource(Resource.Drawable.item_selected);
            }
            else
            {
                viewHolder.checkBox.Checked = false;
                viewHolder.ItemView.SetBackgroundResource(Resource.Drawable.sao_box_round);
            }
            viewHolder.BindView(DataManager.Manager.allBooksList[position]);
        }
    }

    public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
    {
        // The row is inflated against the parent but not attached, since RecyclerView attaches it;
        // the adapter passes itself as the holder's select listener.
        return new PrimaryBookPreferenceViewHolder(
            LayoutInflater.From(activity)?.Inflate(Resource.Layout.list_item_book_preference, parent, false), this);
    }

    public override int ItemCount => DataManager.Manager.allBooksList.Count;

    public override void OnViewRecycled(Java.Lang.Object holder)
    {
        base.OnViewRecycled(holder);
        if (holder is PrimaryBookPreferenceViewHolder viewHolder)
        {
            // Detaching the listener stops a recycled checkbox from reporting clicks for a row it
            // no longer shows.
            viewHolder.RemoveListener();
        }
    }

    /// <summary>
    /// Clicking the checked row again clears the choice. With selectedPosition 2, a report of 2
    /// sets it to -1 and the primary book to null, while a report of 5 stores book 5 and sets it to
    /// 5.
    /// </summary>
    public async void singleSelectItemClicked(int selectedPos)
    {
        if (selectedPos == selectedPosition)
        {
            selectedPosition = -1;
            DataManager.Manager.userPreferenceData.primaryBook = null;
            await Task.Run(() => DataManager.Manager.writeMyPrimaryBookData());
            activity.RunOnUiThread(() => ((RecyclerView.Adapter)this).NotifyDataSetChanged());

            return;
        }
        
        Log.Debug(Class.SimpleName, $"selectedPos: {selectedPos}");

        var selectedItem = DataManager.Manager.allBooksList[selectedPos];

        DataManager.Manager.userPreferenceData.primaryBook = selectedItem;
        // The save finishes before selectedPosition changes and before the redraw, so rows rebind
        // only after the new choice is written.
        await Task.Run(() => DataManager.Manager.writeMyPrimaryBookData());
        selectedPosition = selectedPos;

        activity.RunOnUiThread(() => ((RecyclerView.Adapter)this).NotifyDataSetChanged());
    }
}
