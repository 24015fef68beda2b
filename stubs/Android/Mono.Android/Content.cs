// Stand-in for Mono.Android's Android.Content: Context (resources, services, preferences, activity starts via the host), Intent, SharedPreferences.
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
namespace Android.Content {
	public enum FileCreationMode { Private = 0, Append = 32768, MultiProcess = 4 }
	[Flags] public enum ActivityFlags { NewTask = 268435456, ClearTop = 67108864, ClearTask = 32768, SingleTop = 536870912, NoHistory = 1073741824, NoAnimation = 65536, GrantReadUriPermission = 1, ReorderToFront = 131072 }
	public abstract class Context : JObject {
		public const string NotificationService = "notification", UiModeService = "uimode", ClipboardService = "clipboard", InputMethodService = "input_method",
			ConnectivityService = "connectivity", LayoutInflaterService = "layout_inflater", VibratorService = "vibrator", 			WindowService = "window", PowerService = "power";
		internal static Host.Device D => Dev.Current;
		public virtual Resources Resources => Resources.Instance;
		public virtual Context ApplicationContext => D?.App;
		public virtual string PackageName => D?.PackageName ?? "com.velridor.mobile";
		public virtual Resources.Theme Theme => new Resources.Theme();
		public Looper MainLooper => Looper.MainLooper;
		public Java.IO.File FilesDir => new Java.IO.File(D?.DataDir ?? ".");
		public Java.IO.File CacheDir => new Java.IO.File(System.IO.Path.Combine(D?.DataDir ?? ".", "cache"));
		public string GetString(int id) => Resources.GetString(id);
		public string GetString(int id, params JObject[] args) => Resources.GetString(id, args);
		public Color GetColor(int id) => Resources.GetColor(id);
		public Drawable GetDrawable(int id) => Resources.GetDrawable(id);
		public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs) => new TypedArray(set);
		public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defAttr, int defRes) => new TypedArray(set);
		public TypedArray ObtainStyledAttributes(int[] attrs) => new TypedArray(null);
		public TypedArray ObtainStyledAttributes(int style, int[] attrs) => new TypedArray(null);
		public virtual JObject GetSystemService(string name) => D?.Service(name);
		public JObject GetSystemService(Java.Lang.Class c) => D?.Service(c.Type.Name);
		public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => new Host.SharedPrefs(name);
		public virtual void StartActivity(Intent intent) => D?.StartActivity(this, intent, -1);
		/// <summary>
		/// The options bundle is dropped here, while Android applies it to the launch.
		/// </summary>
		public virtual void StartActivity(Intent intent, Bundle options) => StartActivity(intent);
		public void StartActivity(Type activity) => StartActivity(new Intent(this, activity));
		public Permission CheckSelfPermission(string p) => D?.Granted(p) == true ? Permission.Granted : Permission.Denied;
	}
	public class ContextWrapper : Context {
		public ContextWrapper(Context b) { BaseContext = b; }
		/// <summary>
		/// The base context is only stored, and no call is passed on to it, unlike Android's
		/// ContextWrapper, which delegates every Context method to its base.
		/// </summary>
		public Context BaseContext { get; }
	}
	public class ComponentName : JObject {
		public ComponentName(Context c, Java.Lang.Class cls) { ClassName = cls.Type.FullName; Type = cls.Type; }
		internal Type Type;
		public string ClassName { get; }
	}
	public class Intent : JObject, IParcelable {
		public const string ActionView = "android.intent.action.VIEW", ActionSend = "android.intent.action.SEND", ActionMain = "android.intent.action.MAIN", ActionDial = "android.intent.action.DIAL",
			ActionSendto = "android.intent.action.SENDTO", ActionChooser = "android.intent.action.CHOOSER", ActionEdit = "android.intent.action.EDIT", ActionPick = "android.intent.action.PICK", ActionCall = "android.intent.action.CALL",
			ExtraText = "android.intent.extra.TEXT", ExtraSubject = "android.intent.extra.SUBJECT", ExtraStream = "android.intent.extra.STREAM", ExtraEmail = "android.intent.extra.EMAIL", ExtraTitle = "android.intent.extra.TITLE", ExtraIntent = "android.intent.extra.INTENT",
			CategoryLauncher = "android.intent.category.LAUNCHER";
		public Intent() { }
		public Intent(string action) { Action = action; }
		public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
		public Intent(Context c, Type t) { Component = new ComponentName(c, Java.Lang.Class.FromType(t)); }
		public Intent(Context c, Java.Lang.Class cls) { Component = new ComponentName(c, cls); }
		/// <summary>
		/// Categories are not copied here, while Android's copy constructor carries them over along
		/// with the extras.
		/// </summary>
		public Intent(Intent o) { Action = o.Action; Data = o.Data; Component = o.Component; Type = o.Type; Flags = o.Flags; Extras = new Bundle(o.Extras); }
		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public string DataString => Data?.ToString();
		public string Type { get; set; }
		public ComponentName Component { get; set; }
		public ActivityFlags Flags { get; set; }
		public Bundle Extras { get; private set; } = new Bundle();
		public readonly List<string> Categories = new();
		public Intent SetAction(string a) { Action = a; return this; }
		public Intent SetData(Android.Net.Uri u) { Data = u; return this; }
		public Intent SetType(string t) { Type = t; return this; }
		public Intent SetDataAndType(Android.Net.Uri u, string t) { Data = u; Type = t; return this; }
		public Intent SetFlags(ActivityFlags f) { Flags = f; return this; }
		public Intent AddFlags(ActivityFlags f) { Flags |= f; return this; }
		public Intent AddCategory(string c) { Categories.Add(c); return this; }
		public Intent PutExtra(string k, string v) { Extras.PutString(k, v); return this; }
		public Intent PutExtra(string k, int v) { Extras.PutInt(k, v); return this; }
		public Intent PutExtra(string k, long v) { Extras.PutLong(k, v); return this; }
		public Intent PutExtra(string k, bool v) { Extras.PutBoolean(k, v); return this; }
		public Intent PutExtra(string k, double v) { Extras.PutDouble(k, v); return this; }
		public Intent PutExtra(string k, string[] v) { Extras.Map[k] = v; return this; }
		public Intent PutExtra(string k, IParcelable v) { Extras.PutParcelable(k, v); return this; }
		public Intent PutExtra(string k, Bundle v) { Extras.PutBundle(k, v); return this; }
		public Intent PutExtras(Bundle b) { Extras.PutAll(b); return this; }
		public string GetStringExtra(string k) => Extras.GetString(k);
		public int GetIntExtra(string k, int d) => Extras.GetInt(k, d);
		public bool GetBooleanExtra(string k, bool d) => Extras.GetBoolean(k, d);
		public static Intent CreateChooser(Intent target, string title) { var i = new Intent(ActionChooser); i.Extras.Map[ExtraIntent] = target; i.Extras.PutString(ExtraTitle, title); return i; }
		public static Intent CreateChooser(Intent target, Java.Lang.ICharSequence title) => CreateChooser(target, title?.ToString());
		/// <summary>
		/// The text comes in a short custom form, not Android's "Intent { act=… }" layout.
		/// </summary>
		public override string ToString() {
			if (Action == ActionChooser && Extras.Map.TryGetValue(ExtraIntent, out var t)) return "chooser \"" + Extras.GetString(ExtraTitle) + "\": " + t;
			var s = Component?.ClassName ?? Action ?? "intent";
			if (Data != null) s += " " + Data;
			if (Extras.GetString(ExtraText) != null) s += " text=\"" + Extras.GetString(ExtraText) + "\"";
			if (Extras.GetString(ExtraSubject) != null) s += " subject=\"" + Extras.GetString(ExtraSubject) + "\"";
			return s;
		}
	}
	/// <summary>
	/// The action argument is discarded here, whereas Android adds it to the filter.
	/// </summary>
	public class IntentFilter : JObject { public IntentFilter() { } public IntentFilter(string action) { } }
	public interface ISharedPreferences {
		string GetString(string key, string defValue);
		bool GetBoolean(string key, bool defValue);
		int GetInt(string key, int defValue);
		long GetLong(string key, long defValue);
		float GetFloat(string key, float defValue);
		ICollection<string> GetStringSet(string key, ICollection<string> defValues);
		bool Contains(string key);
		IDictionary<string, object> All { get; }
		ISharedPreferencesEditor Edit();
		void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener l);
		void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener l);
	}
	public interface ISharedPreferencesEditor {
		ISharedPreferencesEditor PutString(string key, string value);
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor PutInt(string key, int value);
		ISharedPreferencesEditor PutLong(string key, long value);
		ISharedPreferencesEditor PutFloat(string key, float value);
		ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values);
		ISharedPreferencesEditor Remove(string key);
		ISharedPreferencesEditor Clear();
		bool Commit();
		void Apply();
	}
	public interface ISharedPreferencesOnSharedPreferenceChangeListener { void OnSharedPreferenceChanged(ISharedPreferences p, string key); }
	public interface IDialogInterface { void Dismiss(); void Cancel(); }
	public interface IDialogInterfaceOnClickListener { void OnClick(IDialogInterface d, int which); }
	public interface IDialogInterfaceOnDismissListener { void OnDismiss(IDialogInterface d); }
	public interface IDialogInterfaceOnCancelListener { void OnCancel(IDialogInterface d); }
	public class DialogClickEventArgs : EventArgs { public DialogClickEventArgs(int which) { Which = which; } public int Which { get; } }
	public class ClipData : JObject {
		public string Label { get; private set; }
		public string Text { get; private set; }
		/// <summary>
		/// ItemCount is fixed at 1 here, while Android counts the items actually held.
		/// </summary>
		public int ItemCount => 1;
	}
	public class ClipboardManager : JObject {
	}
}
namespace Android.Content.PM {
	public enum Permission { Denied = -1, Granted = 0 }
	public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Behind = 3, Sensor = 4, Nosensor = 5, SensorLandscape = 6, SensorPortrait = 7, FullSensor = 10, Locked = 14 }
	[Flags] public enum ConfigChanges { Orientation = 128, ScreenSize = 1024, UiMode = 512, Keyboard = 16, KeyboardHidden = 32, Locale = 4, ScreenLayout = 256, SmallestScreenSize = 2048, Density = 4096, LayoutDirection = 8192 }
}
