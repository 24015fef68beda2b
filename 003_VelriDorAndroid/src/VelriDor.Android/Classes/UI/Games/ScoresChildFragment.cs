/*
 * Shows one sport's games for a single selected date, with three date tabs above a RecyclerView.
 * OnCreate binds the sport to a fragment-scoped GamesViewModel. OnResume makes this fragment
 * observe both of the view model's LiveData streams, and OnPause removes those observers again. A
 * dates value reaching OnChanged relabels the tabs and starts GetGames on a background thread.
 * GetGames posts the loaded list back into liveDataGames, so it reaches OnChanged a second time
 * and ends up in the adapter. Arrows, side tabs, the sort menu, the filter sheet and
 * pull-to-refresh all change view model state that feeds back through this same observe-and-load
 * loop.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AndroidX.ViewPager;
using Xamarin.Essentials;
using Android.Content;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.Navigation;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Google.Android.Material.BottomSheet;
using Google.Android.Material.Snackbar;
using Google.Android.Material.Tabs;
using Java.Lang;
using OneSignalSDK.DotNet;
using OneSignalSDK.DotNet.Core.Debug;
using VelriDor.Android.Classes.UI.StickyHeader;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using JallaTra.Core.Networking;
using JallaTra.Core.Push;
using Microsoft.Maui.Storage;
using Console = System.Console;
using Exception = System.Exception;
using Thread = System.Threading.Thread;
using Android.Gms.Common;
using Android.App;
using AndroidX.Core.App;
using GravityFlags = Android.Views.GravityFlags;
using AndroidX.Navigation.Fragment;
using OneSignalSDK.DotNet.Core;
using Newtonsoft.Json;

namespace VelriDor.Android.Classes.UI.Games
{
    /// <summary>
    /// A single instance is the observer for both LiveData streams, the preference listener, the
    /// adapter's game and star callbacks, the pull-to-refresh listener and the click listener of
    /// the favorites star view.
    /// </summary>
    public class ScoresChildFragment : AndroidX.Fragment.App.Fragment, IObserver, ISharedPreferencesOnSharedPreferenceChangeListener, IOnGameClickedListener, IOnStarClickedListener, SwipeRefreshLayout.IOnRefreshListener, View.IOnClickListener
    {
        /// <summary>
        /// Request code sent with the notification permission request so its result can be told
        /// apart from other permission requests.
        /// </summary>
        public static readonly int MY_PERMISSIONS_REQUEST_NOTIFICATIONS = 79;
        GamesViewModel gamesViewModel;
        private ISport mSport;
        private RecyclerView mScoresRecyclerView;
        private ScoresAdapter mAdapter;
        private TabLayout mTabLayout;
        private TabLayout.Tab lastDay;
        private TabLayout.Tab currentDay;
        private TabLayout.Tab nextDay;
        private ImageView mForwardArrow;
        private ImageView mBackwardArrow;
        private ProgressBar progressBar;
        private NavController navController;
        private FrameLayout startupContainer;
        private ImageView saveLogo;
        private SwipeRefreshLayout swipeRefresh;
        private IMenuItem favoriteStar;

		/// <summary>
		/// The sport is set straight on the field that OnCreate hands to the view model, so a
		/// fragment has its sport only when it is built through this factory.
		/// </summary>
		public static ScoresChildFragment NewInstance(ISport sport)
        {
	        ScoresChildFragment? currentFragment = new ScoresChildFragment() { mSport = sport };
	        return currentFragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;

            // The provider is scoped to this fragment, so each pager page gets its own
            // GamesViewModel and its own sport.
            gamesViewModel = new ViewModelProvider(this).Get(Java.Lang.Class.FromType(typeof(GamesViewModel))) as GamesViewModel;

			if (gamesViewModel is null)
			{
				return;
			} 

            gamesViewModel.sport = mSport;
			// Date setup runs on a thread-pool thread, so it can still be running when the view is
			// created and the observers are attached.
			Task.Run(() => { gamesViewModel.InitDates(); });
            gamesViewModel.SetSortType();
        }

        public override View? OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
        {
	        var view = inflater.Inflate(Resource.Layout.saoGamesFragment, container, false);

			return view;
        }

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			base.OnViewCreated(view, savedInstanceState);
            this.swipeRefresh = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefreshLayout);
			this.mScoresRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.game_list);
            this.mTabLayout = view.FindViewById<TabLayout>(Resource.Id.dates_tab_layout);
            this.mBackwardArrow = view.FindViewById<ImageView>(Resource.Id.iv_dates_left);
            this.mForwardArrow = view.FindViewById<ImageView>(Resource.Id.iv_dates_right);
			this.startupContainer = view.FindViewById<FrameLayout>(Resource.Id.splash_container);
			this.saveLogo = view.FindViewById<ImageView>(Resource.Id.saoLogo);
			this.progressBar = Activity?.FindViewById<ProgressBar>(Resource.Id.progressbar);

            // The tab layout holds three tabs: index 0 is the previous date, 1 the selected date
            // and 2 the next date. UpdateDateTabs writes the labels in that same order.
            this.lastDay = mTabLayout?.GetTabAt(0);
            this.currentDay = mTabLayout?.GetTabAt(1);
            this.nextDay = mTabLayout?.GetTabAt(2);

            if (swipeRefresh is not null) { swipeRefresh.Refreshing = false; }

            // Listeners are wired only when the middle tab exists. Inside this block the arrows
            // and the tab layout are used without null checks.
            if (currentDay is not null)
            {
				currentDay.Select();

				if (lastDay is not null)
				{
					lastDay.View.Click += (sender, args) =>
					{
						SelectPrevious();
					};
				}

				if (nextDay is not null)
				{
					nextDay.View.Click += (sender, args) =>
					{
						SelectFuture();
					};
				}

				mForwardArrow.Click += (sender, args) =>
				{
					SelectFuture();
				};

				mBackwardArrow.Click += (sender, args) =>
				{
					SelectPrevious();
				};

				// The middle tab stays the selected one. Tapping a side tab moves the date through
				// its Click handler, and this handler snaps the selection back to position 1. The
				// labels change; the selected position does not.
				mTabLayout.TabSelected += (sender, args) =>
				{
					if (args.Tab.Position != 1)
					{
						currentDay.Select();
					}
				};

				mTabLayout.TabReselected += (sender, args) =>
				{
					if (args.Tab.Position != 1)
					{
						currentDay.Select();
					}
				};
			}

			// Pro access is read once per view creation. The adapter also gets this fragment as
			// both its game-click and its star-click listener.
			var hasProAccess = DataManager.Manager.hasProductWithId(1000);
            mAdapter = new ScoresAdapter(Activity, hasProAccess, this,this) { sport = gamesViewModel.sport };
			Log.Debug(Class.SimpleName, "setting up game list");

			mScoresRecyclerView?.GetRecycledViewPool()?.Clear();

			// The adapter and layout manager are set only when the RecyclerView has none yet.
			if (mScoresRecyclerView.GetAdapter() == null) { mScoresRecyclerView.SetAdapter(mAdapter); }
			if (mScoresRecyclerView.GetLayoutManager() == null) 
                mScoresRecyclerView.SetLayoutManager(new LinearLayoutManager(Activity));

            // The decoration gets the same adapter instance, so the headers it draws come from the
            // data the list shows.
            mScoresRecyclerView.AddItemDecoration(new HeaderItemDecoration(mAdapter));

			Log.Debug(Class.SimpleName, "init socket manager");
			// The socket manager starts here and again in OnResume. OnPause and OnGameClicked
			// close it.
			gamesViewModel.InitSocketManager();

			Log.Debug(Class.SimpleName, "Set date Labels");
			
            // navController stays null unless this line runs with an attached activity.
            // OnOptionsItemSelected, OnGameClicked and OnClick use it without checks.
            if (Activity != null) { navController = Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment); }
        }

        public override void OnResume()
        {
	        base.OnResume();
	        if (Activity is null)
	        {
		        return;
	        }

			// Screen path built from the sport's hashtag: for example, a Hashtag of "NBA" gives
			// "/games/nba".
			EventLogger.Logger.setCurrentScreen(Activity, $"/games/{mSport?.Hashtag?.ToLower()}");
			gamesViewModel.InitSocketManager();

			Log.Debug(Class.SimpleName, "setting observers");

			// With this fragment as both lifecycle owner and observer, both streams arrive in
			// OnChanged. OnPause removes both observers, so they are added again on each resume.
			gamesViewModel?.dates?.Observe(this, this);
			gamesViewModel?.liveDataGames?.Observe(this, this);

			swipeRefresh.SetOnRefreshListener(this);
			if (swipeRefresh is not null) { swipeRefresh.Refreshing = false; }

			// Registration failures are logged and swallowed so the screen still resumes. If this
			// fails, sort changes do not trigger a reload.
			try
			{
				AndroidX.Preference.PreferenceManager.GetDefaultSharedPreferences(Activity)
					.RegisterOnSharedPreferenceChangeListener(this);
			}
			catch (ArgumentException e)
			{
                EventLogger.Logger.logEvent("ScoresChildFragment ArgumentException");
                Console.WriteLine(e);
			}
			catch (NullPointerException e)
			{
                EventLogger.Logger.logEvent("ScoresChildFragment NullPointerException");
                Console.WriteLine(e);
			}
			catch (Exception e)
			{
                EventLogger.Logger.logEvent("ScoresChildFragment some other exception");
                Console.WriteLine(e);
			}
		}

        /// <summary>
        /// Reverses OnResume: it stops the socket, detaches both observers and the refresh
        /// listener, and unregisters the preference listener. Nothing in this class makes the
        /// splash container or logo visible again.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            startupContainer.Visibility = ViewStates.Gone;
            saveLogo.Visibility = ViewStates.Gone;

			gamesViewModel.CloseSocketManager();
            gamesViewModel.dates.RemoveObserver(this);
			gamesViewModel.liveDataGames.RemoveObserver(this);
			swipeRefresh.SetOnRefreshListener(null);

            if (swipeRefresh is not null) { swipeRefresh.Refreshing = false; }

			try
			{
				PreferenceManager.GetDefaultSharedPreferences(Activity)
					?.UnregisterOnSharedPreferenceChangeListener(this);
			}
			catch (ArgumentException e)
			{
				Console.WriteLine(e);
			}
		}

		public override void OnPrepareOptionsMenu(IMenu menu)
		{
			base.OnPrepareOptionsMenu(menu);

			var id = mSport?.Id;
            if (id is null) { return; }
			var refreshButton = menu?.FindItem(Resource.Id.action_filter);
			if (refreshButton is null) { return; }

            // The filter action is shown and enabled only for sports with Id 7 or 8. The sheet it
            // opens lists gamesViewModel.conferences.
            if (id == 8 || id == 7)
            {
				refreshButton.SetEnabled(true);
                refreshButton.SetVisible(true);
            }
            else
            {
				refreshButton.SetEnabled(false);
				refreshButton.SetVisible(false);
			}

			// Handle Favorite Star Button
			favoriteStar = menu.FindItem(Resource.Id.fav_icon_social);
			// The star uses a custom action view, so taps on it go to OnClick rather than
			// OnOptionsItemSelected.
			favoriteStar.ActionView.SetOnClickListener(this);
			UpdateFavoritesButton();
		}

        /// <summary>
        /// The sort choices only write SORT_KEY. The actual re-sort happens in
        /// OnSharedPreferenceChanged, which reacts to that key.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
		{
            switch (item.ItemId)
			{
                case Resource.Id.action_sort_rotation:
                    Microsoft.Maui.Storage.Preferences.Set("SORT_KEY", "SORT_BY_ROTATION");
					return true;

                case Resource.Id.action_sort_date:
					Microsoft.Maui.Storage.Preferences.Set("SORT_KEY", "SORT_BY_DATE");
					return true;

                case Resource.Id.action_filter:
					ShowFilterBottomSheet();
					return true;

                case Resource.Id.fav_icon_social:
                    navController.Navigate(Resource.Id.favorites);
					return true;
            }
			return base.OnOptionsItemSelected(item);
		}

        //Prompts user to change permissions if not already granted
        //returns true if permissions are granted
		public bool CheckNotificationPermission()
		{
			
			// Returns true only when POST_NOTIFICATIONS is already granted. Otherwise it starts a
			// request, either through an explanatory dialog or directly, and returns false at once
			// without waiting for the user's answer.
			if(global::Android.Content.PM.Permission.Granted != ContextCompat.CheckSelfPermission(Activity, global::Android.Manifest.Permission.PostNotifications))
			{
				//This means we need permission..
                if (ActivityCompat.ShouldShowRequestPermissionRationale(Activity,global::Android.Manifest.Permission.PostNotifications)) {
					// When Android asks for a rationale, the permission is requested only if the
					// user taps Notify Me in this dialog.
					Activity.RunOnUiThread(() =>
					{
						AndroidX.AppCompat.App.AlertDialog.Builder builder = new AndroidX.AppCompat.App.AlertDialog.Builder(new global::Android.Views.ContextThemeWrapper(Activity, Resource.Style.SAO_Ads_AlertDialog));
						builder.SetTitle("Get Personalized Updates")
							   .SetMessage("Enable notifications to stay in the loop with your favorite teams & leagues.")
							   .SetPositiveButton("Notify Me", (sender, args) =>
							   {
								   //Request permission
								   ActivityCompat.RequestPermissions(Activity, new string[] {global::Android.Manifest.Permission.PostNotifications}, MY_PERMISSIONS_REQUEST_NOTIFICATIONS);
							   })
							   .SetNegativeButton("No Thanks", (sender, args) =>
							   {
								   if (sender is AndroidX.AppCompat.App.AlertDialog dialog)
								   {
									   dialog.Dismiss();
								   }
							   })
							   .Create().Show();
					});
				}
				else
				{
					Activity.RunOnUiThread(() =>
					{
						//Request permission
						ActivityCompat.RequestPermissions(Activity, new string[] {global::Android.Manifest.Permission.PostNotifications}, MY_PERMISSIONS_REQUEST_NOTIFICATIONS);
					});
				}
				return false;
			}

			return true;
		}
		
		private void ShowNotificationPermissionRequestBottomSheet()
		{
            var bottomSheetDialog = new BottomSheetDialog(Activity); 
           
		}	
		
        private void ShowFilterBottomSheet()
        {
			var bottomSheetDialog = new BottomSheetDialog(Activity);
            bottomSheetDialog.SetContentView(Resource.Layout.bottomsheet_filter);
            var parentLayout = bottomSheetDialog.FindViewById<LinearLayout>(Resource.Id.bottomsheet);

            // Each conference string becomes a tappable row, in list order, inside the sheet's
            // LinearLayout.
            foreach (var conference in gamesViewModel.conferences)
            {
                LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent,
                                                                                       LinearLayout.LayoutParams.WrapContent);

				var textView = new TextView(Activity) { Gravity = GravityFlags.Center};
                textView.SetTextColor(global::Android.Graphics.Color.ParseColor("#E9802B"));
                textView.Text = conference;
                textView.SetPadding(0, 50, 0, 50);

                textView.Click += (sender, args) =>
				{
                    // "All Games" and "Top 25" are special labels. For example, tapping "Top 25"
                    // sets selectedConference to null and showRankedGames to true. Tapping any
                    // other label sets selectedConference to that label and showRankedGames to
                    // false. FilterGames then runs and the sheet closes.
                    if (conference.Equals("All Games"))
                    {
	                    gamesViewModel.selectedConference = null;
	                    gamesViewModel.showRankedGames = false;
                    }
                    else if (conference.Equals("Top 25"))
                    {
						gamesViewModel.selectedConference = null;
						gamesViewModel.showRankedGames = true;
                    }
                    else
                    {
						gamesViewModel.selectedConference = conference;
						gamesViewModel.showRankedGames = false;
                    }

                    gamesViewModel.FilterGames();

					bottomSheetDialog.Dismiss();
				};

                if (parentLayout is not null)
                {
					parentLayout.AddView(textView);
                }

                textView.LayoutParameters = layoutParams;
            }
            
            bottomSheetDialog.Show();
        }

        /// <summary>
        /// Returns null when there is no view model, and true when LoadGames returned a list. It
        /// returns false when LoadGames returned null or a NullReferenceException was caught. The
        /// list is not applied here: it goes out through liveDataGames and reaches the adapter via
        /// OnChanged.
        /// </summary>
        private async Task<bool?> GetGames()
		{
            try
            {
                Activity.RunOnUiThread(() =>
                {
					// The spinner stays hidden during pull-to-refresh, because the swipe indicator
					// already shows progress then.
					if (progressBar is not null && !swipeRefresh.Refreshing)
					{
						progressBar.Visibility = ViewStates.Visible;
					}
                });

                if (gamesViewModel is null) { return null; }

                var games = await gamesViewModel.LoadGames(true);
                // PostValue is used because this runs off the main thread. LiveData then delivers
                // the value to observers on the main thread.
                gamesViewModel?.liveDataGames.PostValue(games);

				Activity.RunOnUiThread(() =>
				{
					if (progressBar is not null)
					{
						progressBar.Visibility = ViewStates.Gone;
					}
				});

				return games != null;
			}
            catch(NullReferenceException e)
            {
                Console.WriteLine(e);
            }

            return false;
		}

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Clearing the bundle after the base call throws away the state that was just written,
            // so this fragment restores nothing from it when recreated.
            outState.Clear();
            Log.Debug(Class.SimpleName, "outState cleared");
        }

        public override void OnStop()
        {
            base.OnStop();
            Log.Debug(Class.SimpleName, "OnStop");
        }

        /// <summary>
        /// Re-enables all four navigation controls, because UpdateDateTabs may have disabled one
        /// side. It then moves the view model date forward and shows the spinner. The labels and
        /// list change only once the dates LiveData emits to OnChanged.
        /// </summary>
        private void SelectFuture()
        {
			Log.Debug(Class.SimpleName, "Future Date Selected");

			if (lastDay != null) { lastDay.View.Clickable = true; }
			if (nextDay != null) { nextDay.View.Clickable = true; }
			if (mForwardArrow != null) { mForwardArrow.Clickable = true; }
			if (mBackwardArrow != null) { mBackwardArrow.Clickable = true; }

			gamesViewModel?.IncrementDate();
			Log.Debug(Class.SimpleName, "Date: " + gamesViewModel?.date.ToString("yyyy-MM-dd"));

			Activity?.RunOnUiThread(() => {
				if (progressBar != null)
				{
					progressBar.Visibility = ViewStates.Visible;
				}
			});
		}

		/// <summary>
		/// Mirror of SelectFuture: it re-enables the controls, steps the view model date back and
		/// shows the spinner.
		/// </summary>
		private void SelectPrevious()
        {
			if (lastDay?.View != null) { lastDay.View.Clickable = true; }
			if (nextDay?.View != null) { nextDay.View.Clickable = true; }
			if (mForwardArrow != null) { mForwardArrow.Clickable = true; }
			if (mBackwardArrow != null) { mBackwardArrow.Clickable = true; }

			gamesViewModel?.DecrementDate();

			Activity?.RunOnUiThread(() => {
				if (progressBar != null)
				{
					progressBar.Visibility = ViewStates.Visible;
				}
			});
		}

		/// <summary>
		/// The adapter receives the list on the UI thread through RunOnUiThread.
		/// </summary>
		private void UpdateGames(JavaList<GameCategory> games)
		{
            try
			{
				Activity?.RunOnUiThread(() =>
				{
					mAdapter?.SetGames(games);
				});
			}
			catch (IndexOutOfRangeException e)
			{
				Console.WriteLine(e);
			}
			catch (IndexOutOfBoundsException e)
			{
				Console.WriteLine(e);
			}
            catch (ArgumentException e)
            {
				Console.WriteLine(e);
            }
		}

		/// <summary>
		/// Puts the three date strings on the tabs and disables each side whose label is empty. It
		/// then starts GetGames on a background thread.
		/// </summary>
		private void UpdateDateTabs(GameDates? dates)
        {
			if (dates is null) { Log.Debug(Class.SimpleName, "Dates are null"); }
			Log.Debug(Class.SimpleName, $"previous date: {dates?.previousDate}");
			Log.Debug(Class.SimpleName, $"selected date: {dates?.selectedDate}");
			Log.Debug(Class.SimpleName, $"next date: {dates?.nextDate}");

			Activity.RunOnUiThread(() =>
			{
				lastDay.SetText(dates?.previousDate);
				currentDay.SetText(dates?.selectedDate);
				nextDay.SetText(dates?.nextDate);
			});

			// An empty previous or next label marks the end of the range. That tab and its arrow
			// stop taking clicks until SelectFuture or SelectPrevious enables them again.
			if (lastDay.Text.Equals(""))
			{
				lastDay.View.Clickable = false;
				mBackwardArrow.Clickable = false;
			}

			if (nextDay.Text.Equals(""))
			{
				nextDay.View.Clickable = false;
				mForwardArrow.Clickable = false;
			}

            Task.Run(GetGames);
        }

        /// <summary>
        /// Both streams share this callback, so the runtime type picks the branch. A games list
        /// updates the adapter. A GameDates value relabels the tabs and starts a load, whose result
        /// comes back here as a games list. An empty list also hides the spinner.
        /// </summary>
        public void OnChanged(Java.Lang.Object p0)
		{
			if (p0 is JavaList<GameCategory> categories)
			{
				if (categories.Count == 0)
				{
					progressBar.Visibility = ViewStates.Gone;
				}

                EventLogger.Logger.logEvent("game_list_data_updated");

                UpdateGames(categories);
			}
			else if (p0 is GameDates dates)
			{
				Log.Debug(Class.SimpleName, "updating date tabs");
				UpdateDateTabs(dates);
			}
		}

		/// <summary>
		/// Only SORT_KEY changes cause a reload. SetSortType runs first, so the GetGames that
		/// follows uses the new sort type.
		/// </summary>
		public void OnSharedPreferenceChanged(ISharedPreferences? sharedPreferences, string? key)
		{
			if (!"SORT_KEY".Equals(key))
			{
				return;
			}

			gamesViewModel.SetSortType();

			Task.Run(GetGames);
		}

		/// <summary>
		/// The socket is closed before leaving and restarts in OnResume on return. The game and
		/// sport are passed as JSON strings under GAME_DETAIL and SPORT_DETAIL.
		/// </summary>
		public void OnGameClicked(SAOGame saoGame)
		{
			if (saoGame is null) { return; }

			gamesViewModel.CloseSocketManager();

			// Open game detail view
			var selectedGame = JsonConvert.SerializeObject(saoGame);
			var serializedSport = JsonConvert.SerializeObject(mSport);

			Bundle bundle = new Bundle();
			bundle.PutString("SPORT_DETAIL", serializedSport);
			bundle.PutString("GAME_DETAIL", selectedGame);
			
			navController.Navigate(Resource.Id.gameDetailFragment, bundle);
		}

		/// <summary>
		/// The badge shows the favorites count when it is above zero and is hidden at zero; for
		/// example, 3 favorites show "3". The count is read on the calling thread and the view is
		/// changed on the UI thread.
		/// </summary>
		private void UpdateFavoritesButton()
		{        
            if (favoriteStar is null) { return; }
            
			var counter = favoriteStar.ActionView?.FindViewById<TextView>(Resource.Id.cart_badge);

            var count = DataManager.Manager.getNumFavorites();

            Activity.RunOnUiThread(() => {

				if (count > 0)
				{
					counter.Text = count.ToString();
					counter.Visibility = ViewStates.Visible;
				} else
				{
					counter.Visibility = ViewStates.Gone;
				}
            });
		}

		/// <summary>
		/// Only refreshes the badge; pos and game are not used here.
		/// </summary>
		public void OnStarClicked(int pos, SAOGame game)
		{
			UpdateFavoritesButton();
		}

		/// <summary>
		/// Returns true only for ConnectionResult.Success. For user-resolvable errors it also logs
		/// the error text, and it returns false for any other result.
		/// </summary>
		private bool IsGooglePlayServicesInstalled()
		{
			int queryResult = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(Activity);
			if (queryResult == ConnectionResult.Success)
			{
				Log.Info("MainActivity", "Google Play Services is installed on this device.");
				return true;
			}

			if (GoogleApiAvailability.Instance.IsUserResolvableError(queryResult))
			{
				string errorString = GoogleApiAvailability.Instance.GetErrorString(queryResult);
				Log.Error("MainActivity", "There is a problem with Google Play Services on this device: {0} - {1}", queryResult, errorString);
			}

			return false;
		}

        /// <summary>
        /// The method is async void because the refresh listener returns void. The swipe indicator
        /// is cleared after the load finishes. A NullReferenceException that escapes also shows a
        /// short Snackbar.
        /// </summary>
        public async void OnRefresh()
        {
			try
			{
				await Task.Run(GetGames);
				swipeRefresh.Refreshing = false;
			}
			catch (NullReferenceException)
			{
				swipeRefresh.Refreshing = false;
				Snackbar.Make(View, "Error Refreshing Data", Snackbar.LengthShort).Show();
			}
        }

		/// <summary>
		/// This listener is registered only on the favorites star's action view, so every click
		/// here opens favorites.
		/// </summary>
		public void OnClick(View v)
		{
			navController.Navigate(Resource.Id.favorites);
		}
	}
}
