/*
 * Holds the logo, name and checkbox of one book row. BindView fills them from a SAOBookObject and
 * sets the check and background by comparing the book's id with the stored primary book. Only
 * after that does it attach itself as the checkbox listener. A check change restyles the row and
 * reports AbsoluteAdapterPosition to the ISingleSelectListener, which saves the choice and
 * redraws. RemoveListener undoes the attachment when the row is recycled.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.Account.StatePreference;

namespace VelriDor.Android.Classes.UI.Account.PrimaryBookPreference;

public class PrimaryBookPreferenceViewHolder : RecyclerView.ViewHolder, CompoundButton.IOnCheckedChangeListener
{
    private readonly ISingleSelectListener singleSelectListener;

    private SAOBookObject book;

    private ImageView bookLogo;

    private TextView bookName;

    public CheckBox checkBox;

    public PrimaryBookPreferenceViewHolder(View itemView, ISingleSelectListener singleSelectListener) : base(itemView)
    {
        this.singleSelectListener = singleSelectListener;
        bookLogo = itemView.FindViewById<ImageView>(Resource.Id.bookLogo);
        bookName = itemView.FindViewById<TextView>(Resource.Id.bookName);
        checkBox = itemView.FindViewById<CheckBox>(Resource.Id.checkbox);
    }

    public void BindView(SAOBookObject book)
    {
        this.book = book;
        bookName.Text = book.name;
        // book.color must be a string that Color.ParseColor accepts, or binding fails; the color
        // stays visible behind the icon that Glide loads.
        bookLogo.SetBackgroundColor(Color.ParseColor(book.color));
        Glide.With(ItemView.Context).Load(book.icon).Into(bookLogo);

        if (DataManager.Manager.userPreferenceData.primaryBook?.id.Equals(book.id) == true)
        {
            checkBox.Checked = true;
            ItemView.SetBackgroundResource(Resource.Drawable.item_selected);
        }
        else
        {
            checkBox.Checked = false;
            ItemView.SetBackgroundResource(Resource.Drawable.sao_box_round);
        }

        // The listener is attached after Checked is set, so on a holder cleared by RemoveListener
        // the writes above do not report a click.
        checkBox.SetOnCheckedChangeListener(this);
    }

    public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
    {
        if (isChecked)
        {
            ItemView.SetBackgroundResource(Resource.Drawable.item_selected);
        }
        else
        {
            ItemView.SetBackgroundResource(Resource.Drawable.sao_box_round);
        }
        // Both checking and unchecking are reported. Unchecking the selected row sends its own
        // position, which the adapter treats as clearing the choice.
        singleSelectListener.singleSelectItemClicked(AbsoluteAdapterPosition);
    }

    public void RemoveListener()
    {
        checkBox.SetOnCheckedChangeListener(null);
    }
}
