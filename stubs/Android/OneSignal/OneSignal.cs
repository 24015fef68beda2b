// Stand-in for the OneSignal .NET SDK: prompts are recorded in the device's log of records; tags too, and they are kept in the device's preference file (the set "OneSignal"), as the SDK keeps them on the phone.
using System.Threading.Tasks;
namespace OneSignalSDK.DotNet {
	public class OneSignal {
		public static OneSignal Default { get; } = new();
		const string Tags = "OneSignal";
		static Android.Host.PrefStore P => Dev.Current.Prefs;
		static void R(string w) => Dev.Current?.Record("onesignal", w);
		public Task<bool> SendTag(string key, string value) { P.Put(Tags, key, value); R("tag " + key + "=" + value); return Task.FromResult(true); }
		public Task<bool> DeleteTag(string key) { P.Remove(Tags, key); R("delete tag " + key); return Task.FromResult(true); }
		public Task<Dictionary<string, object>> GetTags() => Task.FromResult(P.All(Tags).ToDictionary(t => t.Key, t => (object)t.Value));
		public Task<bool> PromptForPushNotificationsWithUserResponse() { R("prompt for push"); return Task.FromResult(false); }
	}
}
namespace OneSignalSDK.DotNet.Core { public interface IOneSignal { } }
namespace OneSignalSDK.DotNet.Core.Debug { public enum LogLevel { None, Fatal, Error, Warn, Info, Debug, Verbose } }
