/*
 * Shows the premium sales screen and starts purchases through the BillingManager held by
 * MainActivity, or a new one if MainActivity has none. OnCreate registers this fragment as the
 * manager's trial and purchase listener and queries owned subscriptions. OnViewCreated caches the
 * views. OnResume sends users who already have a subscription on to the sport picker, then fills
 * the screen with SetUI and attaches the click listeners. SetUI reads the manager's SKU details to
 * show a savings percentage, and reads DataManager's trial flags to choose between trial and
 * non-trial artwork.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.BillingClient.Api;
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
    public class BuyPremiumFragment : Fragment, BillingManager.IHasFreeTrialListener, IOnCompleteListener, BillingManager.IProductPurchasedListener, View.IOnClickListener
    {
        LinearLayout purchaseButton;
        private LinearLayout purchaseNFLPassButton;
        Button dismissButton;

        NavController navController;

        /// <summary>
        /// Stays null when the host activity is not MainActivity, because OnCreate returns early in
        /// that case; SetUI and OnResume reach it only through null-conditional access.
        /// </summary>
        BillingManager billingManager;
        private ImageView scrollingSalesImage;
        private ImageView logo;
        private ImageView trialLengthImage;
        private TextView afterTrialText;
        private BottomNavigationView bottomNav;
        private TextView bestValueLabel;
        private ImageView login;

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
            View view = inflater.Inflate(Resource.Layout.fragment_buy_premium, container, false);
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
            // The bottom navigation bar belongs to the host activity's layout, not to this
            // fragment's view, so it is looked up on Activity.
            bottomNav = Activity.FindViewById<BottomNavigationView>(Resource.Id.nav_view);
            bestValueLabel = view.FindViewById<TextView>(Resource.Id.bestValueLabel);
            login = view.FindViewById<ImageView>(Resource.Id.loginButton);

        }

        /// <summary>
        /// Fills in the savings label and the trial or non-trial artwork. Any exception is recorded
        /// to Crashlytics and swallowed, so a missing view or billing detail does not stop
        /// OnResume.
        /// </summary>
        private void SetUI()
        {
            try
            {
                // The savings label is changed only when SKU details exist and both the six-month
                // and the monthly SKU are found among them; otherwise it keeps its layout text.
                if (billingManager?.skuDetails != null)
                {
                    if (billingManager?.skuDetails?.Count > 0)
                    {
                        // Matches on the configured six-month id. The first match is used, and a
                        // null id matches nothing.
                        var sixMonthSKU = billingManager?.skuDetails?.Where(arg =>
                            billingManager?.sixMonthSubscription != null && arg.Sku.Equals(billingManager.sixMonthSubscription)).ToList();
                        SkuDetails sixMonthDetails = null;
                        if (sixMonthSKU != null && sixMonthSKU.Count > 0)
                        {
                            sixMonthDetails = sixMonthSKU[0];
                        }

                        var monthSKU = billingManager?.skuDetails?.Where(arg =>
                            billingManager?.monthlySubscriptionId != null && arg.Sku.Equals(billingManager.monthlySubscriptionId)).ToList();
                        SkuDetails monthSkuDetails = null;
                        if (monthSKU != null && monthSKU.Count > 0)
                        {
                            monthSkuDetails = monthSKU[0];
                        }

                        if (sixMonthDetails != null && monthSkuDetails != null)
                        {
                            // Prices are in micros. The cost of six monthly payments is compared
                            // with one six-month payment, and the difference is rounded to a whole
                            // percent. For example, a monthly price of 9,990,000 gives 59,940,000.
                            // A six-month price of 44,990,000 leaves 14,950,000, which is 24.94%.
                            // Adding 0.5 before the int cast makes it 25.
                            var sixMonthValue = monthSkuDetails.PriceAmountMicros * 6d;
                            var valuePct = (int)(((sixMonthValue - sixMonthDetails.PriceAmountMicros) /
                                                  sixMonthValue * 100) + 0.5);

                            bestValueLabel.Text = $"SAVE {valuePct}%";
                        }
                    }
                }

                if (DataManager.Manager.hasFreeTrial)
                {
                    // View changes are posted to the UI thread. If the fragment has no Activity,
                    // nothing is changed.
                    Activity?.RunOnUiThread(() =>
                    {
                        scrollingSalesImage.SetImageResource(Resource.Mipmap.sales_trial_scroller);
                        logo.Visibility = ViewStates.Visible;
                        trialLengthImage.Visibility = ViewStates.Visible;
                        afterTrialText.Visibility = ViewStates.Visible;

                        // Only 3 and 7 days have their own badge images. Any other length leaves
                        // the badge with the image it already had.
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
                    // Without a trial, the logo, badge and after-trial text are removed from the
                    // layout, and the plain scrolling artwork is shown.
                    Activity?.RunOnUiThread(() =>
                    {
                        logo.Visibility = ViewStates.Gone;
                        trialLengthImage.Visibility = ViewStates.Gone;
                        scrollingSalesImage.SetImageResource(Resource.Mipmap.scrolling);
                        afterTrialText.Visibility = ViewStates.Gone;
                    });
                }
            }
            catch (NullReferenceException nre)
            {
                FirebaseCrashlytics.Instance.RecordException(new Java.Lang.Throwable($"BuyPremiumFragment SetUI nre: {nre.Message}"));
            }
            catch (Exception er)
            {
                FirebaseCrashlytics.Instance.RecordException(new Java.Lang.Throwable($"BuyPremiumFragment SetUI error: {er.Message}"));
            }
        }
        
        public override void OnResume()
        {
            base.OnResume();
            // The NavController is found from this fragment's own view, so it is available only
            // once the view exists.
            navController = Navigation.FindNavController(this.View);
            // A user counts as subscribed when DataManager reports product 1000, or when a locally
            // stored subscription matches the monthly or six-month id. The method does not return
            // after navigating, so the rest of OnResume still runs.
            if (DataManager.Manager.hasProductWithId(1000) || Utils.CheckLocalSubscriptions("com.velridor.premium.core.monthly") ||
                Utils.CheckLocalSubscriptions("velridor.premium.6monthrecurring"))
            {
                navController.Navigate(Resource.Id.action_premiumOfferingsFragment_to_sportPickerTabFragment);
            }

            EventLogger.Logger.setCurrentScreen(Activity, "/salesview");
            this.bottomNav.Visibility = ViewStates.Visible;
            SetUI();
            
            // Listeners are attached on every resume. Views missing from the layout are skipped by
            // the null checks.
            purchaseButton?.SetOnClickListener(this);
            purchaseNFLPassButton?.SetOnClickListener(this);
            login?.SetOnClickListener(this);
            if (dismissButton != null) dismissButton.Visibility = ViewStates.Gone;
            // Owned subscriptions are queried again on each resume, in addition to the query made
            // in OnCreate.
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
        /// with the manager's id for that plan, CONSUMABLE buys the pass, and LOGIN opens the login
        /// screen. Any other tag, or a null one, does nothing.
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
                case "LOGIN":
                    navController.Navigate(Resource.Id.action_buyPremiumFragment_to_rGLoginFragment);
                    break;
                default:
                    break;
            }
        }
        
    }
}
