/*
 * Wraps one Play Billing client for an activity. Construction builds the client with this object
 * as its purchase listener, and EstablishConnection starts it. On a successful setup, the two
 * premium subscription SKUs are queried, the free-trial listener is told whether either has a
 * trial, and owned subscriptions are optionally rechecked. A purchase looks up the SKU's details
 * and launches the Play flow. OnPurchasesUpdated then acknowledges new purchases, refreshes the
 * stored subscription flag and reports the result. The IS_SUBSCRIPTION_ACTIVE preference is the
 * only value this code persists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.BillingClient.Api;
using Android.Content;
using Android.Util;
using AndroidX.AppCompat.App;
using JallaTra.Core.Data;

namespace VelriDor.Android.Billing
{
    /// <summary>Google Play purchases: the premium subscriptions, NFL access and single-game picks.</summary>
    public class BillingManager : Java.Lang.Object, IBillingClientStateListener, IPurchasesUpdatedListener
    {
        public interface IHasFreeTrialListener
        {
            void hasFreeTrial(bool doesIt, int numberOfDays);
        }

        public interface IProductPurchasedListener
        {
            void ItemPurchaseVerified(bool successful);
        }

        public const string NFL_ACCESS_ID = "sao.nflaccess.consumable";
        public const string SINGLE_GAME_ID = "sao.singlegamepicks.consumable";

        public string monthlySubscriptionId = DataManager.PREMIUM_MONTHLY_SKU;
        public string sixMonthSubscription = DataManager.PREMIUM_SIX_MONTH_SKU;
        public IList<SkuDetails> skuDetails;

        readonly Activity activity;
        readonly bool queryPurchasesOnConnect;
        readonly BillingClient billingClient;
        IHasFreeTrialListener freeTrialListener;
        IProductPurchasedListener productPurchasedListener;

        /// <summary>
        /// The short form uses the activity as its context, skips the purchase query on connect and
        /// starts with no listeners; the setters below can add them later.
        /// </summary>
        public BillingManager(AppCompatActivity activity) : this(activity, false, null, null, activity)
        {
        }

        public BillingManager(Activity activity, bool queryPurchasesOnConnect, IHasFreeTrialListener freeTrialListener, IProductPurchasedListener productPurchasedListener, Context context)
        {
            this.activity = activity;
            this.queryPurchasesOnConnect = queryPurchasesOnConnect;
            this.freeTrialListener = freeTrialListener;
            this.productPurchasedListener = productPurchasedListener;
            // The billing library refuses to build a client unless EnablePendingPurchases is
            // called first.
            billingClient = BillingClient.NewBuilder(context).SetListener(this).EnablePendingPurchases().Build();
        }

        public void SetFreeTrialListener(IHasFreeTrialListener listener) => freeTrialListener = listener;

        public void SetProductPurchasedListener(IProductPurchasedListener listener) => productPurchasedListener = listener;

        public void EstablishConnection()
        {
            // Only a client that is not ready is started, so repeated calls after setup do
            // nothing.
            if (!billingClient.IsReady)
            {
                billingClient.StartConnection(this);
            }
        }

        public void SetupBillingClient() => EstablishConnection();

        public void EndConnection() => billingClient.EndConnection();

        /// <summary>
        /// This only logs and does not reconnect. A later purchase, which calls
        /// EstablishConnection, starts the client again.
        /// </summary>
        public void OnBillingServiceDisconnected()
        {
            Log.Debug(nameof(BillingManager), "billing service disconnected");
        }

        /// <summary>
        /// This is async void because it is a listener callback. A setup result other than Ok stops
        /// here, and no listener is told anything.
        /// </summary>
        public async void OnBillingSetupFinished(BillingResult result)
        {
            if (result.ResponseCode != BillingResponseCode.Ok)
            {
                return;
            }
            skuDetails = await QueryDetails(BillingClient.SkuType.Subs, monthlySubscriptionId, sixMonthSubscription);
            // Any SKU with a non-empty FreeTrialPeriod counts as a trial. With none, the listener
            // gets false and 0 days.
            var trial = skuDetails.FirstOrDefault(arg => !string.IsNullOrEmpty(arg.FreeTrialPeriod));
            freeTrialListener?.hasFreeTrial(trial != null, TrialDays(trial?.FreeTrialPeriod));
            if (queryPurchasesOnConnect)
            {
                await QueryPurchasedSubscriptionsAsync();
            }
        }

        /// <summary>Days of an ISO 8601 trial period such as "P7D" or "P1W".</summary>
        static int TrialDays(string period)
        {
            // The leading P and the trailing unit are stripped: "P7D" gives 7, "P1W" gives 7 and
            // "P1M" gives 30. A compound period such as "P1W3D" leaves "1W3", which fails to parse
            // and gives 0. Any unit letter not listed counts as days.
            if (string.IsNullOrEmpty(period) || period.Length < 3 || !int.TryParse(period.Substring(1, period.Length - 2), out int count))
            {
                return 0;
            }
            switch (period[period.Length - 1])
            {
                case 'W': return count * 7;
                case 'M': return count * 30;
                case 'Y': return count * 365;
                default: return count;
            }
        }

        async Task<IList<SkuDetails>> QueryDetails(string type, params string[] skus)
        {
            var skuParams = SkuDetailsParams.NewBuilder().SetSkusList(skus.ToList()).SetType(type).Build();
            var result = await billingClient.QuerySkuDetailsAsync(skuParams);
            // A null result or null list becomes an empty list, so callers can use FirstOrDefault
            // without null checks.
            return result?.SkuDetails ?? new List<SkuDetails>();
        }

        /// <summary>Whether this device's Play account holds a premium subscription, kept as IS_SUBSCRIPTION_ACTIVE.</summary>
        public async Task QueryPurchasedSubscriptionsAsync()
        {
            var result = await billingClient.QueryPurchasesAsync(BillingClient.SkuType.Subs);
            // Only a purchase in the Purchased state that holds either premium SKU counts. A null
            // result or null purchase list gives false through the == true comparison.
            bool active = result?.Purchases?.Any(arg => arg.PurchaseState == PurchaseState.Purchased
                                                        && (arg.Skus.Contains(monthlySubscriptionId) || arg.Skus.Contains(sixMonthSubscription))) == true;
            Microsoft.Maui.Storage.Preferences.Set("IS_SUBSCRIPTION_ACTIVE", active);
        }

        /// <summary>
        /// Fire-and-forget: the task is discarded, so the caller never sees its failures.
        /// </summary>
        public void QueryPurchasedSubscriptions() => _ = QueryPurchasedSubscriptionsAsync();

        public Task<IList<SkuDetails>> QueryPurchasedInAppProducts() => QueryDetails(BillingClient.SkuType.Inapp, SINGLE_GAME_ID);

        public void MakePurchase(string sku) => _ = Purchase(BillingClient.SkuType.Subs, sku);

        public void PurchaseNFLAccess() => _ = Purchase(BillingClient.SkuType.Inapp, NFL_ACCESS_ID);

        /// <summary>
        /// sport and gameId are only logged; every game buys the same single-game SKU.
        /// </summary>
        public void PurchaseSingleGameAccess(string sport, string gameId)
        {
            Log.Debug(nameof(BillingManager), $"single game picks for {sport}/{gameId}");
            _ = Purchase(BillingClient.SkuType.Inapp, SINGLE_GAME_ID);
        }

        async Task Purchase(string type, string sku)
        {
            // EstablishConnection only starts connecting and does not wait for setup to finish.
            EstablishConnection();
            var details = (await QueryDetails(type, sku)).FirstOrDefault();
            if (details == null)
            {
                // An SKU with no details is reported to the listener as a failed purchase, and the
                // Play flow is not opened.
                productPurchasedListener?.ItemPurchaseVerified(false);
                return;
            }
            billingClient.LaunchBillingFlow(activity, BillingFlowParams.NewBuilder().SetSkuDetails(details).Build());
        }

        public async void OnPurchasesUpdated(BillingResult result, IList<Purchase> purchases)
        {
            // purchased is true only when the result is Ok and at least one purchase is in the
            // Purchased state. Cancellations, errors and lists with none purchased give false.
            bool purchased = result.ResponseCode == BillingResponseCode.Ok && purchases != null && purchases.Any(arg => arg.PurchaseState == PurchaseState.Purchased);
            if (purchased)
            {
                foreach (var purchase in purchases.Where(arg => !arg.IsAcknowledged))
                {
                    // Each unacknowledged purchase is acknowledged in turn, one awaited call at a
                    // time, before the subscription flag is refreshed.
                    await billingClient.AcknowledgePurchaseAsync(AcknowledgePurchaseParams.NewBuilder().SetPurchaseToken(purchase.PurchaseToken).Build());
                }
                await QueryPurchasedSubscriptionsAsync();
            }
            // The listener is told on every update, with false for anything other than a completed
            // purchase.
            productPurchasedListener?.ItemPurchaseVerified(purchased);
        }
    }
}
