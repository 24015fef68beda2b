/*
 * Two shapes that flag whether ads show; the second also carries a link and separate image URLs
 * for iPhone and Android.
 */
namespace JallaTra.Core.Models
{
	public class ShowAdsObject
	{
		public bool showAds { get; set; }
	}

	public class ShowSharpsideAdsObject
	{
		public bool show_ads { get; set; }
		public string url { get; set; }
		public string iphone_ad_image_url { get; set; }
		public string android_ad_image_url { get; set; }
	}
}
