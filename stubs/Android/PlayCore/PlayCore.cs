// Stand-in for Play Core (Xamarin.Google.Android.Play.Core.*): the in-app update manager never has an update available.
using Android.App;
namespace Xamarin.Google.Android.Play.Core.Tasks {
	public interface IOnSuccessListener { void OnSuccess(JObject p0); }
	public class Task : JObject {
		internal Task(JObject r) { Result = r; }
		public JObject Result { get; }
		static void Post(Action a) { var l = Dev.Current?.Loop; if (l == null) a(); else l.Post(a); }
	}
}
namespace Xamarin.Google.Android.Play.Core.Common { public interface IIntentSenderForResultStarter { } }
namespace Xamarin.Google.Android.Play.Core.Install {
	public interface IInstallStateUpdatedListener { void OnStateUpdate(JObject p0); }
	public class InstallState : JObject { public int InstallStatus() => Install.InstallStatus.Unknown; }
	public static class InstallStatus { public const int Unknown = 0, Pending = 1, Downloading = 2, Installing = 3, Installed = 4, Failed = 5, Downloaded = 11; }
}
namespace Xamarin.Google.Android.Play.Core.AppUpdate {
	using Xamarin.Google.Android.Play.Core.Common;
	using Xamarin.Google.Android.Play.Core.Install;
	using Task = Xamarin.Google.Android.Play.Core.Tasks.Task;
	public static class AppUpdateType { public const int Immediate = 1; }
	public static class UpdateAvailability { public const int UpdateNotAvailable = 1, UpdateAvailable = 2; }
	public class AppUpdateOptions : JObject { }
	public class AppUpdateInfo : JObject {
		/// <summary>
		/// Fixed in this stub; the real AppUpdateInfo gives the availability that Google Play
		/// reports for the installed app.
		/// </summary>
		public int UpdateAvailability() => AppUpdate.UpdateAvailability.UpdateNotAvailable;
		public bool IsUpdateTypeAllowed(int type) => false;
	}
	public interface IAppUpdateManager {
		Task AppUpdateInfo { get; }
		Task CompleteUpdate();
		void RegisterListener(IInstallStateUpdatedListener p0);
		void UnregisterListener(IInstallStateUpdatedListener p0);
		Task StartUpdateFlow(AppUpdateInfo p0, Activity p1, AppUpdateOptions p2);
		bool StartUpdateFlowForResult(AppUpdateInfo p0, Activity p1, AppUpdateOptions p2, int p3);
		bool StartUpdateFlowForResult(AppUpdateInfo p0, IIntentSenderForResultStarter p1, AppUpdateOptions p2, int p3);
		bool StartUpdateFlowForResult(AppUpdateInfo p0, int p1, Activity p2, int p3);
		bool StartUpdateFlowForResult(AppUpdateInfo p0, int p1, IIntentSenderForResultStarter p2, int p3);
	}
	public static class AppUpdateManagerFactory { public static IAppUpdateManager Create(Context c) => new NoUpdates(); }
	sealed class NoUpdates : JObject, IAppUpdateManager {
		public Task AppUpdateInfo => new Task(new AppUpdateInfo());
		public Task CompleteUpdate() => new Task(null);
		/// <summary>
		/// Listeners are dropped here, so no install state update ever arrives; the real manager
		/// calls them as an update downloads and installs.
		/// </summary>
		public void RegisterListener(IInstallStateUpdatedListener p0) { }
		public void UnregisterListener(IInstallStateUpdatedListener p0) { }
		public Task StartUpdateFlow(AppUpdateInfo p0, Activity p1, AppUpdateOptions p2) => new Task(null);
		public bool StartUpdateFlowForResult(AppUpdateInfo p0, Activity p1, AppUpdateOptions p2, int p3) => false;
		public bool StartUpdateFlowForResult(AppUpdateInfo p0, IIntentSenderForResultStarter p1, AppUpdateOptions p2, int p3) => false;
		public bool StartUpdateFlowForResult(AppUpdateInfo p0, int p1, Activity p2, int p3) => false;
		public bool StartUpdateFlowForResult(AppUpdateInfo p0, int p1, IIntentSenderForResultStarter p2, int p3) => false;
	}
}
