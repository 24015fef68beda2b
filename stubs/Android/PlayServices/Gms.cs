// Stand-in for Google Play services (Android.Gms.*): completed tasks whose listeners run on the main thread; Play services always answer "available".
using System.Runtime.CompilerServices;
using Android.App;
namespace Android.Gms.Tasks {
	public interface IOnSuccessListener { void OnSuccess(JObject result); }
	public interface IOnCompleteListener { void OnComplete(Task task); }
	// A task that has already finished, with a result or an exception.
	public class Task : JObject {
		internal Task(JObject result, Java.Lang.Exception error = null) { Result = result; Exception = error; }
		public JObject Result { get; }
		public Java.Lang.Exception Exception { get; }
		public bool IsSuccessful => Exception == null;
		static void Post(Action a) { var l = Dev.Current?.Loop; if (l == null) a(); else l.Post(a); }
		public Task AddOnSuccessListener(IOnSuccessListener l) { if (IsSuccessful) Post(() => l.OnSuccess(Result)); return this; }
		public Task AddOnSuccessListener(Activity a, IOnSuccessListener l) => AddOnSuccessListener(l);
		public Task AddOnCompleteListener(IOnCompleteListener l) { Post(() => l.OnComplete(this)); return this; }
		public System.Threading.Tasks.Task<JObject> AsAsync() => IsSuccessful ? System.Threading.Tasks.Task.FromResult(Result) : System.Threading.Tasks.Task.FromException<JObject>(Exception);
		public TaskAwaiter<JObject> GetAwaiter() => AsAsync().GetAwaiter();
	}
	public static class Tasks { public static Task ForResult(JObject r) => new Task(r); }
}
namespace Android.Gms.Extensions {
	public static class TasksExtensions { public static System.Threading.Tasks.Task<JObject> AsAsync(this Android.Gms.Tasks.Task t) => t.AsAsync(); }
}
namespace Android.Gms.Common {
	public static class ConnectionResult { public const int Success = 0; }
	public class GoogleApiAvailability : JObject {
		public static GoogleApiAvailability Instance { get; } = new();
		/// <summary>
		/// Always Success in this stub, whatever the device; the real call checks whether Play
		/// services are present and current.
		/// </summary>
		public int IsGooglePlayServicesAvailable(Context c) => ConnectionResult.Success;
		public bool IsUserResolvableError(int code) => false;
		/// <summary>
		/// Any nonzero code reads as SERVICE_MISSING here; the real method names each code.
		/// </summary>
		public string GetErrorString(int code) => code == 0 ? "SUCCESS" : "SERVICE_MISSING";
	}
}
