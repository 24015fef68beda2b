// The device host API (not part of Android): starts the app's launcher activity on the stand-in phone, prints the screen and performs taps, typing, tabs, menu items and back.
using System.IO;
using System.Reflection;
using System.Text;
using Android.App;
namespace Android.Host {
	public sealed class Device {
		public static Device Current { get; private set; }
		public Device(System.Type resourceClass, string resourcesDir, string dataDir, bool television = false) {
			Current = this;
			Television = television; ResourcesDir = resourcesDir; DataDir = Path.GetFullPath(dataDir);
			Directory.CreateDirectory(DataDir);
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataDir); // LocalApplicationData is the app's files folder, as on the phone
			AppAssembly = resourceClass?.Assembly;
			Res = new ResourceTable(resourceClass, resourcesDir);
			Prefs = new PrefStore(DataDir);
			Loop = new MainLoop(this);
			BillingStandIn.ResetForTest();
			try { PackageName = (string)System.Xml.Linq.XDocument.Load(Path.Combine(resourcesDir, "..", "Properties", "AndroidManifest.xml")).Root.Attribute("package") ?? PackageName; } catch (Exception) { }
		}
		public bool Television { get; }
		public string ResourcesDir { get; }
		public string DataDir { get; }
		public string PackageName { get; set; } = "com.velridor.mobile";
		public Assembly AppAssembly { get; }
		public ResourceTable Res { get; }
		public MainLoop Loop { get; }
		public PrefStore Prefs { get; }
		public int IdleTimeoutMs { get; set; } = 10000;
		public Application App { get; private set; }
		readonly List<Activity> stack = new();
		public IReadOnlyList<Activity> Activities => stack.ToList();
		public Activity CurrentActivity => stack.LastOrDefault(a => !a.IsFinishing) ?? stack.LastOrDefault();
		readonly List<string> log = new(), records = new List<string>(), shown = new List<string>();
		readonly List<Exception> crashes = new(), recent = new List<Exception>();
		public IReadOnlyList<string> Log { get { lock (log) return log.ToList(); } }
		// What Firebase, OneSignal, billing, Glide, notifications... were told, as "kind: what".
		public IReadOnlyList<string> Records { get { lock (records) return records.ToList(); } }
		public IReadOnlyList<Exception> Crashes { get { lock (crashes) return crashes.ToList(); } }
		internal void WriteLog(string s) { lock (log) log.Add(s); }
		public void Record(string kind, string what) { lock (records) records.Add(kind + ": " + what); }
		// A line shown on the screen until the next command (toasts, what would open, ...).
		public void Show(string line) { lock (shown) shown.Add(line); }
		internal void Crash(Exception e) {
			if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
			lock (crashes) { crashes.Add(e); recent.Add(e); }
			WriteLog("E/AndroidRuntime: " + e);
			Android.Runtime.AndroidEnvironment.Raise(e);
		}
		readonly HashSet<string> granted = new();
		public void Grant(params string[] permissions) { foreach (var p in permissions) granted.Add(p); }
		internal bool Granted(string p) => granted.Contains(p);
		sealed class Win { public View Root; public string Kind; public Action Back; public bool Modal; }
		readonly List<Win> windows = new();
		internal void ShowWindow(View root, string kind, Action back, bool modal = true) { if (!windows.Any(w => w.Root == root)) windows.Add(new Win { Root = root, Kind = kind, Back = back, Modal = modal }); }
		internal void CloseWindow(View root) => windows.RemoveAll(w => w.Root == root);
		readonly Dictionary<string, JObject> services = new();
		internal JObject Service(string name) {
			if (services.TryGetValue(name, out var s)) return s;
			s = name switch {
				Context.NotificationService or "NotificationManager" => new NotificationManager(),
				Context.UiModeService or "UiModeManager" => new UiModeManager(),
				Context.ClipboardService or "ClipboardManager" => new ClipboardManager(),
				Context.InputMethodService or "InputMethodManager" => new Android.Views.InputMethods.InputMethodManager(),
				Context.ConnectivityService or "ConnectivityManager" => new Android.Net.ConnectivityManager(),
				Context.VibratorService => new Android.OS.Vibrator(),
				Context.PowerService => new Android.OS.PowerManager(),
				Context.WindowService => new WindowManagerImpl(),
				Context.LayoutInflaterService => LayoutInflater.From(CurrentActivity),
				_ => null
			};
			if (s != null && name != Context.LayoutInflaterService) services[name] = s;
			return s;
		}
		// A class of the app (or of the stand-in) by C# full name, [Register] name or, ignoring case, by either.
		public System.Type FindType(string name) {
			if (string.IsNullOrEmpty(name)) return null;
			var all = Types(AppAssembly).Concat(Types(typeof(Device).Assembly)).ToList();
			bool reg(Type t, StringComparison c) => t.GetCustomAttributes(typeof(Android.Runtime.RegisterAttribute), false).Cast<Android.Runtime.RegisterAttribute>().Any(r => string.Equals(r.Name?.Replace('/', '.'), name, c))
				|| t.GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().Any(r => string.Equals(r.Name, name, c));
			return all.FirstOrDefault(t => t.FullName == name) ?? all.FirstOrDefault(t => reg(t, StringComparison.Ordinal))
				?? all.FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase)) ?? all.FirstOrDefault(t => reg(t, StringComparison.OrdinalIgnoreCase));
		}
		static IEnumerable<System.Type> Types(Assembly a) {
			if (a == null) return System.Type.EmptyTypes;
			try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
		}
		// Runs a step on the main thread, then runs the main thread until it is idle.
		void Run(Action a) {
			Current = this;
			lock (shown) shown.Clear();
			lock (crashes) recent.Clear();
			Loop.Post(a);
			Loop.RunUntilIdle(IdleTimeoutMs);
		}
		public void RunUntilIdle() { Current = this; Loop.RunUntilIdle(IdleTimeoutMs); }
		// Starts the application and the activity marked [Activity(MainLauncher = true)].
		public void Launch() {
			var t = Types(AppAssembly).FirstOrDefault(x => typeof(Activity).IsAssignableFrom(x) && x.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
				?? throw new InvalidOperationException("no activity has [Activity(MainLauncher = true)]");
			Launch(t);
		}
		public void Launch(System.Type activity, Intent intent = null) {
			Run(() => {
				if (App == null) {
					var at = Types(AppAssembly).FirstOrDefault(x => typeof(Application).IsAssignableFrom(x) && !x.IsAbstract && x.GetCustomAttribute<ApplicationAttribute>() != null);
					App = at != null ? (Application)Activator.CreateInstance(at, true) : new Application();
					App.OnCreate();
				}
				var i = intent ?? new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher);
				i.Component ??= new ComponentName(App, Java.Lang.Class.FromType(activity));
				Start(activity, i, null, -1);
			});
		}
		internal void StartActivity(Context from, Intent i, int requestCode) {
			var t = i.Component == null ? null : i.Component.Type ?? FindType(i.Component.ClassName);
			if (t != null && typeof(Activity).IsAssignableFrom(t)) { var caller = from as Activity ?? CurrentActivity; Loop.Post(() => Start(t, i, caller, requestCode)); }
			else { Record("intent", i.ToString()); Show("would open: " + i); }
		}
		void Start(System.Type t, Intent i, Activity caller, int rc) {
			var close = new List<Activity>();
			// Only ClearTask together with NewTask, and ClearTop, are honoured. ClearTop also
			// finishes the matching activity and starts a new one even when SingleTop is set,
			// where Android would hand the intent to the existing one through OnNewIntent.
			if ((i.Flags & ActivityFlags.ClearTask) != 0 && (i.Flags & ActivityFlags.NewTask) != 0) close.AddRange(stack);
			else if ((i.Flags & ActivityFlags.ClearTop) != 0) { var k = stack.FindLastIndex(x => x.GetType() == t); if (k >= 0) close.AddRange(stack.Skip(k)); }
			var prev = stack.LastOrDefault(x => !x.IsFinishing);
			var a = (Activity)Activator.CreateInstance(t);
			a.Intent = i; a.Caller = caller; a.RequestCode = rc;
			prev?.PerformPause();
			stack.Add(a);
			Record("activity", "start " + t.Name);
			launching = true;
			try {
				a.PerformCreate(null);
				if (!a.IsFinishing) { a.PerformStart(); a.PerformResume(); BuildOptionsMenu(a); }
			}
			finally {
				prev?.PerformStop();
				foreach (var c in close) { c.IsFinishing = true; FinishNow(c); }
				launching = false;
				foreach (var l in layouts) Loop.Post(l);
				layouts.Clear();
			}
		}
		// A layout pass: as on Android, an activity being launched lays out its window once it is resumed and shown.
		bool launching;
		readonly List<Action> layouts = new();
		internal void Layout(Action a) { if (launching) layouts.Add(a); else Loop.Post(a); }
		internal void Finish(Activity a) { if (a.IsFinishing && !stack.Contains(a)) return; a.IsFinishing = true; Loop.Post(() => FinishNow(a)); }
		internal void FinishAll() { foreach (var a in stack.ToList()) Finish(a); }
		void FinishNow(Activity a) {
			if (!stack.Contains(a)) return;
			bool top = a == stack[^1];
			if (top) a.PerformPause();
			stack.Remove(a);
			var next = stack.LastOrDefault();
			if (top && next != null && !next.IsFinishing) {
				next.PerformRestart(); next.PerformStart();
				if (a.Caller == next && a.RequestCode >= 0) next.PerformResult(a.RequestCode, a.ResultCode, a.ResultData);
				next.PerformResume(); BuildOptionsMenu(next);
			}
			if (top) a.PerformStop();
			a.PerformDestroy();
			a.IsDestroyed = true;
			windows.RemoveAll(w => w.Root.Context == a);
			Record("activity", "finish " + a.GetType().Name);
		}
		internal void RequestPermissions(Activity a, string[] perms, int code) {
			Record("permission", "request " + string.Join(",", perms));
			// No dialog is shown. A permission is granted only if a test passed it to Grant
			// beforehand, and the answers are posted back to the activity.
			var res = perms.Select(p => Granted(p) ? Android.Content.PM.Permission.Granted : Android.Content.PM.Permission.Denied).ToArray();
			Loop.Post(() => a.OnRequestPermissionsResult(code, perms, res));
		}
		internal void BuildOptionsMenu(Activity a) {
			if (a.IsDestroyed) return;
			var m = new Android.Views.Menu();
			a.PerformCreateOptionsMenu(m);
			a.OptionsMenu = m;
			(a as AndroidX.AppCompat.App.AppCompatActivity)?.Bar?.ShowMenu(m, i => a.PerformOptionsItemSelected(i));
		}
		// The screen as text: one line a visible view (indentation, id name, class, text or [image], {background} set from a resource), then windows, then transient lines.
		public string Screen() {
			Current = this;
			Loop.RunUntilIdle(IdleTimeoutMs);
			var sb = new StringBuilder();
			var a = CurrentActivity;
			if (a == null) sb.AppendLine("(no activity)");
			else { sb.AppendLine("== " + a.GetType().Name + " =="); Print(sb, ((DecorView)a.Window.DecorView).Content, 0, false); }
			foreach (var w in windows.ToList()) { sb.AppendLine("-- " + w.Kind + " --"); Print(sb, w.Root, 0, false); }
			lock (shown) foreach (var s in shown) sb.AppendLine(s);
			lock (crashes) foreach (var e in recent) sb.AppendLine("crash: " + e.GetType().Name + ": " + e.Message);
			return sb.ToString();
		}
		static readonly HashSet<System.Type> plain = new HashSet<System.Type> { typeof(FrameLayout), typeof(LinearLayout), typeof(RelativeLayout), typeof(ScrollView), typeof(HorizontalScrollView), typeof(DecorView),
			typeof(AndroidX.Core.Widget.NestedScrollView), typeof(AndroidX.ConstraintLayout.Widget.ConstraintLayout), typeof(AndroidX.CoordinatorLayout.Widget.CoordinatorLayout), typeof(AndroidX.CardView.Widget.CardView),
			typeof(AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout), typeof(AndroidX.Fragment.App.FragmentContainerView), typeof(Google.Android.Material.AppBar.AppBarLayout), typeof(AndroidX.AppCompat.Widget.LinearLayoutCompat) };
		void Print(StringBuilder sb, View v, int depth, bool keep) {
			if (v.Visibility != ViewStates.Visible) return;
			var name = v.Id > 0 ? Res.IdName(v.Id) : null;
			bool flat = v is ViewGroup && plain.Contains(v.GetType()) && (name == null || v.Id == v.Parent?.Id);
			if (keep || !flat) {
				sb.Append(' ', depth * 2);
				if (name != null) sb.Append(name).Append(' ');
				sb.Append(v.XmlName ?? v.GetType().Name);
				var t = v.ScreenText;
				if (t != null) sb.Append(' ').Append(t);
				if (!v.Enabled) sb.Append(" (disabled)");
				if (v.Selected) sb.Append(" (selected)");
				if (v.Background is { Name: not null } bg and not Android.Graphics.Drawables.ColorDrawable) sb.Append(" {").Append(bg.Name).Append('}');
				sb.AppendLine();
				depth++;
			}
			if (v is ViewGroup g) { bool list = v is AndroidX.RecyclerView.Widget.RecyclerView; foreach (var c in g.ShownChildren.ToList()) Print(sb, c, depth, list); }
		}
		// Visible views, topmost window first.
		IEnumerable<View> Visible() {
			IEnumerable<View> walk(View v) => v.Visibility != ViewStates.Visible ? Enumerable.Empty<View>() : new[] { v }.Concat(v is ViewGroup g ? g.ShownChildren.ToList().SelectMany(walk) : Enumerable.Empty<View>());
			var roots = windows.AsEnumerable().Reverse().Select(w => w.Root).ToList();
			if (CurrentActivity != null) roots.Add(CurrentActivity.Window.DecorView);
			return roots.SelectMany(walk);
		}
		public View Find(string idNameOrText, int n = 0) => Visible().Where(v => Res.IdName(v.Id) == idNameOrText || v is TextView t && t.Text.Trim() == idNameOrText.Trim() || v is Google.Android.Material.Tabs.TabLayout.TabView tv && tv.Tab.CustomView == null && (tv.Tab.Text ?? "").Trim() == idNameOrText.Trim()).Skip(n).FirstOrDefault();
		View Need(string s, int n) => Find(s, n) ?? throw new InvalidOperationException("nothing on the screen matches '" + s + "'" + (n > 0 ? " #" + n : ""));
		// Taps the nth view whose id name or text matches; the tap goes to the nearest view that takes clicks.
		public void Tap(string idNameOrText, int n = 0) {
			var v = Need(idNameOrText, n);
			Run(() => {
				for (var x = v; x != null; x = x.Parent)
					if (x.HandlesClick || x.Clickable) { if (x.Enabled) x.PerformClick(); return; }
			});
		}
		// Types into an edit field (or search view); a trailing "\n" presses the keyboard's action key.
		public void Type(string idName, string text) {
			var v = Visible().FirstOrDefault(x => Res.IdName(x.Id) == idName) ?? throw new InvalidOperationException("no view with id " + idName + " on the screen");
			var enter = text.EndsWith("\n"); text = text.TrimEnd('\n');
			Run(() => {
				if (v is AndroidX.AppCompat.Widget.SearchView s) s.SetQuery(text, enter);
				else if (v is TextView t) { t.RequestFocus(); t.Text = text; if (enter) t.OnEditorAction(Android.Views.InputMethods.ImeAction.Done); }
				else throw new InvalidOperationException(idName + " is not a text field");
			});
		}
		// Selects the tab with this title in a visible TabLayout.
		public void Tab(string title) {
			var tab = Visible().OfType<Google.Android.Material.Tabs.TabLayout>().SelectMany(l => l.Tabs)
				.FirstOrDefault(t => (t.Text ?? "").Trim() == title.Trim() || t.CustomView?.Find(x => x is TextView tv && tv.Text.Trim() == title.Trim()) != null)
				?? throw new InvalidOperationException("no tab '" + title + "' on the screen");
			Run(() => tab.Select());
		}
		// Selects a bottom navigation item, or else an options menu item, by its id name.
		public void Menu(string itemIdName) {
			var bar = Visible().OfType<Google.Android.Material.Navigation.NavigationBarView>().Select(b => (b, i: b.Items.FirstOrDefault(i => Res.IdName(i.ItemId) == itemIdName))).FirstOrDefault(x => x.i != null);
			if (bar.i != null) { Run(() => bar.b.Select(bar.i)); return; }
			var a = CurrentActivity;
			var item = a?.OptionsMenu?.Items.FirstOrDefault(i => Res.IdName(i.ItemId) == itemIdName) ?? throw new InvalidOperationException("no menu item " + itemIdName + " on the screen");
			Run(() => a.PerformOptionsItemSelected(item));
		}
		// The back key: closes the top dialog, else goes to the activity.
		public void Back() {
			var w = windows.LastOrDefault(x => x.Back != null);
			Run(() => {
				if (w != null) { w.Back(); return; }
				var a = CurrentActivity;
				if (a == null) return;
				a.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, Keycode.Back));
				a.DispatchKeyEvent(new KeyEvent(KeyEventActions.Up, Keycode.Back));
			});
		}
	}
}
