// Stand-in for AndroidX.Fragment: fragments move through Android's lifecycle order under their FragmentManager; transactions attach their views into container views.
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using AndroidX.Lifecycle;
using LS = AndroidX.Lifecycle.Lifecycle.State;
namespace AndroidX.Fragment.App {
	/// <summary>
	/// Moves each fragment one state at a time, in the order listed below, under a FragmentManager
	/// that queues transactions, keeps a back stack and follows its host's state. FragmentActivity
	/// feeds its own lifecycle into that manager. Every savedInstanceState passed here is null,
	/// while AndroidX passes saved state when a fragment is re-created.
	/// </summary>
	public class Fragment : JObject, ILifecycleOwner, IViewModelStoreOwner {
		// 0 initializing, 1 attached, 2 created, 3 view created, 4 activity created, 5 started, 6 resumed
		internal int State, MaxState = 6, ContainerId;
		internal ViewGroup Container;
		internal FragmentManager Fm;
		internal bool InLayout;
		readonly int layoutId;
		FragmentManager child;
		readonly LifecycleRegistry life;
		ViewOwner viewOwner;
		public Fragment() { life = new LifecycleRegistry(this); }
		public Fragment(int contentLayoutId) : this() { layoutId = contentLayoutId; }
		/// <summary>
		/// The handle and ownership arguments are ignored, while in the Xamarin bindings this
		/// constructor wraps an existing Java object.
		/// </summary>
		protected Fragment(IntPtr h, JniHandleOwnership t) : this() { }
		public global::AndroidX.Lifecycle.Lifecycle Lifecycle => life;
		public ViewModelStore ViewModelStore { get; } = new();
		public ILifecycleOwner ViewLifecycleOwner => viewOwner ?? throw new Java.Lang.IllegalStateException("Can't access the Fragment View's LifecycleOwner when getView() is null");
		public FragmentActivity Activity => Fm?.HostActivity;
		public Context Context => Activity;
		public View View { get; private set; }
		public Bundle Arguments { get; set; }
		public string Tag { get; internal set; }
		public int Id { get; internal set; }
		public FragmentManager ParentFragmentManager => Fm ?? throw new Java.Lang.IllegalStateException(this + " not associated with a fragment manager");
		public FragmentManager FragmentManager => Fm;
		public FragmentManager ChildFragmentManager => child ??= new FragmentManager(this);
		public Fragment ParentFragment => Fm?.Parent;
		public bool IsAdded => Fm != null && Fm.Has(this);
		public bool IsResumed => State == 6;
		public bool HasOptionsMenu { get; set; }
		public LayoutInflater LayoutInflater => new LayoutInflater(Activity, ChildFragmentManager);
		public FragmentActivity RequireActivity() => Activity ?? throw new Java.Lang.IllegalStateException(this + " not attached to an activity");
		public Context RequireContext() => RequireActivity();
		public Android.Content.Res.Resources Resources => Activity?.Resources ?? Android.Content.Res.Resources.Instance;
		public string GetString(int id) => Resources.GetString(id);
		public string GetString(int id, params JObject[] a) => Resources.GetString(id, a);
		public Fragment RequireParentFragment() => ParentFragment ?? throw new Java.Lang.IllegalStateException(this + " is not a child Fragment");
		public void StartActivity(Intent i) => RequireActivity().StartActivity(i);
		public void RequestPermissions(string[] p, int code) => RequireActivity().RequestPermissions(p, code);
		public virtual void OnAttach(Context context) => OnAttach(context as global::Android.App.Activity);
		[Obsolete] public virtual void OnAttach(global::Android.App.Activity activity) { }
		public virtual void OnCreate(Bundle savedInstanceState) { }
		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => layoutId != 0 ? inflater.Inflate(layoutId, container, false) : null;
		public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
		public virtual void OnActivityCreated(Bundle savedInstanceState) { }
		public virtual void OnViewStateRestored(Bundle savedInstanceState) { }
		public virtual void OnStart() { }
		public virtual void OnResume() { }
		public virtual void OnPause() { }
		public virtual void OnStop() { }
		public virtual void OnDestroyView() { }
		public virtual void OnDestroy() { }
		public virtual void OnDetach() { }
		public virtual void OnSaveInstanceState(Bundle outState) { }
		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
		public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
		public virtual void OnPrepareOptionsMenu(IMenu menu) { }
		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
		public virtual void OnAttachFragment(Fragment child) { }
		internal virtual void BeforeCreateView() { }
		internal virtual void AttachView(View v, ViewGroup container) { if (container != null && v.Parent == null) container.AddView(v); }
		internal virtual void DetachView(View v) => v.Parent?.RemoveView(v);
		internal virtual void Started() { }
		internal virtual void Stopped() { }
		internal virtual bool HandleBack() => false;
		internal void MoveTo(int target) {
			while (State < target && Fm != null) Up();
			while (State > target) Down();
		}
		void Up() {
			var fm = Fm;
			switch (State) {
				case 0: State = 1; OnAttach((Context)fm.HostActivity); fm.Parent?.OnAttachFragment(this); break;
				case 1: State = 2; OnCreate(null); life.SetCurrentState(LS.Created); child?.Dispatch(2); break;
				case 2:
					var container = Container ?? (ContainerId != 0 ? fm.FindContainer(ContainerId) : null);
					if (ContainerId != 0 && container == null) throw new Java.Lang.IllegalArgumentException("No view found for id " + (Dev.Current?.Res.IdName(ContainerId) ?? ContainerId.ToString()) + " for fragment " + GetType().Name);
					State = 3;
					BeforeCreateView();
					View = OnCreateView(LayoutInflater, container, null);
					if (View != null) {
						viewOwner = new ViewOwner();
						viewOwner.Life.SetCurrentState(LS.Created);
						View.SetTag(FragmentKey, this);
						AttachView(View, container);
						OnViewCreated(View, null);
						OnViewStateRestored(null);
					}
					child?.Dispatch(InLayout ? Math.Min(3, fm.State) : 3); // a <fragment>'s children wait for the activity
					break;
				case 3: State = 4; OnActivityCreated(null); child?.Dispatch(4); break;
				case 4: State = 5; OnStart(); life.SetCurrentState(LS.Started); viewOwner?.Life.SetCurrentState(LS.Started); Started(); child?.Dispatch(5); break;
				case 5:
					State = 6; OnResume(); life.SetCurrentState(LS.Resumed); viewOwner?.Life.SetCurrentState(LS.Resumed); child?.Dispatch(6);
					if (HasOptionsMenu) Activity?.InvalidateOptionsMenu();
					break;
			}
		}
		void Down() {
			switch (State) {
				case 6: child?.Dispatch(5); State = 5; OnPause(); viewOwner?.Life.SetCurrentState(LS.Started); life.SetCurrentState(LS.Started); break;
				// The bundle given to OnSaveInstanceState is thrown away, while AndroidX keeps the
				// saved state so the fragment can be re-created from it.
				case 5: child?.Dispatch(4); State = 4; OnSaveInstanceState(new Bundle()); OnStop(); Stopped(); viewOwner?.Life.SetCurrentState(LS.Created); life.SetCurrentState(LS.Created); break;
				case 4: child?.Dispatch(3); State = 3; break;
				case 3:
					child?.Dispatch(2); State = 2; OnDestroyView();
					viewOwner?.Life.SetCurrentState(LS.Destroyed); viewOwner = null;
					if (View != null) DetachView(View);
					View = null;
					break;
				case 2: child?.Dispatch(-1); State = 1; OnDestroy(); life.SetCurrentState(LS.Destroyed); if (Fm == null || !Fm.Has(this)) ViewModelStore.Clear(); break;
				case 1: State = 0; OnDetach(); break;
			}
		}
		internal const int FragmentKey = 0x7e7e0001;
		sealed class ViewOwner : JObject, ILifecycleOwner { public readonly LifecycleRegistry Life; public ViewOwner() { Life = new LifecycleRegistry(this); } public global::AndroidX.Lifecycle.Lifecycle Lifecycle => Life; }
	}
	public interface IFragmentOnAttachListener { void OnAttachFragment(FragmentManager fm, Fragment f); }
	public class FragmentManager : JObject {
		internal readonly FragmentActivity Host; internal readonly Fragment Parent;
		internal int State;
		readonly List<Fragment> added = new();
		readonly List<FragmentTransaction> backStack = new();
		readonly List<FragmentTransaction> pending = new();
		readonly List<IOnBackStackChangedListener> bsListeners = new();
		internal FragmentManager(FragmentActivity host) { Host = host; }
		internal FragmentManager(Fragment parent) { Parent = parent; State = parent.State; }
		internal FragmentActivity HostActivity => Host ?? Parent?.Activity;
		internal bool Has(Fragment f) => added.Contains(f);
		internal ViewGroup FindContainer(int id) => (Host != null ? Host.FindViewById(id) : Parent?.View?.FindViewById(id)) as ViewGroup;
		public IList<Fragment> Fragments => added.ToList();
		/// <summary>
		/// Only added fragments are searched, so a fragment removed onto the back stack is not
		/// found. AndroidX also searches active fragments that are not added.
		/// </summary>
		public Fragment FindFragmentByTag(string tag) => added.LastOrDefault(f => tag != null && f.Tag == tag);
		public Fragment FindFragmentById(int id) => added.LastOrDefault(f => f.Id == id);
		public Fragment PrimaryNavigationFragment { get; internal set; }
		public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
		public bool ExecutePendingTransactions() { var any = pending.Count > 0; foreach (var t in pending.ToList()) Run(t); return any; }
		public void PopBackStack() => Loop(() => PopBackStackImmediate());
		// A nav host's destinations pop through its NavController, as FragmentNavigator does.
		public bool PopBackStackImmediate() { ExecutePendingTransactions(); if (backStack.Count == 0) return Parent is AndroidX.Navigation.Fragment.NavHostFragment h && h.NavController.PopBackStack(); Undo(backStack[^1]); return true; }
		/// <summary>
		/// With no device loop the action runs at once, so Commit and PopBackStack take effect
		/// before they return. AndroidX always posts them to the main thread.
		/// </summary>
		static void Loop(Action a) { var l = Dev.Current?.Loop; if (l == null) a(); else l.Post(a); }
		internal void Enqueue(FragmentTransaction t) { pending.Add(t); Loop(() => { if (pending.Contains(t)) Run(t); }); }
		// Work that runs with this manager's pending transactions (e.g. a NavController's fragment swaps).
		internal void Enqueue(Action a) => Enqueue(new FragmentTransaction(this) { Custom = a });
		internal void Run(FragmentTransaction t) {
			pending.Remove(t);
			t.Custom?.Invoke();
			foreach (var op in t.Ops)
				switch (op.Kind) {
					case Op.Add: Add(op.F, op.ContainerId, op.Container, op.Tag); break;
					case Op.Replace:
						op.Removed = added.Where(f => op.ContainerId != 0 && f.ContainerId == op.ContainerId || op.Container != null && f.Container == op.Container).ToList();
						foreach (var f in op.Removed) Remove(f, t.ToBackStack);
						Add(op.F, op.ContainerId, op.Container, op.Tag);
						break;
					case Op.Remove: Remove(op.F, t.ToBackStack); break;
				}
			if (t.ToBackStack) { backStack.Add(t); foreach (var l in bsListeners.ToArray()) l.OnBackStackChanged(); }
		}
		void Undo(FragmentTransaction t) {
			backStack.Remove(t);
			foreach (var op in Enumerable.Reverse(t.Ops))
				switch (op.Kind) {
					case Op.Add: Remove(op.F, false); break;
					case Op.Replace: Remove(op.F, false); foreach (var f in op.Removed ?? new()) Add(f, f.ContainerId, f.Container, f.Tag); break;
					case Op.Remove: Add(op.F, op.F.ContainerId, op.F.Container, op.F.Tag); break;
				}
			foreach (var l in bsListeners.ToArray()) l.OnBackStackChanged();
		}
		internal void Add(Fragment f, int containerId, ViewGroup container, string tag) {
			// A fragment this manager already holds is silently skipped here, while AndroidX
			// throws IllegalStateException for it.
			if (added.Contains(f)) return;
			if (f.Fm != null && f.Fm != this) throw new Java.Lang.IllegalStateException("Fragment already added");
			f.Fm = this; f.ContainerId = containerId; f.Container = container; if (tag != null) f.Tag = tag; if (containerId != 0 && f.Id == 0) f.Id = containerId;
			added.Add(f);
			f.MoveTo(Target(f));
		}
		internal void Remove(Fragment f, bool keep) {
			if (!added.Remove(f)) return;
			if (PrimaryNavigationFragment == f) PrimaryNavigationFragment = null;
			f.MoveTo(keep ? Math.Min(f.State, 2) : 0);
			if (!keep) f.Fm = null;
		}
		internal int Target(Fragment f) {
			if (State < 0) return 0;
			var t = Math.Min(State, f.MaxState);
			if (f.InLayout) t = Math.Max(t, 3);
			return t;
		}
		internal void Dispatch(int state) {
			State = state;
			if (state >= 0) ExecutePendingTransactions();
			foreach (var f in added.ToList()) f.MoveTo(Target(f));
			if (state < 0)
				foreach (var f in backStack.SelectMany(b => b.Ops).SelectMany(o => (o.Removed ?? new()).Append(o.F)).Distinct().ToList())
					if (f.Fm == this && !added.Contains(f)) f.MoveTo(0);
		}
		// Back: the primary navigation fragment's children first, then this manager's back stack.
		internal bool HandleBack() {
			ExecutePendingTransactions();
			foreach (var f in added.AsEnumerable().Reverse().Where(f => f == PrimaryNavigationFragment || f is AndroidX.Navigation.Fragment.NavHostFragment).ToList())
				if (f.ChildFragmentManager.HandleBack() || f.HandleBack()) return true;
			if (backStack.Count > 0) { Undo(backStack[^1]); return true; }
			return false;
		}
		internal IEnumerable<Fragment> Resumed() => added.Where(f => f.State == 6).SelectMany(f => new[] { f }.Concat(f.ChildFragmentManager.Resumed()));
		public interface IOnBackStackChangedListener { void OnBackStackChanged(); }
		public interface IBackStackEntry { string Name { get; } int Id { get; } }
	}
	internal enum Op { Add, Replace, Remove }
	internal sealed class FragOp { public Op Kind; public Fragment F; public int ContainerId; public ViewGroup Container; public string Tag; public List<Fragment> Removed; }
	public class FragmentTransaction : JObject, FragmentManager.IBackStackEntry {
		static int next;
		readonly FragmentManager fm;
		internal readonly List<FragOp> Ops = new();
		internal bool ToBackStack; internal readonly int Index = ++next; internal Action Custom;
		internal FragmentTransaction(FragmentManager fm) { this.fm = fm; }
		public string Name { get; private set; }
		public int Id => Index;
		FragmentTransaction O(Op k, Fragment f, int cid = 0, string tag = null, ViewGroup c = null) { Ops.Add(new FragOp { Kind = k, F = f, ContainerId = cid, Tag = tag, Container = c }); return this; }
		public FragmentTransaction Add(Fragment f, string tag) => O(Op.Add, f, 0, tag);
		public FragmentTransaction Add(int containerId, Fragment f) => O(Op.Add, f, containerId);
		public FragmentTransaction Add(int containerId, Fragment f, string tag) => O(Op.Add, f, containerId, tag);
		public FragmentTransaction Replace(int containerId, Fragment f) => O(Op.Replace, f, containerId);
		public FragmentTransaction Replace(int containerId, Fragment f, string tag) => O(Op.Replace, f, containerId, tag);
		internal FragmentTransaction Replace(ViewGroup container, Fragment f) => O(Op.Replace, f, 0, null, container);
		public FragmentTransaction Remove(Fragment f) => O(Op.Remove, f);
		public FragmentTransaction AddToBackStack(string name) { ToBackStack = true; Name = name; return this; }
		/// <summary>
		/// This always returns the transaction's number, taken from a counter shared by every
		/// manager, and it allows a second Commit. AndroidX returns a negative number unless
		/// AddToBackStack was called, and it throws on a second commit.
		/// </summary>
		public int Commit() { fm.Enqueue(this); return Index; }
	}
	public class FragmentContainerView : Android.Widget.FrameLayout {
		public FragmentContainerView(Context c) : base(c) { }
		public FragmentContainerView(Context c, Android.Util.IAttributeSet a) : base(c, a) { }
	}
	public class FragmentActivity : AndroidX.Activity.ComponentActivity {
		public FragmentActivity() { SupportFragmentManager = new FragmentManager(this); }
		public FragmentManager SupportFragmentManager { get; }
		protected virtual void OnResumeFragments() => SupportFragmentManager.Dispatch(6);
		public virtual void OnAttachFragment(Fragment f) { }
		internal override void PerformCreate(Bundle b) { base.PerformCreate(b); SupportFragmentManager.Dispatch(2); }
		internal override void PerformStart() { base.PerformStart(); SupportFragmentManager.Dispatch(4); SupportFragmentManager.Dispatch(5); }
		internal override void PerformResume() { base.PerformResume(); OnResumeFragments(); }
		internal override void PerformPause() { SupportFragmentManager.Dispatch(5); base.PerformPause(); }
		internal override void PerformStop() { SupportFragmentManager.Dispatch(4); base.PerformStop(); }
		internal override void PerformDestroy() { SupportFragmentManager.Dispatch(-1); base.PerformDestroy(); }
		internal override bool HandleBack() => SupportFragmentManager.HandleBack();
		internal override void PerformCreateOptionsMenu(IMenu m) {
			OnCreateOptionsMenu(m);
			var fs = SupportFragmentManager.Resumed().Where(f => f.HasOptionsMenu).ToList();
			foreach (var f in fs) f.OnCreateOptionsMenu(m, MenuInflater);
			OnPrepareOptionsMenu(m);
			foreach (var f in fs) f.OnPrepareOptionsMenu(m);
		}
		internal override bool PerformOptionsItemSelected(IMenuItem i) => OnOptionsItemSelected(i) || SupportFragmentManager.Resumed().Where(f => f.HasOptionsMenu).Any(f => f.OnOptionsItemSelected(i));
		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) {
			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			foreach (var f in SupportFragmentManager.Resumed().ToList()) f.OnRequestPermissionsResult(requestCode, permissions, grantResults);
		}
	}
	public class DialogFragment : Fragment, IDialogInterfaceOnCancelListener, IDialogInterfaceOnDismissListener {
		public DialogFragment() { }
		protected DialogFragment(IntPtr h, JniHandleOwnership t) : base(h, t) { }
		bool dismissing;
		public Dialog Dialog { get; private set; }
		public bool Cancelable { get; set; } = true;
		public bool ShowsDialog { get; set; } = true;
		public virtual int Theme { get; private set; }
		public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(RequireContext(), Theme);
		public virtual void Show(FragmentManager fm, string tag) { dismissing = false; fm.BeginTransaction().Add(this, tag).Commit(); }
		public int Show(FragmentTransaction t, string tag) => t.Add(this, tag).Commit();
		public virtual void Dismiss() {
			if (dismissing) return;
			dismissing = true;
			Dialog?.Dismiss();
			if (Fm != null) { if (OnDismissRequested != null) OnDismissRequested(); else Fm.BeginTransaction().Remove(this).Commit(); }
		}
		public void DismissAllowingStateLoss() => Dismiss();
		internal Action OnDismissRequested;
		public virtual void OnCancel(IDialogInterface d) { }
		public virtual void OnDismiss(IDialogInterface d) => Dismiss();
		internal override void BeforeCreateView() {
			if (!ShowsDialog) return;
			Dialog = OnCreateDialog(null);
			Dialog.SetCancelable(Cancelable);
			Dialog.SetOnCancelListener(this);
			Dialog.SetOnDismissListener(this);
		}
		internal override void AttachView(View v, ViewGroup c) { if (Dialog != null) Dialog.SetContentView(v); else base.AttachView(v, c); }
		internal override void DetachView(View v) { if (Dialog == null) base.DetachView(v); }
		internal override void Started() { if (Dialog != null && !dismissing) Dialog.Show(); }
		/// <summary>
		/// Stopping dismisses the dialog and sets dismissing, so Started never shows it again.
		/// AndroidX only hides the dialog on stop and shows it again on start.
		/// </summary>
		internal override void Stopped() { if (Dialog != null) { dismissing = true; Dialog.Dismiss(); } }
	}
	public abstract class FragmentPagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter {
		internal readonly FragmentManager Fm;
		readonly Dictionary<long, Fragment> made = new();
		protected FragmentPagerAdapter(FragmentManager fm) { Fm = fm; }
		/// <summary>
		/// The behavior argument is ignored, and InstantiateItem always caps the other pages at
		/// started. AndroidX does that only for BEHAVIOR_RESUME_ONLY_CURRENT_FRAGMENT.
		/// </summary>
		protected FragmentPagerAdapter(FragmentManager fm, int behavior) { Fm = fm; }
		public abstract Fragment GetItem(int position);
		// as on Android, a page's fragment is found again by its item id, which is its position unless the adapter says otherwise
		public virtual long GetItemId(int position) => position;
		public override JObject InstantiateItem(ViewGroup container, int position) {
			var id = GetItemId(position);
			var tag = "android:switcher:" + container.Parent?.Id + ":" + id;
			foreach (var o in Fm.Fragments.Where(o => o.Tag != tag && o.Tag?.StartsWith("android:switcher:" + container.Parent?.Id + ":") == true)) { o.MaxState = 5; o.MoveTo(Math.Min(o.State, 5)); }
			if (!made.TryGetValue(id, out var f)) made[id] = f = Fm.FindFragmentByTag(tag) ?? GetItem(position);
			if (!Fm.Has(f)) Fm.Add(f, 0, container, tag); else { f.Container = container; f.MoveTo(Fm.Target(f)); }
			return f;
		}
		public override void DestroyItem(ViewGroup container, int position, JObject o) { if (o is Fragment f) Fm.Remove(f, true); }
		internal override void Reset() { foreach (var f in made.Values) Fm.Remove(f, false); made.Clear(); }
	}
}
namespace AndroidX.Fragment.App.Strict { public class FragmentStrictMode : JObject { } }
namespace AndroidX.Activity {
	public class ComponentActivity : AndroidX.Core.App.ComponentActivity, ILifecycleOwner, IViewModelStoreOwner {
		readonly LifecycleRegistry life;
		public ComponentActivity() { life = new LifecycleRegistry(this); }
		public global::AndroidX.Lifecycle.Lifecycle Lifecycle => life;
		public ViewModelStore ViewModelStore { get; } = new();
		internal override void PerformCreate(Bundle b) { base.PerformCreate(b); life.SetCurrentState(LS.Created); }
		internal override void PerformStart() { base.PerformStart(); life.SetCurrentState(LS.Started); }
		internal override void PerformResume() { base.PerformResume(); life.SetCurrentState(LS.Resumed); }
		internal override void PerformPause() { life.SetCurrentState(LS.Started); base.PerformPause(); }
		internal override void PerformStop() { life.SetCurrentState(LS.Created); base.PerformStop(); }
		/// <summary>
		/// The store is cleared on every destroy, while AndroidX keeps it across a configuration
		/// change.
		/// </summary>
		internal override void PerformDestroy() { life.SetCurrentState(LS.Destroyed); base.PerformDestroy(); ViewModelStore.Clear(); }
	}
}
namespace AndroidX.Activity.Result {
	public interface IActivityResultCallback { void OnActivityResult(JObject result); }
}
