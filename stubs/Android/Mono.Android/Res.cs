// Stand-in for Mono.Android's Android.Content.Res, Android.Util and Android.Net.Uri: resource values from the app's Resources/values XML, Log into the host's log.
using System.Globalization;
using Android.Graphics;
using Android.Graphics.Drawables;
namespace Android.Content.Res {
	public enum UiMode { TypeMask = 15, TypeNormal = 1, TypeDesk = 2, TypeCar = 3, TypeTelevision = 4, TypeWatch = 6, NightMask = 48, NightNo = 16, NightYes = 32 }
	public enum Orientation { Undefined = 0, Portrait = 1, Landscape = 2 }
	public class Resources : JObject {
		internal static readonly Resources Instance = new();
		public static Resources System => Instance;
		static Host.ResourceTable R => Dev.Current?.Res;
		public DisplayMetrics DisplayMetrics { get; } = new();
		/// <summary>
		/// An id that is not in the resource table gives an empty string here, where Android throws
		/// Resources.NotFoundException; GetColor gives opaque black and GetBoolean gives false in
		/// the same case.
		/// </summary>
		public string GetString(int id) => R?.String(id) ?? "";
		public string GetString(int id, params JObject[] args) {
			var f = GetString(id);
			int i = 0;
			// Only %s, %d and %f, with or without an n$ position, are replaced, each by the
			// argument's ToString, and a missing argument becomes empty; Android applies Java's
			// full String.format, with widths, precision and other conversions.
			f = global::System.Text.RegularExpressions.Regex.Replace(f, @"%(\d+\$)?[sdf]", m => { int n = m.Groups[1].Success ? int.Parse(m.Groups[1].Value.TrimEnd('$')) - 1 : i++; return n < args.Length ? args[n]?.ToString() : ""; });
			return f;
		}
		public Color GetColor(int id) => new Color(ColorValue(id));
		internal static int ColorValue(int id) { var e = R?.Value("Color", id); return e == null ? unchecked((int)0xFF000000) : Color.ParseColor(R.Text(e.Value)).ToArgb(); }
		public float GetDimension(int id) {
			var v = R?.Value("Dimension", id)?.Value;
			return v == null ? 0 : TypedValue.Parse(R.Text(v), DisplayMetrics);
		}
		public bool GetBoolean(int id) => R?.Value("Boolean", id)?.Value == "true";
		public Drawable GetDrawable(int id) {
			var name = R?.Name("Drawable", id);
			// A layer-list: a LayerDrawable of its items, found by their android:id.
			if (name != null && R.Xml("drawable", name)?.Root is { Name.LocalName: "layer-list" } x) {
				var items = x.Elements("item").ToArray();
				return new LayerDrawable(items.Select(_ => new Drawable()).ToArray()) { Name = name, Ids = items.Select(i => R.RefId(Host.ResourceTable.Attr(i, "id"))).ToArray() };
			}
			return new Drawable { Name = name ?? R?.Name("Mipmap", id) };
		}
		public int GetIdentifier(string name, string type, string pkg) => R?.Id(type == "id" ? "Id" : char.ToUpperInvariant(type[0]) + type.Substring(1), name) ?? 0;
		public class NotFoundException : Java.Lang.RuntimeException { public NotFoundException(string m) : base(m) { } }
		public class Theme : JObject {
			public TypedArray ObtainStyledAttributes(int[] attrs) => new TypedArray(null);
			public TypedArray ObtainStyledAttributes(IAttributeSet s, int[] attrs, int a, int b) => new TypedArray(s);
		}
	}
	public class ColorStateList : JObject {
		public ColorStateList(int[][] states, int[] colors) { DefaultColor = colors.Length > 0 ? colors[colors.Length - 1] : 0; }
		public int DefaultColor { get; private set; }
		public static ColorStateList ValueOf(Color c) => new ColorStateList(new int[0][], new[] { c.ToArgb() });
	}
	// Attribute values of a view from its layout XML; everything else answers the default.
	public class TypedArray : JObject {
		readonly IAttributeSet set;
		internal TypedArray(IAttributeSet s) { set = s; }
		/// <summary>
		/// Always returns the default, whatever the layout says, where Android returns the
		/// attribute's value in pixels.
		/// </summary>
		public int GetDimensionPixelSize(int i, int d) => d;
	}
}
namespace Android.Util {
	public interface IAttributeSet {
		int AttributeCount { get; }
		string GetAttributeName(int i);
		string GetAttributeValue(int i);
		string GetAttributeValue(string ns, string name);
		int GetAttributeResourceValue(string ns, string name, int def);
		bool GetAttributeBooleanValue(string ns, string name, bool def);
		int GetAttributeIntValue(string ns, string name, int def);
	}
	public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }
	public class DisplayMetrics : JObject {
		public float Density { get; set; } = 1;
		public int WidthPixels { get; set; } = Dev.Current?.Television == true ? 1920 : 411;
	}
	public class TypedValue : JObject {
		public int Data { get; set; }
		/// <summary>
		/// Every unit other than Px is multiplied by Density here; Android scales Sp by the font
		/// scale and converts Pt, In and Mm through the screen's dpi.
		/// </summary>
		public static float ApplyDimension(ComplexUnitType u, float v, DisplayMetrics m) => u == ComplexUnitType.Px ? v : v * (m?.Density ?? 1);
		internal static float Parse(string s, DisplayMetrics m) {
			var n = new string(s.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
			return float.TryParse(n, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f * (s.EndsWith("px") ? 1 : m.Density) : 0;
		}
	}
	public static class Log {
		static int W(string level, string tag, string msg) { Dev.Current?.WriteLog(level + "/" + tag + ": " + msg); return 0; }
		static string F(string f, object[] a) { try { return a == null || a.Length == 0 ? f : string.Format(f, a); } catch (FormatException) { return f; } }
		public static int Debug(string tag, string msg) => W("D", tag, msg);
		public static int Debug(string tag, string f, params object[] a) => W("D", tag, F(f, a));
		public static int Info(string tag, string msg) => W("I", tag, msg);
		public static int Info(string tag, string f, params object[] a) => W("I", tag, F(f, a));
		public static int Warn(string tag, string msg) => W("W", tag, msg);
		public static int Warn(string tag, string f, params object[] a) => W("W", tag, F(f, a));
		public static int Error(string tag, string msg) => W("E", tag, msg);
		public static int Error(string tag, string f, params object[] a) => W("E", tag, F(f, a));
		public static int Error(string tag, Java.Lang.Throwable t, string msg) => W("E", tag, msg + " " + t);
	}
	public class SparseArray : JObject {
		readonly SortedDictionary<int, JObject> d = new();
		public JObject Get(int k) => d.TryGetValue(k, out var v) ? v : null;
		public void Put(int k, JObject v) => d[k] = v;
		public int Size() => d.Count;
	}
	public class SparseArray<T> : JObject {
		readonly SortedDictionary<int, T> d = new();
		public T Get(int k) => d.TryGetValue(k, out var v) ? v : default;
		public void Put(int k, T v) => d[k] = v;
		public void Append(int k, T v) => d[k] = v;
		public void Remove(int k) => d.Remove(k);
		public int Size() => d.Count;
		public void Clear() => d.Clear();
	}
}
namespace Java.Util.Regex {
}
namespace Android.Net {
	public class Uri : JObject, Android.OS.IParcelable {
		readonly string s;
		Uri(string s) { this.s = s; }
		public static Uri Parse(string s) => s == null ? null : new Uri(s);
		public static Uri FromParts(string scheme, string ssp, string fragment) => new Uri(scheme + ":" + ssp + (fragment == null ? "" : "#" + fragment));
		System.Uri U => System.Uri.TryCreate(s, UriKind.Absolute, out var u) ? u : null;
		public string Scheme => U?.Scheme;
		public string Path => U?.AbsolutePath;
		public string Query => U?.Query.TrimStart('?');
		public override string ToString() => s;
	}
	public class ConnectivityManager : JObject { public NetworkInfo ActiveNetworkInfo => new NetworkInfo(); }
	/// <summary>
	/// Always reports a connected network.
	/// </summary>
	public class NetworkInfo : JObject { public bool IsConnected => true; }
}
