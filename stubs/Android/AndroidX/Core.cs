// Stand-in for AndroidX.Core: ContextCompat/ActivityCompat and the other Compat helpers forward to the plain stand-in APIs.
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
namespace AndroidX.Core.App {
	public class ComponentActivity : global::Android.App.Activity { }
	public static class ActivityCompat {
		public static void RequestPermissions(global::Android.App.Activity a, string[] p, int code) => a.RequestPermissions(p, code);
		/// <summary>
		/// Always false here; on Android it returns true after the user has denied the permission
		/// without choosing not to be asked again.
		/// </summary>
		public static bool ShouldShowRequestPermissionRationale(global::Android.App.Activity a, string p) => false;
	}
	public class NotificationCompat {
		public class Builder : JObject {
			string title, text;
			public Builder(Context c, string channel) { }
			public Builder SetSmallIcon(int r) => this;
			public Builder SetContentTitle(string t) { title = t; return this; }
			public Builder SetContentText(string t) { text = t; return this; }
			public Builder SetAutoCancel(bool b) => this;
			public Builder SetContentIntent(PendingIntent p) => this;
			public Notification Build() => new Notification { Text = title + ": " + text };
		}
	}
}
namespace AndroidX.Core.Content {
	public static class ContextCompat {
		public static int GetColor(Context c, int id) => Android.Content.Res.Resources.ColorValue(id);
		public static Drawable GetDrawable(Context c, int id) => (c?.Resources ?? Android.Content.Res.Resources.System).GetDrawable(id);
		public static Permission CheckSelfPermission(Context c, string p) => Dev.Current?.Granted(p) == true ? Permission.Granted : Permission.Denied;
		public static void StartActivity(Context c, Intent i, Android.OS.Bundle o) => c.StartActivity(i);
		public static JObject GetSystemService(Context c, Java.Lang.Class t) => c.GetSystemService(t);
	}
	public class FileProvider : JObject { public static Android.Net.Uri GetUriForFile(Context c, string authority, Java.IO.File f) => Android.Net.Uri.Parse("content://" + authority + "/" + f.Path); }
}
namespace AndroidX.Core.Content.Resources { public static class ResourcesCompat { public static Typeface GetFont(Context c, int id) => Typeface.Default; public static Drawable GetDrawable(Android.Content.Res.Resources r, int id, Android.Content.Res.Resources.Theme t) => r.GetDrawable(id); public static int GetColor(Android.Content.Res.Resources r, int id, Android.Content.Res.Resources.Theme t) => r.GetColor(id); } }
namespace AndroidX.Core.Content.Res { public static class ResourcesCompat { public static Typeface GetFont(Context c, int id) => Typeface.Default; public static Drawable GetDrawable(Android.Content.Res.Resources r, int id, Android.Content.Res.Resources.Theme t) => r.GetDrawable(id); public static int GetColor(Android.Content.Res.Resources r, int id, Android.Content.Res.Resources.Theme t) => r.GetColor(id); } }
namespace AndroidX.Core.Graphics.Drawable {
	public static class DrawableCompat {
		public static void SetTint(Android.Graphics.Drawables.Drawable d, int c) => d?.SetTint(c);
	}
}
namespace AndroidX.Core.Graphics { public static class ColorUtils { public static int SetAlphaComponent(int c, int a) => (c & 0xFFFFFF) | (a << 24); } }
namespace AndroidX.Core.Text {
	public static class HtmlCompat {
		public const int FromHtmlModeLegacy = 0;
		/// <summary>
		/// The flags are ignored in this stub; HtmlCompat passes them on to the platform parser.
		/// </summary>
		public static ISpanned FromHtml(string html, int flags) => Html.FromHtml(html);
	}
}
namespace AndroidX.Core.View {
	/// <summary>
	/// Does nothing here; the real call decides whether window content fits inside the system bars.
	/// </summary>
	public static class WindowCompat { public static void SetDecorFitsSystemWindows(Window w, bool b) { } }
}
namespace AndroidX.Core.Widget {
	public class NestedScrollView : FrameLayout {
		public NestedScrollView(Context c) : base(c) { }
		public NestedScrollView(Context c, IAttributeSet a) : base(c, a) { }
	}
	public static class TextViewCompat {
		public const int AutoSizeTextTypeUniform = 1;
		/// <summary>
		/// Does nothing here, unlike TextViewCompat, which applies the given auto-size type.
		/// </summary>
		public static void SetAutoSizeTextTypeWithDefaults(TextView t, int type) { }
		public static void SetAutoSizeTextTypeUniformWithConfiguration(TextView t, int min, int max, int step, int unit) { }
	}
}
namespace AndroidX.Core.Location { public static class LocationManagerCompat { } }
