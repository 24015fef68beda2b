// Stand-in for Android's layout inflation: reads Resources/layout/<name>.xml and builds the view tree (stand-in classes, the app's own views, <include>, <merge>, <fragment>).
using System.Reflection;
using System.Xml.Linq;
using AndroidX.Fragment.App;
namespace Android.Host {
	public static class Inflater {
		static readonly Dictionary<string, Type> cache = new();
		static readonly string[] simpleNs = { "Android.Widget.", "Android.Views.", "Android.Webkit." };
		public static View Inflate(LayoutInflater li, int layout, ViewGroup root, bool attach) {
			var d = Device.Current;
			var doc = d.Res.Xml("layout", layout, "Layout") ?? throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + layout.ToString("x") + " (" + (d.Res.Name("Layout", layout) ?? "unknown") + ") has no layout file");
			var e = doc.Root;
			if (e.Name.LocalName == "merge") {
				if (root == null || !attach) throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
				Children(li, e, root);
				return root;
			}
			var v = Create(li, e, root);
			if (v is ViewGroup g) Children(li, e, g);
			v.FinishInflate();
			// With attach set, the view is added to root without its element's layout_width and
			// layout_height, and without attach no params from root are set on it; Android builds
			// params from root's attributes in both cases.
			if (root != null && attach) { root.AddView(v); return root; }
			return v;
		}
		static void Children(LayoutInflater li, XElement parent, ViewGroup g) {
			foreach (var e in parent.Elements()) {
				var n = e.Name.LocalName;
				// These children are skipped here, whereas Android gives focus to the parent for
				// requestFocus or sets a keyed tag on it for tag.
				if (n == "requestFocus" || n == "tag") continue;
				if (n == "include") {
					var d = Device.Current;
					var inc = d.Res.RefId(ResourceTable.Attr(e, "layout"));
					var x = d.Res.Xml("layout", inc, "Layout");
					if (x?.Root.Name.LocalName == "merge") { Children(li, x.Root, g); continue; }
					var v = Inflate(li, inc, g, false);
					var id = ResourceTable.Attr(e, "id"); if (id != null) v.Id = d.Res.RefId(id);
					var vis = ResourceTable.Attr(e, "visibility"); if (vis != null) v.Visibility = Vis(vis);
					// An include lacking a size attribute gets wrap_content for it here; Android
					// then keeps the layout params of the included layout's root.
					g.AddView(v, Params(g, e));
					continue;
				}
				if (n == "TabItem" || n.EndsWith(".TabItem")) {
					if (g is Google.Android.Material.Tabs.TabLayout tl) tl.AddTab(tl.NewTab().SetText(Device.Current.Res.Text(ResourceTable.Attr(e, "text"))));
					continue;
				}
				var fragClass = n == "fragment" || n.EndsWith("FragmentContainerView") ? ResourceTable.Attr(e, "name") ?? (string)e.Attribute("class") : null;
				var child = Create(li, e, g);
				g.AddView(child, Params(g, e));
				if (fragClass != null) AddFragment(li, e, (ViewGroup)child, fragClass);
				else if (child is ViewGroup cg) Children(li, e, cg);
				child.FinishInflate();
			}
		}
		static ViewGroup.LayoutParams Params(ViewGroup g, XElement e) => g.NewParams(Size(ResourceTable.Attr(e, "layout_width")), Size(ResourceTable.Attr(e, "layout_height")));
		/// <summary>
		/// A missing size gives wrap_content in this stub, unlike Android, which throws when
		/// layout_width or layout_height is not supplied.
		/// </summary>
		static int Size(string s) => s == null ? -2 : s == "match_parent" || s == "fill_parent" ? -1 : s == "wrap_content" ? -2 : s.StartsWith("@") ? (int)Device.Current.Resources().GetDimension(Device.Current.Res.RefId(s)) : (int)TypedValue.Parse(s, new DisplayMetrics());
		static Android.Content.Res.Resources Resources(this Device d) => Android.Content.Res.Resources.Instance;
		static ViewStates Vis(string s) => s == "gone" ? ViewStates.Gone : s == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
		static void AddFragment(LayoutInflater li, XElement e, ViewGroup container, string cls) {
			var d = Device.Current;
			var t = d.FindType(cls) ?? (cls.EndsWith("NavHostFragment") ? typeof(AndroidX.Navigation.Fragment.NavHostFragment) : null);
			// An unfound fragment class becomes a placeholder fragment here; Android throws when
			// it cannot instantiate the named class.
			var f = t == null ? new AndroidX.Navigation.MissingDestinationFragment(cls) : (Fragment)Activator.CreateInstance(t);
			var fm = li.Fm ?? (li.Context as FragmentActivity)?.SupportFragmentManager ?? throw new InflateException("<fragment> needs a FragmentActivity");
			if (f is AndroidX.Navigation.Fragment.NavHostFragment nh) {
				nh.GraphRes = d.Res.RefId(ResourceTable.Attr(e, "navGraph"));
				nh.DefaultHost = ResourceTable.Attr(e, "defaultNavHost") == "true";
			}
			f.InLayout = e.Name.LocalName == "fragment";
			f.Id = container.Id;
			fm.Add(f, 0, container, ResourceTable.Attr(e, "tag") ?? (string)e.Attribute("tag"));
			if (f is AndroidX.Navigation.Fragment.NavHostFragment h && h.DefaultHost) fm.PrimaryNavigationFragment = f;
		}
		// A view for an element: the stand-in or app class it names, else a plain frame that keeps the element's name.
		public static View Create(LayoutInflater li, XElement e, ViewGroup parent) {
			var name = e.Name.LocalName;
			if (name == "view") name = (string)e.Attribute("class") ?? name;
			var ctx = li.Context;
			var attrs = new XmlAttrs(e);
			Type t = name == "fragment" ? typeof(FragmentContainerView) : Resolve(name);
			View v = null;
			if (t != null) v = Construct(t, ctx, attrs);
			// An element no class stands for: a text view if it has text, an image view if it has an image, else a plain frame; it keeps its element name.
			if (v == null) { v = ResourceTable.Attr(e, "text") != null || ResourceTable.Attr(e, "hint") != null ? new TextView(ctx) : ResourceTable.Attr(e, "src") != null || ResourceTable.Attr(e, "srcCompat") != null ? new ImageView(ctx) : new FrameLayout(ctx); v.XmlName = name.Substring(name.LastIndexOf('.') + 1); }
			v.Context ??= ctx;
			Apply(v, e);
			return v;
		}
		static View Construct(Type t, Context c, IAttributeSet a) {
			try {
				// Android calls only the constructor taking a Context and an AttributeSet; this
				// stub falls back to the Context-only one, then the three-argument one with a zero
				// style.
				var k = t.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
				if (k != null) return (View)k.Invoke(new object[] { c, a });
				k = t.GetConstructor(new[] { typeof(Context) });
				if (k != null) return (View)k.Invoke(new object[] { c });
				k = t.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet), typeof(int) });
				if (k != null) return (View)k.Invoke(new object[] { c, a, 0 });
				return null;
			}
			catch (TargetInvocationException x) { throw new InflateException("Error inflating class " + t.FullName + ": " + x.InnerException?.Message, x.InnerException); }
		}
		internal static Type Resolve(string name) {
			lock (cache) {
				if (cache.TryGetValue(name, out var t)) return t;
				var d = Device.Current;
				var views = AllViews();
				if (!name.Contains('.')) t = simpleNs.Select(ns => views.FirstOrDefault(x => x.FullName == ns + name)).FirstOrDefault(x => x != null);
				else {
					t = d.FindType(name);
					var alt = name.StartsWith("com.") ? name.Substring(4) : name;
					t ??= views.FirstOrDefault(x => string.Equals(x.FullName, alt, StringComparison.OrdinalIgnoreCase));
				}
				if (t != null && !typeof(View).IsAssignableFrom(t)) t = null;
				return cache[name] = t;
			}
		}
		static List<Type> views;
		static List<Type> AllViews() {
			if (views != null) return views;
			var asms = new[] { typeof(Inflater).Assembly, Device.Current.AppAssembly }.Where(a => a != null).Distinct();
			return views = asms.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException x) { return x.Types.Where(y => y != null).ToArray(); } }).Where(x => typeof(View).IsAssignableFrom(x) && !x.IsAbstract).ToList();
		}
		static void Apply(View v, XElement e) {
			var r = Device.Current.Res;
			string A(string n) => ResourceTable.Attr(e, n);
			var id = A("id"); if (id != null) v.Id = r.RefId(id);
			var vis = A("visibility"); if (vis != null) v.Visibility = Vis(vis);
			if (A("enabled") == "false") v.Enabled = false;
			if (A("clickable") == "true") v.Clickable = true;
			var tag = A("tag"); if (tag != null) v.Tag = r.Text(tag);
			var cd = A("contentDescription"); if (cd != null) v.ContentDescription = r.Text(cd);
			if (v is TextView tv) {
				var text = A("text"); if (text != null) tv.Text = r.Text(text) ?? "";
				var hint = A("hint"); if (hint != null) tv.Hint = r.Text(hint);
				if (v is CompoundButton cb && A("checked") == "true") cb.Checked = true;
			}
			if (v is ImageView iv) { var src = A("src") ?? A("srcCompat"); if (src != null) { var (k, n) = ResourceTable.Ref(src); iv.Image = n ?? src; if (k == "Drawable") iv.drawable = Android.Content.Res.Resources.System.GetDrawable(r.Id(k, n)); } }
			if (v is LinearLayout ll) ll.Orientation = A("orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
			if (v is ViewStub vs) { vs.LayoutResource = r.RefId(A("layout")); var inf = A("inflatedId"); if (inf != null) vs.InflatedId = r.RefId(inf); }
			if (v is AndroidX.ConstraintLayout.Widget.Group grp) { var ids = A("constraint_referenced_ids"); if (ids != null) grp.SetReferencedIds(ids.Split(',').Select(s => r.Id("Id", s.Trim())).ToArray()); }
			var menu = A("menu");
			if (menu != null) {
				if (v is Google.Android.Material.Navigation.NavigationBarView nb) nb.InflateMenu(r.RefId(menu));
				else if (v is AndroidX.AppCompat.Widget.Toolbar tb) tb.InflateMenu(r.RefId(menu));
			}
			if (v is AndroidX.AppCompat.Widget.Toolbar t2) { var title = A("title"); if (title != null) t2.Title = r.Text(title); }
		}
	}
	sealed class XmlAttrs : IAttributeSet {
		readonly List<XAttribute> a;
		public XmlAttrs(XElement e) { a = e.Attributes().Where(x => !x.IsNamespaceDeclaration).ToList(); }
		public int AttributeCount => a.Count;
		public string GetAttributeName(int i) => a[i].Name.LocalName;
		public string GetAttributeValue(int i) => a[i].Value;
		public string GetAttributeValue(string ns, string name) => a.FirstOrDefault(x => x.Name.LocalName == name && (ns == null || x.Name.NamespaceName == ns))?.Value;
		public int GetAttributeResourceValue(string ns, string name, int def) { var v = GetAttributeValue(ns, name); return v == null ? def : Device.Current.Res.RefId(v); }
		public bool GetAttributeBooleanValue(string ns, string name, bool def) => bool.TryParse(GetAttributeValue(ns, name), out var b) ? b : def;
		public int GetAttributeIntValue(string ns, string name, int def) => int.TryParse(GetAttributeValue(ns, name), out var i) ? i : def;
	}
	// The window root of an activity or dialog; its content frame holds the layout.
	public sealed class DecorView : FrameLayout {
		public DecorView(Context c) : base(c) { Content = new FrameLayout(c) { Id = Android.Resource.Id.Content }; AddView(Content); }
		public FrameLayout Content { get; }
	}
	sealed class WindowManagerImpl : JObject, IWindowManager { public Display DefaultDisplay { get; } = new(); }
	// An AlertDialog's title, message, custom view, list items and buttons as views.
	sealed class AlertContent {
		readonly Android.App.AlertDialog dialog;
		public AlertContent(Android.App.AlertDialog d) { dialog = d; }
		public string Title, Message; public View View; public bool Cancelable = true; public string[] Items;
		public EventHandler<DialogClickEventArgs> ItemHandler;
		public IDialogInterfaceOnDismissListener OnDismiss; public IDialogInterfaceOnCancelListener OnCancel;
		readonly SortedDictionary<int, (string text, EventHandler<DialogClickEventArgs> h)> buttons = new SortedDictionary<int, (string, EventHandler<DialogClickEventArgs>)>();
		readonly Dictionary<int, Button> made = new();
		public void Set(int which, string text, EventHandler<DialogClickEventArgs> h) => buttons[which] = (text, h);
		public void CopyTo(Android.App.AlertDialog d) {
			var a = d.A; a.Title = Title; a.Message = Message; a.View = View; a.Items = Items; a.ItemHandler = ItemHandler;
			foreach (var b in buttons) a.buttons[b.Key] = b.Value;
			d.SetCancelable(Cancelable);
			if (OnDismiss != null) d.SetOnDismissListener(OnDismiss);
			if (OnCancel != null) d.SetOnCancelListener(OnCancel);
		}
		public Button Button(int which) => made.TryGetValue(which, out var b) ? b : null;
		public View Build(Context c) {
			var root = new LinearLayout(c) { Orientation = Orientation.Vertical };
			if (Title != null) root.AddView(new TextView(c) { Text = Title });
			if (Message != null) root.AddView(new TextView(c) { Text = Message });
			if (View != null) { View.Parent?.RemoveView(View); root.AddView(View); }
			for (int i = 0; Items != null && i < Items.Length; i++) {
				var k = i; var t = new TextView(c) { Text = Items[i] };
				t.Click += (s, e) => { ItemHandler?.Invoke(dialog, new DialogClickEventArgs(k)); dialog.Dismiss(); };
				root.AddView(t);
			}
			foreach (var b in buttons.Reverse()) {
				var which = b.Key; var h = b.Value.h;
				var btn = new Button(c) { Text = b.Value.text ?? "" };
				btn.Click += (s, e) => { h?.Invoke(dialog, new DialogClickEventArgs(which)); dialog.Dismiss(); };
				made[which] = btn;
				root.AddView(btn);
			}
			return root;
		}
	}
	sealed class SharedPrefs : JObject, ISharedPreferences {
		readonly string name;
		List<ISharedPreferencesOnSharedPreferenceChangeListener> ls { get { lock (S.Listeners) return S.Listeners.TryGetValue(name, out var l) ? l : S.Listeners[name] = new(); } }
		public SharedPrefs(string name) { this.name = name; }
		static PrefStore S => Device.Current.Prefs;
		public static void Changed(string name, string key) { var p = new SharedPrefs(name); Device.Current.Loop.Run(() => { foreach (var l in p.ls.ToArray()) l.OnSharedPreferenceChanged(p, key); }); }
		public string GetString(string k, string d) => S.Get(name, k, d);
		public bool GetBoolean(string k, bool d) => S.Get(name, k, d);
		public int GetInt(string k, int d) => S.Get(name, k, d);
		public long GetLong(string k, long d) => S.Get(name, k, d);
		public float GetFloat(string k, float d) => S.Get(name, k, d);
		public ICollection<string> GetStringSet(string k, ICollection<string> d) { var s = S.Get<string>(name, k, null); return s == null ? d : s.Split('\u001f').ToList(); }
		public bool Contains(string k) => S.Contains(name, k);
		public IDictionary<string, object> All => S.All(name).ToDictionary(kv => kv.Key, kv => (object)kv.Value);
		public ISharedPreferencesEditor Edit() => new Editor(this);
		/// <summary>
		/// Listeners are held strongly here; Android keeps them weakly, so a listener with no other
		/// reference can be collected.
		/// </summary>
		public void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener l) => ls.Add(l);
		public void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener l) => ls.Remove(l);
		sealed class Editor : JObject, ISharedPreferencesEditor {
			readonly SharedPrefs p; readonly List<Action> ops = new(); readonly List<string> keys = new();
			public Editor(SharedPrefs p) { this.p = p; }
			ISharedPreferencesEditor Op(string k, Action a) { ops.Add(a); if (k != null) keys.Add(k); return this; }
			public ISharedPreferencesEditor PutString(string k, string v) => Op(k, () => S.Put(p.name, k, v));
			public ISharedPreferencesEditor PutBoolean(string k, bool v) => Op(k, () => S.Put(p.name, k, v));
			public ISharedPreferencesEditor PutInt(string k, int v) => Op(k, () => S.Put(p.name, k, v));
			public ISharedPreferencesEditor PutLong(string k, long v) => Op(k, () => S.Put(p.name, k, v));
			public ISharedPreferencesEditor PutFloat(string k, float v) => Op(k, () => S.Put(p.name, k, v));
			public ISharedPreferencesEditor PutStringSet(string k, ICollection<string> v) => Op(k, () => S.Put(p.name, k, v == null ? null : string.Join("\u001f", v)));
			public ISharedPreferencesEditor Remove(string k) => Op(k, () => S.Remove(p.name, k));
			public ISharedPreferencesEditor Clear() { ops.Insert(0, () => S.Clear(p.name)); return this; }
			/// <summary>
			/// Every put or remove notifies, even for an unchanged value or a repeated key, and
			/// true is always returned; Android notifies only for changed keys and returns false on
			/// a failed write.
			/// </summary>
			public bool Commit() { foreach (var o in ops) o(); foreach (var k in keys) foreach (var l in p.ls.ToArray()) l.OnSharedPreferenceChanged(p, k); ops.Clear(); keys.Clear(); return true; }
			public void Apply() => Commit();
		}
	}
}
namespace Android.Views { public class InflateException : Java.Lang.RuntimeException { public InflateException(string m) : base(m) { } public InflateException(string m, Exception inner) : base(m) { } } }
namespace Android {
	public static class Manifest {
		public static class Permission {
			public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION", PostNotifications = "android.permission.POST_NOTIFICATIONS", ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE", WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
		}
	}
	public static class Resource {
		public static class Id { public const int Content = 16908290, Home = 16908332, List = 16908298; }
		public static class Layout { }
		public static class Attribute { }
		public static class Color { public const int White = 17170443, Black = 17170444, Transparent = 17170445; }
		public static class Drawable { }
		public static class String { public const int Ok = 17039370; }
		public static class Style { }
	}
}
