/*
 * Displays one book's name with a switch showing whether the book is in DataManager's shared
 * favourites list, and adds the book to that list or removes it when the user toggles the switch.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;
using System;

namespace VelriDor.Android.Classes.UI.MyFavorites.Books
{
    public class FavoriteBooksViewHolder : RecyclerView.ViewHolder, CompoundButton.IOnCheckedChangeListener
    {
        Activity activity;
        TextView bookName;
        public CheckBox bookSwitch;
        private SAOBookObject saoBookObject;

        public FavoriteBooksViewHolder(Activity activity, View itemView) : base(itemView)
        {
            this.activity = activity;

            bookName = itemView.FindViewById<TextView>(Resource.Id.book_name);
            bookSwitch = itemView.FindViewById<CheckBox>(Resource.Id.book_favourite_switch);

        }

        public void BindView(SAOBookObject saoBookObject)
        {
            this.saoBookObject = saoBookObject;
            bookName.Text = saoBookObject.name;

            var mybooks = DataManager.Manager.myBooksList;
            // With no favourites list loaded, the switch keeps whatever state and listener it
            // already had.
            if (mybooks == null) return;
            // The listener is detached while the state is set from the list, so binding itself
            // adds or removes nothing. A book counts as a favourite when a list entry has the same
            // name ignoring case.
            bookSwitch.SetOnCheckedChangeListener(null);
            bookSwitch.Checked = mybooks.Exists(arg => arg.name != null && arg.name.ToLower().Equals(saoBookObject.name.ToLower()));
            bookSwitch.SetOnCheckedChangeListener(this);
        }

        public void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
        {
            if (isChecked)
                DataManager.Manager.myBooksList.Add(saoBookObject);
            else
                DataManager.Manager.myBooksList.Remove(saoBookObject);
        }
    }

}
