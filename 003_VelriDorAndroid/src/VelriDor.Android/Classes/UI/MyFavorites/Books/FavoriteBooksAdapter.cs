/*
 * Supplies the rows of the favourite-books list from a book list handed in through SetData,
 * creating one FavoriteBooksViewHolder per row, which shows the book's name and its favourite
 * switch.
 */
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;
using Android.Widget;
using Android.App;

namespace VelriDor.Android.Classes.UI.MyFavorites.Books
{
    public class FavoriteBooksAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {
        Activity activity;
        private List<SAOBookObject> books = new List<SAOBookObject>();

        public FavoriteBooksAdapter(Activity activity)
        {
            this.activity = activity;
        }

        /// <summary>
        /// Replaces the list by reference, so later changes to the caller's list show up on the
        /// next bind.
        /// </summary>
        public void SetData(List<SAOBookObject> books)
        {
            this.books = books;
        }
        
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {

            if (holder is FavoriteBooksViewHolder viewHolder)
            {
                var book = books[position];
                viewHolder.BindView(book);
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(activity)?.Inflate(Resource.Layout.favorite_book_item, parent, false);
            return new FavoriteBooksViewHolder(activity, itemView);
        }

        /// <summary>
        /// A null list from SetData gives zero rows rather than an exception.
        /// </summary>
        public override int ItemCount => books?.Count ?? 0;

    }

}
