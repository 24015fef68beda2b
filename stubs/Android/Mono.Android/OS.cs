// Stand-in for Mono.Android's Android.OS: Bundle as a plain map, Looper/Handler on the host's main loop, Build as a fixed phone.
namespace Android.OS {
	public interface IParcelable { }
	public interface IBinder { }
	public class Binder : JObject, IBinder { }
	public class Bundle : JObject, IParcelable {
		internal readonly Dictionary<string, object> Map = new();
		public Bundle() { }
		public Bundle(Bundle b) { if (b != null) PutAll(b); }
		T G<T>(string k, T d) => Map.TryGetValue(k, out var v) && v is T t ? t : d;
		public void PutString(string k, string v) => Map[k] = v;
		public void PutInt(string k, int v) => Map[k] = v;
		public void PutLong(string k, long v) => Map[k] = v;
		public void PutBoolean(string k, bool v) => Map[k] = v;
		public void PutDouble(string k, double v) => Map[k] = v;
		public void PutParcelable(string k, IParcelable v) => Map[k] = v;
		public void PutBundle(string k, Bundle v) => Map[k] = v;
		public void PutAll(Bundle b) { foreach (var kv in b.Map) Map[kv.Key] = kv.Value; }
		public string GetString(string k) => G<string>(k, null);
		public string GetString(string k, string d) => G(k, d);
		public int GetInt(string k) => G(k, 0);
		public int GetInt(string k, int d) => G(k, d);
		public long GetLong(string k) => G(k, 0L);
		public long GetLong(string k, long d) => G(k, d);
		public bool GetBoolean(string k) => G(k, false);
		public bool GetBoolean(string k, bool d) => G(k, d);
		public double GetDouble(string k) => G(k, 0.0);
		public double GetDouble(string k, double d) => G(k, d);
		public bool ContainsKey(string k) => Map.ContainsKey(k);
		public void Clear() => Map.Clear();
		public bool IsEmpty => Map.Count == 0;
	}
	public class Looper : JObject {
		public static Looper MainLooper { get; } = new();
		/// <summary>
		/// This is always null here, while Android returns the thread that runs the looper.
		/// </summary>
		public Java.Lang.Thread Thread => null;
	}
	public class Handler : JObject {
		public Handler() { }
		public Handler(Looper l) { }
		public Handler(Looper l, ICallback c) { }
		public Looper Looper => Looper.MainLooper;
		static Host.MainLoop L => Dev.Current?.Loop;
		public bool Post(Action a) { L?.Post(a, 0, this); return true; }
		public bool Post(Java.Lang.IRunnable r) { L?.Post(r.Run, 0, r); return true; }
		public bool PostDelayed(Action a, long ms) { L?.Post(a, ms, this); return true; }
		public bool PostDelayed(Java.Lang.IRunnable r, long ms) { L?.Post(r.Run, ms, r); return true; }
		/// <summary>
		/// The token is ignored and everything posted under this handler is removed; Android
		/// removes only entries whose token matches, or all of them when the token is null.
		/// </summary>
		public void RemoveCallbacksAndMessages(JObject token) => L?.Remove(this);
		public interface ICallback { bool HandleMessage(Message m); }
	}
	public class Message : JObject { public int What { get; set; } }
	public enum BuildVersionCodes { Base = 1, Kitkat = 19, Lollipop = 21, M = 23, N = 24, NMr1 = 25, O = 26, OMr1 = 27, P = 28, Q = 29, R = 30, S = 31, SV2 = 32, Tiramisu = 33, UpsideDownCake = 34 }
	public static class Build {
		public static string Manufacturer => "Google";
		public static string Model => "Pixel";
		public static string Brand => "google";
		public static string Device => "standin";
		/// <summary>
		/// The SDK level is fixed here, while Android reports the running device's level.
		/// </summary>
		public static class VERSION { public static BuildVersionCodes SdkInt => BuildVersionCodes.UpsideDownCake; }
	}
	public class Vibrator : JObject { }
	public class PowerManager : JObject { }
}
namespace Java.Lang { public class Thread : Object { } }
