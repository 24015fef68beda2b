/*
 * Shows a tab bar over a ViewPager2 with one tab per entry of
 * DataManager.Manager.SAODashboardSports, and keeps DataManager.Manager.PreferredSport in step
 * with the selected tab. After the view is built, the adapter is set, the mediator is attached and
 * tab events are wired, and then the tab for the stored preferred sport is selected. The account
 * click listener is set in OnResume and removed in OnPause, while the activity's navController is
 * read on each resume.
 */
namespace VelriDor.Android.Classes.UI.Home;

using System;
using Google.Android.Material.BottomNavigation;
using Google.Android.Material.Tabs;
using AndroidX.Fragment.App;
using JallaTra.Core.Models;
using global::Android.Views;
using global::Android.Widget;
using AndroidX.ViewPager2.Widget;
using global::Android.OS;
using global::Android.Content;
using JallaTra.Core.Data;
using JallaTra.Core.Networking;

public class HomeParentFragment : Fragment, View.IOnClickListener, TabLayoutMediator.ITabConfigurationStrategy
{
	private TabLayout mTabLayout;
	private ViewPager2 mViewPager;
	private ImageView account;
	private AndroidX.Navigation.NavController navController;
	TabLayoutMediator tabMediator;
	private MainActivity activity;
	
	public override void OnAttach(Context context)
	{
		base.OnAttach(context);
		// The activity field is set only when the host is a MainActivity, and OnResume reads
		// navController from it.
		if (context is MainActivity mainActivity)
		{
			activity = mainActivity;
		}
	}

	public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
	{
		return inflater.Inflate(Resource.Layout.fragment_home_parent, container, false);
	}

	public override void OnViewCreated(View view, Bundle savedInstanceState)
	{
		base.OnViewCreated(view, savedInstanceState);

		mTabLayout = view.FindViewById<TabLayout>(Resource.Id.tabLayout);
		mViewPager = view.FindViewById<ViewPager2>(Resource.Id.viewPager);
		account = view.FindViewById<ImageView>(Resource.Id.account);

		// Do initial setup
		HomeViewPager mAdapter = new HomeViewPager(this);
		// Swiping is turned off, so pages change only through the tabs.
		mViewPager.UserInputEnabled = false;

		// Mediator
		tabMediator = new TabLayoutMediator(mTabLayout, mViewPager, true, true, this);
		// The adapter is set before Attach because TabLayoutMediator needs an adapter on the pager
		// to attach.
		mViewPager.Adapter = mAdapter;
		if (mViewPager.Adapter != null)
		{
			tabMediator.Attach();
		}
		// Handlers are wired before SelectPreferredSport so the initial Select also writes
		// PreferredSport back.
		SetupTabSelection();
		SelectPreferredSport();
	}

	public override void OnResume()
	{
		base.OnResume();

		// Show the bottom navigation
		if (Activity != null)
		{
			Activity.FindViewById<BottomNavigationView>(Resource.Id.nav_view).Visibility = ViewStates.Visible;
		}

		EventLogger.Logger.setCurrentScreen((global::Android.App.Activity)Activity, "odds_comparison_parent_fragment");
		account?.SetOnClickListener(this);

		navController = activity.navController;
	}

	public override void OnPause()
	{
		base.OnPause();
		account?.SetOnClickListener(null);
	}

	private void SetupTabSelection()
	{
		// Tab positions index the sports list directly, so the list order must match the adapter's
		// pages.
		mTabLayout.TabSelected += (sender, args) =>
		{
			Sport sport = DataManager.Manager.SAODashboardSports[args.Tab.Position];
			DataManager.Manager.PreferredSport = sport;
		};

		// Reselecting the same tab writes the preferred sport again.
		mTabLayout.TabReselected += (sender, args) =>
		{
			Sport sport = DataManager.Manager.SAODashboardSports[args.Tab.Position];
			DataManager.Manager.PreferredSport = sport;
		};
	}

	private void SelectPreferredSport()
	{
		// With no match, index stays 0. When several entries match, the last one wins.
		int index = 0;

		for (int i = 0; i < DataManager.Manager.SAODashboardSports.Count; i++)
		{
			if (DataManager.Manager.SAODashboardSports[i].Equals(DataManager.Manager.PreferredSport))
			{
				index = i;
			}
		}

		// Handle if the sport doesn't exist in the tabs
		if (index > mTabLayout.TabCount - 1 || index < 0)
		{
			index = 0;
		}

		mTabLayout.GetTabAt(index)?.Select();
	}

	public void OnClick(View v)
	{
		string clicked = v.Tag.ToString();

		// The clicked view's Tag picks the destination, and other tags do nothing.
		switch (clicked)
		{
			case "account":
				navController.Navigate(Resource.Id.action_odds_comparison_parent_fragment_to_account);
				break;
			case "splits":
				navController.Navigate(Resource.Id.action_odds_comparison_parent_fragment_to_odds_comparison_splits_fragment);
				break;
		}
	}

	/// <summary>
	/// The mediator calls this for each page position, and the position indexes the sports list.
	/// </summary>
	public void OnConfigureTab(TabLayout.Tab tab, int position)
	{
		Sport toggleableSport = DataManager.Manager.SAODashboardSports[position];
		// 88 by 37 dp for the tab and 2 dp padding, converted to pixels for this device.
		int width = (int)Utils.ConvertDpToPx(Activity, 88);
		int height = (int)Utils.ConvertDpToPx(Activity, 37);
		int padding = (int)Utils.ConvertDpToPx(Activity, 2);

		View inflate = LayoutInflater.From(Activity)?.Inflate(Resource.Layout.item_nfl_league_toggle, null);
		TextView text = inflate.FindViewById<TextView>(Resource.Id.tabText);
		ImageView image = inflate.FindViewById<ImageView>(Resource.Id.tabIcon);

		text.Text = toggleableSport.Hashtag;
		// The icon is chosen by sport Id. Ids not listed here keep the layout's own image.
		if (toggleableSport.Id == 1L || toggleableSport.Id == 7L)
		{
			image.SetImageResource(Resource.Drawable.ic_football_tab_icon);
		}
		else if (toggleableSport.Id == 3L || toggleableSport.Id == 8L)
		{
			image.SetImageResource(Resource.Drawable.ic_baseball_tab_icon);
		}
		else if (toggleableSport.Id == 2L)
		{
			image.SetImageResource(Resource.Drawable.ic_basketball_tab_icon);
		}
		LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(width, height);
		inflate.LayoutParameters = layoutParams;
		inflate.SetPadding(padding, padding, padding, padding);
		tab.SetCustomView(inflate);
	}

	public void OnTabReselected(TabLayout.Tab tab)
	{
		// no-op
	}

	public void OnTabSelected(TabLayout.Tab tab)
	{
		// no-op
	}

	public void OnTabUnselected(TabLayout.Tab tab)
	{
		// no-op
	}
}
