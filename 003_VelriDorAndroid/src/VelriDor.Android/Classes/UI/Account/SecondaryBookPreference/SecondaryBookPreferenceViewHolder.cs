/*
 * Binds one book row (name, logo and a checkbox) and keeps
 * DataManager.Manager.userPreferenceData.secondaryBooks in step with the checkbox. BindView sets
 * the checkbox from whether the book's id is already in that list, then listens for user toggles.
 * Each toggle adds or removes the book and starts a background write of the list that is not
 * awaited.
 */
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using Bumptech.Glide;
using System.Linq;

namespace VelriDor.Android.Classes.UI.Account.SecondaryBookPreference
{
    public class SecondaryBookPreferenceViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder, CompoundButton.IOnCheckedChangeListener
    {
        private ImageView bookLogo;
        private TextView bookName;
        private CheckBox checkBox;

        /// <summary>
        /// The book last passed to BindView; OnCheckedChanged adds or removes this one.
        /// </summary>
        private SAOBookObject book;

        public SecondaryBookPreferenceViewHolder(View itemView) : base(itemView)
        {
            this.bookLogo = itemView.FindViewById<ImageView>(Resource.Id.item_book_logo);
            this.bookName = itemView.FindViewById<TextView>(Resource.Id.item_book_name);
            this.checkBox = itemView.FindViewById<CheckBox>(Resource.Id.checkBox);
        }

        public void BindView(SAOBookObject book)
        {
            // The listener is detached while Checked is set from stored data, so rebinding a
            // recycled row is not taken as a user toggle that would add, remove or rewrite the
            // list.
            checkBox.SetOnCheckedChangeListener(null);
            this.book = book;
            this.bookName.Text = book.name;
            // book.color must be a string Color.ParseColor accepts, such as a #RRGGBB value; Glide
            // then loads the icon over this background.
            bookLogo.SetBackgroundColor(global::Android.Graphics.Color.ParseColor(book.color));
            Glide.With(ItemView.Context).Load(book.icon).Into(bookLogo);
 
            var loc = DataManager.Manager.userPreferenceData.secondaryBooks.Where(arg => arg.id.Equals(book.id)).ToList();
            if (loc.Count > 0)
            {
                checkBox.Checked = true;
                ItemView.SetBackgroundResource(Resource.Drawable.state_backing_navy);
            }
            else
            {
                checkBox.Checked = false;
                ItemView.SetBackgroundResource(Resource.Drawable.state_backing_dark_navy);
            }

            checkBox.SetOnCheckedChangeListener(this);
        }

        public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
        {
            if (isChecked)
            { 
                DataManager.Manager.userPreferenceData.secondaryBooks.Add(this.book);
                Task.Run(() => DataManager.Manager.writeMySecondaryBooksData());
                ItemView.SetBackgroundResource(Resource.Drawable.state_backing_navy);
            }
            else if (!isChecked)
            {
                // Entries are matched by id, not by reference, so the stored object is removed
                // even when it is a different instance from this.book; only the first match is
                // removed.
                var team = DataManager.Manager.userPreferenceData.secondaryBooks.Where(arg => arg.id.Equals(book.id)).ToList();
                DataManager.Manager.userPreferenceData.secondaryBooks.Remove(team[0]);
                Task.Run(() => DataManager.Manager.writeMySecondaryBooksData());
                ItemView.SetBackgroundResource(Resource.Drawable.state_backing_dark_navy);
            }
        }
    }
}
