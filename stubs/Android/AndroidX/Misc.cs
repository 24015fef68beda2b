// Stand-in for small AndroidX libraries: ConstraintLayout, SwipeRefreshLayout, CardView, CoordinatorLayout, Preference, Interpolator; plain holders.
namespace AndroidX.ConstraintLayout.Widget {
	public class ConstraintLayout : ViewGroup {
		public ConstraintLayout(Context c) : base(c) { }
		public ConstraintLayout(Context c, IAttributeSet a) : base(c, a) { }
		public ConstraintLayout(Context c, IAttributeSet a, int d) : base(c, a, d) { }
		internal override ViewGroup.LayoutParams NewParams(int w, int h) => new LayoutParams(w, h);
		public new class LayoutParams : MarginLayoutParams {
			public const int ParentId = 0;
			public LayoutParams(int w, int h) : base(w, h) { }
			public LayoutParams(ViewGroup.LayoutParams s) : base(s) { }
			public float HorizontalBias { get; set; } = 0.5f;
		}
	}
	public class ConstraintSet : JObject {
		public const int ParentId = 0, Left = 1, Right = 2, Top = 3, Bottom = 4, Start = 6, End = 7, ChainSpread = 0, WrapContent = -2, Horizontal = 0, Vertical = 1;
		/// <summary>
		/// Every ConstraintSet method in this stub is empty, so ApplyTo changes nothing. The real
		/// class copies, edits and applies constraints to the layout's children.
		/// </summary>
		public void Clone(ConstraintLayout l) { }
		public void Clone(Context c, int layout) { }
		public void ApplyTo(ConstraintLayout l) { }
		public void Connect(int a, int sa, int b, int sb) { }
		public void Connect(int a, int sa, int b, int sb, int margin) { }
		public void Clear(int id) { }
		public void Clear(int id, int side) { }
		public void CreateHorizontalChain(int l, int ls, int r, int rs, int[] ids, float[] weights, int style) { }
		public void SetHorizontalBias(int id, float b) { }
	}
	public class Group : View {
		public Group(Context c) : base(c) { }
		public Group(Context c, IAttributeSet a) : base(c, a) { }
		internal int[] Ids = new int[0];
		public void SetReferencedIds(int[] ids) => Ids = ids;
		protected override void OnVisibilityChanged(View v, ViewStates s) { if (v != this || Parent == null) return; foreach (var id in Ids) { var x = Parent.FindViewById(id); if (x != null && x != this) x.Visibility = s; } }
	}
}
namespace AndroidX.ConstraintLayout.Motion.Widget { public class MotionLayout : AndroidX.ConstraintLayout.Widget.ConstraintLayout { public MotionLayout(Context c) : base(c) { } public MotionLayout(Context c, IAttributeSet a) : base(c, a) { } public void TransitionToEnd() { } public void TransitionToStart() { } public float Progress { get; set; } } }
namespace AndroidX.SwipeRefreshLayout.Widget {
	public class SwipeRefreshLayout : ViewGroup {
		public SwipeRefreshLayout(Context c) : base(c) { }
		public SwipeRefreshLayout(Context c, IAttributeSet a) : base(c, a) { }
		public bool Refreshing { get; set; }
		IOnRefreshListener l;
		/// <summary>
		/// The listener is stored but never called, as no pull gesture exists here;
		/// SwipeRefreshLayout calls OnRefresh when the user pulls to refresh.
		/// </summary>
		public void SetOnRefreshListener(IOnRefreshListener l) => this.l = l;
		public interface IOnRefreshListener { void OnRefresh(); }
	}
}
namespace AndroidX.CardView.Widget {
	public class CardView : FrameLayout {
		public CardView(Context c) : base(c) { }
		public CardView(Context c, IAttributeSet a) : base(c, a) { }
		public CardView(Context c, IAttributeSet a, int d) : base(c, a, d) { }
	}
}
namespace AndroidX.CoordinatorLayout.Widget {
	public class CoordinatorLayout : ViewGroup {
		public CoordinatorLayout(Context c) : base(c) { }
		public CoordinatorLayout(Context c, IAttributeSet a) : base(c, a) { }
		internal override ViewGroup.LayoutParams NewParams(int w, int h) => new LayoutParams(w, h);
		public new class LayoutParams : MarginLayoutParams { public LayoutParams(int w, int h) : base(w, h) { } public GravityFlags Gravity { get; set; } }
	}
}
namespace AndroidX.Preference {
	public static class PreferenceManager {
		public static ISharedPreferences GetDefaultSharedPreferences(Context c) => new Android.Host.SharedPrefs((c?.PackageName ?? "app") + "_preferences");
	}
}
namespace Android.Preferences {
	public static class PreferenceManager {
		public static ISharedPreferences GetDefaultSharedPreferences(Context c) => new Android.Host.SharedPrefs((c?.PackageName ?? "app") + "_preferences");
	}
}
namespace AndroidX.Interpolator.View.Animation {
	/// <summary>
	/// Interpolates linearly here, where the AndroidX class follows a fast-out, linear-in curve.
	/// </summary>
	public class FastOutLinearInInterpolator : Android.Views.Animations.LinearInterpolator { }
}
