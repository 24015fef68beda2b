// Stand-in for Mono.Android's Android.Views.View and ViewGroup: a tree of views holding their state and listeners; nothing is drawn.
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views.Animations;
namespace Android.Views {
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
	public interface IViewParent { }
	public class View : JObject, IViewParent {
		public const int NoId = -1;
		public View(Context context) { Context = context; }
		public View(Context context, IAttributeSet attrs) : this(context) { }
		public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }
		public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context) { }
		protected View(IntPtr h, JniHandleOwnership t) { }
		public Context Context { get; internal set; }
		public virtual int Id { get; set; } = NoId;
		/// <summary>
		/// OnVisibilityChanged runs on every set, even when the value is unchanged; Android calls
		/// it only when the visibility actually changes.
		/// </summary>
		public ViewStates Visibility { get => vis; set { vis = value; OnVisibilityChanged(this, value); } }
		ViewStates vis;
		public bool Enabled { get; set; } = true;
		public virtual bool Selected { get; set; }
		public bool Activated { get; set; }
		public bool Focusable { get; set; }
		public bool FocusableInTouchMode { get; set; }
		public bool Clickable { get; set; }
		public bool HasFocus { get; private set; }
		public JObject Tag { get; set; }
		readonly Dictionary<int, JObject> tags = new();
		public JObject GetTag(int key) => tags.TryGetValue(key, out var v) ? v : null;
		public void SetTag(int key, JObject v) => tags[key] = v;
		public string ContentDescription { get; set; }
		public ViewGroup Parent { get; internal set; }
		public View RootView { get { View v = this; while (v.Parent != null) v = v.Parent; return v; } }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public float Alpha { get; set; } = 1;
		public float TranslationX { get; set; }
		public float TranslationY { get; set; }
		public float ScaleX { get; set; } = 1;
		public float ScaleY { get; set; } = 1;
		public float Rotation { get; set; }
		public float X { get; set; }
		public float Y { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		/// <summary>
		/// The measured size is simply the size last given to Layout, because Measure does nothing
		/// in this stub; Android's measured size comes from a measure pass.
		/// </summary>
		public int MeasuredWidth => Width;
		public int MeasuredHeight => Height;
		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }
		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }
		public void SetPadding(int l, int t, int r, int b) { PaddingLeft = l; PaddingTop = t; PaddingRight = r; PaddingBottom = b; }
		public void Layout(int l, int t, int r, int b) { Left = l; Top = t; Right = r; Bottom = b; Width = r - l; Height = b - t; }
		public void Measure(int w, int h) { }
		public Drawable Background { get; set; }
		public virtual void SetBackgroundColor(Color c) => Background = new ColorDrawable(c);
		public void SetBackgroundResource(int id) => Background = new Drawable { Name = Dev.Current?.Res.Name("Drawable", id) ?? Dev.Current?.Res.Name("Color", id) };
		public void SetBackgroundDrawable(Drawable d) => Background = d;
		public Resources Resources => Context?.Resources;
		public Android.OS.IBinder WindowToken { get; } = new Android.OS.Binder();
		public ViewTreeObserver ViewTreeObserver { get; } = new();
		public Animations.Animation Animation { get; set; }
		public void ClearAnimation() => Animation = null;
		public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);
		// Listeners and events.
		public event EventHandler Click;
		public event EventHandler<LongClickEventArgs> LongClick;
		public event EventHandler<TouchEventArgs> Touch;
		public event EventHandler<FocusChangeEventArgs> FocusChange;
		public event EventHandler<KeyEventArgs> KeyPress;
		public event EventHandler<ScrollChangeEventArgs> ScrollChange;
		IOnClickListener onClick; IOnLongClickListener onLongClick; IOnTouchListener onTouch; IOnFocusChangeListener onFocus;
		public void SetOnClickListener(IOnClickListener l) { onClick = l; Clickable |= l != null; }
		public bool HasOnClickListeners => onClick != null || Click != null;
		internal virtual bool HandlesClick => HasOnClickListeners || LongClick != null || Touch != null || onTouch != null;
		/// <summary>
		/// Android's performClick calls only the click listener and returns true only if one is
		/// set; this stub also sends a synthetic Down and Up to any touch listener or Touch handler
		/// first, and counts that as handled.
		/// </summary>
		public virtual bool PerformClick() {
			if (!Enabled) return false;
			bool handled = false;
			if (onTouch != null) { handled = true; onTouch.OnTouch(this, MotionEvent.Obtain(0, 0, MotionEventActions.Down, 0, 0, 0)); onTouch.OnTouch(this, MotionEvent.Obtain(0, 0, MotionEventActions.Up, 0, 0, 0)); }
			if (Touch != null) { handled = true; Touch(this, new TouchEventArgs(false, MotionEvent.Obtain(0, 0, MotionEventActions.Down, 0, 0, 0))); Touch(this, new TouchEventArgs(false, MotionEvent.Obtain(0, 0, MotionEventActions.Up, 0, 0, 0))); }
			OnClickInternal();
			if (onClick != null) { onClick.OnClick(this); handled = true; }
			if (Click != null) { Click(this, EventArgs.Empty); handled = true; }
			return handled;
		}
		internal virtual void OnClickInternal() { }
		/// <summary>
		/// Always succeeds and never takes focus from another view; Android returns false for a
		/// view that is not focusable.
		/// </summary>
		public bool RequestFocus() { HasFocus = true; onFocus?.OnFocusChange(this, true); FocusChange?.Invoke(this, new FocusChangeEventArgs(true)); return true; }
		public virtual bool OnKeyDown(Keycode k, KeyEvent e) { KeyPress?.Invoke(this, new KeyEventArgs(false, k, e)); return false; }
		protected virtual void OnVisibilityChanged(View changed, ViewStates v) { }
		public void RequestLayout() { }
		public void BringToFront() { }
		public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;
		public View FindViewById(int id) => id == NoId ? null : Find(v => v.Id == id);
		internal virtual View Find(Func<View, bool> match) => match(this) ? this : null;
		public static View Inflate(Context context, int layout, ViewGroup root) => LayoutInflater.From(context).Inflate(layout, root);
		protected virtual void OnDraw(Canvas canvas) { }
		public virtual void Draw(Canvas canvas) => OnDraw(canvas);
		protected virtual void OnFinishInflate() { }
		internal void FinishInflate() => OnFinishInflate();
		// What the host prints for this view after its class name, or null.
		internal virtual string ScreenText => null;
		// The element name of an unknown layout element this plain frame stands for.
		internal string XmlName;
		public static class MeasureSpec {
			/// <summary>
			/// The mode is dropped here and the size comes back as is, where Android packs the mode
			/// into the top two bits.
			/// </summary>
			public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => size;
		}
		public interface IOnClickListener { void OnClick(View v); }
		public interface IOnLongClickListener { bool OnLongClick(View v); }
		public interface IOnTouchListener { bool OnTouch(View v, MotionEvent e); }
		public interface IOnFocusChangeListener { void OnFocusChange(View v, bool hasFocus); }
		public class LongClickEventArgs : EventArgs { }
		public class TouchEventArgs : EventArgs { public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; } public bool Handled { get; set; } public MotionEvent Event { get; } }
		public class FocusChangeEventArgs : EventArgs { public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; } public bool HasFocus { get; } }
		public class KeyEventArgs : EventArgs { public KeyEventArgs(bool handled, Keycode k, KeyEvent e) { Handled = handled; KeyCode = k; Event = e; } public bool Handled { get; set; } public Keycode KeyCode { get; } public KeyEvent Event { get; } }
		public class ScrollChangeEventArgs : EventArgs { }
	}
	public enum MeasureSpecMode { Unspecified = 0, Exactly = 1073741824, AtMost = -2147483648 }
	public class ViewGroup : View {
		readonly List<View> children = new();
		public ViewGroup(Context c) : base(c) { }
		public ViewGroup(Context c, IAttributeSet a) : base(c, a) { }
		public ViewGroup(Context c, IAttributeSet a, int d) : base(c, a, d) { }
		public ViewGroup(Context c, IAttributeSet a, int d, int r) : base(c, a, d, r) { }
		protected ViewGroup(IntPtr h, JniHandleOwnership t) : base(h, t) { }
		public int ChildCount => children.Count;
		internal IReadOnlyList<View> Children => children;
		// The children the host prints (a pager shows only its current page).
		internal virtual IEnumerable<View> ShownChildren => children;
		public View GetChildAt(int i) => i >= 0 && i < children.Count ? children[i] : null;
		public int IndexOfChild(View v) => children.IndexOf(v);
		public virtual void AddView(View child) => AddView(child, -1);
		public virtual void AddView(View child, int index) {
			if (child == null) return;
			if (child.Parent != null) throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
			child.Parent = this;
			// An index past the end appends the child here; Android throws
			// IndexOutOfBoundsException.
			if (index < 0 || index > children.Count) children.Add(child); else children.Insert(index, child);
			OnViewAdded(child);
		}
		public void AddView(View child, LayoutParams lp) { child.LayoutParameters = lp; AddView(child); }
		public void AddView(View child, int index, LayoutParams lp) { child.LayoutParameters = lp; AddView(child, index); }
		public void AddView(View child, int width, int height) { child.LayoutParameters = new LayoutParams(width, height); AddView(child); }
		public virtual void RemoveView(View child) { if (child != null && children.Remove(child)) { child.Parent = null; OnViewRemoved(child); } }
		public virtual void RemoveAllViews() { foreach (var c in children.ToArray()) RemoveView(c); }
		internal virtual LayoutParams NewParams(int w, int h) => new MarginLayoutParams(w, h);
		public virtual void OnViewAdded(View child) { }
		public virtual void OnViewRemoved(View child) { }
		internal override View Find(Func<View, bool> match) {
			if (match(this)) return this;
			foreach (var c in children.ToArray()) { var f = c.Find(match); if (f != null) return f; }
			return null;
		}
		/// <summary>
		/// Returns the child's requested dimension unchanged, where Android combines the parent
		/// spec, padding and child size into a new spec.
		/// </summary>
		public static int GetChildMeasureSpec(int spec, int padding, int childDimension) => childDimension;
		public Animations.LayoutAnimationController LayoutAnimation { get; set; }
		public void ScheduleLayoutAnimation() { }
		public class LayoutParams : JObject {
			public const int MatchParent = -1, WrapContent = -2;
			public LayoutParams(int width, int height) { Width = width; Height = height; }
			public LayoutParams(LayoutParams src) : this(src?.Width ?? -1, src?.Height ?? -2) { }
			public LayoutParams(Context c, IAttributeSet a) : this(MatchParent, WrapContent) { }
			public int Width { get; set; }
			public int Height { get; set; }
		}
		public class MarginLayoutParams : LayoutParams {
			public MarginLayoutParams(int w, int h) : base(w, h) { }
			public MarginLayoutParams(LayoutParams src) : base(src) { }
			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }
			public int MarginStart { get => LeftMargin; set => LeftMargin = value; }
			public void SetMargins(int l, int t, int r, int b) { LeftMargin = l; TopMargin = t; RightMargin = r; BottomMargin = b; }
		}
	}
	public class ViewStub : View {
		public ViewStub(Context c) : base(c) { Visibility = ViewStates.Gone; }
		public ViewStub(Context c, IAttributeSet a) : this(c) { }
		public int LayoutResource { get; set; }
		public int InflatedId { get; set; } = NoId;
	}
	public class ViewTreeObserver : JObject {
		public event EventHandler GlobalLayout;
		public event EventHandler<PreDrawEventArgs> PreDraw;
		internal void Fire() { GlobalLayout?.Invoke(this, EventArgs.Empty); PreDraw?.Invoke(this, new PreDrawEventArgs(true)); }
		public interface IOnGlobalLayoutListener { void OnGlobalLayout(); }
		public class PreDrawEventArgs : EventArgs { public PreDrawEventArgs(bool h) { Handled = h; } public bool Handled { get; set; } }
	}
	public class ViewPropertyAnimator : JObject {
		readonly View v; Action end, start;
		/// <summary>
		/// No timing here: Alpha and TranslationY set their final value at once, SetDuration and
		/// SetInterpolator are ignored, and the end action runs on the next turn of the host loop
		/// instead of after the animation.
		/// </summary>
		internal ViewPropertyAnimator(View v) { this.v = v; Dev.Current?.Loop.Post(() => { start?.Invoke(); end?.Invoke(); }); }
		public ViewPropertyAnimator Alpha(float a) { v.Alpha = a; return this; }
		public ViewPropertyAnimator TranslationY(float a) { v.TranslationY = a; return this; }
		public ViewPropertyAnimator SetDuration(long ms) => this;
		public ViewPropertyAnimator SetInterpolator(Android.Animation.ITimeInterpolator i) => this;
		public ViewPropertyAnimator WithEndAction(Java.Lang.IRunnable r) { end = r.Run; return this; }
	}
}
