// Stand-in for AndroidX.Leanback (TV): BrowseSupportFragment/RowsSupportFragment show their adapter's rows; each row's items are made by its Presenter.
namespace AndroidX.Leanback.Widget {
	public abstract class Presenter : JObject {
		public abstract ViewHolder OnCreateViewHolder(ViewGroup parent);
		public abstract void OnBindViewHolder(ViewHolder viewHolder, JObject item);
		public abstract void OnUnbindViewHolder(ViewHolder viewHolder);
		public class ViewHolder : JObject { public ViewHolder(View view) { View = view; } public View View { get; } }
	}
	public abstract class ObjectAdapter : JObject {
		protected ObjectAdapter() { }
		protected ObjectAdapter(Presenter p) { Presenter = p; }
		public Presenter Presenter { get; set; }
		public abstract int Size();
		public abstract JObject Get(int position);
		internal event Action Changed;
		protected void Notify() => Changed?.Invoke();
	}
	public class ArrayObjectAdapter : ObjectAdapter {
		readonly List<JObject> items = new();
		public ArrayObjectAdapter(Presenter p) : base(p) { }
		public override int Size() => items.Count;
		public override JObject Get(int i) => items[i];
		public void Add(JObject o) { items.Add(o); Notify(); }
	}
	public class Row : JObject { public Row() { } public HeaderItem HeaderItem { get; set; } }
	public class ListRow : Row {
		public ListRow(ObjectAdapter a) { Adapter = a; }
		public ObjectAdapter Adapter { get; }
	}
	/// <summary>
	/// Name has no setter and the class has no constructor taking a name, so Name is always null
	/// here and RowPresenter never adds a header label; the Leanback HeaderItem keeps the name
	/// given to its constructor.
	/// </summary>
	public class HeaderItem : JObject { public string Name { get; } }
	public class ListRowPresenter : RowPresenter { public ListRowPresenter() { } }
	public class RowPresenter : Presenter {
		public override Presenter.ViewHolder OnCreateViewHolder(ViewGroup parent) => new ViewHolder(new LinearLayout(parent.Context) { Orientation = Orientation.Horizontal });
		public override void OnBindViewHolder(Presenter.ViewHolder vh, JObject item) {
			var row = (LinearLayout)vh.View;
			row.RemoveAllViews();
			if (item is Row r && r.HeaderItem != null) row.AddView(new TextView(row.Context) { Text = r.HeaderItem.Name });
			if (!(item is ListRow lr)) return;
			var p = lr.Adapter.Presenter;
			for (int i = 0; i < lr.Adapter.Size(); i++) {
				var h = p.OnCreateViewHolder(row);
				p.OnBindViewHolder(h, lr.Adapter.Get(i));
				((ViewHolder)vh).Items.Add(h);
				row.AddView(h.View);
			}
		}
		public override void OnUnbindViewHolder(Presenter.ViewHolder vh) { }
		public new class ViewHolder : Presenter.ViewHolder {
			public ViewHolder(View v) : base(v) { }
			internal readonly List<Presenter.ViewHolder> Items = new();
			public Presenter.ViewHolder SelectedItemViewHolder => Items.FirstOrDefault(i => i.View.HasFocus) ?? Items.FirstOrDefault();
			/// <summary>
			/// Never raised in this stub; in Leanback it fires when an item in the row becomes
			/// selected.
			/// </summary>
			public event EventHandler ItemViewSelected;
			public void SetActivated(bool b) => View.Activated = b;
		}
	}
}
namespace AndroidX.Leanback.App {
	using AndroidX.Leanback.Widget;
	public class RowsSupportFragment : AndroidX.Fragment.App.Fragment {
		ObjectAdapter adapter; LinearLayout list;
		readonly List<RowPresenter.ViewHolder> rows = new();
		public ObjectAdapter Adapter { get => adapter; set { if (adapter != null) adapter.Changed -= Show; adapter = value; if (value != null) value.Changed += Show; Show(); } }
		/// <summary>
		/// Only stored: setting it neither selects nor scrolls to that row, unlike Leanback, which
		/// moves the selection there.
		/// </summary>
		public int SelectedPosition { get; set; }
		public RowPresenter.ViewHolder GetRowViewHolder(int position) => position >= 0 && position < rows.Count ? rows[position] : null;
		public override View OnCreateView(LayoutInflater i, ViewGroup c, Bundle b) { list = new LinearLayout(Context) { Orientation = Orientation.Vertical }; Show(); return list; }
		public override void OnDestroyView() { base.OnDestroyView(); list = null; }
		void Show() {
			if (list == null || adapter == null) return;
			list.RemoveAllViews(); rows.Clear();
			for (int i = 0; i < adapter.Size(); i++) {
				var item = adapter.Get(i);
				var p = adapter.Presenter ?? new ListRowPresenter();
				var vh = p.OnCreateViewHolder(list);
				p.OnBindViewHolder(vh, item);
				if (vh is RowPresenter.ViewHolder rv) rows.Add(rv);
				list.AddView(vh.View);
			}
		}
	}
}
