/*
 * Team selection screen: a ViewPager2 with one tab per onboarding sport, a search box that filters
 * the visible sport's page, and a strip of logos for every team the user has picked. It runs in
 * one of two modes, chosen by whether a navigation listener was given. With a listener it shows
 * the onboarding back and skip controls; without one it shows its own toolbar with an up arrow.
 * Search text and tab changes are both routed to the current page fragment's OnSearchQuery.
 * updateTeams rebuilds the logo strip from DataManager's stored preferences.
 */
using System;
using Android.Animation;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager.Widget;
using AndroidX.ViewPager2.Widget;
using Bumptech.Glide;
using Bumptech.Glide.Request.Transition;
using Google.Android.Material.Dialog;
using Google.Android.Material.Slider;
using Google.Android.Material.Tabs;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using JallaTra.Core.Networking;
using VelriDor.Android.Classes.UI.Account;
using AButton = AndroidX.AppCompat.Widget.AppCompatButton;
using AFragment = AndroidX.Fragment.App.Fragment;

namespace VelriDor.Android.Classes.UI.Account.TeamPreferences
{
    public class TeamPreferenceParentFragment : AFragment, TabLayoutMediator.ITabConfigurationStrategy,
        TextView.IOnEditorActionListener, ViewPager.IOnPageChangeListener, AndroidX.AppCompat.Widget.SearchView.IOnQueryTextListener, ITeamSelectedListener
    {
        private readonly IUserSettingsNavigationListener listener;
        private TabLayout tabLayout;
        private ViewPager2 viewPager;
        private TabLayoutMediator tabLayoutMediator;
        private TeamsPagerAdapter teamsPagerAdapter;
        private AndroidX.AppCompat.Widget.SearchView teamSearch;
        private ViewPager2.OnPageChangeCallback callback;
        private TeamPreferenceViewModel viewModel;
        private TextView back, skip;
        private FrameLayout navFrame;
        private ImageView tabs;
        private LinearLayout teamsHolder;
        /// <summary>
        /// Leaves listener null, which makes OnViewCreated use the standalone toolbar layout.
        /// </summary>
        public TeamPreferenceParentFragment()
        {

        }

        public TeamPreferenceParentFragment(IUserSettingsNavigationListener listener)
        {
            this.listener = listener;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            viewModel = new ViewModelProvider(this).Get(Java.Lang.Class.FromType(typeof(TeamPreferenceViewModel))) as TeamPreferenceViewModel;
        }

        public override View? OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_account_team_preference_parent, container, false);
        }

        public override void OnViewCreated(View view, Bundle? savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            navFrame = view.FindViewById<FrameLayout>(Resource.Id.nav_frame);
            tabs = view.FindViewById<ImageView>(Resource.Id.tabs);
            teamsHolder = view.FindViewById<LinearLayout>(Resource.Id.teams_holder);
            var appBarLayout = view.FindViewById<Google.Android.Material.AppBar.AppBarLayout>(Resource.Id.app_bar);
            // Without a listener, the onboarding nav frame and tabs image are hidden and the app
            // bar's toolbar becomes the activity's action bar.
            if(listener == null)
            {
                appBarLayout.Visibility = ViewStates.Visible;
                navFrame.Visibility = ViewStates.Gone;
                tabs.Visibility = ViewStates.Gone;
                // If the host is not an AppCompatActivity, the method returns here, before the
                // pager, tabs and search are set up.
                if (Activity is not AndroidX.AppCompat.App.AppCompatActivity compatActivity)
                    return;
                compatActivity.SetSupportActionBar(view.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar));
                compatActivity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                compatActivity.SupportActionBar.SetDisplayShowTitleEnabled(false);
            }
            else
            {
                appBarLayout.Visibility = ViewStates.Gone;
                navFrame.Visibility = ViewStates.Visible;
                tabs.Visibility = ViewStates.Visible;
            }

            viewPager = view.FindViewById<ViewPager2>(Resource.Id.view_pager);
            tabLayout = view.FindViewById<TabLayout>(Resource.Id.tab_layout);
            teamSearch = view.FindViewById<AndroidX.AppCompat.Widget.SearchView>(Resource.Id.teamSearch);
            back = view.FindViewById<TextView>(Resource.Id.back);
            skip = view.FindViewById<TextView>(Resource.Id.skip);

            // These handlers call the listener directly; in standalone mode the nav frame that
            // holds them is hidden.
            back.Click += (sender, args) => listener.OnBackClicked();
            skip.Click += (sender, args) => listener.OnSkipClicked();
            teamSearch.SetOnQueryTextListener(this);
            teamsPagerAdapter = new TeamsPagerAdapter(this, this);
            viewPager.Adapter = teamsPagerAdapter;
            // The nested callback forwards page selections to OnPageSelected, so a newly shown tab
            // receives the current search text.
            callback = new pageChangeListener { parent = this };
            viewPager.RegisterOnPageChangeCallback(callback);
            // The two true arguments turn on auto-refresh and smooth scrolling; this fragment
            // supplies each tab's view through OnConfigureTab.
            tabLayoutMediator = new TabLayoutMediator(tabLayout, viewPager, true, true, this);
            tabLayoutMediator.Attach();

            // Draws the logo strip from saved preferences as soon as the view exists.
            updateTeams();
        }

        /// <summary>
        /// Tab pos is titled with the hashtag of the sport at index pos in SAOOnboardingSports, so
        /// tab order follows that list.
        /// </summary>
        public void OnConfigureTab(TabLayout.Tab tab, int pos)
        {

            var view = global::Android.Views.LayoutInflater.From(Activity)?.Inflate(Resource.Layout.tab_sub_view, null) as FrameLayout;
            var tabTextView = view.FindViewById<TextView>(Resource.Id.tabTitle);
            tabTextView.Text = DataManager.Manager?.SAOOnboardingSports[pos].Hashtag;
            tab.SetCustomView(tabTextView);
        }

        /// <summary>
        /// Sends the editor's text to the current page's fragment; when no fragment is registered
        /// for that page, Get yields null and nothing happens. Returning true marks the action as
        /// handled.
        /// </summary>
        public bool OnEditorAction(TextView v, [GeneratedEnum] ImeAction actionId, KeyEvent e)
        {
            var currentpos = viewPager.CurrentItem;
            teamsPagerAdapter.fragments.Get(currentpos)?.OnSearchQuery(v?.Text);
            
            return true;
        }

        public void OnPageScrollStateChanged(int state)
        {

        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            
        }

        /// <summary>
        /// Reapplies the search box's text to the newly shown page so the filter carries across
        /// tabs. The position comes from CurrentItem rather than the parameter.
        /// </summary>
        public void OnPageSelected(int position)
        {
            var currentpos = viewPager.CurrentItem;
            teamsPagerAdapter.fragments.Get(currentpos)
                ?.OnSearchQuery(teamSearch.Query.ToString());
        }

        /// <summary>
        /// Reads the query from the search view itself and lowercases it, so newText is not used.
        /// Returning true tells SearchView the change was handled.
        /// </summary>
        public bool OnQueryTextChange(string newText)
        {
            var currentpos = viewPager.CurrentItem;
            teamsPagerAdapter.fragments.Get(currentpos)
                ?.OnSearchQuery(teamSearch.Query.ToLower());
            return true;
        }

        /// <summary>
        /// Returning true means the submit is handled here, so SearchView takes no default action;
        /// filtering already happened as the text changed.
        /// </summary>
        public bool OnQueryTextSubmit(string newText)
        {
            return true;
        }

        /// <summary>
        /// Any change notification simply rebuilds the logo strip.
        /// </summary>
        public void OnChanged(Java.Lang.Object value)
        {
            updateTeams();
        }

        /// <summary>
        /// Rebuilds the selected-team strip from scratch. Visibility depends on the number of sport
        /// entries, not teams, so a sport whose list is empty still shows the strip but adds no
        /// logo. Example: entries holding three teams and one team yield four logos, in dictionary
        /// order, each with an 8 dp margin and padding converted to pixels.
        /// </summary>
        public void updateTeams()
        {
            // Clearing first keeps repeated calls from stacking duplicate logos.
            teamsHolder.RemoveAllViews();
            if (DataManager.Manager.userPreferenceData.teams.Count > 0)
            {
                teamsHolder.Visibility = ViewStates.Visible;
            }
            else
            {
                teamsHolder.Visibility = ViewStates.Gone;
            }

            var dp8 = (int)Utils.ConvertDpToPx(Activity, 8);
            foreach (var entry in DataManager.Manager.userPreferenceData.teams)
            {
                foreach (var team in entry.Value)
                {
                    var imageView = new ImageView(Activity);
                    var layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent,
                        ViewGroup.LayoutParams.WrapContent);
                    layoutParams.SetMargins(dp8, dp8, dp8, dp8);
                    imageView.SetPadding(dp8,dp8,dp8,dp8);
                    // Glide loads each logo asynchronously into its own new ImageView.
                    Glide.With(Activity).Load(team.logo).Into(imageView);
                    imageView.SetBackgroundResource(Resource.Drawable.team_logo_selected_rectangle);
                    imageView.LayoutParameters = layoutParams;
                    teamsHolder.AddView(imageView);
                }
            }
        }

        /// <summary>
        /// ViewPager2 callback that relays page selections to the parent fragment; parent is set by
        /// the object initializer when the callback is registered.
        /// </summary>
        public class pageChangeListener : ViewPager2.OnPageChangeCallback
        {
            internal TeamPreferenceParentFragment parent;

            public override void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
            {
                base.OnPageScrolled(position, positionOffset, positionOffsetPixels);
            }

            public override void OnPageSelected(int position)
            {
                base.OnPageSelected(position);
                // Null-conditional, so a callback without a parent does nothing.
                parent?.OnPageSelected(position);
            }
        }
    }
}
