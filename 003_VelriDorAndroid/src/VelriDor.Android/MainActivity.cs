/*
 * Hosts the app's bottom-navigation screen and, as it is created and resumed, starts the services
 * the rest of the app leans on: crash reporting, billing, push messaging, the stored user location
 * and the per-state configuration map. OnCreate and OnResume both reload the books data, fetch
 * that map (falling back to a cached file) and then write a preference saying whether the saved
 * state is active in it. Launch intents, including VIEW links rewritten into push-style extras,
 * are routed to navigation destinations. The activity also serves as the success listener for
 * Firebase token requests and Play app-update info. The RELEASE symbol defined here keeps calls to
 * EnableCrashlytics compiled in.
 */
#define RELEASE
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Common;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Telephony;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.Navigation;
using AndroidX.Navigation.Fragment;
using Bumptech.Glide;
using Firebase.Crashlytics;
using Firebase.Messaging;
using Google.Android.Material.BottomNavigation;
using Google.Android.Material.Navigation;
using Newtonsoft.Json;
using Plugin.StoreReview;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using JallaTra.Core.Push;
using VelriDor.Android.Billing;
using VelriDor.Android.Classes.Push;
using VelriDor.Android.Classes.UI.Onboarding;
using Xamarin.Google.Android.Play.Core.AppUpdate;
using Xamarin.Google.Android.Play.Core.Install;
using JallaTra.Core.Networking;
using Utils = JallaTra.Core.Data.Utils;

namespace VelriDor.Android
{
	/// <summary>
	/// VIEW intents whose data uses the "app" scheme resolve to this activity; HandleIntent turns
	/// their data string into navigation extras.
	/// </summary>
	[Activity(
		Name = "com.velridor.mobile.MainActivity",
		Label = "@string/app_name",
		Theme = "@style/AppTheme",
		MainLauncher = false,
		Exported = false,
		ScreenOrientation = ScreenOrientation.Portrait)]
	[IntentFilter(new[] { "android.intent.action.VIEW" }, 
		Categories = new[] { "android.intent.category.DEFAULT", "android.intent.category.BROWSABLE" }, 
		DataSchemes = new[] { "app" })]
	public class MainActivity : AppCompatActivity, global::Android.Gms.Tasks.IOnSuccessListener, BillingManager.IHasFreeTrialListener, View.IOnClickListener, BillingManager.IProductPurchasedListener, IAppUpdateManager, NavController.IOnDestinationChangedListener, NavigationBarView.IOnItemSelectedListener, Xamarin.Google.Android.Play.Core.Tasks.IOnSuccessListener {
		// Registered at the top of OnCreate for unhandled managed exceptions. If Exception has a
		// non-public instance field named "stack_trace", it is overwritten with a fixed string on
		// the raised exception, or on a new Java exception when none is given; when the field is
		// missing, f is null and nothing is set. The exception text then goes to a Crashlytics log
		// line, a recorded Throwable and logcat.
		private void OnUnhandledException(object sender, RaiseThrowableEventArgs args)
			{
#pragma warning disable XI0001
#pragma warning disable CS8602
		var f = typeof(Exception).GetField("stack_trace",
				System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
			f?.SetValue(args?.Exception ?? new Java.Lang.Exception("UnhandledException"), "UnhandledException value");
#pragma warning restore CS8602
#pragma warning restore XI0001
			FirebaseCrashlytics.Instance.Log("Unhandled exception details: " + args?.Exception.ToString());
			FirebaseCrashlytics.Instance.RecordException(new Java.Lang.Throwable(args.Exception.ToString()));
			Log.Error(Class.SimpleName, "crash test: " + args?.Exception.ToString());
		}
		// Request code that OnRequestPermissionsResult matches against the location permission
		// request.
		public static readonly int MY_PERMISSIONS_REQUEST_LOCATION = 99;
		// Passed when starting the immediate update flow so that OnActivityResult can pick out its
		// result.
		private const int UPDATE_CODE = 101;
		public const string CHANNEL_ID = "sao_notification_channel";
		public const string GROUP_ID = "SAO";
		// Built by AppUpdateManagerFactory in OnCreate; OnSuccess starts update flows through this
		// instance, not through the activity's own IAppUpdateManager members.
		private IAppUpdateManager updateManager;
		const int DAYS_FOR_FLEXIBLE_UPDATE = 3;
		MainViewModel mainViewModel;
		// Created in OnCreate and set to null in OnStop, so after a stop it stays null until the
		// activity is recreated, which is why OnResume and OnDestroy use null-conditional calls.
		public BillingManager billingManager;

		private FrameLayout tutorialContainer;
		private ImageView navigationHint;
		private ImageView swipeHint;
		private ImageView fullScreenTutorial;
		// Tutorial step: OnClick raises it for views tagged "TUTORIAL", and ShowTutorial shows
		// steps 0, 1 and 2, then hides the tutorial for any higher value.
		private int clickCount = 0;
		
		public NavController navController;

		// Keyed by state abbreviation. checkGib fills it from the network and readGibData from the
		// cached file; it stays null when neither succeeds, which checkLegalState treats as not
		// legal.
		Dictionary<string, SAOGibObject> oddsCompareGib;
		protected override async void OnCreate(Bundle savedInstanceState)
		{
			// Subscribed before base.OnCreate so that exceptions thrown during the rest of
			// creation reach the handler.
			AndroidEnvironment.UnhandledExceptionRaiser += OnUnhandledException;
			base.OnCreate(savedInstanceState);

			PreventLinkerFromStrippingCommonLocalizationReferences();

			SetContentView(Resource.Layout.ActivityVelriDor);
			
			var navView = FindViewById<BottomNavigationView>(Resource.Id.nav_view);

			navController = Navigation.FindNavController(this, Resource.Id.nav_host_fragment);			
			// Ties the bottom bar to the nav host so that selecting a tab navigates to the
			// destination with the same id.
			navView.SetupWithNavController(navController);

			var incentivizeTag = new NavIncentiveTagFragment();
			SupportFragmentManager.BeginTransaction().Add(incentivizeTag, "INCENTIVE_TAG").Commit();

			// Scoped to this activity through ViewModelProvider, so the same instance survives
			// configuration changes.
			mainViewModel = new ViewModelProvider(this).Get(Java.Lang.Class.FromType(typeof(MainViewModel))) as MainViewModel;

			// Seeds the static premium flag from the last stored subscription state before billing
			// has reported anything.
			MainViewModel.USER_IS_PREMIUM = Microsoft.Maui.Storage.Preferences.Get ("IS_SUBSCRIPTION_ACTIVE", false);
			
			updateManager = AppUpdateManagerFactory.Create(this);

			SetCrashlytics();

			billingManager = new BillingManager(this, true, this, this, this);
			billingManager.EstablishConnection();

			FirebaseDataManager.Manager = new FirebaseDataManager();
			// Topic subscription needs Play Services; without them it is skipped and the method
			// only logs.
			if (IsGooglePlayServicesInstalled())
			{
				FirebaseMessaging.Instance.SubscribeToTopic("Default");
			}

			// "NOT_SET" is the default marking a missing value, so a fresh GUID is generated once
			// and reused on every later launch.
			if (Microsoft.Maui.Storage.Preferences.Get("SAO_GOOGLE_ANALYTICS_ID", "NOT_SET") == "NOT_SET")
			{
				Microsoft.Maui.Storage.Preferences.Set("SAO_GOOGLE_ANALYTICS_ID", Guid.NewGuid().ToString());
			}			

			var notificationManager = GetSystemService(NotificationService) as NotificationManager;
			// Clears every notification the app has posted whenever the activity is created.
			notificationManager?.CancelAll();

			// Starts the location read without waiting for it; the STATE preference it writes may
			// land after the legal-state check at the end of this method.
			GetLocation();

			// Everything below runs only after the books data is read; the launch intent is
			// therefore handled after that load.
			await DataManager.Manager.readMyBooksData();

			HandleIntent();

			RecordUniqueDate();

			// RecordUniqueDate runs first so the day just counted takes part in the check.
			// Example: stored count 5, last date yesterday, so it becomes 6 and 6 > 5 asks for a
			// review.
			if (ShouldPromptReview())
			{
				CrossStoreReview.Current.RequestReview(false);
			}

			ShowPremiumAd();

			// checkGib makes a blocking HTTP call, so it runs on the thread pool. When it throws
			// or the body contains "error", the map stays null and the cached file is read
			// instead.
			await Task.Run(() => checkGib());

			if (oddsCompareGib == null)
			{
				await Task.Run(() => readGibData());
			}

			string state = Microsoft.Maui.Storage.Preferences.Get("STATE", "");
			// SetLegalStatePref ignores its argument and reads STATE from preferences itself.
			SetLegalStatePref(state);
		}

		public const string AUDITING_TAG = "AUDITING_TAG";
		// VIEW intents with data are swapped for the intent CreateDefaultIntent builds from the
		// data string, so deep links and push taps share one set of extras; VIEW intents with no
		// data return early. DESTINATION_KEY picks the target; a null or unknown destination
		// navigates nowhere. Only NullReferenceException is caught, so any other exception leaves
		// the method.
		private void HandleIntent()
		{
			try
			{
				if (Intent != null)
				{
					Log.Debug(Class.SimpleName, "Intent is not null");
					if (Intent.Action == Intent.ActionView)
					{
						if (Intent.DataString != null && Intent.DataString != "")
						{
							Log.Debug(Class.SimpleName, "Intent.DataString: " + Intent.DataString);
							Intent = MyFirebaseMessagingService.CreateDefaultIntent(this, Intent.DataString);
						}
						else
						{
							return;
						}
					}
					string destination = Intent.GetStringExtra("DESTINATION_KEY");
					string sportHashTag = Intent.GetStringExtra("SPORT_HASHTAG_KEY");
					string matchUpId = Intent.GetStringExtra("MATCH_UP_ID_KEY");
					string pushEvent = Intent.GetStringExtra("PUSH_EVENT_KEY");


					Log.Debug(Class.SimpleName, $"destination: {destination}");
					Log.Debug(Class.SimpleName, $"sportHashtag: {sportHashTag}");
					Log.Debug(Class.SimpleName, $"matchUpId: {matchUpId}");
					Log.Debug(Class.SimpleName, $"pushEvent: {pushEvent}");

					if (!string.IsNullOrEmpty(pushEvent))
					{
						// The push event name is logged even when no destination follows.
						EventLogger.Logger.logEvent(pushEvent);
					}

					if (destination == null)
					{
						return;
					}
					else if (destination.Equals("salesview"))
					{						
						navController.Navigate(Resource.Id.SAOSalesScroll);
					}
					else if (destination.Equals("premium"))
					{
						var bundle = new Bundle();
						bundle.PutString("SCROLL_TO_SPORT_KEY", sportHashTag);
						navController.Navigate(Resource.Id.premiumFragment, bundle);
					}
					else if (destination.Equals("matchup"))
					{
						var bundle = new Bundle();
						bundle.PutString("SPORT_DETAIL", sportHashTag);
						bundle.PutString("GAME_DETAIL", matchUpId);
						navController.Navigate(Resource.Id.matchupsDetailFragment, bundle);
					}
					else if (destination.Equals("favorites"))
					{
						var bundle = new Bundle();
						bundle.PutString("SPORT_DETAIL", sportHashTag);
						bundle.PutString("GAME_DETAIL", matchUpId);
						bundle.PutBoolean("IS_PROP", false);
						Log.Debug(Class.SimpleName, "Navigating to Favorites");
						navController.Navigate(Resource.Id.favoritesFragment, bundle);
					}
					else if (destination.Equals("favorites/props"))
					{
						var bundle = new Bundle();
						bundle.PutString("SPORT_DETAIL", sportHashTag);
						bundle.PutString("GAME_DETAIL", matchUpId);
						bundle.PutBoolean("IS_PROP", true);
						Log.Debug(Class.SimpleName, "Navigating to Favorites");
						navController.Navigate(Resource.Id.favoritesFragment, bundle);
					}
					else if (destination.Equals("propcast"))
					{
						// Matches the hashtag case-insensitively. When no sport matches, including
						// when the hashtag is null, PreferredSport keeps its current value.
						Sport sport = DataManager.Manager.SAOPremiumSports.Where(arg => arg.Hashtag.ToLower().Equals(sportHashTag?.ToLower())).FirstOrDefault();
						DataManager.Manager.PreferredSport = sport ?? DataManager.Manager.PreferredSport;
						navController.Navigate(Resource.Id.newFavPropsTab);
					}
					else if (destination.Equals("oddscompare"))
					{
						Sport sport = DataManager.Manager.SAOPremiumSports.Where(arg => arg.Hashtag.ToLower().Equals(sportHashTag?.ToLower())).FirstOrDefault();
						DataManager.Manager.PreferredSport = sport ?? DataManager.Manager.PreferredSport;
						navController.Navigate(Resource.Id.oddsCompareOnboardingFragment);
					}
				}
			}
			catch (NullReferenceException ex)
			{
				Console.WriteLine(ex);
			}
		}
		// EnableCrashlytics is marked Conditional("RELEASE") and stays compiled in because RELEASE
		// is defined at the top; DisableCrashlytics is marked Conditional("DEBUG"), so calls to it
		// are removed unless DEBUG is defined.
		void SetCrashlytics()
		{
			EnableCrashlytics();
		}

		[Conditional("RELEASE")]
		void EnableCrashlytics()
		{
			FirebaseCrashlytics.Instance.SetCrashlyticsCollectionEnabled(true);
		}

		[Conditional("DEBUG")]
		void DisableCrashlytics()
		{
			FirebaseCrashlytics.Instance.SetCrashlyticsCollectionEnabled(false);
		}		

		AdRoot homePageBanner;

		// Makes a synchronous GET that blocks the calling thread until the body is read. Any body
		// containing the substring "error" is skipped. Exceptions from the request, the parse or
		// getHomePageBanner's date parsing are swallowed, leaving homePageBanner as it was.
		public void checkHomePageBanner()
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ServerAddress.Map("https://config.example/SAOAndroidBanner.json"));
			request.ContentType = "application/json";
			request.Method = "GET";
			try
			{
				using (System.IO.StreamReader sd = new System.IO.StreamReader(request.GetResponse().GetResponseStream()))
				{
					String results = sd.ReadToEnd();
					if (!results.Contains("error"))
					{
						homePageBanner = JsonConvert.DeserializeObject<AdRoot>(results, Utils.DefaultSerializerSettings);
						getHomePageBanner();
					}
				}
			}
			catch (Exception)
			{

			}
		}
		protected override void OnResumeFragments()
		{
			base.OnResumeFragments();
		}

		// Walks the ads from last to first so that RemoveAt never shifts an entry that is still to
		// be checked. An ad is dropped if it is an interstitial already seen, is outside its start
		// or end date, its premium flags conflict with whether main incentives exist, or the
		// user's creation date is outside the ad's window. One of the remaining ads is shown.
		private void getHomePageBanner()
		{
			if (homePageBanner != null)
			{
				bool incentiveExists = DataManager.Manager.hasMainIncentives();
				for (int i = homePageBanner.ads.Count - 1; i >= 0; i--)
				{
					AdBanner ad = homePageBanner.ads[i];
					//remove permanently if already seen
					if (ad.is_interstitial)
					{
						bool hasSeen = Microsoft.Maui.Storage.Preferences.Get(ad.interstitial_id.ToString(), false);
						if (hasSeen)
						{
							//if already seen
							homePageBanner.ads.RemoveAt(i);
							continue;
						}
					}
					//date checks
					if (!(ad.start_date == null))
					{
						if (DateTime.Now < DateTime.Parse(ad.start_date))
						{
							homePageBanner.ads.RemoveAt(i);
							continue;
						}
					}
					if (!(ad.end_date == null))
					{
						if (DateTime.Now > DateTime.Parse(ad.end_date))
						{
							homePageBanner.ads.RemoveAt(i);
							continue;
						}
					}
					//premium incentives
					if (ad.has_premium && !incentiveExists)
					{
						homePageBanner.ads.RemoveAt(i);
						continue;
					}
					if (ad.does_not_have_premium && incentiveExists == true)
					{
						homePageBanner.ads.RemoveAt(i);
						continue;
					}
					//account creation within certain dates
					if (ad.account_creation)
					{
						// With no loaded user the account-creation window is not checked and the
						// ad stays in.
						if (DataManager.Manager.thisUser != null)
						{
							if (DateTime.Parse(DataManager.Manager.thisUser.data.results.created_at) < DateTime.Parse(ad.account_creation_start) || DateTime.Parse(DataManager.Manager.thisUser.data.results.created_at) > DateTime.Parse(ad.account_creation_end))
							{
								homePageBanner.ads.RemoveAt(i);
								continue;
							}
						}
					}
				}
				// Random is used only when more than one ad survives. Example: 3 ads left gives
				// Next(0, 3), an index from 0 to 2; a single ad always gets index 0.
				int randomIndex = 0;
				if (homePageBanner.ads.Count > 1)
				{
					randomIndex = new Random().Next(0, homePageBanner.ads.Count);
				}
				if (homePageBanner.ads.Count > 0)
				{
					AdBanner ad = homePageBanner.ads[randomIndex];
					SetupAddImage(ad);
				}
			}
		}

		ImageView adImage = null;
		ImageView adExit = null;
		// Marks the ad as seen under its interstitial id as soon as it is displayed, so
		// getHomePageBanner drops an interstitial the next time the banner list is filtered. The
		// click handler counts clicks and then either opens the sales page in the app or opens the
		// ad's url in a browser.
		private void SetupAddImage(AdBanner ad)
		{
			adExit.Visibility = ViewStates.Visible;
			adImage.Visibility = ViewStates.Visible;

			Microsoft.Maui.Storage.Preferences.Set(ad.interstitial_id.ToString(), true);
			Glide.With(this).Load(ad.ad_image_url).Into(adImage);
			adImage.Click += delegate (object? sender, EventArgs args)
			{
				// The counter stops at 5. Example: stored counts 0 through 4 become 1 through 5;
				// any click when the count is already 5 sets OLS_USER instead.
				var clickCounts = Microsoft.Maui.Storage.Preferences.Get("WEB_BANNER_CLICK_COUNT", 0);
				if (clickCounts < 5)
				{
					Microsoft.Maui.Storage.Preferences.Set("WEB_BANNER_CLICK_COUNT", (clickCounts + 1));
				}
				else
				{
					Microsoft.Maui.Storage.Preferences.Set("OLS_USER", true);
				}

				// The sales-page destination wins over a url and also hides the banner and its
				// close button.
				if (ad?.destination != null && ad.destination.Equals("salespage"))
				{
					navController.Navigate(Resource.Id.SAOSalesScroll);
					adExit.Visibility = ViewStates.Gone;
					adImage.Visibility = ViewStates.Gone;
					return;
				}
				if (ad.url != null && !ad.url.Equals(""))
				{
					string url = ad.url;
					Intent browserIntent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(url));
					StartActivity(browserIntent);
				}
			};
		}//end of display image

		private void ShowTutorial()
		{
			switch (clickCount)
			{
				case 0:
					tutorialContainer.Visibility = ViewStates.Visible;
					fullScreenTutorial.Visibility = ViewStates.Visible;
					navigationHint.Visibility = ViewStates.Gone;
					swipeHint.Visibility = ViewStates.Gone;
					break;
				case 1:
					tutorialContainer.Visibility = ViewStates.Visible;
					fullScreenTutorial.Visibility = ViewStates.Gone;
					navigationHint.Visibility = ViewStates.Gone;
					swipeHint.Visibility = ViewStates.Visible;
					break;
				case 2:
					tutorialContainer.Visibility = ViewStates.Visible;
					fullScreenTutorial.Visibility = ViewStates.Gone;
					navigationHint.Visibility = ViewStates.Visible;
					swipeHint.Visibility = ViewStates.Gone;
					break;
				default:
					tutorialContainer.Visibility = ViewStates.Gone;
					Microsoft.Maui.Storage.Preferences.Set("SHOW_TUTORIAL_IMAGES", false);
					break;
			}
		}

		// Refreshes purchases, sets the view-model user, requests the FCM token (delivered to
		// OnSuccess) and tags Crashlytics with the user id. It then repeats OnCreate's location,
		// books, per-state map and legal-state steps, so on a cold start these run once from each
		// method.
		protected async override void OnResume()
		{
			base.OnResume();
			Log.Debug(Class.SimpleName, "OnResume");

			billingManager?.QueryPurchasedSubscriptionsAsync();
			DataManager.Manager.removeSport(DataManager.Manager.SPORTS_CARDS_SPORT);
			
			mainViewModel.SetUser();

			// The activity-scoped overload ties the listener to this activity's lifecycle; the
			// token then reaches PushManager through OnSuccess.
			FirebaseMessaging.Instance.GetToken().AddOnSuccessListener(this, this);

			if (DataManager.Manager?.thisUser != null)
			{
				FirebaseCrashlytics.Instance.SetUserId((DataManager.Manager?.thisUser?.data?.results?.id).ToString());
				Log.Debug(Class.SimpleName, "userID logged");
			}

			GetLocation();
#pragma warning disable CS4014
			Log.Debug(Class.SimpleName, "await MyGamesData");
			await DataManager.Manager.readMyBooksData();

			Log.Debug(Class.SimpleName, "await gib");
			await Task.Run(() => checkGib());
			if (oddsCompareGib == null)
			{
				await Task.Run(() => readGibData());
			}

			string state = Microsoft.Maui.Storage.Preferences.Get("STATE", "");
			SetLegalStatePref(state);
#pragma warning restore CS4014
		}
		protected override void OnPause()
		{
			base.OnPause();
		}
		protected override void OnStop()
		{
			base.OnStop();
			// Paired with the null-conditional calls in OnResume and OnDestroy, so the connection
			// is ended once and then left alone.
			billingManager?.EndConnection();
			billingManager = null;
		}
		protected override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
			Log.Debug(Class.SimpleName, "OnSaveInstanceState");

			// Runs after the base class has written its state, so the bundle is emptied and
			// nothing, fragment or navigation state included, is restored on recreation.
			outState.Clear();
		}
		// hasShownOnboarding holds true while the stored HAS_SHOWN_ONBOARDING flag is still false.
		// Users with no incentives see onboarding on that first launch, then again once more than
		// 432000 seconds (5 days) have passed since LAST_UPSELL; each showing stores the current
		// time.
		private void ShowPremiumAd()
		{
			var hasShownOnboarding = !Microsoft.Maui.Storage.Preferences.Get("HAS_SHOWN_ONBOARDING", false);
			var lastUpsell = DateTime.Now;

			string format = "yyyy-MM-dd HH:mm:ss";
			var lastUpsellString = lastUpsell.ToString(format);
			if (hasShownOnboarding && DataManager.Manager.hasAnyIncentives() == false)
			{
				Microsoft.Maui.Storage.Preferences.Set("LAST_UPSELL", lastUpsellString);
				Microsoft.Maui.Storage.Preferences.Set("HAS_SHOWN_ONBOARDING", true);
				this.StartActivity(new Intent(this, typeof(OnboardingActivity)));
			}
			else if (DataManager.Manager.hasAnyIncentives() == false)
			{
				// A missing or unparsable LAST_UPSELL makes TryParse set DateTime.MinValue, so the
				// elapsed time is huge and onboarding is shown.
				DateTime.TryParse(Microsoft.Maui.Storage.Preferences.Get("LAST_UPSELL", null), out lastUpsell);
				var totalSeconds = (DateTime.Now - lastUpsell).TotalSeconds;
				if (totalSeconds > 432000)
				{
					Microsoft.Maui.Storage.Preferences.Set("LAST_UPSELL", lastUpsellString);
					Microsoft.Maui.Storage.Preferences.Set("HAS_SHOWN_ONBOARDING", true);
					this.StartActivity(new Intent(this, typeof(OnboardingActivity)));
				}
			}
		}

		// Channels exist only from API 26 (O), so earlier versions return at once. The group is
		// created before the channel that names it; its display name is channel.Group, the same
		// text as GROUP_ID.
		private void CreateNotificationChannel()
		{
			if (Build.VERSION.SdkInt < BuildVersionCodes.O)
			{
				return;
			}

			var channel = new NotificationChannel(CHANNEL_ID, ApplicationContext?.Resources?.GetString(Resource.String.default_notification_channel_name), NotificationImportance.Default)
			{
				Description = "Firebase Cloud Messages appear in this channel",
				Group = GROUP_ID
			};

			var group = new NotificationChannelGroup(GROUP_ID, channel.Group);

			var notificationManager = (NotificationManager)GetSystemService(NotificationService);
			notificationManager.CreateNotificationChannelGroup(group);
			notificationManager.CreateNotificationChannel(channel);
		}

		private void checkUpdate()
		{
		}

		// The default of today means the first run adds no day. Opening the app several times in
		// one day adds at most one, and a gap of many days also adds exactly one. Example: last
		// date three days ago with count 2 gives 3.
		private void RecordUniqueDate()
		{
			var lastDate = Microsoft.Maui.Storage.Preferences.Get("LAST_DATE", DateTime.Today);
			int dayCount = Microsoft.Maui.Storage.Preferences.Get("UNIQUE_DAY_COUNT", 0);
			if (lastDate < DateTime.Today)
			{
				dayCount++;
				Microsoft.Maui.Storage.Preferences.Set("UNIQUE_DAY_COUNT", dayCount);
			}
			Microsoft.Maui.Storage.Preferences.Set("LAST_DATE", DateTime.Today);
		}

		// True once more than 5 distinct days are counted and the store plugin reports support.
		// The count is never reset, so it stays true on every later launch.
		private bool ShouldPromptReview()
		{
			var dayCount = Microsoft.Maui.Storage.Preferences.Get("UNIQUE_DAY_COUNT", 0);
			if (dayCount > 5 && CrossStoreReview.IsSupported)
			{
				return true;
			}
			return false;
		}

		public void OnComplete(Task p0)
		{
			
		}

		// Only the immediate-update flow uses UPDATE_CODE; any result other than Ok is logged as a
		// failed update.
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			if (requestCode == UPDATE_CODE)
			{
				if (resultCode != Result.Ok)
				{
					EventLogger.Logger.logEvent("update_flow_failed");
					Log.Debug(Class.SimpleName, $"Update flow failed! Result code: {resultCode}");
				}
			}
		}

		public override bool OnSupportNavigateUp()
		{
			Navigation.FindNavController(this, Resource.Id.nav_host_fragment).NavigateUp();
			return base.OnSupportNavigateUp();
		}

		// Returns true only on ConnectionResult.Success. User-resolvable errors are logged with
		// their text, and every other code returns false silently, without a dialog.
		bool IsGooglePlayServicesInstalled()
		{
			int queryResult =
		GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);

			if (queryResult == ConnectionResult.Success)
			{
				Log.Info("MainActivity", "Google Play Services is installed on this device.");
				return true;
			}

			if (GoogleApiAvailability.Instance.IsUserResolvableError(queryResult))
			{
				string errorString = GoogleApiAvailability.Instance.GetErrorString(queryResult);
				Log.Error("MainActivity", "There is a problem with Google Play Services on this device: {0} - {1}",
					queryResult, errorString);
			}

			return false;
		}

		// Returns true only when fine location is already granted. Otherwise it asks for
		// permission on the UI thread, after a rationale dialog when the system says one should be
		// shown, and returns false; the answer arrives in OnRequestPermissionsResult.
		public bool CheckLocationPermission()
		{
			if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.AccessFineLocation) != Permission.Granted)
			{
				if (ActivityCompat.ShouldShowRequestPermissionRationale(this, Manifest.Permission.AccessFineLocation))
				{
					RunOnUiThread(() =>
					{
						new global::Android.App.AlertDialog.Builder(this)
							.SetTitle("Allow JallaTra to access this device's location?")
							.SetMessage("We use this data to subscribe you to push notifications relevant to your location. Your location will only be used once.")
							.SetPositiveButton("OK", (sender, args) =>
							{
								ActivityCompat.RequestPermissions(this, new[] { Manifest.Permission.AccessFineLocation }, MY_PERMISSIONS_REQUEST_LOCATION);
							})
							.Create().Show();
					});
				}
				else
				{
					RunOnUiThread(() =>
					{
						ActivityCompat.RequestPermissions(this, new[] { Manifest.Permission.AccessFineLocation }, MY_PERMISSIONS_REQUEST_LOCATION);
					});
				}
				return false;
			}
			return true;
		}

		// Starts GetLastLocationFromDevice without awaiting it, so its exceptions are not seen by
		// callers.
		private void GetLocation()
		{
			GetLastLocationFromDevice();
		}

		// Reads no device location; it uses the location saved in the user preference data. With
		// none it shows a toast. Otherwise it stores the abbreviation as STATE, sends it as a
		// OneSignal tag and, unless LOCATIONUNSUB is set, subscribes to the state's location
		// topic.
		async Task GetLastLocationFromDevice()
		{
			Log.Debug(Class.SimpleName, "awaiting fused location provider");

			SAOLocation saoLocation = DataManager.Manager.userPreferenceData.Location;

			if (saoLocation == null)
			{
				Log.Debug(Class.SimpleName, "location: null");
				Toast.MakeText(this, "Location data not available. Go to notification settings to manually subscribe to location push alerts.", ToastLength.Long).Show();
			}
			else
			{
				string state = saoLocation.Abbreviations;
				Log.Debug(Class.SimpleName, "location: " + state);

				Microsoft.Maui.Storage.Preferences.Set("STATE", state);

				Log.Debug(Class.SimpleName, "await sending tag");

				await OneSignalSDK.DotNet.OneSignal.Default.SendTag("state", state);


				bool? isUnsubbed = Microsoft.Maui.Storage.Preferences.Get("LOCATIONUNSUB", false);
				if (isUnsubbed != null && isUnsubbed == true)
				{
					return;
				}

				subscribeToLocationPush(state);
			}
		}

#pragma warning disable CS4014
		// Blocking GET on the calling thread. On a usable body the map is replaced and saving
		// starts without waiting; on an exception or an "error" body the map stays as it was.
		public void checkGib()
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ServerAddress.Map("https://config.example/odds-compare.json"));
			request.ContentType = "application/json";
			request.Method = "GET";
			try
			{
				using (System.IO.StreamReader sd = new System.IO.StreamReader(request.GetResponse().GetResponseStream()))
				{
					String results = sd.ReadToEnd();
					if (!results.Contains("error"))
					{
						oddsCompareGib = JsonConvert.DeserializeObject<Dictionary<string, SAOGibObject>>(results, Utils.DefaultSerializerSettings);
						Task.Run(() => saveGibData());
					}
				}
			}
			catch (Exception)
			{

			}
		}

		public async Task saveGibData()
		{
			await writeGibData(oddsCompareGib);
		}

		// Writes to legal_states/legal_states.json under local app data, creating the folder if
		// needed and replacing any earlier file.
		public async Task writeGibData(Dictionary<string, SAOGibObject> gibData)
		{
			var subfolder = "legal_states";
			var destinationFolder = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), subfolder);
			var writePath = System.IO.Path.Combine(destinationFolder, "legal_states.json");

			Directory.CreateDirectory(destinationFolder);

			string serialize = JsonConvert.SerializeObject(gibData, Newtonsoft.Json.Formatting.None);
			await File.WriteAllTextAsync(writePath, serialize);
		}

		// Reads the file saveGibData writes. A missing file or a null parse result leaves
		// oddsCompareGib unchanged.
		public async Task readGibData()
		{
			var subfolder = "legal_states";
			var destinationFolder = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), subfolder);
			var readPath = System.IO.Path.Combine(destinationFolder, "legal_states.json");

			if (File.Exists(readPath))
			{
				string deserialize = await File.ReadAllTextAsync(readPath);
				var result = JsonConvert.DeserializeObject<Dictionary<string, SAOGibObject>>(
					deserialize, Utils.DefaultSerializerSettings);

				if (result != null)
				{
					oddsCompareGib = result;
				}
			}
		}
#pragma warning restore CS4014

		// True only when the map is loaded, state is non-empty, the key exists and its entry is
		// active; a state with no entry gives false.
		public bool checkOddsCompareGib(string state)
		{
			if (oddsCompareGib != null && state != null && !state.Equals(""))
			{
				oddsCompareGib.TryGetValue(state, out SAOGibObject result);
				if (result != null)
				{
					bool isActive = result.active;
					if (isActive)
					{
						return true;
					}
				}
			}

			return false;
		}

		// Unlike checkOddsCompareGib, an empty or missing STATE returns true as long as the map is
		// loaded. With no map the answer is false; otherwise the stored state's entry must exist
		// and be active.
		public bool checkLegalState()
		{
			if (oddsCompareGib != null)
			{
				SAOGibObject gibObject;

				string state = Microsoft.Maui.Storage.Preferences.Get("STATE", "");

				if (state != null && !state.Equals(""))
				{
					oddsCompareGib.TryGetValue(state, out gibObject);
					if (gibObject != null)
					{
						bool isActive = gibObject.active;
						if (isActive)
						{
							return true;
						}
					}
				}
				else
				{
					//is needed to permit app usage if location can not be found
					return true;
				}
			}
			return false;
		}

		private void SetLegalStatePref(string state)
		{
			Microsoft.Maui.Storage.Preferences.Set(Keys.IS_USER_IN_LEGAL_STATE, checkLegalState());
		}

		// The topic is the lowercased state appended to the prefix, e.g. "XY" becomes
		// alerts-sao-location-xy. It subscribes only when a push device is registered and no
		// subscription for the topic exists, and stores the boolean result under the topic
		// identifier.
		private void subscribeToLocationPush(string state)
		{
			string location_topic = "alerts-sao-location-" + state.ToLower();
			var pushManager = PushManager.Manager;
			if (pushManager != null && pushManager.getPushDevice() != null)
			{
				PushTopic location_push = new PushTopic(location_topic, "Location " + state);
				if (pushManager.GetSubscriptionForTopic(location_push) == null)
				{
					string user_id = null;
					if (DataManager.Manager.thisUser != null)
					{
						user_id = DataManager.Manager.thisUser.data.results.id.ToString();
					}
					pushManager.SubscribeToTopic(location_push.Identifier, user_id, null).ContinueWith(task =>
					{
						bool subscribed = task.Result;
						string pref = Microsoft.Maui.Storage.Preferences.Get(location_push.Identifier, null);
						Microsoft.Maui.Storage.Preferences.Set(location_push.Identifier, subscribed);
						pref = Microsoft.Maui.Storage.Preferences.Get(location_push.Identifier, null);
					});//End of subscribe call
				}
			}
		}//end of subscribeToLocationPush

		//NOTE: if we decide to pull out the location push stuff, this needs to  be installed for premium push subscriptions.
		private void premiumPushSignUp()
		{
			bool hasSigned = Microsoft.Maui.Storage.Preferences.Get("PREMIUM_PUSH_SIGNUP", false);
			if (DataManager.Manager.hasProductWithId(product_id: 1000) && !hasSigned)
			{
				Microsoft.Maui.Storage.Preferences.Set("PREMIUM_PUSH_SIGNUP", true);
				foreach (Sport sport in DataManager.Manager.SAOPremiumSports)
				{
					subToSport(sport.Hashtag);
				};
			}
		}//end of premiumPushSignUp

		// Subscribes to the sport's picks topic, e.g. hashtag "ABC" gives alerts-sao-picks-abc,
		// and stores the boolean result under the topic identifier. Unlike the location topic, it
		// does not check for an existing subscription first.
		private void subToSport(String sport)
		{
			string premium_topic = "alerts-sao-picks-" + sport.ToLower();
			var pushManager = PushManager.Manager;
			if (pushManager != null && pushManager.getPushDevice() != null)
			{
				PushTopic premium_push = new PushTopic(premium_topic, sport + " Picks");

				string user_id = null;
				if (DataManager.Manager.thisUser != null)
				{
					user_id = DataManager.Manager.thisUser.data.results.id.ToString();
				}

				pushManager.SubscribeToTopic(premium_push.Identifier, user_id, null).ContinueWith(task =>
				{
					bool subscribed = task.Result;
					Microsoft.Maui.Storage.Preferences.Get(premium_push.Identifier, false);
					Microsoft.Maui.Storage.Preferences.Set(premium_push.Identifier, subscribed);
					Microsoft.Maui.Storage.Preferences.Get(premium_push.Identifier, false);
				});//End of subscribe call
			}
		}

		// Reverse-geocodes at most one address and maps its admin area to the abbreviation that
		// LocationUtils returns, in upper case.
		private string GetState(double latitude, double longitude)
		{
			IList<Address> addressList = new List<Address>();
			Geocoder geocoder = new Geocoder(this, Java.Util.Locale.Default);
			addressList = geocoder.GetFromLocation(latitude, longitude, 1);

			SAOLocation saoLocation = LocationUtils.GetStateAbreviation(addressList[0].AdminArea);

			return saoLocation.ToString().ToUpper();
		}

		// Forwards to MAUI first so that permission requests made through MAUI complete. The
		// legal-state flag is recomputed for every request code. For the location code, a granted
		// first result triggers a fresh read of the stored location.
		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
		{
			Microsoft.Maui.ApplicationModel.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			SetLegalStatePref(null);
			if (requestCode == MY_PERMISSIONS_REQUEST_LOCATION)
			{
				if (permissions.Length > 0 && grantResults[0] == Permission.Granted)
				{
					if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.AccessFineLocation) == Permission.Granted)
					{
						GetLastLocationFromDevice();
					}
					else
					{
						Toast.MakeText(this, "Location permissions denied. Go to notification settings to manually subscribe to location push alerts.", ToastLength.Long).Show();
					}
				}
			}
		}

		// This one method serves both success-listener interfaces the class implements. A non-null
		// string result is handed to PushManager as the push token, and any exception is written
		// to the console. An AppUpdateInfo result starts an immediate update only when one is
		// available and the immediate type is allowed; the flow reports back through
		// OnActivityResult with UPDATE_CODE.
		public void OnSuccess(Java.Lang.Object result)
		{
			Log.Info(Class.SimpleName, "OnSuccess");
			string str = (string)result;
			if (str != null)
			{
				try
				{
					PushManager.Manager.OnRegistered(this, str);
				}
				catch (Java.Lang.ClassCastException ex)
				{
					Console.WriteLine(ex);
				}
				catch (InvalidCastException ex)
				{
					Console.WriteLine(ex);
				}
				catch (Exception ex)
				{
					Console.WriteLine(ex);
				}
			}

			if (result is Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo update)
			{
				if (update.UpdateAvailability() != UpdateAvailability.UpdateAvailable)
				{
					return;
				}
				else if (!update.IsUpdateTypeAllowed(AppUpdateType.Immediate))
				{
					return;
				}

				EventLogger.Logger.logEvent("update_flow_started");
				updateManager.StartUpdateFlowForResult(update, AppUpdateType.Immediate, this, UPDATE_CODE);
			}
		}

		// Each calendar is constructed and thrown away, so every one of these types is referenced
		// from code and kept when the app is trimmed.
		private void PreventLinkerFromStrippingCommonLocalizationReferences()
		{
			new System.Globalization.ChineseLunisolarCalendar();
			new System.Globalization.GregorianCalendar();
			new System.Globalization.HebrewCalendar();
			new System.Globalization.HijriCalendar();
			new System.Globalization.JapaneseCalendar();
			new System.Globalization.JapaneseLunisolarCalendar();
			new System.Globalization.JulianCalendar();
			new System.Globalization.KoreanCalendar();
			new System.Globalization.KoreanLunisolarCalendar();
			new System.Globalization.PersianCalendar();
			new System.Globalization.TaiwanCalendar();
			new System.Globalization.TaiwanLunisolarCalendar();
			new System.Globalization.ThaiBuddhistCalendar();
			new System.Globalization.UmAlQuraCalendar();
		}//End of PreventLinkerFromStrippingCommonLocalizationReferences
		protected override void OnDestroy()
		{
			base.OnDestroy();
			billingManager?.EndConnection();
		}

		// Views are told apart by their Tag text; other tags and untagged views are ignored. The
		// tutorial step is only counted here; ShowTutorial shows it.
		public void OnClick(View v)
		{
			if (v.Tag != null)
			{
				switch (v.Tag.ToString())
				{
					case "TUTORIAL":
						clickCount++;
						break;
					case "AD_EXIT":
						adExit.Visibility = ViewStates.Gone;
						adImage.Visibility = ViewStates.Gone;
						break;

				}
			}
		}//end of onClick

		// Logs the fragment list, then looks at the last fragment the manager holds. A parlay pick
		// detail fragment is removed directly, a parlay tutorial fragment pops the back stack, and
		// anything else gets the default back handling.
		public override void OnBackPressed()
		{
			int? count = SupportFragmentManager?.Fragments?.Count;
			if (count == null)
			{
				base.OnBackPressed();
				return;
			}

			for (int i = 0; i < SupportFragmentManager.Fragments.Count; i++)
			{
				var fragment = SupportFragmentManager.Fragments[i];
				Log.Debug(Class.SimpleName, "backstack pos " + fragment.Class.SimpleName);
			}

			AndroidX.Fragment.App.Fragment fragment2 = SupportFragmentManager?.Fragments?[count.Value - 1];

			//work around for parlay categories, to clear the picks view
			var pick_detail_fragment = fragment2 as ParlayPickDetailFragment;
			if (pick_detail_fragment != null)
			{
				SupportFragmentManager.BeginTransaction().Remove(pick_detail_fragment).Commit();
			}
			//work around for parlayIQ, to connect the tutorial fragment to the other fragments
			else if (fragment2 is ParlayTutorialFragment)
			{
				SupportFragmentManager.PopBackStack();
			}
			else
			{
				base.OnBackPressed();
			}
		}//end of onBackPressed

		public void ItemPurchaseVerified(bool successful)
		{
		}//end of ItemPurchaseVeriied

		// Billing listener callback; the trial flag and its length in days are copied into
		// DataManager for other screens to read.
		public void hasFreeTrial(bool doesIt, int numberOfDays)
		{
			DataManager.Manager.hasFreeTrial = doesIt;
			DataManager.Manager.freeTrialPeriodInDays = numberOfDays;
		}

		// The IAppUpdateManager members on the activity return null or false and do nothing; real
		// update work goes through the updateManager field.
		public Xamarin.Google.Android.Play.Core.Tasks.Task CompleteUpdate()
		{
			return null;
		}

		public void RegisterListener(IInstallStateUpdatedListener p0)
		{
		}

		public Xamarin.Google.Android.Play.Core.Tasks.Task StartUpdateFlow(Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo p0, global::Android.App.Activity p1, Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateOptions p2)
		{
			return null;
		}

		public bool StartUpdateFlowForResult(Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo p0, global::Android.App.Activity p1, Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateOptions p2, int p3)
		{
			return false;
		}

		public bool StartUpdateFlowForResult(
			Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo p0,
			Xamarin.Google.Android.Play.Core.Common.IIntentSenderForResultStarter p1,
			Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateOptions p2,
			int p3)
		{
			return false;
		}

		public bool StartUpdateFlowForResult(Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo p0, int p1, global::Android.App.Activity p2, int p3)
		{
			return false;
		}

		public bool StartUpdateFlowForResult(Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo p0, int p1, Xamarin.Google.Android.Play.Core.Common.IIntentSenderForResultStarter p2, int p3)
		{
			return false;
		}

		public void UnregisterListener(IInstallStateUpdatedListener p0)
		{
		}

		public Xamarin.Google.Android.Play.Core.Tasks.Task AppUpdateInfo { get; }

		public void OnStateUpdate(InstallState p0)
		{
		}

		// InstallState updates only log when the download completes. Any other object is treated
		// as a push token string and passed to PushManager, with cast and other exceptions written
		// to the console.
		public void OnStateUpdate(Java.Lang.Object p0)
		{
			if (p0 is InstallState installState)
			{
				switch (installState.InstallStatus())
				{
					case InstallStatus.Downloaded:

						EventLogger.Logger.logEvent("update_downloaded");

						break;
					case InstallStatus.Downloading:
					case InstallStatus.Pending:
					case InstallStatus.Installing:
					case InstallStatus.Installed:
					case InstallStatus.Failed:
					case InstallStatus.Unknown:
						break;
				}
			}
			else
			{
				try
				{
					PushManager.Manager.OnRegistered(this, (string)p0);
				}
				catch (Java.Lang.ClassCastException ex)
				{
					Console.WriteLine(ex);
				}
				catch (InvalidCastException ex)
				{
					Console.WriteLine(ex);
				}
				catch (Exception ex)
				{
					Console.WriteLine(ex);
				}
			}
		}

		// Each arrival at the parlay tutorial raises the stored PARLAYIQ count and sends it as a
		// OneSignal tag. Example: a stored 2 becomes 3 and the tag value is "3".
		public void OnDestinationChanged(NavController p0, NavDestination p1, Bundle p2)
		{
			switch (p1.Id)
			{
				case Resource.Id.parlayTutorial:
					int isPlayIQ = Microsoft.Maui.Storage.Preferences.Get("PARLAYIQ", 0);
					isPlayIQ++;
					Microsoft.Maui.Storage.Preferences.Set("PARLAYIQ", isPlayIQ);
					OneSignalSDK.DotNet.OneSignal.Default.SendTag("parlayiq", isPlayIQ.ToString());
					break;
			}
		}

		// Treats the menu item id as a navigation destination id; returning true marks the item
		// selected.
		public bool OnNavigationItemSelected(IMenuItem p0)
		{
			navController.Navigate(p0.ItemId);
			return true;
		}
	}
}
