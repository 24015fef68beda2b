/*
 * Shows the preferred sport's games in a horizontally scrolling grid on a TV screen, with an
 * optional banner ad and timed scrolling. OnCreate gets the activity's view model, attaches the
 * adapter and an 8-row horizontal grid, and registers this activity as the observer of the view
 * model's games live data, so each list posted there reaches the adapter through OnChanged.
 * OnResume prepares dates, loads games in the background and posts them, and may fetch, filter and
 * show one banner picked at random. D-pad left and right scroll by hand and stop the timer, and
 * center restarts it. The scroll target field is shared by the scroll listener, the key handlers
 * and the timer callback.
 */
using Android.Runtime;
using Android.OS;
using Android.Util;
using System;
using System.Threading.Tasks;
using AndroidX.Lifecycle;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using VelriDor.Android.TV.Helpers;
using VelriDor.Android.Classes.UI.Games;
using JallaTra.Core.Data;
using Android.App;
using Android.Views;
using Android.Widget;
using Resource = VelriDor.Android.Resource;
using System.Net;
using JallaTra.Core.Models;
using Newtonsoft.Json;
using System.IO;
using System.Timers;
using JallaTra.Core.Networking;

namespace VelriDor.Android
{

    /// <summary>
    /// Registers the activity under a fixed Java class name and gives it the Leanback theme.
    /// </summary>
    [Activity(Name = "com.velridor.mobile.TVActivity", Label = "@string/app_name", Theme = "@style/Theme.Leanback")]
    public class TVActivity : FragmentActivity, AndroidX.Lifecycle.IObserver
    {
        private GamesViewModel gamesViewModel;
        private RecyclerView gamesRecyclerView;
        private VelriDor.Android.TV.BetsAdapter scoresAdapter;
        private GridLayoutManager layoutManager;
        private ImageView adImage;
        private AdRoot homePageBanner;
        /// <summary>
        /// Used only when deserializing the banner JSON in checkHomePageBanner.
        /// </summary>
        private static JsonSerializerSettings DefaultSerializerSettings = new JsonSerializerSettings
        {
            ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver()
        };
        /// <summary>
        /// Index the next smooth scroll goes to. The scroll listener, the center key, both scroll
        /// methods and the timer callback all write it.
        /// </summary>
        private int scrollToPosition;

        protected async override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView (Resource.Layout.tv_home_layout);

            // The provider is scoped to this activity, so the same view model instance is returned
            // across configuration changes. The `as` cast yields null if the type does not match,
            // and then setup stops before any views are wired.
            gamesViewModel = new AndroidX.Lifecycle.ViewModelProvider(this).Get(Java.Lang.Class.FromType(typeof(GamesViewModel))) as GamesViewModel;

            if (gamesViewModel == null)
            {
                return;
            }


            gamesViewModel.sport = DataManager.Manager.PreferredSport;
            adImage = FindViewById<ImageView>(Resource.Id.tvAdImage);
            gamesRecyclerView = FindViewById<RecyclerView>(Resource.Id.tvGamesList);

            scoresAdapter = new TV.BetsAdapter
            {
                sport = gamesViewModel.sport
            };

            // An adapter or layout manager that is already attached is kept, not replaced.
            if (gamesRecyclerView?.GetAdapter() == null)
            {
                gamesRecyclerView?.SetAdapter(scoresAdapter);
            }

            // Eight spans in horizontal orientation give eight rows that scroll sideways, so 16
            // items fill two columns.
            layoutManager = new GridLayoutManager(this, 8, RecyclerView.Horizontal, false);
            if (gamesRecyclerView?.GetLayoutManager() == null)
            {
                gamesRecyclerView?.SetLayoutManager(layoutManager);
            }

            // The activity is both the lifecycle owner and the observer, so OnChanged runs on the
            // main thread only while the activity is active.
            gamesViewModel.liveDataGames.Observe(this, this);
            gamesViewModel.InitSocketManager();

        }

        protected async override void OnResume()
        {
            base.OnResume();

            EventLogger.Logger.setCurrentScreen(this, "TVOdds_" + DataManager.Manager.PreferredSport.Hashtag.ToUpper());

            // Awaited so InitDates completes before the games load starts.
            await Task.Run(() => {
                gamesViewModel.InitDates();
            });

            // Not awaited. GetGames posts its result to live data when done, and OnChanged then
            // fills the adapter.
            Task.Run(GetGames);

            // The decision uses the item count the adapter holds at this moment, which may be the
            // previous list while the new load is still running.
            if(ShouldShowAd())
            {
                _ = Task.Run(checkHomePageBanner);
            } else
            {
                if(adImage != null)
                {
                    adImage.Visibility = ViewStates.Gone;
                }
                
            }

            // A null adapter makes the lifted comparison false, so execution goes on to
            // StartTimer. With 16 or fewer items there is no timer and no scroll listener.
            if (scoresAdapter?.ItemCount <= 16)
            {
                return;
            }
            StartTimer();

            gamesRecyclerView.ScrollChange += (sender, args) =>
            {

                // After each scroll, the next forward target becomes the item just past the last
                // visible one.
                scrollToPosition = layoutManager.FindLastVisibleItemPosition() + 1;
            };
        }

        private Dpad dPad = new Dpad();
        /// <summary>
        /// This first timer is never enabled. StartTimer replaces it.
        /// </summary>
        private Timer timer = new Timer(30000);

        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            Log.Debug(Class.SimpleName, $"keyCode: {keyCode}");

            if (keyCode == Keycode.Back)
            {
                // Back does not return here, so the event still goes on to the D-pad check below.
                OnBackPressed();
            }

            if (!Dpad.IsDpadDevice(e))
            {
                return base.OnKeyDown(keyCode, e);
            }

            switch (dPad.getDirectionPressed(e))
            {
                case Dpad.LEFT:
                    Log.Debug(Class.SimpleName, "Left button hit");
                    ReverseScroll();
                    return true;
                case Dpad.RIGHT:
                    Log.Debug(Class.SimpleName, "Right button hit");
                    ForwardScroll();
                    return true;
                case Dpad.CENTER:
                    // Recomputes the forward target from what is visible now and restarts the
                    // timed scrolling.
                    scrollToPosition = layoutManager.FindLastVisibleItemPosition() + 1;
                    StartTimer();
                    return true;
                default:
                    return base.OnKeyDown(keyCode, e);
            }
        }

        /// <summary>
        /// Stops the timer and scrolls to the item just before the first visible one. For example,
        /// with item 0 first visible the target is -1, which is clamped to 0.
        /// </summary>
        private void ReverseScroll()
        {
            if (scoresAdapter.ItemCount <= 16)
            {
                return;
            }
            timer?.Stop();
            timer?.Dispose();

            scrollToPosition = layoutManager.FindFirstVisibleItemPosition() - 1;
            if (scrollToPosition < 0)
            {
                scrollToPosition = 0;
            }
            Log.Debug(Class.SimpleName, $"scrollToPosition: {scrollToPosition}");
            gamesRecyclerView.SmoothScrollToPosition(scrollToPosition);


        }

        private void ForwardScroll()
        {
            if (scoresAdapter.ItemCount <= 16)
            {
                return;
            }
            timer?.Stop();
            timer?.Dispose();
            // A target below 16 is recomputed from the view. A larger one, such as 24 set by the
            // scroll listener, is used as it stands.
            if (scrollToPosition < 16)
            {
                scrollToPosition = layoutManager.FindLastVisibleItemPosition() + 1;
            }
            Log.Debug(Class.SimpleName, $"scrollToPosition: {scrollToPosition}");
            gamesRecyclerView.SmoothScrollToPosition(scrollToPosition);
        }

        /// <summary>
        /// Replaces any earlier timer. Elapsed fires on a pool thread, so the scroll work is
        /// marshalled to the UI thread, where RecyclerView must be touched.
        /// </summary>
        private void StartTimer()
        {
            Log.Debug(Class.SimpleName, "Timer Started");
            timer?.Stop();
            timer?.Dispose();
            timer = new Timer(30000);
            timer.Elapsed += (sender, args) =>
            {
                Log.Debug(Class.SimpleName, "Timer Elapsed");

                Log.Debug(Class.SimpleName, "Scroll To Position: " + scrollToPosition);

                RunOnUiThread(() =>
                {
                    // Wraps back to the start once the target passes the end. For example, with 40
                    // items a target of 40 becomes 0.
                    if (scrollToPosition >= scoresAdapter.ItemCount)
                    {
                        scrollToPosition = 0;
                        Log.Debug(Class.SimpleName, "Scroll To Position reset");
                    }

                    ForwardScroll();
                });
            };
            timer.Disposed += (sender, args) =>
            {
                Log.Debug(Class.SimpleName, "Timer disposed");
            };
            timer.AutoReset = true;
            timer.Enabled = true;
        }

        protected override void OnPause()
        {
            base.OnPause();

            // Stopping here keeps the timer from scrolling a list that is not on screen.
            timer?.Stop();
            timer?.Dispose();
        }

        private async void GetGames()
        {
            if (gamesViewModel == null)
            {
                return;
            }

            // Runs on a background thread, so the result is sent with PostValue rather than
            // SetValue. A null result is not posted and the adapter keeps its current list.
            var gameCategories = await gamesViewModel?.LoadGames(true);
            Log.Debug(this.Class.SimpleName, $"game count: {gameCategories?.Count}");

            if (gameCategories != null)
            {
                gamesViewModel?.liveDataGames.PostValue(gameCategories);
            }

        }

        /// <summary>
        /// Makes a blocking GET, so it is only called through Task.Run. A body that contains
        /// "error" anywhere is skipped. Any exception is swallowed and no banner is shown.
        /// </summary>
        public void checkHomePageBanner()
        {
            HttpWebRequest request = WebRequest.Create(ServerAddress.Map("https://banners.example/tv-homepage-banner.json")) as HttpWebRequest;
            request.ContentType = "application/json";
            request.Method = "GET";

            try
            {
                using (var twitpicResponse = (HttpWebResponse)request.GetResponse())
                {
                    using (var reader = new StreamReader(twitpicResponse.GetResponseStream()))
                    {
                        var JsonResponse = reader.ReadToEnd();
                        if (!JsonResponse.Contains("error"))
                        {
                            homePageBanner = JsonConvert.DeserializeObject<AdRoot>(JsonResponse, DefaultSerializerSettings);
                            getHomePageBanner();
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

        }

        private void getHomePageBanner()
        {
            if (homePageBanner != null)
            {
                bool hasMainIncentives = DataManager.Manager.hasMainIncentives();
                // Iterates from the end so RemoveAt does not shift entries that have not been
                // checked yet.
                for (int i = (homePageBanner.ads.Count - 1); i >= 0; i--)
                {
                    AdBanner ad = homePageBanner.ads[i];
                    if (ad.start_date != null)
                    {
                        // Removes an ad whose start date is in the future. Removes one whose end
                        // date has passed.
                        if (DateTime.Now < DateTime.Parse(ad.start_date))
                        {
                            homePageBanner.ads.RemoveAt(i);
                            continue;
                        }
                    }
                    if (ad.end_date != null)
                    {
                        if (DateTime.Now > DateTime.Parse(ad.end_date))
                        {
                            homePageBanner.ads.RemoveAt(i);
                            continue;
                        }
                    }
                    // has_premium ads need main incentives, and does_not_have_premium ads need
                    // their absence.
                    if (ad.has_premium)
                    {
                        if (!hasMainIncentives)
                        {
                            homePageBanner.ads.RemoveAt(i);
                            continue;
                        }
                    }
                    if (ad.does_not_have_premium)
                    {
                        if (hasMainIncentives)
                        {
                            homePageBanner.ads.RemoveAt(i);
                            continue;
                        }
                    }
                    if (ad.account_creation && DataManager.Manager.thisUser != null)
                    {
                        // Keeps the ad only if the user's creation time falls within the start and
                        // end bounds, both inclusive.
                        if (DateTime.Parse(DataManager.Manager.thisUser.data.results.created_at) < DateTime.Parse(ad.account_creation_start) || DateTime.Parse(DataManager.Manager.thisUser.data.results.created_at) > DateTime.Parse(ad.account_creation_end))
                        {
                            homePageBanner.ads.RemoveAt(i);
                            continue;
                        }
                    }
                }

                int index = 0;
                if(homePageBanner.ads.Count > 1){
                    Random rnd = new Random();
                    // The upper bound is exclusive, so with 3 ads the index is 0, 1 or 2. With
                    // exactly one ad it stays 0.
                    index = rnd.Next(0,homePageBanner.ads.Count);
                }

                if (homePageBanner.ads.Count > 0)
                {
                    AdBanner ad = homePageBanner.ads[index];
                    // The filtering ran on the background thread. The ImageView is only changed on
                    // the UI thread.
                    RunOnUiThread(() => SetupAddImage(ad));
                }
            }
        }

        private bool ShouldShowAd()
        {
            // True for 13 or fewer items. A null adapter gives false.
            return scoresAdapter?.ItemCount <= 13;
        }

        private void SetupAddImage(AdBanner ad)
        {
            // Checked again because the item count may have changed while the banner was being
            // fetched.
            if (ShouldShowAd())
            {
                adImage.Visibility = ViewStates.Visible;
                Bumptech.Glide.Glide.With(this).Load(ad.ad_image_url).Into(adImage);
            }
            else
            {
                adImage.Visibility = ViewStates.Gone;
            }
        }

        public void OnChanged(Java.Lang.Object games)
        {
            try
            {
                // A value of another type casts to null. Any exception from the adapter is logged
                // and not rethrown.
                scoresAdapter.SetGames(games as JavaList<GameCategory>);
            }
            catch (Exception exception)
            {
                Log.Debug("GameObserver", exception.Message);
            }
        }
    }
}
