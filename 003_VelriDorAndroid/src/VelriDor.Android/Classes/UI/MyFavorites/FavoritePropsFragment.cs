/*
 * Shows the user's favorite player props in categories with sticky headers, using the same
 * parent-scoped FavoritesViewModel as the games tab. The adapter starts with the view model's
 * favorite props. On each props LiveData change, the adapter's odds are set to all props and it is
 * handed the favorites grouped into categories. If there are no categories or no signed-in user,
 * the star and directions are shown. Observation is registered in OnViewCreated and again in
 * OnResume, and removed in OnPause.
 */
using System;
using System.Collections.Generic;
using Android;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.Navigation;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.GameDetail;
using VelriDor.Android.Classes.UI.GameDetail.Props.PlayerProps;
using VelriDor.Android.Classes.UI.Games;
using VelriDor.Android.Classes.UI.StickyHeader;
using static Android.Icu.Text.CaseMap;

namespace VelriDor.Android.Classes.UI.MyFavorites {
    using AndroidX.Lifecycle;
    using AndroidX.RecyclerView.Widget;
    using AndroidX.ViewPager2.Widget;
    using Fragment = AndroidX.Fragment.App.Fragment;
    using VelriDor.Android.Classes.UI.StickyHeader;
    using JallaTra.Core.Models;
    using Google.Android.Material.Tabs;
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using VelriDor.Android.Classes.UI.GameDetail;
    using AndroidX.Navigation;
    using VelriDor.Android.Classes.UI.GameDetail.Props.PlayerProps;
    using VelriDor.Android.Classes.UI.Games;
    using JallaTra.Core.Data;

    public class FavoritePropsFragment : AndroidX.Fragment.App.Fragment, AndroidX.Lifecycle.IObserver, global::Android.Views.View.IOnClickListener {
        FavoritesViewModel viewModel;
        RecyclerView recyclerView;
        PlayerPropsAdapter adapter;
        ISport sport;
        ImageView star;
        TextView directions;
        Button loginButton;
        NavController navController;

        /// <summary>
        /// As in the games tab, the sport lives only in a field and is null after Android recreates
        /// the fragment.
        /// </summary>
        public static FavoritePropsFragment NewInstance(ISport sport) {
            return new FavoritePropsFragment() { sport = sport };
        }

        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            // Scoped to the parent FavoritesChildFragment, so both tabs read the same favorites
            // data.
            var provider = new ViewModelProvider(ParentFragment);
            var vm = provider.Get(Java.Lang.Class.FromType(typeof(FavoritesViewModel)));
            viewModel = vm as FavoritesViewModel;
        }

        public override global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            return inflater.Inflate(Resource.Layout.fragment_favorites_props, container, false);
        }

        public override void OnViewCreated(global::Android.Views.View view, Bundle savedInstanceState) {
            base.OnViewCreated(view, savedInstanceState);
            navController = Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment);
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.fragment_child_recyclerview);
            loginButton = view.FindViewById<Button>(Resource.Id.fragment_child_my_favorites_login);
            loginButton.SetOnClickListener(this);

            // The adapter gets the sport's hashtag (null for all sports), no game, and
            // favoriteProps as its first odds. Each OnChanged replaces those odds.
            adapter = new PlayerPropsAdapter(Activity,null) { 
                sport = this.sport?.Hashtag,
                game = null,
                odds = this.viewModel?.favoriteProps
            };
            if (recyclerView != null) {
                recyclerView.SetAdapter(adapter);
                recyclerView.SetLayoutManager(new LinearLayoutManager(recyclerView.Context));
                // The header decoration is built on the same adapter it decorates.
                recyclerView.AddItemDecoration(new HeaderItemDecoration(adapter));
            }
            // LiveData quietly ignores a second registration of the same observer with the same
            // owner, so the repeat in OnResume is harmless.
            viewModel?.favoritePropsData.Observe(this, this);
            star = view.FindViewById<ImageView>(Resource.Id.no_favorites_star);
            directions = view.FindViewById<TextView>(Resource.Id.fragment_my_favorites_directions);
            SetLoginVisibility();
        }

        public override void OnResume() {
            base.OnResume();
            viewModel?.favoritePropsData.Observe(this, this);
            SetLoginVisibility();
        }

        public override void OnPause() {
            base.OnPause();
            viewModel?.favoritePropsData.RemoveObserver(this);
        }

        /// <summary>
        /// The emitted value is only type-checked. The rows are pulled from the view model's
        /// allProps and favoriteProps instead.
        /// </summary>
        public void OnChanged(Java.Lang.Object p0) {
            if (!(p0 is global::Android.Runtime.JavaList<SAOOdds>)) {
                return;
            }

            // The adapter's odds become the full allProps list, while the categories shown are
            // built only from favoriteProps.
            this.adapter.odds = viewModel.allProps;
            List<PlayerPropCategories> playerProps = this.viewModel.GetCategorizedPlayerProps(this.viewModel.favoriteProps);
            // Same rule as the games tab, except the list itself is never hidden; only the star
            // and directions are toggled.
            if (playerProps.Count > 0 && DataManager.Manager.thisUser != null) {
                directions.Visibility = ViewStates.Gone;
                star.Visibility = ViewStates.Gone;
                adapter?.SetProps(playerProps);
                SetLoginVisibility();
            } else {
                directions.Visibility = ViewStates.Visible;
                star.Visibility = ViewStates.Visible;
                SetLoginVisibility();
            }
        }

        /// <summary>
        /// Visible exactly when DataManager has no current user.
        /// </summary>
        private void SetLoginVisibility() {
            if (DataManager.Manager.thisUser == null) {
                loginButton.Visibility = ViewStates.Visible;
            } else {
                loginButton.Visibility = ViewStates.Gone;
            }
        }

        public void OnClick(global::Android.Views.View v) {
            navController.Navigate(Resource.Id.navigation_login);
        }
    }
}
