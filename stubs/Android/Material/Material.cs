// Stand-in for Google.Android.Material: TabLayout (+ TabLayoutMediator), BottomNavigationView, Snackbar, bottom sheets and plain Material widgets.
using Android.Content.Res;
using Android.Graphics.Drawables;
using AndroidX.ViewPager.Widget;
using AndroidX.ViewPager2.Widget;
namespace Google.Android.Material.Tabs {
	public class TabLayout : HorizontalScrollView {
		public const int ModeScrollable = 0, ModeFixed = 1;
		public TabLayout(Context c) : base(c) { }
		public TabLayout(Context c, IAttributeSet a) : base(c, a) { }
		readonly List<Tab> tabs = new();
		readonly List<IOnTabSelectedListener> listeners = new();
		Tab selected;
		public int TabCount => tabs.Count;
		public int SelectedTabPosition => selected?.Position ?? -1;
		/// <summary>
		/// Only stored; unlike Material, where it changes how the tabs are laid out, it has no
		/// effect here.
		/// </summary>
		public int TabMode { get; set; }
		public Tab NewTab() => new Tab(this);
		public Tab GetTabAt(int i) => i >= 0 && i < tabs.Count ? tabs[i] : null;
		public void AddTab(Tab t) => AddTab(t, tabs.Count, tabs.Count == 0);
		public void AddTab(Tab t, bool setSelected) => AddTab(t, tabs.Count, setSelected);
		public void AddTab(Tab t, int position, bool setSelected) {
			tabs.Insert(position, t);
			AddView(t.View, position);
			if (setSelected) SelectTab(t);
		}
		public void RemoveAllTabs() { foreach (var t in tabs.ToList()) RemoveView(t.View); tabs.Clear(); selected = null; }
		public void SelectTab(Tab t) => SelectTab(t, true);
		public void SelectTab(Tab t, bool indicator) {
			if (t == selected) { if (t != null) { foreach (var l in listeners.ToArray()) l.OnTabReselected(t); TabReselected?.Invoke(this, new TabReselectedEventArgs(t)); } return; }
			var old = selected;
			selected = t;
			if (old != null) { old.View.Selected = false; foreach (var l in listeners.ToArray()) l.OnTabUnselected(old); TabUnselected?.Invoke(this, new TabUnselectedEventArgs(old)); }
			if (t != null) { t.View.Selected = true; foreach (var l in listeners.ToArray()) l.OnTabSelected(t); TabSelected?.Invoke(this, new TabSelectedEventArgs(t)); }
		}
		public event EventHandler<TabSelectedEventArgs> TabSelected;
		public event EventHandler<TabUnselectedEventArgs> TabUnselected;
		public event EventHandler<TabReselectedEventArgs> TabReselected;
		internal IReadOnlyList<Tab> Tabs => tabs;
		ViewPager pager;
		public void SetupWithViewPager(ViewPager vp) => SetupWithViewPager(vp, true);
		/// <summary>
		/// autoRefresh is ignored: the tabs are rebuilt on every AdapterChanged, where Material
		/// refreshes on adapter data changes only when autoRefresh is true.
		/// </summary>
		public void SetupWithViewPager(ViewPager vp, bool autoRefresh) {
			pager = vp;
			if (vp == null) return;
			void fill() {
				RemoveAllTabs();
				var a = vp.Adapter;
				if (a == null) return;
				for (int i = 0; i < a.Count; i++) AddTab(NewTab().SetText(a.GetPageTitle(i)), false);
				if (a.Count > 0) SelectTab(GetTabAt(vp.CurrentItem));
			}
			fill();
			vp.AdapterChanged += fill;
			TabSelected += (s, e) => vp.CurrentItem = e.Tab.Position;
			vp.PageSelected += (s, e) => { if (SelectedTabPosition != e.Position) SelectTab(GetTabAt(e.Position)); };
		}
		public class Tab : JObject {
			internal readonly TabLayout Parent;
			internal Tab(TabLayout p) { Parent = p; View = new TabView(p.Context, this); }
			public TabView View { get; }
			string text;
			public string Text { get => text; set => SetText(value); }
			public View CustomView { get; private set; }
			public Drawable Icon { get; private set; }
			public int Position => Parent.tabs.IndexOf(this);
			public Tab SetText(string t) { text = t; View.Sync(); return this; }
			public Tab SetText(int res) => SetText(Parent.Context?.GetString(res));
			public Tab SetText(Java.Lang.ICharSequence t) => SetText(t?.ToString());
			public Tab SetCustomView(View v) { CustomView = v; View.Sync(); return this; }
			public Tab SetCustomView(int layout) => SetCustomView(LayoutInflater.From(Parent.Context).Inflate(layout, View, false));
			public void Select() => Parent.SelectTab(this);
		}
		public class TabView : LinearLayout {
			readonly Tab tab; readonly TextView label;
			internal TabView(Context c, Tab t) : base(c) { tab = t; label = new TextView(c); AddView(label); Click += (s, e) => tab.Select(); }
			internal void Sync() {
				RemoveAllViews();
				if (tab.CustomView != null) { tab.CustomView.Parent?.RemoveView(tab.CustomView); AddView(tab.CustomView); }
				else { label.Text = tab.Text ?? ""; AddView(label); }
			}
			public Tab Tab => tab;
			internal override IEnumerable<View> ShownChildren => tab.CustomView == null ? new View[0] : new[] { tab.CustomView };
			internal override string ScreenText => tab.CustomView == null ? "\"" + tab.Text + "\"" : null;
		}
		public interface IOnTabSelectedListener { void OnTabSelected(Tab tab); void OnTabUnselected(Tab tab); void OnTabReselected(Tab tab); }
		public class TabSelectedEventArgs : EventArgs { public TabSelectedEventArgs(Tab t) { Tab = t; } public Tab Tab { get; } }
		public class TabUnselectedEventArgs : EventArgs { public TabUnselectedEventArgs(Tab t) { Tab = t; } public Tab Tab { get; } }
		public class TabReselectedEventArgs : EventArgs { public TabReselectedEventArgs(Tab t) { Tab = t; } public Tab Tab { get; } }
	}
	public class TabLayoutMediator : JObject {
		readonly TabLayout tabs; readonly ViewPager2 pager; readonly ITabConfigurationStrategy strategy; readonly bool autoRefresh;
		/// <summary>
		/// smoothScroll is not kept: a selected tab always scrolls the pager smoothly, where
		/// Material uses this flag.
		/// </summary>
		public TabLayoutMediator(TabLayout tabLayout, ViewPager2 viewPager, bool autoRefresh, bool smoothScroll, ITabConfigurationStrategy tabConfigurationStrategy) { tabs = tabLayout; pager = viewPager; strategy = tabConfigurationStrategy; this.autoRefresh = autoRefresh; }
		public bool IsAttached { get; private set; }
		public void Attach() {
			if (IsAttached) throw new Java.Lang.IllegalStateException("TabLayoutMediator is already attached");
			if (pager.Adapter == null) throw new Java.Lang.IllegalStateException("TabLayoutMediator attached before ViewPager2 has an adapter");
			IsAttached = true;
			Populate();
			pager.AdapterChanged += Changed;
			tabs.TabSelected += OnTab;
			pager.RegisterOnPageChangeCallback(cb = new Cb(this));
		}
		Cb cb;
		void Changed() { if (IsAttached && autoRefresh) Populate(); }
		void OnTab(object s, TabLayout.TabSelectedEventArgs e) { if (IsAttached) pager.SetCurrentItem(e.Tab.Position, true); }
		void Populate() {
			tabs.RemoveAllTabs();
			var a = pager.Adapter; if (a == null) return;
			for (int i = 0; i < a.ItemCount; i++) { var t = tabs.NewTab(); strategy.OnConfigureTab(t, i); tabs.AddTab(t, false); }
			if (a.ItemCount > 0) tabs.SelectTab(tabs.GetTabAt(Math.Min(pager.CurrentItem, a.ItemCount - 1)));
		}
		public void Detach() { if (!IsAttached) return; IsAttached = false; pager.AdapterChanged -= Changed; tabs.TabSelected -= OnTab; pager.UnregisterOnPageChangeCallback(cb); tabs.RemoveAllTabs(); }
		sealed class Cb : ViewPager2.OnPageChangeCallback { readonly TabLayoutMediator m; public Cb(TabLayoutMediator m) { this.m = m; } public override void OnPageSelected(int p) { if (m.tabs.SelectedTabPosition != p) m.tabs.SelectTab(m.tabs.GetTabAt(p)); } }
		public interface ITabConfigurationStrategy { void OnConfigureTab(TabLayout.Tab tab, int position); }
	}
}
namespace Google.Android.Material.Navigation {
	public class NavigationBarView : FrameLayout {
		public NavigationBarView(Context c) : base(c) { Init(); }
		public NavigationBarView(Context c, IAttributeSet a) : base(c, a) { Init(); }
		void Init() { Menu = new global::Android.Views.Menu(); ((global::Android.Views.Menu)Menu).OnChange = i => Build(); }
		public IMenu Menu { get; private set; }
		IOnItemSelectedListener onSelect; IOnItemReselectedListener onReselect;
		public void InflateMenu(int res) { ((global::Android.Views.Menu)Menu).Load(res); Build(); if (Menu.Size() > 0 && !Items.Any(i => i.IsChecked)) Items[0].SetChecked(true); }
		internal List<global::Android.Views.Menu.Item> Items => ((global::Android.Views.Menu)Menu).Items;
		public void SetOnItemSelectedListener(IOnItemSelectedListener l) => onSelect = l;
		public event EventHandler<ItemSelectedEventArgs> ItemSelected;
		public event EventHandler<ItemReselectedEventArgs> ItemReselected;
		internal void Select(global::Android.Views.Menu.Item i) {
			if (i.IsChecked) { onReselect?.OnNavigationItemReselected(i); ItemReselected?.Invoke(this, new ItemReselectedEventArgs(i)); return; }
			bool ok = true;
			if (onSelect != null) ok = onSelect.OnNavigationItemSelected(i);
			if (ItemSelected != null) ItemSelected(this, new ItemSelectedEventArgs(i));
			if (ok) i.SetChecked(true);
		}
		bool building;
		void Build() {
			if (building) return; building = true;
			RemoveAllViews();
			foreach (var i in Items.Where(i => i.IsVisible)) {
				var v = new BottomNavigationItemView(Context, this, i);
				AddView(v);
			}
			building = false;
		}
		internal sealed class BottomNavigationItemView : TextView {
			readonly global::Android.Views.Menu.Item item;
			public BottomNavigationItemView(Context c, NavigationBarView bar, global::Android.Views.Menu.Item i) : base(c) { item = i; Id = i.ItemId; Text = i.Text ?? ""; Selected = i.IsChecked; Enabled = i.IsEnabled; Click += (s, e) => bar.Select(item); }
		}
		public interface IOnItemSelectedListener { bool OnNavigationItemSelected(IMenuItem p0); }
		public interface IOnItemReselectedListener { void OnNavigationItemReselected(IMenuItem p0); }
		public class ItemSelectedEventArgs : EventArgs { public ItemSelectedEventArgs(IMenuItem i) { Item = i; } public IMenuItem Item { get; } }
		public class ItemReselectedEventArgs : EventArgs { public ItemReselectedEventArgs(IMenuItem i) { Item = i; } public IMenuItem Item { get; } }
	}
}
namespace Google.Android.Material.BottomNavigation {
	public class BottomNavigationView : Navigation.NavigationBarView {
		public BottomNavigationView(Context c) : base(c) { }
		public BottomNavigationView(Context c, IAttributeSet a) : base(c, a) { }
		public BottomNavigationView(Context c, IAttributeSet a, int d) : base(c, a) { }
	}
}
namespace Google.Android.Material {
}
namespace Google.Android.Material.Badge { public static class BadgeUtils { } }
namespace Google.Android.Material.Snackbar {
	public class Snackbar : JObject {
		public const int LengthShort = -1;
		readonly string text; string action; Action<View> onAction;
		Snackbar(string t) { text = t; }
		/// <summary>
		/// The view and duration are ignored, where Material's Snackbar.Make searches up from the
		/// view for a parent to show in and throws when it finds none.
		/// </summary>
		public static Snackbar Make(View v, string text, int duration) => new Snackbar(text);
		public bool IsShown { get; private set; }
		/// <summary>
		/// The bar stays shown until Dismiss is called, with no timeout, unlike Material, which
		/// hides it after its duration.
		/// </summary>
		public void Show() {
			IsShown = true;
			var d = Dev.Current;
			if (action == null) { d?.Show("snackbar: \"" + text + "\""); return; }
			var bar = new LinearLayout(null);
			bar.AddView(new TextView(null) { Text = text });
			var b = new global::Android.Widget.Button(null) { Text = action };
			b.Click += (s, e) => { onAction?.Invoke(b); Dismiss(); };
			bar.AddView(b);
			root = bar;
			d?.ShowWindow(bar, "snackbar", null, false);
		}
		View root;
		public void Dismiss() { IsShown = false; if (root != null) Dev.Current?.CloseWindow(root); }
	}
}
namespace Google.Android.Material.BottomSheet {
	public class BottomSheetDialog : AndroidX.AppCompat.App.AppCompatDialog {
		public BottomSheetDialog(Context c) : base(c) { Sheet(); }
		public BottomSheetDialog(Context c, int theme) : base(c, theme) { Sheet(); }
		void Sheet() => ((global::Android.Host.DecorView)Window.DecorView).Content.Id = Dev.Current?.Res.Id("Id", "design_bottom_sheet") ?? 0;
	}
	public class BottomSheetDialogFragment : AndroidX.AppCompat.App.AppCompatDialogFragment {
		public BottomSheetDialogFragment() { }
		public override global::Android.App.Dialog OnCreateDialog(global::Android.OS.Bundle b) => new BottomSheetDialog(RequireContext(), Theme);
	}
	public class BottomSheetBehavior : JObject {
		public const int StateExpanded = 3, StateCollapsed = 4;
		readonly List<BottomSheetCallback> cbs = new();
		int state = StateCollapsed;
		/// <summary>
		/// Every call gives a new, unattached behavior, where Material returns the behavior set on
		/// the view and throws if the view has none; here OnSlide is never called.
		/// </summary>
		public static BottomSheetBehavior From(View v) => new BottomSheetBehavior();
		public int State { get => state; set { state = value; foreach (var c in cbs.ToArray()) c.OnStateChanged(null, value); } }
		public abstract class BottomSheetCallback : JObject { public abstract void OnStateChanged(View bottomSheet, int newState); public abstract void OnSlide(View bottomSheet, float slideOffset); }
	}
}
namespace Google.Android.Material.Dialog {
	public class MaterialAlertDialogBuilder : AndroidX.AppCompat.App.AlertDialog.Builder {
		public MaterialAlertDialogBuilder(Context c) : base(c) { }
		public MaterialAlertDialogBuilder(Context c, int theme) : base(c, theme) { }
	}
}
namespace Google.Android.Material.AppBar {
	public class AppBarLayout : LinearLayout {
		public AppBarLayout(Context c) : base(c) { }
		public AppBarLayout(Context c, IAttributeSet a) : base(c, a) { }
		internal override ViewGroup.LayoutParams NewParams(int w, int h) => new LayoutParams(w, h);
		public new class LayoutParams : LinearLayout.LayoutParams {
			public const int ScrollFlagScroll = 1, ScrollFlagEnterAlways = 4, ScrollFlagSnap = 16;
			public LayoutParams(int w, int h) : base(w, h) { }
			public int ScrollFlags { get; set; }
		}
	}
}
namespace Google.Android.Material.FloatingActionButton {
	/// <summary>
	/// Show and Hide switch visibility at once, with none of Material's animation.
	/// </summary>
	public class FloatingActionButton : ImageButton { public FloatingActionButton(Context c) : base(c) { } public FloatingActionButton(Context c, IAttributeSet a) : base(c, a) { } public void Show() => Visibility = ViewStates.Visible; public void Hide() => Visibility = ViewStates.Gone; }
}
namespace Google.Android.Material.Chip {
	public class Chip : CheckBox { public Chip(Context c) : base(c) { } public Chip(Context c, IAttributeSet a) : base(c, a) { } }
}
namespace Google.Android.Material.Button { }
namespace Google.Android.Material.Card { public class MaterialCardView : AndroidX.CardView.Widget.CardView { public MaterialCardView(Context c) : base(c) { } public MaterialCardView(Context c, IAttributeSet a) : base(c, a) { } public int StrokeColor { get; set; } public int StrokeWidth { get; set; } public bool Checkable { get; set; } public bool Checked { get; set; } } }
namespace Google.Android.Material.Slider {
	public class Slider : View {
		public Slider(Context c) : base(c) { } public Slider(Context c, IAttributeSet a) : base(c, a) { }
		public float Value { get; set; }     }
}
namespace Google.Android.Material.SwitchMaterial { public class SwitchMaterial : AndroidX.AppCompat.Widget.SwitchCompat { public SwitchMaterial(Context c) : base(c) { } public SwitchMaterial(Context c, IAttributeSet a) : base(c, a) { } } }
namespace Google.Android.Material.TextField {
	public class TextInputEditText : EditText { public TextInputEditText(Context c) : base(c) { } public TextInputEditText(Context c, IAttributeSet a) : base(c, a) { } }
}
