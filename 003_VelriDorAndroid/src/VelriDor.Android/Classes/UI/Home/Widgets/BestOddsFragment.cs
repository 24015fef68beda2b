/*
 * Home screen section showing the best spread, moneyline and total for the first game in the
 * shared book data, with links to a full best-odds screen. The HomeViewModel is taken from the
 * parent fragment's ViewModelProvider, so this section reads the same allBookData LiveData as its
 * sibling sections. It observes that data and sets its click listeners only between OnResume and
 * OnPause, and each update that carries games and books rebinds the three BestOddsView children.
 * Clicks on views tagged "NAV" move the navigation host to the view-all destination.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using VelriDor.Android;
using static VelriDor.Android.Classes.UI.Home.Models.HomeViewItems;
using Google.Android.Material.Tabs;
using Java.Interop;
using JallaTra.Core.Models;
using AndroidX.Navigation;
using AndroidX.Lifecycle;
using Object = Java.Lang.Object;
using Class = Java.Lang.Class;

namespace VelriDor.Android.Classes.UI.Home.Widgets
{
    public class BestOddsFragment : AndroidX.Fragment.App.Fragment, IObserver, View.IOnClickListener
    {
        /// <summary>
        /// The instance created here is replaced in OnCreate by the parent-scoped one, so the
        /// section reads shared data rather than its own.
        /// </summary>
        HomeViewModel viewModel = new HomeViewModel();
        private BestOddsView spread;
        private BestOddsView moneyline;
        private BestOddsView total;
        private ImageView oddsIcon;
        private TextView navText;
        private ImageView arrow;
        private NavController navController;
        
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // RequireParentFragment throws when this fragment is not nested in another fragment,
            // so it must be hosted inside a parent fragment.
            var viewModelProvider = new ViewModelProvider(RequireParentFragment());
            viewModel = viewModelProvider.Get(Class.FromType(typeof(HomeViewModel))) as HomeViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
           return inflater.Inflate(Resource.Layout.fragment_home_best_odds, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            oddsIcon = view.FindViewById<ImageView>(Resource.Id.view_all_odds_icon);
            navText = view.FindViewById<TextView>(Resource.Id.nav_text);
            arrow = view.FindViewById<ImageView>(Resource.Id.right_arrow);
            spread = view.FindViewById<BestOddsView>(Resource.Id.spread);
            moneyline = view.FindViewById<BestOddsView>(Resource.Id.moneyline);
            total = view.FindViewById<BestOddsView>(Resource.Id.total);
            if (Activity != null)
            {
                // navController is set only when an Activity is attached at this point; OnClick
                // uses it without checking.
                navController = Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment);
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // Observing only while resumed, and removing the observer in OnPause, keeps updates
            // from reaching views that are off screen. The click listeners follow the same
            // pairing.
            viewModel.allBookData.Observe(this, this);
            oddsIcon.SetOnClickListener(this);
            navText.SetOnClickListener(this);
            arrow.SetOnClickListener(this);
        }

        public override void OnPause()
        {
            base.OnPause();
            viewModel.allBookData.RemoveObserver(this); 
            oddsIcon.SetOnClickListener(null);
            navText.SetOnClickListener(null);
            arrow.SetOnClickListener(null);
        }


        public void OnChanged(Object p0)
        {
            // Other payload types are ignored, and an update with no games or no books leaves the
            // previous binding on screen.
            if (p0 is BookOdds bookOdds)
            {
                var games = bookOdds.games;
                var allBooks = bookOdds.books;
                if (games.Count > 0 && allBooks.Count > 0)
                {
                    SetupBestOdds(games, allBooks);
                }
                
            }
        }

        /// <summary>
        /// Only the first game is shown; each child view gets the same game and book list with a
        /// different bet type key, which BestOddsView.BindView switches on.
        /// </summary>
        private void SetupBestOdds(List<SAOGame> games, List<SAOBookObject> allBooksData)
        {
            if (games.Count > 0 )
            {
                var firstGame = games[0];
                moneyline.BindView(firstGame, "moneyline", allBooksData);
                spread.BindView(firstGame, "spread", allBooksData);
                total.BindView(firstGame, "total", allBooksData);
            }
        }

        public void OnClick(View v)
        {
            // Clicks arriving from a TabLayout tab are ignored before the tag check.
            switch (v)
            {
                case TabLayout.TabView:
                    return;
            }

            // Only views whose tag text is exactly "NAV" navigate; other clicks do nothing.
            if (v?.Tag?.ToString() == "NAV")
            {
                navController.Navigate(Resource.Id.nav_best_odds_view_all);
            }
        }
    }
}
