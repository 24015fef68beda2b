/*
 * Shows a sales screen whose artwork depends on the user's preferred sport, and starts purchases
 * through the BillingManager held by MainActivity, or a new one. OnCreate registers this fragment
 * with the manager and queries owned subscriptions. OnViewCreated caches the views. OnResume runs
 * SetUI, attaches the click listeners and queries subscriptions again. Unlike BuyPremiumFragment,
 * it shows no savings label, offers no login route and does not redirect users who are already
 * subscribed. SetUI also looks up the NavController through the activity's nav host.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Gms.Extensions;
using Android.Gms.Tasks;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.Navigation;
using Firebase.Crashlytics;
using Firebase.RemoteConfig;
using Google.Android.Material.BottomNavigation;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using VelriDor.Android.Billing;
using Object = Java.Lang.Object;

namespace VelriDor.Android.Classes.UI.Premium
{
    public class MatchupBuyPremiumFragment : Fragment, BillingManager.IHasFreeTrialListener, IOnCompleteListener, BillingManager.IProductPurchasedListener, View.IOnClickListener
    {
        LinearLayout purchaseButton;
        private LinearLayout purchaseNFLPassButton;
        Button dismissButton;

        NavController navController;

        /// <summary>
        /// Remains null when the host is not MainActivity, because OnCreate returns early in that
        /// case.
        /// </summary>
        BillingManager billingManager;
        private ImageView scrollingSalesImage;
        private ImageView logo;
        private ImageView trialLengthImage;
        private TextView afterTrialText;
        private BottomNavigationView bottomNav;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            if (Activity is not MainActivity mainActivity) return;

            //Gets the instance of the billing manager
            billingManager = mainActivity.billingManager ?? 
                             new BillingManager(Activity as AppCompatActivity); 

            //Assigns delegates
            billingManager.SetFreeTrialListener(this);
            billingManager.SetProductPurchasedListener(this);
            
            //Queries purchased subscriptions 
            billingManager.QueryPurchasedSubscriptions();
            
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_buy_premium_matchup, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            purchaseButton = view.FindViewById<LinearLayout>(Resource.Id.purchaseButton);
            purchaseNFLPassButton = view.FindViewById<LinearLayout>(Resource.Id.purchaseNFLPassButton);
            scrollingSalesImage = view.FindViewById<ImageView>(Resource.Id.scrollingSalesImage);
            afterTrialText = view.FindViewById<TextView>(Resource.Id.afterTrialText);
            dismissButton = view.FindViewById<Button>(Resource.Id.dismissButton);
            logo = view.FindViewById<ImageView>(Resource.Id.logo);
            trialLengthImage = view.FindViewById<ImageView>(Resource.Id.trialLengthImage);
            // The bottom navigation bar is part of the host activity's layout, so it is looked up
            // on Activity rather than on this fragment's view.
            bottomNav = Activity.FindViewById<BottomNavigationView>(Resource.Id.nav_view);

        }

        private void SetUI()
        {
            // A fixed background colour is set behind the sales image before either branch picks
            // the picture.
            scrollingSalesImage.SetBackgroundColor(Color.ParseColor("#191F3E"));
            if (DataManager.Manager.hasFreeTrial)
            {
                Activity.RunOnUiThread(() =>
                {
                    // Sport id 2 selects nhl_sales_scroller, ids 3 and 8 share
                    // nba_college_sales_banner, and any other id gets nfl_sales_scroller.
                    if (DataManager.Manager.PreferredSport.Id == 2)
                    {
                        scrollingSalesImage.SetImageResource(Resource.Mipmap.nhl_sales_scroller);
                    }
                    else if (DataManager.Manager.PreferredSport.Id == 3 ||
                             DataManager.Manager.PreferredSport.Id == 8)
                    {
                        scrollingSalesImage.SetImageResource(Resource.Mipmap.nba_college_sales_banner);
                    }
                    else
                    {
                        scrollingSalesImage.SetImageResource(Resource.Mipmap.nfl_sales_scroller);
                    }

                    logo.Visibility = ViewStates.Visible;
                    trialLengthImage.Visibility = ViewStates.Visible;
                    afterTrialText.Visibility = ViewStates.Visible;

                    // Only 3 and 7 days have badge images. Any other length leaves the badge with
                    // the image it already had.
                    switch (DataManager.Manager.freeTrialPeriodInDays)
                    {
                        case 3:
                            trialLengthImage.SetImageResource(Resource.Mipmap.three_day_free_trial);
                            break;
                        case 7:
                            trialLengthImage.SetImageResource(Resource.Mipmap.seven_day_free_trial);
                            break;
                    }
                });
            }
            else
            {
                // Without a trial, the logo, badge and after-trial text are hidden, but the
                // artwork is still chosen by sport with the same id mapping.
                Activity.RunOnUiThread(() =>
                {
                    logo.Visibility = ViewStates.Gone;
                    trialLengthImage.Visibility = ViewStates.Gone;
                    if (DataManager.Manager.PreferredSport.Id == 2)
                    {
                        scrollingSalesImage.SetImageResource(Resource.Mipmap.nhl_sales_scroller);
                    }
                    else if (DataManager.Manager.PreferredSport.Id == 3 ||
                             DataManager.Manager.PreferredSport.Id == 8)
                    {
                        scrollingSalesImage.SetImageResource(Resource.Mipmap.nba_college_sales_banner);
                    }
                    else
                    {
                        scrollingSalesImage.SetImageResource(Resource.Mipmap.nfl_sales_scroller);
                    }
                    afterTrialText.Visibility = ViewStates.Gone;
                });
            }

            // The NavController is looked up through the activity's nav_host_fragment on every
            // resume, rather than from this fragment's own view.
            if (Activity != null) navController = Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment);
        }

        public override void OnResume()
        {
            base.OnResume();
            
            EventLogger.Logger.setCurrentScreen(Activity, "/salesview");
            // The activity's bottom bar is shown again each time this screen resumes.
            this.bottomNav.Visibility = ViewStates.Visible;
            SetUI();
            
            // Listeners are attached on each resume. Buttons missing from the layout are skipped.
            purchaseButton?.SetOnClickListener(this);
            purchaseNFLPassButton?.SetOnClickListener(this);
            if (dismissButton != null) dismissButton.Visibility = ViewStates.Gone;
            // Owned subscriptions are queried again on each resume, besides the query made in
            // OnCreate.
            billingManager?.QueryPurchasedSubscriptions();
        }
        
       
        async void SetUpRemoteConfig()
        {
            var remoteConfig = FirebaseRemoteConfig.Instance;
            FirebaseRemoteConfigSettings configSettings = new FirebaseRemoteConfigSettings.Builder()
                .SetMinimumFetchIntervalInSeconds(60 * 60)
                .Build();

            remoteConfig.SetConfigSettingsAsync(configSettings);
            await remoteConfig.SetDefaultsAsync(Resource.Xml.firebase_default_config);
            await remoteConfig.FetchAndActivate();

            string buttonColorControl = remoteConfig.GetString("SalesButtonColor");
            
            if (!string.IsNullOrEmpty(buttonColorControl))
            {
                purchaseButton.SetBackgroundColor(Color.ParseColor("#" + buttonColorControl));
            }
        }

        public void OnComplete(global::Android.Gms.Tasks.Task task)
        {
            if (task.IsSuccessful)
            {
                _ = task.Result;
            }
        }

        public void hasFreeTrial(bool doesIt, int numberOfDays)
        {
        }

        public void ItemPurchaseVerified(bool successful)
        {
        }

        /// <summary>
        /// Routes a tap by the clicked view's Tag string. MONTHLY and 6_MONTHS start a purchase
        /// with the manager's id for that plan, and CONSUMABLE buys the pass. There is no LOGIN
        /// case here, so that tag, any other tag, or a null one does nothing.
        /// </summary>
        public void OnClick(View v)
        {
            var tag = v?.Tag?.ToString();

            switch (tag)
            {
                case "MONTHLY":
                    // Only the monthly choice logs a purchase_button_clicked event.
                    EventLogger.Logger.logEvent("purchase_button_clicked");
                    billingManager.MakePurchase(this.billingManager.monthlySubscriptionId);
                    break;
                case "CONSUMABLE":
                    this.billingManager.PurchaseNFLAccess();
                    break;
                case "6_MONTHS":
                    this.billingManager.MakePurchase(this.billingManager.sixMonthSubscription);
                    break;
                default:
                    break;
            }
        }
    }
}
