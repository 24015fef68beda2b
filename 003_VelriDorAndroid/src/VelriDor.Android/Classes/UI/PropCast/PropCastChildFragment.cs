/*
 * Shows one sport's player props as swipeable tabs, one tab per prop type, and updates the
 * favourites icon when a prop is tapped. The fragment gets a PropCastViewModel and asks it, off
 * the UI thread, to load the sport's props. It observes two LiveData values: a Boolean that
 * toggles the shared progress bar, and a PropCastModel that is handed to PropTypePagerAdapter.
 * Tabs come from a TabLayoutMediator that reads labels from the adapter's dictionary keys, so both
 * must follow the same key order. OnPause tears down the adapter and pager, and OnResume rebuilds
 * them when they are missing.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Lifecycle;
using AndroidX.SwipeRefreshLayout.Widget;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Snackbar;
using Google.Android.Material.Tabs;
using Java.Lang;
using Java.Util;
using Newtonsoft.Json;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using JallaTra.Core.Networking;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Android.Resource;
using Console = System.Console;
using Exception = System.Exception;
using Fragment = AndroidX.Fragment.App.Fragment;
using LinearLayout = Android.Widget.LinearLayout;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace VelriDor.Android.Classes.UI.PropCast
{
    public class PropCastChildFragment : Fragment, IObserver, SwipeRefreshLayout.IOnRefreshListener, TabLayoutMediator.ITabConfigurationStrategy, IOnPropClicked
    {
        /// <summary>
        /// Held only in this field and not in the arguments bundle, so it is null after the system
        /// recreates the fragment; OnViewCreated then falls back to the view model's copy.
        /// </summary>
        private ISport sport;
        private PropCastViewModel viewModel;
        private ProgressBar progressBar;
        private TabLayout tabLayout;
        private ViewPager2 viewPager;
        private TabLayoutMediator tabMediator;
        private SwipeRefreshLayout swipeRefresh;
        private PropTypePagerAdapter propTypePagerAdapter;

        /// <summary>
        /// Builds one page for PropCastFragmentPager, with the sport assigned directly to the field
        /// before the fragment is attached.
        /// </summary>
        public static PropCastChildFragment NewInstance(ISport sport)
        {
            var f = new PropCastChildFragment
            {
                sport = sport
            };
            return f;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.viewModel = new ViewModelProvider(this).Get(Class.FromType(typeof(PropCastViewModel))) as PropCastViewModel;
            if (viewModel != null)
            {
                // Copies the sport into the view model, which is scoped to this fragment through
                // ViewModelProvider(this), so the value can be read back from there when the field
                // is empty.
                viewModel.sport = sport;
            }
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.prop_cast_contentcard, container, false);
        }
        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // The progress bar is looked up in the hosting activity's layout, not in this
            // fragment's view.
            progressBar = Activity.FindViewById<ProgressBar>(Resource.Id.progressbar);
            tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabLayout);
            viewPager = view.FindViewById<ViewPager2>(Resource.Id.pager);
            swipeRefresh = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefresh);
            Log.Debug(this.Class.SimpleName, "prop viewpager created");
            EventLogger.Logger.setCurrentScreen(Activity, $"/propcast/{viewModel?.sport?.Hashtag?.ToLower()}");
            if (viewPager == null)
            {
                viewPager = View.FindViewById<ViewPager2>(Resource.Id.pager);
            }

            propTypePagerAdapter = new PropTypePagerAdapter(this);

            SetupPropsViewPager();
            SetTabMargins();

            // Both observers route to OnChanged, which tells the two values apart by their runtime
            // type.
            viewModel?.isLoading.Observe(this, this);
            viewModel?.playerPropsDictionary.Observe(this, this);
            // Pull-to-refresh is disabled and has no listener here, so the swipe spinner stays
            // hidden on this screen.
            swipeRefresh.SetOnRefreshListener(null);
            swipeRefresh.Enabled = false;

            // Without a sport from either the field or the view model there is nothing to load,
            // but the empty pager and the observers stay set up.
            if (sport == null && viewModel?.sport == null)
            {
                return;
            }

            if (sport == null)
            {
                sport = viewModel?.sport;
            }

            // Props are fetched only when none are cached in the view model and the device is
            // online, so a page whose data survived is not fetched again.
            if (viewModel?.playerPropsDictionary?.Value == null && Utils.IsNetworkOnline(Activity))
            {
                try
                {
                    // LoadGames blocks until the network call finishes, so it runs on a worker
                    // thread to keep the UI responsive; its results reach the observers through
                    // PostValue.
                    await Task.Run(() => viewModel?.LoadGames(sport));
                    // After the first load, loading flags no longer reach this fragment, so later
                    // loads do not show the progress bar.
                    viewModel?.isLoading.RemoveObserver(this);
                }
                catch (TaskCanceledException e)
                {
                    Console.WriteLine(e);
                }
                catch (Java.Lang.Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
        }

        public override async void OnResume()
        {
            base.OnResume();
            // OnPause sets the adapter to null, so this branch rebuilds the pager after every
            // pause; the re-added observer receives the current PropCastModel again and fills the
            // new adapter.
            if (propTypePagerAdapter == null)
            {
                viewPager = View.FindViewById<ViewPager2>(Resource.Id.pager);
                propTypePagerAdapter = new PropTypePagerAdapter(this);
                SetupPropsViewPager();
                viewModel?.playerPropsDictionary.Observe(this, this);
            }
        }
        public override void OnPause()
        {
            base.OnPause();
            swipeRefresh.SetOnRefreshListener(null);
            viewModel.playerPropsDictionary.RemoveObserver(this);
            viewModel.isLoading.RemoveObserver(this);
            tabMediator?.Detach();
            // Clearing the adapter and the pager makes OnResume take its rebuild branch.
            propTypePagerAdapter = null;
            viewPager = null;
            Log.Debug(this.Class.SimpleName, "prop viewpager null");
        }
        private void SetupPropsViewPager()
        {
            // The current tab is captured first because attaching a new mediator repopulates the
            // tabs; the position is restored afterwards.
            int? selectedTab = tabLayout?.SelectedTabPosition;
            progressBar.Visibility = ViewStates.Gone;
            
            if (viewPager != null)
            {
                viewPager.Adapter = propTypePagerAdapter;
                // With autoRefresh set, the mediator recreates the tabs whenever the adapter's
                // data changes, for example after SetData.
                tabMediator = new TabLayoutMediator(tabLayout, viewPager, autoRefresh: true, smoothScroll: true, tabConfigurationStrategy: this);
                tabMediator.Attach();
                if (selectedTab != null)
                {
                    tabLayout.SelectTab(tabLayout.GetTabAt(selectedTab.Value));
                }
            }
        }

        public override void OnPrepareOptionsMenu(IMenu menu)
        {
            base.OnPrepareOptionsMenu(menu);
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
        }

        public void OnChanged(Java.Lang.Object p0)
        {
            if (p0 is Java.Lang.Boolean)
            {
                // Only a true value shows the bar; false hides it.
                progressBar.Visibility = p0.Equals(true) ? ViewStates.Visible : ViewStates.Gone;
            }

            if (p0 is PropCastModel result)
            {
                Log.Debug(this.Class.SimpleName, "setting propData");
                try {
                    Log.Debug(this.Class.SimpleName, $"sport: {sport?.Hashtag ?? "null"}");
                    Log.Debug(this.Class.SimpleName, $"viewModel sport: {viewModel?.sport?.Hashtag ?? "null"}");
                    var props = result.props;
                    // Fallback sport key, taken as the text before the first dot of the first odds
                    // id; for example, an id of "abc.123" gives "abc".
                    var key = props?.Values?.FirstOrDefault()?.FirstOrDefault()?.id?.Split(".")?[0];
                    if(result != null)
                        propTypePagerAdapter.SetData(props, viewModel?.sport?.Hashtag ?? key);
                } catch (NullReferenceException e) {
                    Console.WriteLine(e);
                }
            }
        }

        /// <summary>
        /// Reloads the sport's props when online. Both paths turn the refresh spinner off; the
        /// online path does it in finally, so a cancelled load still clears it.
        /// </summary>
        public async void OnRefresh()
        {
            if(Utils.IsNetworkOnline(Activity))
            {
                Log.Debug(this.Class.SimpleName, "refreshing data");
                try
                {
                    await Task.Run(() => viewModel?.LoadGames(sport));
                }
                catch (TaskCanceledException e)
                {
                    Console.WriteLine(e);
                }
                finally
                {
                    swipeRefresh.Refreshing = false;
                }
            }
            else
            {
                swipeRefresh.Refreshing = false;
            }
        }
        private void SetTabMargins()
        {
            // The TabLayout's first child is the tab strip, and each of its children is one tab
            // view; each tab gets a 12 dp margin on every side, converted to pixels for the screen
            // density.
            for (int i = 0; i < tabLayout.TabCount; i++) {
                var child = tabLayout.GetChildAt(0) as ViewGroup;
                var tabView = child?.GetChildAt(i);
                ViewGroup.MarginLayoutParams p = (ViewGroup.MarginLayoutParams)tabView.LayoutParameters;
                var convertedDpValue = (int)Utils.ConvertDpToPx(Activity, 12f);
                p?.SetMargins(convertedDpValue, convertedDpValue, convertedDpValue, convertedDpValue);
                tabView.RequestLayout();
            }
        }

        public void OnConfigureTab(TabLayout.Tab tab, int position)
        {
            // The label is the key at the same position in the dictionary's key order that
            // PropTypePagerAdapter.CreateFragment uses, so tab text and page content line up.
            var t = propTypePagerAdapter.props?.Keys?.ToList()?[position];
            var label = new Java.Lang.String(t);
            tab.SetText(label);
        }

        public void propClicked(int pos, SAOOdds odds)
        {
            // Saved props for this sport are looked up by the lower-cased hashtag; a missing entry
            // or a null list becomes an empty list.
            var props = DataManager.Manager.myGamesData.props.TryGetValue(sport.Hashtag.ToLower(), out var result)? result : new List<SAOSavedProp>();
            if(props == null) props = new List<SAOSavedProp>();
            // The snackbar appears only when the clicked odds id is already among the saved props.
            if (props.Where(arg => arg.propid == odds.id).ToList().Count > 0)
            {
                Snackbar
                    .Make(View, "Game Added to Favorites", Snackbar.LengthShort)
                    .Show();
            }

            // The favourites icon lives in the parent fragment's toolbar, so the lookup goes
            // through ParentFragment.
            var tabView = ParentFragment.View.FindViewById<Toolbar>(Resource.Id.maintoolbar);
            var myLeagueLogo = tabView.Menu.FindItem(Resource.Id.myLeagueLogo);

            // The icon is shown filled whenever this sport has any saved prop, not only when the
            // clicked prop is saved.
            if (props.Count > 0)
            {
                myLeagueLogo.SetIcon(global::VelriDor.Android.Resource.Drawable.propCast_Favorite_true);
            }
            else
            {
                myLeagueLogo.SetIcon(global::VelriDor.Android.Resource.Drawable.propCast_Favorite_false);
            }
            
        }
    }

    /// <summary>
    /// Supplies one PropCastChildFragment per entry in SAOPropSports, in list order;
    /// PropCastParentFragment takes its tab labels from the same list.
    /// </summary>
    public class PropCastFragmentPager : AndroidX.ViewPager2.Adapter.FragmentStateAdapter
    {
        public PropCastFragmentPager(Fragment fm) : base(fm)
        {

        }
        public override int ItemCount => DataManager.Manager.SAOPropSports.Count;

        public override Fragment CreateFragment(int position)
        {
            return PropCastChildFragment.NewInstance(DataManager.Manager.SAOPropSports[position]);
        }

    }
    public class PropCastItemView : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
    {
        public PropCastItemView(View itemView) : base(itemView)
        {

        }
    }

    /// <summary>
    /// Wraps the props dictionary in a Java object so it can pass through LiveData and be told
    /// apart from the Boolean loading flag in OnChanged.
    /// </summary>
    public class PropCastModel : Java.Lang.Object
    {
        public Dictionary<string, List<SAOOdds>> props = new Dictionary<string, List<SAOOdds>>();
        public PropCastModel(Dictionary<string,List<SAOOdds>> props)
        {
            this.props = props;
        }
    }
}
