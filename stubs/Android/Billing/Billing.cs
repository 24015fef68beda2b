// Stand-in for Google Play Billing (Android.BillingClient.Api): the connection works; nothing is owned and no free trial is given unless a test sets it through BillingStandIn.
using System.Threading.Tasks;
namespace Android.Host {
	// Test-only: what Play Billing answers. Reset by every new Device; only a test's own call may set it.
	public static class BillingStandIn {
		internal static readonly HashSet<string> Owned = new();
		internal static readonly Dictionary<string, string> Trials = new();
		public static void SetOwnedForTest(params string[] productIds) { foreach (var p in productIds) Owned.Add(p); }
		public static void SetFreeTrialForTest(string productId, string period) => Trials[productId] = period;
		public static void ResetForTest() { Owned.Clear(); Trials.Clear(); }
	}
}
namespace Android.BillingClient.Api {
	using Android.Host;
	public enum BillingResponseCode { ServiceDisconnected = -1, Ok = 0, UserCancelled = 1, ServiceUnavailable = 2, BillingUnavailable = 3, ItemUnavailable = 4, DeveloperError = 5, Error = 6, ItemAlreadyOwned = 7, ItemNotOwned = 8 }
	public enum PurchaseState { UnspecifiedState = 0, Purchased = 1, Pending = 2 }
	public class BillingResult : JObject { public BillingResponseCode ResponseCode { get; internal set; } public string DebugMessage => ""; internal static BillingResult Of(BillingResponseCode c) => new() { ResponseCode = c }; }
	public interface IBillingClientStateListener { void OnBillingServiceDisconnected(); void OnBillingSetupFinished(BillingResult result); }
	public interface IPurchasesUpdatedListener { void OnPurchasesUpdated(BillingResult result, IList<Purchase> purchases); }
	// Every product answers the same made-up price.
	public class SkuDetails : JObject {
		/// <summary>
		/// Title and Description are the product id itself, and FreeTrialPeriod stays empty unless
		/// a test set one. Play returns the store listing's own text and trial period.
		/// </summary>
		internal SkuDetails(string sku, string type) { Sku = Title = Description = sku; Type = type; FreeTrialPeriod = BillingStandIn.Trials.TryGetValue(sku, out var t) ? t : ""; SubscriptionPeriod = type == "subs" ? "P1M" : ""; }
		public string Sku { get; } public string Type { get; } public string Title { get; } public string Description { get; } public string FreeTrialPeriod { get; } public string SubscriptionPeriod { get; }
		public string Price => "$9.99"; public long PriceAmountMicros => 9_990_000; public string PriceCurrencyCode => "USD"; public string IntroductoryPrice => "";
		public string OriginalJson => "{\"productId\":\"" + Sku + "\",\"type\":\"" + Type + "\"}";
	}
	public class Purchase : JObject {
		internal Purchase(string sku) { Skus = new List<string> { sku }; PurchaseToken = "standin-token-" + sku; }
		public IList<string> Skus { get; } public IList<string> Products => Skus; public string PurchaseToken { get; } public string OrderId => "GPA." + PurchaseToken;
		/// <summary>
		/// Every purchase reports Purchased, acknowledged and auto-renewing, whereas Play reports
		/// the real state, including Pending and unacknowledged purchases.
		/// </summary>
		public PurchaseState PurchaseState => PurchaseState.Purchased; public bool IsAcknowledged => true; public bool IsAutoRenewing => true;
		public string OriginalJson => "{\"productId\":\"" + Skus[0] + "\",\"purchaseToken\":\"" + PurchaseToken + "\"}";
		public class PurchasesResult : JObject { public IList<Purchase> PurchasesList { get; internal set; } public BillingResponseCode ResponseCode => 0; }
	}
	public class SkuDetailsParams : JObject {
		internal IList<string> Skus = new List<string>(); internal string Type;
		public static Builder NewBuilder() => new();
		public class Builder : JObject { readonly SkuDetailsParams p = new(); public Builder SetSkusList(IList<string> s) { p.Skus = s; return this; } public Builder SetType(string t) { p.Type = t; return this; } public SkuDetailsParams Build() => p; }
	}
	public class QueryPurchasesParams : JObject {
		internal string Type;
		public static Builder NewBuilder() => new();
		public class Builder : JObject { readonly QueryPurchasesParams p = new(); public Builder SetProductType(string t) { p.Type = t; return this; } public QueryPurchasesParams Build() => p; }
	}
	public class BillingFlowParams : JObject {
		internal SkuDetails Sku;
		public static Builder NewBuilder() => new();
		public class Builder : JObject { readonly BillingFlowParams p = new(); public Builder SetSkuDetails(SkuDetails s) { p.Sku = s; return this; } public BillingFlowParams Build() => p; }
	}
	public class AcknowledgePurchaseParams : JObject {
		public static Builder NewBuilder() => new();
		public class Builder : JObject { public Builder SetPurchaseToken(string t) => this; public AcknowledgePurchaseParams Build() => new(); }
	}
	public class QuerySkuDetailsResult { public BillingResult Result => BillingResult.Of(0); public IList<SkuDetails> SkuDetails { get; internal set; } }
	public class QueryPurchasesResult { public BillingResult Result => BillingResult.Of(0); public IList<Purchase> Purchases { get; internal set; } }
	public class BillingClient : JObject {
		public static class SkuType { public const string Inapp = "inapp", Subs = "subs"; }
		IPurchasesUpdatedListener updates;
		public bool IsReady { get; private set; }
		public static Builder NewBuilder(Context c) => new();
		static void R(string w) => Dev.Current?.Record("billing", w);
		static void Post(Action a) { if (Dev.Current == null) a(); else Dev.Current.Loop.Post(a); }
		public void StartConnection(IBillingClientStateListener l) { IsReady = true; R("connect"); Post(() => l.OnBillingSetupFinished(BillingResult.Of(0))); }
		public void EndConnection() { IsReady = false; R("end connection"); }
		public Task<QueryPurchasesResult> QueryPurchasesAsync(string type) { R("query purchases " + type); return Task.FromResult(new QueryPurchasesResult { Purchases = BillingStandIn.Owned.Select(s => new Purchase(s)).ToList<Purchase>() }); }
		public Task<QueryPurchasesResult> QueryPurchasesAsync(QueryPurchasesParams p) => QueryPurchasesAsync(p.Type);
		public Purchase.PurchasesResult QueryPurchases(string type) => new() { PurchasesList = QueryPurchasesAsync(type).Result.Purchases };
		/// <summary>
		/// Details come back for every requested id, known or not, with response Ok; Play leaves
		/// out ids it has no product for.
		/// </summary>
		public Task<QuerySkuDetailsResult> QuerySkuDetailsAsync(SkuDetailsParams p) { R("query details " + string.Join(",", p.Skus)); return Task.FromResult(new QuerySkuDetailsResult { SkuDetails = p.Skus.Select(s => new SkuDetails(s, p.Type)).ToList<SkuDetails>() }); }
		// The purchase sheet is shown as what would open; nobody pays here, so the flow ends cancelled.
		public BillingResult LaunchBillingFlow(Android.App.Activity a, BillingFlowParams p) {
			R("purchase flow " + p.Sku?.Sku);
			Dev.Current?.Show("would open: Google Play purchase " + p.Sku?.Sku);
			var u = updates;
			if (u != null) Post(() => u.OnPurchasesUpdated(BillingResult.Of(BillingResponseCode.UserCancelled), null));
			return BillingResult.Of(0);
		}
		/// <summary>
		/// Acknowledging changes nothing and always answers Ok.
		/// </summary>
		public Task<BillingResult> AcknowledgePurchaseAsync(AcknowledgePurchaseParams p) => Task.FromResult(BillingResult.Of(0));
		public class Builder : JObject {
			readonly BillingClient c = new();
			public Builder SetListener(IPurchasesUpdatedListener l) { c.updates = l; return this; }
			public Builder EnablePendingPurchases() => this;
			public BillingClient Build() => c;
		}
	}
}
