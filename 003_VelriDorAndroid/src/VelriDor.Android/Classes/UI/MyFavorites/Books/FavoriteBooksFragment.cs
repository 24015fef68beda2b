/*
 * Shows every book from DataManager in a vertical list with dividers, where each row can mark its
 * book as a favourite. The book list is fetched once when the view is created. On pause,
 * DataManager writes out the favourites list that the rows edit, in the background, without
 * waiting for it to finish.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;
using System.Threading.Tasks;


namespace VelriDor.Android.Classes.UI.MyFavorites.Books
{
    public class FavoriteBooksFragment : Fragment
    {
        private RecyclerView recyclerView;
        private FavoriteBooksAdapter adapter;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_favorite_books, container,false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.favorite_books_recyclerview);
            var books = getData();

            adapter = new FavoriteBooksAdapter(Activity);

            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            recyclerView.AddItemDecoration(new DividerItemDecoration(Activity, DividerItemDecoration.Vertical));
            recyclerView.SetAdapter(adapter);

            adapter.SetData(books);
        }

        public override void OnPause()
        {
            base.OnPause();

            Task.Run(async () => await DataManager.Manager.writeMyBooksData());
        }

        /// <summary>
        /// Blocks the calling thread until getSAOBooks finishes; a null reply gives null, which the
        /// adapter treats as an empty list.
        /// </summary>
        public List<SAOBookObject> getData()
        {
            return Task.Run(() => DataManager.Manager.getSAOBooks()).Result?.data;
        }
    }
}
