// Stand-in for AndroidX.AppCompat: AppCompatActivity with a support action bar, Toolbar showing title and options menu items, SearchView, AppCompat widgets and dialogs.
using AndroidX.Fragment.App;
namespace AndroidX.AppCompat.App {
	public class AppCompatActivity : FragmentActivity {
		public AppCompatActivity() { }
		public ActionBar SupportActionBar { get; private set; }
		internal Widget.Toolbar Bar;
		public void SetSupportActionBar(Widget.Toolbar t) { Bar = t; SupportActionBar = t == null ? null : new ActionBar(t, this); InvalidateOptionsMenu(); }
		/// <summary>
		/// Always false here, so up falls back to back; AppCompat's default instead navigates to
		/// the activity's declared parent when one exists and returns true.
		/// </summary>
		public virtual bool OnSupportNavigateUp() => false;
		internal void NavigateUpPressed() { if (!OnSupportNavigateUp()) OnBackPressed(); }
	}
	public class ActionBar : JObject {
		readonly Widget.Toolbar bar; readonly AppCompatActivity a;
		internal ActionBar(Widget.Toolbar t, AppCompatActivity a) { bar = t; this.a = a; }
		public void SetDisplayHomeAsUpEnabled(bool b) => bar.SetUp(b ? a.NavigateUpPressed : null);
		public void SetDisplayShowTitleEnabled(bool b) => bar.ShowTitle = b;
		/// <summary>
		/// Ignored in this stub, while AppCompat's call enables or disables the home button.
		/// </summary>
		public void SetHomeButtonEnabled(bool b) { }
	}
	public class AppCompatDialog : Android.App.Dialog { public AppCompatDialog(Context c) : base(c) { } public AppCompatDialog(Context c, int theme) : base(c, theme) { } }
	public class AppCompatDialogFragment : DialogFragment { public AppCompatDialogFragment() { } }
	public class AlertDialog : Android.App.AlertDialog {
		protected internal AlertDialog(Context c) : base(c) { }
		public new class Builder : Android.App.AlertDialog.Builder {
			public Builder(Context c) : base(c) { }
			public Builder(Context c, int theme) : base(c, theme) { }
			internal override Android.App.AlertDialog Make(Context c) => new AlertDialog(c);
			public new AlertDialog Create() => (AlertDialog)base.Create();
			public new AlertDialog Show() => (AlertDialog)base.Show();
			public new Builder SetTitle(string t) { base.SetTitle(t); return this; }
			public new Builder SetMessage(string m) { base.SetMessage(m); return this; }
			public new Builder SetCancelable(bool b) { base.SetCancelable(b); return this; }
			public new Builder SetPositiveButton(string t, EventHandler<DialogClickEventArgs> h) { base.SetPositiveButton(t, h); return this; }
			public new Builder SetNegativeButton(string t, EventHandler<DialogClickEventArgs> h) { base.SetNegativeButton(t, h); return this; }
			public new Builder SetPositiveButton(string t, IDialogInterfaceOnClickListener l) { base.SetPositiveButton(t, l); return this; }
			public new Builder SetNegativeButton(string t, IDialogInterfaceOnClickListener l) { base.SetNegativeButton(t, l); return this; }
		}
	}
}
namespace AndroidX.AppCompat.Widget {
	public class Toolbar : ViewGroup {
		public Toolbar(Context c) : base(c) { }
		public Toolbar(Context c, IAttributeSet a) : base(c, a) { }
		readonly TextView title = new TextView(null), sub = new TextView(null);
		ImageButton up;
		readonly List<View> items = new();
		public string Title { get => title.Text; set { title.Text = value ?? ""; Show(); } }
		internal bool ShowTitle { get => title.Visibility == ViewStates.Visible; set { title.Visibility = value ? ViewStates.Visible : ViewStates.Gone; Show(); } }
		public IMenu Menu { get; } = new Android.Views.Menu();
		public void InflateMenu(int res) { ((Android.Views.Menu)Menu).Load(res); ShowMenu(Menu); }
		public event EventHandler NavigationClick;
		public event EventHandler<MenuItemClickEventArgs> MenuItemClick;
		IOnMenuItemClickListener onItem;
		internal void SetUp(Action a) {
			if (up != null) RemoveView(up);
			up = null;
			if (a == null) return;
			up = new ImageButton(Context) { Image = "navigate_up", ContentDescription = "Navigate up" };
			up.Click += (s, e) => { a(); NavigationClick?.Invoke(this, EventArgs.Empty); };
			AddView(up, 0);
		}
		void Show() {
			if (title.Parent == null && title.Text != "") { title.Context = Context; AddView(title, up == null ? 0 : 1); }
			if (sub.Parent == null && sub.Text != "") { sub.Context = Context; AddView(sub, IndexOfChild(title) + 1); }
		}
		// The options menu shown as item views at the end of the bar.
		internal void ShowMenu(IMenu m, Func<IMenuItem, bool> select = null) {
			foreach (var v in items) RemoveView(v);
			items.Clear();
			foreach (var i in ((Android.Views.Menu)m).Items.Where(i => i.IsVisible)) {
				var v = i.ActionView ?? new TextView(Context) { Id = i.ItemId, Text = i.Text ?? "" };
				if (i.ActionView == null) v.Click += (s, e) => { if (!(select?.Invoke(i) ?? false)) { onItem?.OnMenuItemClick(i); MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(i)); } };
				if (v.Parent == null) { items.Add(v); AddView(v); }
			}
		}
		public interface IOnMenuItemClickListener { bool OnMenuItemClick(IMenuItem i); }
		public class MenuItemClickEventArgs : EventArgs { public MenuItemClickEventArgs(IMenuItem i) { Item = i; } public IMenuItem Item { get; } }
	}
	public class SearchView : LinearLayout {
		public SearchView(Context c) : base(c) { edit = new EditText(c) { Id = 0x7e7e0101 }; AddView(edit); edit.TextChanged += (s, e) => Changed(); edit.EditorAction += (s, e) => Submit(); }
		public SearchView(Context c, IAttributeSet a) : this(c) { }
		readonly EditText edit;
		IOnQueryTextListener l; IOnFocusChangeListener f;
		public string Query => edit.Text;
		public void SetQuery(string q, bool submit) { edit.Text = q; if (submit) Submit(); }
		public void SetOnQueryTextListener(IOnQueryTextListener l) => this.l = l;
		public void SetOnQueryTextFocusChangeListener(IOnFocusChangeListener f) => this.f = f;
		public event EventHandler<QueryTextChangeEventArgs> QueryTextChange;
		public event EventHandler<QueryTextSubmitEventArgs> QueryTextSubmit;
		void Changed() { l?.OnQueryTextChange(Query); QueryTextChange?.Invoke(this, new QueryTextChangeEventArgs(false, Query)); }
		void Submit() { l?.OnQueryTextSubmit(Query); QueryTextSubmit?.Invoke(this, new QueryTextSubmitEventArgs(false, Query)); }
		internal override string ScreenText => "\"" + Query + "\"";
		public interface IOnQueryTextListener { bool OnQueryTextChange(string newText); bool OnQueryTextSubmit(string query); }
		public class QueryTextChangeEventArgs : EventArgs { public QueryTextChangeEventArgs(bool h, string t) { Handled = h; NewText = t; } public bool Handled { get; set; } public string NewText { get; } }
		public class QueryTextSubmitEventArgs : EventArgs { public QueryTextSubmitEventArgs(bool h, string t) { Handled = h; Query = t; } public bool Handled { get; set; } public string Query { get; } }
	}
	public class AppCompatButton : Button { public AppCompatButton(Context c) : base(c) { } public AppCompatButton(Context c, IAttributeSet a) : base(c, a) { } public AppCompatButton(Context c, IAttributeSet a, int d) : base(c, a, d) { } protected AppCompatButton(IntPtr h, JniHandleOwnership t) : base(h, t) { } }
	public class SwitchCompat : CompoundButton { public SwitchCompat(Context c) : base(c) { } public SwitchCompat(Context c, IAttributeSet a) : base(c, a) { } }
	public class LinearLayoutCompat : LinearLayout { public LinearLayoutCompat(Context c) : base(c) { } public LinearLayoutCompat(Context c, IAttributeSet a) : base(c, a) { } }
}
