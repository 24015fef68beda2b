// Stand-in for AndroidX.RecyclerView, ViewPager and ViewPager2: a RecyclerView binds a holder for every item (no recycling); pagers show only the current page; a ViewPager2 reports the scroll to a page after setting it.
using Android.Graphics;
using AndroidX.Fragment.App;
namespace AndroidX.RecyclerView.Widget {
	public class RecyclerView : ViewGroup {
		public const int NoPosition = -1, Vertical = 1, Horizontal = 0;
		public RecyclerView(Context c) : base(c) { }
		public RecyclerView(Context c, IAttributeSet a) : base(c, a) { }
		public RecyclerView(Context c, IAttributeSet a, int d) : base(c, a, d) { }
		protected RecyclerView(IntPtr h, JniHandleOwnership t) : base(h, t) { }
		Adapter adapter; bool queued;
		readonly List<ViewHolder> holders = new();
		readonly List<OnScrollListener> scroll = new();
		public Adapter GetAdapter() => adapter;
		public virtual void SetAdapter(Adapter a) { adapter?.Views.Remove(this); adapter = a; a?.Views.Add(this); Rebind(); Dev.Current?.Loop?.Post(() => { if (adapter == a && a != null && a.ItemCount != holders.Count) Rebind(); }); } // the layout pass sees items set after SetAdapter
		public LayoutManager GetLayoutManager() => Layout;
		public void SetLayoutManager(LayoutManager l) => Layout = l;
		internal LayoutManager Layout;
		/// <summary>
		/// Returns a new empty pool on each call, where RecyclerView hands back the same pool every
		/// time.
		/// </summary>
		public RecycledViewPool GetRecycledViewPool() => new RecycledViewPool();
		/// <summary>
		/// Decorations are dropped, so nothing is drawn and ItemDecorationCount stays 0.
		/// RecyclerView keeps them and draws them on every layout.
		/// </summary>
		public void AddItemDecoration(ItemDecoration d) { }
		public int ItemDecorationCount => 0;
		/// <summary>
		/// Does nothing here; RecyclerView animates a scroll to that position.
		/// </summary>
		public void SmoothScrollToPosition(int p) { }
		public ViewHolder GetChildViewHolder(View v) => holders.FirstOrDefault(h => h.ItemView == v);
		public int GetChildAdapterPosition(View v) => GetChildViewHolder(v)?.AdapterPosition ?? NoPosition;
		internal void Queue() { if (queued) return; queued = true; var l = Dev.Current?.Loop; if (l == null) Rebind(); else l.Post(Rebind); }
		// Binds a fresh holder for every item of the adapter.
		void Rebind() {
			queued = false;
			foreach (var h in holders) adapter?.Recycled(h);
			holders.Clear();
			RemoveAllViews();
			if (adapter == null) return;
			int n = adapter.ItemCount;
			for (int i = 0; i < n; i++) {
				var type = adapter.GetItemViewType(i);
				var h = adapter.OnCreateViewHolder(this, type);
				h.Position = i; h.ItemViewType = type; h.Owner = this;
				adapter.OnBindViewHolder(h, i, new List<JObject>());
				holders.Add(h);
				if (h.ItemView.Parent != null) h.ItemView.Parent.RemoveView(h.ItemView);
				AddView(h.ItemView);
			}
		}
		internal void Rebind(int position) {
			if (queued || adapter == null || position < 0 || position >= holders.Count) { Queue(); return; }
			adapter.OnBindViewHolder(holders[position], position, new List<JObject>());
		}
		public abstract class Adapter : JObject {
			internal readonly List<RecyclerView> Views = new();
			readonly List<AdapterDataObserver> observers = new();
			protected Adapter() { }
			protected Adapter(IntPtr h, JniHandleOwnership t) { }
			public abstract int ItemCount { get; }
			public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
			public abstract void OnBindViewHolder(ViewHolder holder, int position);
			public virtual void OnBindViewHolder(ViewHolder holder, int position, IList<JObject> payloads) => OnBindViewHolder(holder, position);
			public virtual int GetItemViewType(int position) => 0;
			public virtual void OnViewRecycled(JObject holder) { }
			internal virtual void Recycled(ViewHolder h) => OnViewRecycled(h);
			internal event Action DataChanged;
			void Changed() { foreach (var v in Views) v.Queue(); foreach (var o in observers.ToArray()) o.OnChanged(); DataChanged?.Invoke(); }
			public void NotifyDataSetChanged() => Changed();
			public void NotifyItemChanged(int p) { foreach (var v in Views) v.Rebind(p); foreach (var o in observers.ToArray()) o.OnChanged(); DataChanged?.Invoke(); }
			public void NotifyItemChanged(int p, JObject payload) => NotifyItemChanged(p);
			public void NotifyItemRangeChanged(int s, int n) { for (int i = s; i < s + n; i++) NotifyItemChanged(i); }
			public void NotifyItemRangeChanged(int s, int n, JObject payload) => NotifyItemRangeChanged(s, n);
			/// <summary>
			/// Insert, remove and move notifications rebuild every holder through Changed.
			/// RecyclerView updates and animates only the affected positions.
			/// </summary>
			public void NotifyItemInserted(int p) => Changed();
			public void NotifyItemRangeInserted(int s, int n) => Changed();
			public void NotifyItemRemoved(int p) => Changed();
			public void NotifyItemRangeRemoved(int s, int n) => Changed();
			public void NotifyItemMoved(int a, int b) => Changed();
		}
		public abstract class AdapterDataObserver : JObject { public virtual void OnChanged() { } }
		public abstract class ViewHolder : JObject {
			protected ViewHolder(View itemView) { ItemView = itemView ?? throw new Java.Lang.IllegalArgumentException("itemView may not be null"); }
			protected ViewHolder(IntPtr h, JniHandleOwnership t) { }
			public View ItemView { get; }
			internal int Position = NoPosition; internal RecyclerView Owner;
			public int AdapterPosition => Position;
			public int BindingAdapterPosition => Position;
			public int AbsoluteAdapterPosition => Position;
			public int LayoutPosition => Position;
			public int ItemViewType { get; internal set; }
			public bool IsRecyclable { get; private set; } = true;
		}
		public abstract class LayoutManager : JObject {
			/// <summary>
			/// Both counts are fixed at 0 in this stub. A real LayoutManager reports its attached
			/// children and the adapter's items.
			/// </summary>
			public int ChildCount => 0;
			public int ItemCount => 0;
		}
		public class ItemDecoration : JObject {
			public virtual void OnDrawOver(Canvas c, RecyclerView parent, State state) { }
		}
		/// <summary>
		/// Always 0 here; RecyclerView.State gives the item count of the current layout pass.
		/// </summary>
		public class State : JObject { public int ItemCount => 0; }
		public abstract class OnScrollListener : JObject {
		}
		public class RecycledViewPool : JObject { public void Clear() { } }
	}
	public class LinearLayoutManager : RecyclerView.LayoutManager {
		public const int Horizontal = 0, Vertical = 1;
		public LinearLayoutManager(Context c) { }
		public LinearLayoutManager(Context c, int orientation, bool reverseLayout) { Orientation = orientation; ReverseLayout = reverseLayout; }
		public LinearLayoutManager(Context c, IAttributeSet a, int d, int r) { }
		public int Orientation { get; set; } = Vertical;
		public bool ReverseLayout { get; set; }
		/// <summary>
		/// Fixed at 0, even with no items, where LinearLayoutManager returns NO_POSITION (-1) for
		/// an empty list and otherwise the real visible range.
		/// </summary>
		public int FindFirstVisibleItemPosition() => 0;
		public int FindLastVisibleItemPosition() => 0;
	}
	public class GridLayoutManager : LinearLayoutManager {
		public GridLayoutManager(Context c, int spanCount) : base(c) { SpanCount = spanCount; }
		public GridLayoutManager(Context c, int spanCount, int orientation, bool reverse) : base(c, orientation, reverse) { SpanCount = spanCount; }
		public int SpanCount { get; set; }
	}
	public class DividerItemDecoration : RecyclerView.ItemDecoration {
		public const int Horizontal = 0, Vertical = 1;
		/// <summary>
		/// Draws nothing here, while DividerItemDecoration paints a divider between items.
		/// </summary>
		public DividerItemDecoration(Context c, int orientation) { }
	}
	public class DiffUtil : JObject {
		/// <summary>
		/// The callback is never called. DispatchUpdatesTo then just calls NotifyDataSetChanged,
		/// where DiffUtil computes and dispatches precise insert, remove, move and change updates.
		/// </summary>
		public static DiffResult CalculateDiff(Callback cb) => new DiffResult();
		public static DiffResult CalculateDiff(Callback cb, bool detectMoves) => new DiffResult();
		public abstract class Callback : JObject {
			public abstract int OldListSize { get; }
			public abstract int NewListSize { get; }
			public abstract bool AreItemsTheSame(int oldPos, int newPos);
			public abstract bool AreContentsTheSame(int oldPos, int newPos);
		}
		public class DiffResult : JObject { public void DispatchUpdatesTo(RecyclerView.Adapter a) => a.NotifyDataSetChanged(); }
	}
}
namespace AndroidX.ViewPager.Widget {
	public abstract class PagerAdapter : JObject {
		internal readonly List<ViewPager> Pagers = new();
		public abstract int Count { get; }
		public virtual JObject InstantiateItem(ViewGroup container, int position) => throw new Java.Lang.Exception("Required method instantiateItem was not overridden");
		public virtual void DestroyItem(ViewGroup container, int position, JObject o) { }
		public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
		public string GetPageTitle(int position) => GetPageTitleFormatted(position)?.ToString();
		public virtual void SetPrimaryItem(ViewGroup container, int position, JObject o) { }
		internal virtual void Reset() { }
	}
	public class ViewPager : ViewGroup {
		public ViewPager(Context c) : base(c) { }
		public ViewPager(Context c, IAttributeSet a) : base(c, a) { }
		PagerAdapter adapter; int current;
		readonly Dictionary<int, (FrameLayout page, JObject item)> pages = new Dictionary<int, (FrameLayout, JObject)>();
		readonly List<IOnPageChangeListener> listeners = new();
		public PagerAdapter Adapter { get => adapter; set { adapter?.Pagers.Remove(this); adapter?.Reset(); adapter = value; current = 0; value?.Pagers.Add(this); Refresh(true); } }
		public int CurrentItem { get => current; set => SetCurrentItem(value, true); }
		public void SetCurrentItem(int i, bool smooth) {
			if (adapter == null || i < 0 || i >= adapter.Count || i == current && pages.ContainsKey(i)) return;
			current = i; Refresh(false);
			foreach (var l in listeners.ToArray()) l.OnPageSelected(i);
			PageSelected?.Invoke(this, new PageSelectedEventArgs(i));
		}
		public event EventHandler<PageSelectedEventArgs> PageSelected;
		internal event Action AdapterChanged;
		internal override IEnumerable<View> ShownChildren => pages.TryGetValue(current, out var p) ? new View[] { p.page } : new View[0];
		internal void Refresh(bool all) {
			if (all) { foreach (var kv in pages) adapter?.DestroyItem(kv.Value.page, kv.Key, kv.Value.item); pages.Clear(); RemoveAllViews(); }
			if (adapter == null || adapter.Count == 0) { AdapterChanged?.Invoke(); return; }
			current = Math.Min(current, adapter.Count - 1);
			if (!pages.TryGetValue(current, out var p)) {
				var page = new FrameLayout(Context);
				AddView(page);
				var item = adapter.InstantiateItem(page, current);
				if (item is View v && v.Parent == null) page.AddView(v);
				pages[current] = (page, item);
				p = pages[current];
			}
			if (p.item is Fragment.App.Fragment cf) { cf.MaxState = 6; cf.Fm?.Dispatch(cf.Fm.State); }
			foreach (var kv in pages) if (kv.Key != current && kv.Value.item is Fragment.App.Fragment o) { o.MaxState = 5; o.MoveTo(Math.Min(o.State, 5)); }
			adapter.SetPrimaryItem(this, current, p.item);
			if (all) AdapterChanged?.Invoke();
		}
		public interface IOnPageChangeListener { void OnPageScrollStateChanged(int state); void OnPageScrolled(int position, float offset, int offsetPixels); void OnPageSelected(int position); }
		public class PageSelectedEventArgs : EventArgs { public PageSelectedEventArgs(int p) { Position = p; } public int Position { get; } }
	}
}
namespace AndroidX.ViewPager2.Widget {
	public class ViewPager2 : ViewGroup {
		public const int OffscreenPageLimitDefault = -1;
		public ViewPager2(Context c) : base(c) { }
		public ViewPager2(Context c, IAttributeSet a) : base(c, a) { }
		RecyclerView.Widget.RecyclerView.Adapter adapter; int current;
		readonly Dictionary<int, FrameLayout> pages = new();
		readonly List<OnPageChangeCallback> callbacks = new();
		internal event Action AdapterChanged;
		public RecyclerView.Widget.RecyclerView.Adapter Adapter {
			get => adapter;
			set {
				if (adapter != null) adapter.DataChanged -= OnData;
				if (adapter is global::AndroidX.ViewPager2.Adapter.FragmentStateAdapter old) old.DropAll();
				adapter = value; current = 0; pages.Clear(); RemoveAllViews();
				if (value != null) value.DataChanged += OnData;
				Refresh(); AdapterChanged?.Invoke();
			}
		}
		public int CurrentItem { get => current; set => SetCurrentItem(value, true); }
		/// <summary>
		/// Only stored; no extra pages are kept offscreen whatever the value.
		/// </summary>
		public int OffscreenPageLimit { get; set; } = OffscreenPageLimitDefault;
		/// <summary>
		/// Only stored; this stub has no swipe input to turn off.
		/// </summary>
		public bool UserInputEnabled { get; set; } = true;
		public void RegisterOnPageChangeCallback(OnPageChangeCallback c) => callbacks.Add(c);
		public void UnregisterOnPageChangeCallback(OnPageChangeCallback c) => callbacks.Remove(c);
		public void SetCurrentItem(int i, bool smooth) {
			if (adapter == null || i < 0 || i >= adapter.ItemCount || i == current) return;
			current = i; Refresh();
			foreach (var c in callbacks.ToArray()) { c.OnPageSelected(i); c.OnPageScrollStateChanged(0); }
			Dev.Current?.Loop?.Post(() => { foreach (var c in callbacks.ToArray()) c.OnPageScrolled(current, 0, 0); }); // the scroll reaches the page after the call, as a frame does
		}
		internal override IEnumerable<View> ShownChildren => pages.TryGetValue(current, out var p) ? new View[] { p } : new View[0];
		void OnData() { foreach (var k in pages.Keys.Where(k => k >= adapter.ItemCount).ToList()) { RemoveView(pages[k]); pages.Remove(k); } if (adapter is global::AndroidX.ViewPager2.Adapter.FragmentStateAdapter f) f.Trim(adapter.ItemCount); Refresh(); AdapterChanged?.Invoke(); }
		internal void Refresh() {
			if (adapter == null || adapter.ItemCount == 0) return;
			current = Math.Min(current, adapter.ItemCount - 1);
			if (adapter is global::AndroidX.ViewPager2.Adapter.FragmentStateAdapter) { Page(current); if (!layoutPending) { layoutPending = true; Post(Layout); } return; }
			var page = Page(current);
			page.RemoveAllViews();
			var type = adapter.GetItemViewType(current);
			var h = adapter.OnCreateViewHolder(page, type);
			h.Position = current; h.ItemViewType = type;
			adapter.OnBindViewHolder(h, current, new List<JObject>());
			if (h.ItemView.Parent == null) page.AddView(h.ItemView);
		}
		// As on Android, a FragmentStateAdapter's page fragment is placed at the next layout pass, and only while the pager's host still has its view.
		bool layoutPending;
		static void Post(Action a) { if (Dev.Current == null) a(); else Dev.Current.Layout(a); }
		void Layout() {
			layoutPending = false;
			if (!(adapter is global::AndroidX.ViewPager2.Adapter.FragmentStateAdapter fa) || adapter.ItemCount == 0 || !fa.HostHasView) return;
			current = Math.Min(current, adapter.ItemCount - 1);
			fa.Show(current, Page(current));
		}
		FrameLayout Page(int i) { if (!pages.TryGetValue(i, out var p)) { pages[i] = p = new FrameLayout(Context); AddView(p); } return p; }
		public abstract class OnPageChangeCallback : JObject {
			public virtual void OnPageScrollStateChanged(int state) { }
			public virtual void OnPageScrolled(int position, float offset, int offsetPixels) { }
			public virtual void OnPageSelected(int position) { }
		}
	}
}
namespace AndroidX.ViewPager2.Adapter {
	public abstract class FragmentStateAdapter : RecyclerView.Widget.RecyclerView.Adapter {
		readonly FragmentManager fm;
		readonly Dictionary<int, Fragment.App.Fragment> made = new();
		protected FragmentStateAdapter(FragmentActivity a) { fm = a.SupportFragmentManager; }
		protected FragmentStateAdapter(Fragment.App.Fragment f) { fm = f.ChildFragmentManager; }
		/// <summary>
		/// The lifecycle argument is ignored here, while AndroidX uses it to drive the page
		/// fragments' maximum states.
		/// </summary>
		protected FragmentStateAdapter(FragmentManager fm, Lifecycle.Lifecycle l) { this.fm = fm; }
		public abstract Fragment.App.Fragment CreateFragment(int position);
		/// <summary>
		/// Throws here because pages are placed through Show; AndroidX's FragmentStateAdapter
		/// creates a FragmentViewHolder wrapping a FrameLayout.
		/// </summary>
		public override RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType) => throw new NotSupportedException();
		public override void OnBindViewHolder(RecyclerView.Widget.RecyclerView.ViewHolder holder, int position) { }
		internal void Show(int position, ViewGroup page) {
			foreach (var kv in made) if (kv.Key != position && kv.Value.State > 5) { kv.Value.MaxState = 5; kv.Value.MoveTo(5); }
			if (!made.TryGetValue(position, out var f)) { made[position] = f = CreateFragment(position); fm.Add(f, 0, page, "f" + position); }
			f.MaxState = 6;
			f.MoveTo(fm.Target(f));
		}
		internal bool HostHasView => fm.State > 2;
		internal void DropAll() => Trim(0);
		internal void Trim(int count) { foreach (var k in made.Keys.Where(k => k >= count).ToList()) { fm.Remove(made[k], false); made.Remove(k); } }
	}
}
