/*
 * Shows one tab per key of the player props dictionary held by the activity-scoped
 * GameDetailViewModel, with a ViewPager2 page behind each tab. While the fragment is resumed it
 * observes that LiveData. Every change rebuilds the pager adapter from the current keys and
 * attaches a TabLayoutMediator, which asks OnConfigureTab for each tab's title. OnPause undoes
 * this by detaching the mediator, clearing the adapter and removing the observer, so the next
 * OnResume builds everything again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.CoordinatorLayout.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Tabs;
using JallaTra.Core.Models;
using Xamarin.Essentials;
using VelriDor.Android.Classes.UI.Games;
using VelriDor.Android.Classes.UI.PropCast;
using static VelriDor.Android.Classes.UI.GameDetail.Props.PlayerProps.PlayerPropsFragment;
using Android.OS;
using Google.Android.Material.AppBar;
using Java.Lang;

namespace VelriDor.Android.Classes.UI.GameDetail.Props.PlayerProps
{
    public class PlayerPropsCategoryFragment : Fragment, IObserver, TabLayoutMediator.ITabConfigurationStrategy
    {
        private GameDetailViewModel viewModel;
        private List<SAOOdds> odds;

        private TabLayout propCategoryTabs;
        private ViewPager2 propViewPager;
        private TabLayoutMediator tabMediator;

        private PlayerPropsViewPager playerPropsViewPager;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Scoped to the activity, so PlayerPropsFragment gets this same instance when it asks
            // the activity's provider.
            viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.player_props_category_fragment, container, false);
            
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            propCategoryTabs = view.FindViewById<TabLayout>(Resource.Id.propTypes);
            propViewPager = view.FindViewById<ViewPager2>(Resource.Id.propsViewPager);

        }

        public override void OnResume()
        {
            base.OnResume();

            if (Activity != null)
            {
                // The screen name joins the sport hashtag and game state in lower case. For
                // example, hashtag ABC and state Live give matchup/abc/playerprops/live; null
                // parts become empty strings in the concatenation.
                EventLogger.Logger?.setCurrentScreen(Activity, "matchup/" + viewModel?.sport?.Hashtag?.ToLower() + "/playerprops/"+ viewModel?.game?.saoGame?.state?.ToLower());
            }

            // Registering here makes LiveData pass its current value to OnChanged once the
            // fragment is active, so the tabs are rebuilt on each resume.
            viewModel.playerPropsDictionary.Observe(this, this);
        }
        

        public override void OnPause()
        {
            base.OnPause();
            tabMediator?.Detach();
            // With the mediator detached and the adapter cleared, the pager stays empty until
            // OnChanged sets it up again.
            propViewPager.Adapter = null;
            viewModel.playerPropsDictionary.RemoveObserver(this);
        }

        private void SetupViewPager()
        {
            // A value that is not a PropCastModel, null included, leaves the pager untouched.
            var propsModel = viewModel.playerPropsDictionary.Value as PropCastModel;
            if (propsModel != null)
            {
                var propsDictionary = propsModel.props;
                var keys = propsDictionary?.Keys?.ToList();
                playerPropsViewPager = new PlayerPropsViewPager(this, keys);
                if (propViewPager != null)
                {
                    playerPropsViewPager.propsKeys = keys;
                    propViewPager.Adapter = playerPropsViewPager;

                    // The tab layout is looked up again in case OnViewCreated did not find it.
                    if (propCategoryTabs == null)
                    {
                        propCategoryTabs = View?.FindViewById<TabLayout>(Resource.Id.propTypes);
                    }

                    if (propCategoryTabs != null)
                    {
                        // The two true flags make the mediator refresh the tabs when the adapter's
                        // data changes and scroll smoothly when a tab is picked.
                        tabMediator = new TabLayoutMediator(propCategoryTabs, propViewPager, true, true, this);
                    }

                    if (propViewPager.Adapter != null && tabMediator != null)
                    {
                        tabMediator.Attach();
                    }
                }
            }
        }

        // Called whenever the category is updated
        public void OnChanged(Java.Lang.Object p0)
        {
            EventLogger.Logger.logEvent("player_props_category_updated", null, null);
            SetupViewPager();
        }
        
        public void OnConfigureTab(TabLayout.Tab tab, int position)
        {
            // Titles come from the keys list on the pager adapter, so tab n shows the n-th
            // dictionary key in the order the keys were listed when the pager was built.
            var keys = (propViewPager.Adapter as PlayerPropsViewPager).propsKeys;
            tab.SetText(keys[position]);
        }
    }
}
