// Stand-in for AndroidX.Lifecycle: lifecycles driven by the host, one view model per owner and class, LiveData delivering on the main thread.
namespace AndroidX.Lifecycle {
	public interface ILifecycleOwner { Lifecycle Lifecycle { get; } }
	public interface IViewModelStoreOwner { ViewModelStore ViewModelStore { get; } }
	public interface ILifecycleObserver { }
	public interface ILifecycleEventObserver : ILifecycleObserver { void OnStateChanged(ILifecycleOwner source, Lifecycle.Event e); }
	public interface IObserver { void OnChanged(JObject p0); }
	public abstract class Lifecycle : JObject {
		public abstract State CurrentState { get; }
		public abstract void AddObserver(ILifecycleObserver o);
		public abstract void RemoveObserver(ILifecycleObserver o);
		public sealed class State : JObject {
			public readonly int Ordinal; readonly string n;
			State(int o, string n) { Ordinal = o; this.n = n; }
			public static readonly State Destroyed = new State(0, "DESTROYED"), Initialized = new State(1, "INITIALIZED"), Created = new State(2, "CREATED"), Started = new State(3, "STARTED"), Resumed = new State(4, "RESUMED");
			public bool IsAtLeast(State s) => Ordinal >= s.Ordinal;
			public override string ToString() => n;
		}
		public sealed class Event : JObject {
			readonly string n; Event(string n) { this.n = n; }
			public static readonly Event OnCreate = new Event("ON_CREATE"), OnStart = new Event("ON_START"), OnResume = new Event("ON_RESUME"), OnPause = new Event("ON_PAUSE"), OnStop = new Event("ON_STOP"), OnDestroy = new Event("ON_DESTROY"), OnAny = new Event("ON_ANY");
			public override string ToString() => n;
		}
	}
	public class LifecycleRegistry : Lifecycle {
		readonly ILifecycleOwner owner;
		readonly List<ILifecycleObserver> obs = new();
		State state = State.Initialized;
		public LifecycleRegistry(ILifecycleOwner owner) { this.owner = owner; }
		public override State CurrentState => state;
		/// <summary>
		/// A late observer gets only one event here, ON_CREATE or ON_DESTROY; the AndroidX registry
		/// replays every event up to the current state, so an observer added while resumed sees
		/// ON_CREATE, ON_START and ON_RESUME.
		/// </summary>
		public override void AddObserver(ILifecycleObserver o) { obs.Add(o); if (state != State.Initialized && o is ILifecycleEventObserver e) e.OnStateChanged(owner, state == State.Destroyed ? Event.OnDestroy : Event.OnCreate); }
		public override void RemoveObserver(ILifecycleObserver o) => obs.Remove(o);
		/// <summary>
		/// Jumping several states sends one event, chosen from the target state alone. Initialized
		/// to Resumed gives only ON_RESUME, where AndroidX dispatches ON_CREATE, ON_START and
		/// ON_RESUME in order.
		/// </summary>
		public void SetCurrentState(State s) {
			if (s == state) return;
			var up = s.Ordinal > state.Ordinal;
			state = s;
			var ev = s == State.Created ? (up ? Event.OnCreate : Event.OnStop) : s == State.Started ? (up ? Event.OnStart : Event.OnPause) : s == State.Resumed ? Event.OnResume : s == State.Destroyed ? Event.OnDestroy : Event.OnAny;
			foreach (var o in obs.ToArray().OfType<ILifecycleEventObserver>()) o.OnStateChanged(owner, ev);
		}
	}
	public class ViewModel : JObject {
		public ViewModel() { }
		protected ViewModel(IntPtr h, JniHandleOwnership t) { }
		protected internal virtual void OnCleared() { }
	}
	public class ViewModelStore : JObject {
		internal readonly Dictionary<string, ViewModel> Map = new();
		public void Clear() { foreach (var v in Map.Values) v.OnCleared(); Map.Clear(); }
	}
	public class ViewModelProvider : JObject {
		readonly ViewModelStore store; readonly IFactory factory;
		public ViewModelProvider(IViewModelStoreOwner owner) : this(owner, null) { }
		public ViewModelProvider(IViewModelStoreOwner owner, IFactory factory) : this(owner.ViewModelStore, factory) { }
		public ViewModelProvider(ViewModelStore store, IFactory factory) { this.store = store; this.factory = factory; }
		public ViewModel Get(Java.Lang.Class c) => Get(c.Type.FullName, c);
		public ViewModel Get(string key, Java.Lang.Class c) {
			if (store.Map.TryGetValue(key, out var vm) && c.Type.IsInstanceOfType(vm)) return vm;
			vm = factory != null ? (ViewModel)factory.Create(c) : Create(c.Type);
			store.Map[key] = vm;
			return vm;
		}
		internal static ViewModel Create(Type t) {
			var app = t.GetConstructor(new[] { typeof(Android.App.Application) });
			return (ViewModel)(app != null ? app.Invoke(new object[] { Dev.Current?.App }) : Activator.CreateInstance(t, true));
		}
		public interface IFactory { JObject Create(Java.Lang.Class c); }
	}
	public abstract class LiveData : JObject {
		sealed class Reg : JObject, ILifecycleEventObserver {
			public LiveData Data; public ILifecycleOwner Owner; public IObserver Obs; public int Version = -1;
			public bool Active => Owner == null || Owner.Lifecycle.CurrentState.IsAtLeast(Lifecycle.State.Started);
			public void OnStateChanged(ILifecycleOwner s, Lifecycle.Event e) {
				if (Owner.Lifecycle.CurrentState == Lifecycle.State.Destroyed) { Data.RemoveObserver(Obs); return; }
				if (Active) Data.Deliver(this);
			}
		}
		readonly List<Reg> regs = new();
		JObject value, pending; bool posted;
		int version = -1;
		readonly Dev device = Dev.Current; // its posts go to the main thread of the device that made it
		protected LiveData() { }
		protected LiveData(JObject v) { value = v; version = 0; }
		public JObject Value => value;
		void Deliver(Reg r) { if (r.Version >= version || !r.Active || !regs.Contains(r)) return; r.Version = version; r.Obs.OnChanged(value); }
		public virtual void Observe(ILifecycleOwner owner, IObserver observer) {
			if (owner.Lifecycle.CurrentState == Lifecycle.State.Destroyed || regs.Any(r => r.Obs == observer && r.Owner == owner)) return;
			var reg = new Reg { Data = this, Owner = owner, Obs = observer };
			regs.Add(reg);
			owner.Lifecycle.AddObserver(reg);
			if (reg.Active) Deliver(reg);
		}
		public virtual void ObserveForever(IObserver observer) { var r = new Reg { Data = this, Obs = observer }; regs.Add(r); Deliver(r); }
		public virtual void RemoveObserver(IObserver observer) {
			foreach (var r in regs.Where(r => r.Obs == observer).ToList()) { regs.Remove(r); r.Owner?.Lifecycle.RemoveObserver(r); }
		}
		protected virtual void SetValue(JObject v) {
			var loop = (device ?? Dev.Current)?.Loop;
			// A call from a background thread is posted to the main loop here, while AndroidX's
			// setValue throws IllegalStateException off the main thread.
			if (loop != null && !loop.IsMainThread) { loop.Post(() => SetValue(v)); return; }
			value = v; version++;
			foreach (var r in regs.ToArray()) Deliver(r);
		}
		protected virtual void PostValue(JObject v) {
			lock (regs) { pending = v; if (posted) return; posted = true; }
			var loop = (device ?? Dev.Current)?.Loop;
			void run() { JObject p; lock (regs) { p = pending; pending = null; posted = false; } SetValue(p); }
			if (loop == null) run(); else loop.Post(run);
		}
	}
	public class MutableLiveData : LiveData {
		public MutableLiveData() { }
		public MutableLiveData(JObject value) : base(value) { }
		public new JObject Value { get => base.Value; set => SetValue(value); }
		public new void PostValue(JObject v) => base.PostValue(v);
		public new void SetValue(JObject v) => base.SetValue(v);
	}
}
