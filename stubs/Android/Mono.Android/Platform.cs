// Stand-in for the rest of Mono.Android the app names: WebView (records the page asked for), Geocoder, Settings, ICU, telephony and media namespaces.
namespace Android.Webkit {
	public class WebView : ViewGroup {
		public WebView(Context c) : base(c) { }
		public WebView(Context c, IAttributeSet a) : base(c, a) { }
		public WebSettings Settings { get; } = new();
		public string Url { get; private set; }
		WebViewClient client;
		public void SetWebViewClient(WebViewClient c) => client = c;
		/// <summary>
		/// Unlike Android's WebView, which loads the page asynchronously and calls OnPageFinished
		/// later, this stub loads nothing and calls the client's OnPageFinished at once, inside
		/// LoadUrl.
		/// </summary>
		public void LoadUrl(string url) { Url = url; Dev.Current?.Record("webview", url); client?.OnPageFinished(this, url); }
		public void LoadData(string data, string mime, string enc) { Url = "data:" + mime; PageText = Plain(data); Dev.Current?.Record("webview", "data " + mime); }
		public void LoadDataWithBaseURL(string baseUrl, string data, string mime, string enc, string history) { Url = baseUrl; PageText = Plain(data); Dev.Current?.Record("webview", "data at " + baseUrl); }
		// No renderer: a page given as data shows as its text.
		string PageText;
		static string Plain(string html) => System.Text.RegularExpressions.Regex.Replace(System.Text.RegularExpressions.Regex.Replace(html ?? "", "<(script|style)[^>]*>.*?</\\1>|<[^>]+>", " ", System.Text.RegularExpressions.RegexOptions.Singleline), "\\s+", " ").Trim();
		internal override string ScreenText => Url == null ? null : "[page " + Url + "]" + (string.IsNullOrEmpty(PageText) ? "" : " \"" + PageText + "\"");
	}
	public class WebSettings : JObject {
		public bool JavaScriptEnabled { get; set; }
		public bool JavaScriptCanOpenWindowsAutomatically { get; set; }
		public bool BuiltInZoomControls { get; set; }
		public bool PluginsEnabled { get; set; }
		public void SetPluginState(PluginState s) { }
		public enum PluginState { On, OnDemand, Off }
	}
	public class WebViewClient : JObject {
		public virtual void OnPageFinished(WebView v, string url) { }
	}
}
namespace Android.Locations {
	public class Address : JObject { public string AdminArea { get; set; } }
	public class Location : JObject { }
	// No geocoding service here: every lookup answers no address.
	public class Geocoder : JObject {
		public Geocoder(Context c) { }
		public Geocoder(Context c, Java.Util.Locale l) { }
		public IList<Address> GetFromLocation(double lat, double lon, int max) => new List<Address>();
	}
}
namespace Android.Provider {
	public static class Settings {
		public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";
	}
}
namespace Android.Icu.Text {
	public class CaseMap : JObject { public class Title : JObject { } }
}
namespace Android.Icu.Util { public class TimeZone : JObject { } }
namespace Android.Telephony { public class TelephonyManager : JObject { public string NetworkCountryIso => "us"; public string SimCountryIso => "us"; } }
namespace Android.Telecom { public class TelecomManager : JObject { } }
namespace Android.Media { public class MediaPlayer : JObject { } }
namespace Android.Media.TV { public class TvContract : JObject { } }
namespace Xamarin.Jetbrains.Annotations { [AttributeUsage(AttributeTargets.All)] public sealed class NotNullAttribute : Attribute { } }
namespace Kotlin.Text { public static class StringsKt { } }
