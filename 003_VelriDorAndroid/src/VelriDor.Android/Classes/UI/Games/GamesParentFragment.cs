/*
 * Shows a tabbed pager of sports with an optional promo strip and an optional banner ad above it.
 * The strip is loaded in a chain. checkGib downloads a JSON dictionary on a background task and
 * stores it on the UI thread. getGib then picks an entry by the user's saved state, getGibAdData
 * downloads that entry's banner, and setupGib fills the strip views and sets hasGib, which
 * SetupGibViews turns into visibility and pager padding. OnResume rebuilds the tabs and restores
 * the last tab, OnPause saves it and detaches the mediator, and selecting a tab may trigger a
 * store review prompt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.BottomNavigation;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using Google.Android.Material.Tabs;
using AndroidX.Fragment.App;
using AndroidX.Navigation; 
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using Microsoft.Maui;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using Plugin.StoreReview;
using JallaTra.Core.Models;
using static VelriDor.Android.EventLogger;
using AndroidX.Core.Content;
using System.Net.Http;
using Android.Content;
using Android.Net;
using Android.Graphics;
using Android.Graphics.Drawables;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content.Res;
using AndroidX.Core.Graphics;
using AndroidX.Navigation.Fragment;
using static Android.Content.ClipData;
using Color = Android.Graphics.Color;
using Context = Android.Content.Context;
using View = Android.Views.View;
using JallaTra.Core.Data;
using JallaTra.Core.Networking;

namespace VelriDor.Android.Classes.UI.Games
{
    /// <summary>
    /// Acts as the mediator's tab configuration strategy, so OnConfigureTab supplies each tab's
    /// title, and as the click listener for the account icon.
    /// </summary>
    public class GamesParentFragment : Fragment, TabLayoutMediator.ITabConfigurationStrategy, View.IOnClickListener
    {
        /// <summary>
        /// Not assigned anywhere in this class, so it keeps its default of false when passed to
        /// RequestReview.
        /// </summary>
        bool isTestMode; 
        TabLayout mTabLayout; 
        TabLayoutMediator tabMediator; 
        ViewPager2 mViewPager; 
        ScoresSportFragmentPager pagerAdapter;
        ImageView adImage;
        /// <summary>
        /// Filled by checkHomePageBanner and then pruned in place by getHomePageBanner, so after a
        /// fetch it holds only the ads that passed the filters.
        /// </summary>
        AdRoot homePageBanner = null;
        TextView gibAdSmallText; 
        TextView gibAdLargeText; 
        TextView gibAdButton;
        ConstraintLayout gibHolder;
        private NavController navController;
        ImageView account;
        SAOBannerObject saoBanner;
        /// <summary>
        /// Cleared after the first prompt, so one fragment instance asks for a review at most once.
        /// </summary>
        bool requestReview = true;
        /// <summary>
        /// Shared by all three JSON fetches in this class.
        /// </summary>
        private static Newtonsoft.Json.JsonSerializerSettings DefaultSerializerSettings = new Newtonsoft.Json.JsonSerializerSettings
        {
            ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver()
        };
        /// <summary>
        /// Keyed by upper-cased state code, with "XX" used as the fallback key; it stays null until
        /// checkGib's callback runs.
        /// </summary>
        private Dictionary<String, SAOGibObject> homePageGib;
        /// <summary>
        /// Written by setupGib and read by SetupGibViews; false hides the strip and removes the
        /// pager's bottom padding.
        /// </summary>
        private bool hasGib = false;
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;

            // Started before any view exists. If the download finishes first, its callback skips
            // getGib and the call in OnViewCreated picks the entry instead.
            checkGib();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_sports_page, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            mTabLayout = view.FindViewById<TabLayout>(Resource.Id.scoresSportTabs);
            mViewPager = view.FindViewById<ViewPager2>(Resource.Id.scoresFragmentPager);
            adImage = view.FindViewById<ImageView>(Resource.Id.adCell);
            gibAdButton = view.FindViewById<TextView>(Resource.Id.gibAdButton);
            gibAdSmallText = view.FindViewById<TextView>(Resource.Id.gibAdSmallText);
            gibAdLargeText = view.FindViewById<TextView>(Resource.Id.gibAdLargeText);
            gibHolder = view.FindViewById<ConstraintLayout>(Resource.Id.gibHolder);
            account = view.FindViewById<ImageView>(Resource.Id.account);

            // Without an AppCompatActivity, the toolbar, navController and promo selection are all
            // skipped for this view.
            var activity = Activity as AppCompatActivity;
            if (activity == null)
            {
                return;
            }

            var toolbar = view.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            activity.SetSupportActionBar(toolbar);
            activity.SupportActionBar.SetDisplayShowTitleEnabled(false);

            if (Activity != null)
            {
                // navController is used later by OnClick and by the promo button's click handler.
                this.navController = Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment);
            }

            // Covers the case where checkGib finished before the view existed; if the data has not
            // arrived yet, getGib returns at once and the download callback calls it later.
            getGib();
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            base.OnCreateOptionsMenu(menu, inflater);
            inflater.Inflate(Resource.Menu.scores_main_menu, menu);
        }
        

        void UpdateFavoritesButton()
        {
            var count = DataManager.Manager.getNumFavorites();
            Activity.RunOnUiThread(() =>
            {
            });
        }

        void SetupTabs()
        {
            Log.Debug(Class.SimpleName, "setting up tabs");

            // OnPause sets mViewPager to null, so on resume the pager is looked up again from the
            // view.
            if (mViewPager == null)
            {
                mViewPager = View.FindViewById<ViewPager2>(Resource.Id.scoresFragmentPager);
            }

            pagerAdapter = new ScoresSportFragmentPager(this);
            mViewPager.Adapter = pagerAdapter;

            // The two true arguments are autoRefresh and smoothScroll; Attach creates one tab per
            // adapter page and calls OnConfigureTab for each.
            this.tabMediator = new TabLayoutMediator(mTabLayout, mViewPager, true, true, this);
            this.tabMediator.Attach();

            // Must run after Attach, because the tabs it selects exist only from then on.
            SetupTabSelection();

            // Each selection checks the review counter. Once it passes 5 the review is requested,
            // then the event is logged and the counter is reset to 0 even if the request was
            // cancelled. For example, a count of 6 prompts and restarts the count at 0.
            mTabLayout.TabSelected += async (sender, args) =>
            {
                Log.Debug(Class.SimpleName, "tab selected");
                if (this.requestReview)
                {
                    if (ShouldPromptReview())
                    {
                        try
                        {
                            await CrossStoreReview.Current.RequestReview(this.isTestMode);
                        }
                        catch (TaskCanceledException e)
                        {
                            Console.WriteLine(e);
                        }
                        Logger.logEvent("review_requested");
                        Preferences.Set("UNIQUE_DAY_COUNT", 0);
                        this.requestReview = false;
                    }
                }
            };
        }
        public override void OnResume()
        {
            base.OnResume();

            if (Activity != null)
            {
                Activity.FindViewById<BottomNavigationView>(Resource.Id.nav_view).Visibility =
                    ViewStates.Visible;
            }

            // Built here rather than in OnViewCreated because OnPause detaches the mediator and
            // drops the pager reference.
            SetupTabs();
            // Applies whatever hasGib currently holds, which may already be set by an earlier
            // download.
            SetupGibViews();

            account?.SetOnClickListener(this);
        }

        public override void OnPause()
        {
            base.OnPause();
            // Read back by SetupTabSelection on the next resume.
            Preferences.Set("LAST_TAB_POSITION", mTabLayout.SelectedTabPosition);
            this.tabMediator.Detach();
            mViewPager = null;

            account?.SetOnClickListener(null);
        }

        bool ShouldPromptReview()
        {
            // Strictly greater than 5, so a count of 5 does not prompt and 6 does; the plugin must
            // also report that reviews are supported.
            return Preferences.Get("UNIQUE_DAY_COUNT", 0) > 5 &&
                   CrossStoreReview.IsSupported;
        }

        void SetupGibViews()
        {
            Activity.RunOnUiThread(() =>
            {
                if (hasGib)
                {
                    // 80dp of bottom padding keeps the last pager content from sitting under the
                    // visible strip.
                    var padding = (int)Utils.ConvertDpToPx(Activity, 80);
                    mViewPager.SetPadding(0, 0, 0, padding);
                    gibHolder.Visibility = ViewStates.Visible;
                    adImage.Visibility = ViewStates.Visible;
                    gibAdButton.Visibility = ViewStates.Visible;
                    gibAdSmallText.Visibility = ViewStates.Visible;
                    gibAdLargeText.Visibility = ViewStates.Visible;
                }
                else
                {
                    mViewPager.SetPadding(0, 0, 0, 0);
                    gibHolder.Visibility = ViewStates.Gone;
                    adImage.Visibility = ViewStates.Gone;
                    gibAdButton.Visibility = ViewStates.Gone;
                    gibAdSmallText.Visibility = ViewStates.Gone;
                    gibAdLargeText.Visibility = ViewStates.Gone;
                }
            });
        }

        void SetupTabSelection()
        {
            var lastPosition = Preferences.Get("LAST_TAB_POSITION", 0);
            // A saved position is applied only if it differs from the current tab and is below
            // TabCount. For example, a saved 3 with only 2 tabs leaves the selection unchanged.
            if (mTabLayout.SelectedTabPosition != lastPosition && lastPosition < mTabLayout.TabCount)
            {
                mTabLayout.GetTabAt(lastPosition).Select();
                // false switches pages without the scroll animation.
                mViewPager.SetCurrentItem(lastPosition, false);
            }
        }


        void getHomePageBanner()
        {
            if(homePageBanner != null)
            {

                var hasMainIncentives = DataManager.Manager.hasMainIncentives();

                // Runs from the end toward the start, so RemoveAt does not shift items that have
                // not been visited yet.
                for(int i = homePageBanner.ads.Count - 1; i >= 0; i--)
                {
                    var ad = homePageBanner.ads[i];
                    var isIntersitial = ad.is_interstitial;
                    // Removes ads that have not started yet or have already ended, ads that need
                    // premium when the user lacks it, and ads for non-premium users when the user
                    // has it. DateTime.Parse throws on a malformed date.
                    if(ad.start_date != null && DateTime.Now < DateTime.Parse(ad.start_date))
                    {
                        homePageBanner.ads.RemoveAt(i);
                        continue;
                    }
                    else if(ad.end_date != null && DateTime.Now > DateTime.Parse(ad.end_date))
                    {
                        homePageBanner.ads.RemoveAt(i);
                        continue;
                    }
                    else if(ad.has_premium && !hasMainIncentives)
                    {
                        homePageBanner.ads.RemoveAt(i);
                        continue;
                    }
                    else if (ad.does_not_have_premium && hasMainIncentives)
                    {
                        homePageBanner.ads.RemoveAt(i);
                        continue;
                    }

                    // When account_creation is set and a user is loaded, the ad is kept only if
                    // the user's created_at falls inside the start–end window, with both ends
                    // inclusive.
                    if (ad.account_creation && DataManager.Manager.thisUser != null)
                    {
                        if(DateTime.Parse(DataManager.Manager.thisUser.data.results.created_at) < DateTime.Parse(ad.account_creation_start) || DateTime.Parse(DataManager.Manager.thisUser.data.results.created_at) > DateTime.Parse(ad.account_creation_end))
                        {
                            homePageBanner.ads.RemoveAt(i);
                            continue;
                        }
                    }
                }

                // Random.Next has an exclusive upper bound, so with 3 remaining ads the index is
                // 0, 1 or 2; a single ad always uses index 0.
                int bannerPosition = 0;
                if(homePageBanner.ads.Count > 1)
                {
                    Random r = new Random();
                    bannerPosition = r.Next(0, homePageBanner.ads.Count);
                }

                // If every ad was filtered out, adImage is left untouched.
                if(homePageBanner.ads.Count > 0)
                {
                    AdBanner ad = homePageBanner.ads[bannerPosition];
                    SetupAddImage(ad);
                }


            }
        }

        void SetupAddImage(AdBanner ad)
        {
            // Glide loads the image into adImage asynchronously.
            Glide.With(Activity).Load(ad.ad_image_url).Into(adImage);

            adImage.Click += (sender, args) => {
                // The first five clicks raise the counter from 0 to 5. From the sixth click on,
                // the counter stays at 5 and OLS_USER is set to true instead.
                var click_count = Preferences.Get("WEB_BANNER_CLICK_COUNT", 0);

                if (click_count < 5)
                {
                    Preferences.Set("WEB_BANNER_CLICK_COUNT", click_count + 1);
                }
                else
                {
                    Preferences.Set("OLS_USER", true);
                }

                // The browser opens only for a non-null, non-empty URL; the click is counted
                // either way.
                if (ad.url != null && !ad.url.Equals(""))
                {
                    var urlString = ad.url;
                    var intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(urlString));
                    StartActivity(intent);
                }
            };
            
        }

        public void checkHomePageBanner()
        {
            string json;

            // Unlike the two other fetches, this request runs on the caller's thread, and
            // GetResponse blocks until the server answers.
            var request = (HttpWebRequest)WebRequest.Create(ServerAddress.Map("https://banners.example/homepage-banner.json"));

            request.ContentType = "application/json";
            request.Method = "GET";

            try
            {
                using (var streamReader = new StreamReader(request.GetResponse().GetResponseStream()))
                {
                    json = streamReader.ReadToEnd();
                    // A body containing "error" anywhere is ignored, and homePageBanner keeps its
                    // previous value.
                    if (!json.Contains("error"))
                    {
                        var tmpHomePageBanner = JsonConvert.DeserializeObject<AdRoot>(json, DefaultSerializerSettings);
                        homePageBanner = tmpHomePageBanner;
                        getHomePageBanner();
                    }
                        
                }
            }
            catch (Exception e)
            {

            }
        }

        private void getGibAdData(String path)
        {
            string json;

            // The path from getSAOAuthCreative is used as is, without going through
            // ServerAddress.Map.
            var request = (HttpWebRequest)WebRequest.Create(path);

            request.ContentType = "application/json";
            request.Method = "GET";

            // The download and parse run on a background task, and the result is applied on the UI
            // thread. If the fragment is no longer attached, Activity is null and the result is
            // dropped.
            Task.Run(() =>
            {
                try
                {
                    using (var streamReader = new StreamReader(request.GetResponse().GetResponseStream()))
                    {
                        json = streamReader.ReadToEnd();
                        var tmpSaoBanner = JsonConvert.DeserializeObject<SAOBannerObject>(json, DefaultSerializerSettings);
                        Activity?.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Any exception thrown while applying the banner is caught here,
                                // including Color.ParseColor rejecting a color string.
                                saoBanner = tmpSaoBanner;
                                setupGib(saoBanner);
                            }
                            catch (Exception)
                            {

                            }
                        });

                    }
                }
                catch (Exception e)
                {

                }
            });
        }

        private void setupGib(SAOBannerObject saoBanner)
        {
            // Returns before SetupGibViews, so clearing hasGib here only affects the views on the
            // next OnResume.
            if (saoBanner?.urls == null)
            {
                hasGib = false;
                return;
            }

            string? destination = null;

            string sport = "";
            string game = "";

            // The "sao-app" entry is a colon-separated destination. For example, "matchup:a:b"
            // gives sport "a" and game "b", and "premium:a" gives sport "a".
            saoBanner.urls.TryGetValue("sao-app", out destination);
            if (destination == null || destination.Equals(""))
            {
                hasGib = false;
                return;
            }
                

            if (destination.ToLower().Contains("matchup"))
            {
                var params2 = destination.Split(":").ToList();
                if(params2.Count > 2)
                {
                    sport = params2[1];
                    game = params2[2];
                }
            }

            // Both checks match case-insensitive substrings, so a destination containing both
            // words passes through both blocks, and the second block overwrites sport.
            if (destination.ToLower().Contains("premium"))
            {
                var params2 = destination.Split(":").ToList();
                if (params2.Count > 1)
                {
                    sport = params2[1];
                }
            }

            // Set before the views are styled, so hasGib stays true even if a color parse later
            // throws.
            hasGib = true;

            adImage.SetBackgroundColor(Color.ParseColor(saoBanner.cntbkgcolor));
            gibAdSmallText.Text = saoBanner.smtextval; 
            gibAdLargeText.Text = saoBanner.lgtextval;
            gibAdButton.Text = saoBanner.btntextval;
            Drawable gibButton = ContextCompat.GetDrawable(Context, Resource.Drawable.rounded_button);
            gibButton.SetTint((int)Color.ParseColor(saoBanner.btncolor));
            gibAdButton.SetBackgroundDrawable(gibButton); 
            // On click, the destination is checked in this order: salesview, matchup, premium,
            // browser. The first match navigates and returns, and a destination matching none does
            // nothing.
            gibAdButton.Click += (sender, args) => {


                if (destination.ToLower().Contains("salesview"))
                {
                    navController.Navigate(Resource.Id.gamesToBuyPremiumFragment);
                    return;
                }
                    
                if(destination.ToLower().Contains("matchup"))
                {
                    var b = new Bundle();
                    b.PutString("SPORT_DETAIL", sport);
                    b.PutString("GAME_DETAIL", game);
                    b.PutInt("START_TAB_KEY", 4);
                    navController.Navigate(Resource.Id.gamesGamesHomeFragment, b);
                    return;
                }

                if(destination.ToLower().Contains("premium"))
                {
                    var b = new Bundle();
                    b.PutString("SCROLL_TO_SPORT_KEY", sport);
                    navController.Navigate(Resource.Id.gamesPremiumFragment, b); 
                    return;
                }

                if (destination.ToLower().Contains("browser"))
                {
                    // The "browser:" prefix is removed with a case-sensitive Replace, and the rest
                    // is parsed as the URI to open.
                    String urlString = destination.Replace("browser:", "");
                    var intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(urlString));
                    StartActivity(intent);
                    return;
                }
            };
            
            // Colors may arrive in short form, so they are expanded before parsing.
            var buttonColor = FormatColor(saoBanner.btntext);
            gibAdButton.SetTextColor(Color.ParseColor(buttonColor));

            var smallText = FormatColor(saoBanner.smtext);
            gibAdSmallText.SetTextColor(Color.ParseColor(smallText));

            var largeText = FormatColor(saoBanner.lgtext);
            gibAdLargeText.SetTextColor(Color.ParseColor(largeText));
            // Applies the padding and visibility now that hasGib is true.
            SetupGibViews();

        }

        String FormatColor(String color)
        {
            // A short value is treated as "#rgb" and each digit is doubled, so "#abc" becomes
            // "#aabbcc". Strings shorter than 4 characters make Substring throw, and a null color
            // throws on Length.
            if (color.Length < 6)
            {
                var f = color.Substring(1, 1);
                var s = color.Substring(2, 1);
                var t = color.Substring(3, 1);
                color = "#"+f+f+s+s+t+t;
            }
            return color;
        } 

        private void getGib()
        { 
            // Returns until checkGib's callback has stored the dictionary.
            if (homePageGib == null)
            {
                return;
            }
                

            SAOGibObject? selectedAd = null; 

            // The saved state is upper-cased and used as the key. A missing state, a missing entry
            // or an inactive entry all fall back to "XX".
            var userState = Preferences.Get("STATE", "");
            if (userState != null && !userState.Equals(""))
            {
                homePageGib.TryGetValue(userState.ToUpper(), out selectedAd);
                if (selectedAd != null)
                {
                    if(selectedAd.active == false)
                    {
                        homePageGib.TryGetValue("XX", out selectedAd);
                    }
                }
                else
                {
                    homePageGib.TryGetValue("XX", out selectedAd);
                }
            }
            else
            {
                homePageGib.TryGetValue("XX", out selectedAd);
            }

            // If the fallback entry is also missing or inactive, nothing is shown and hasGib keeps
            // its current value.
            if (selectedAd == null)
            {
                return;
            }
                

            if (selectedAd != null)
            {
                if (!selectedAd.active)
                    return;
            }

            // content holds space-separated IDs, and DataManager chooses the creative from them.
            List<String> adContentIDs = selectedAd.content.Split(" ").ToList();
            var returnedGib = DataManager.Manager.getSAOAuthCreative(adContentIDs);
            // The banner is fetched only when the returned creative has a non-null, non-empty path
            // and hasPath is true.
            if (returnedGib != null && returnedGib.path != null && returnedGib.hasPath)
            {
                if (!returnedGib.path.Equals(""))
                {
                    getGibAdData(returnedGib.path);
                }
            }

        }

        public void checkGib()
        {
            string json;

            // Unlike checkHomePageBanner, this request runs on a background task and does not
            // block the UI thread.
            var request = (HttpWebRequest)WebRequest.Create(ServerAddress.Map("https://banners.example/mobile-gib.json"));

            request.ContentType = "application/json";
            request.Method = "GET";

            Task.Run(() =>
            {
                try
                {
                    using (var streamReader = new StreamReader(request.GetResponse().GetResponseStream()))
                    {
                        json = streamReader.ReadToEnd();
                        if (!json.Contains("error"))
                        {
                            var tmpHomePageGib = JsonConvert.DeserializeObject<Dictionary<String, SAOGibObject>>(json, DefaultSerializerSettings);
                            Activity?.RunOnUiThread(() =>
                            {
                                homePageGib = tmpHomePageGib;
                                // View is null before OnCreateView or after the view is destroyed;
                                // in the first case, OnViewCreated calls getGib itself.
                                if (View != null)
                                {
                                    getGib();
                                }
                            });
                        }
                    }
                }
                catch (Exception e)
                {

                }
            });
        }

        public void OnConfigureTab(TabLayout.Tab tab, int position)
        {
            // Indexes SAOHomeSports by page position, so the list needs at least as many entries
            // as the pager has pages, or the lookup throws.
            tab.SetText(DataManager.Manager.SAOHomeSports[position].Hashtag);
        }

        public void OnClick(View? v)
        {
            // Only the "FAVORITES" and "ACCOUNT" tags navigate; any other tag, or a null view,
            // does nothing.
            var tag = v?.Tag?.ToString();
            if (tag == "FAVORITES")
            {
                navController.Navigate(Resource.Id.gamesMyBetsFragment);
            }
            else if (tag == "ACCOUNT")
            {
                navController.Navigate(Resource.Id.gamesAccountFragment);
            }
        }


    }
}
