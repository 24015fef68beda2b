// Stand-in for Plugin.StoreReview: a review request is recorded; no store is opened.
using System.Threading.Tasks;
namespace Plugin.StoreReview {
	public interface IStoreReview { Task<ReviewStatus> RequestReview(bool testMode); void OpenStoreReviewPage(string appId); }
	public enum ReviewStatus { Unknown, Succeeded, Error, Canceled }
	public static class CrossStoreReview {
		public static bool IsSupported => true;
		public static IStoreReview Current { get; } = new Impl();
		sealed class Impl : IStoreReview {
			public Task<ReviewStatus> RequestReview(bool testMode) { Dev.Current?.Record("storereview", "request review"); return Task.FromResult(ReviewStatus.Succeeded); }
			/// <summary>
			/// Only shows a line here; the real plugin opens the app's store page.
			/// </summary>
			public void OpenStoreReviewPage(string appId) => Dev.Current?.Show("would open: store page " + appId);
		}
	}
}
