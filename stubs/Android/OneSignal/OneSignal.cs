// Stand-in for the OneSignal .NET SDK: tags and prompts are recorded in the device's log of records and kept in memory.
using System.Threading.Tasks;
namespace OneSignalSDK.DotNet {
	public class OneSignal {
		public static OneSignal Default { get; } = new();
		readonly Dictionary<string, object> tags = new();
		static void R(string w) => Dev.Current?.Record("onesignal", w);
		public Task<bool> SendTag(string key, string value) { lock (tags) tags[key] = value; R("tag " + key + "=" + value); return Task.FromResult(true); }
		public Task<bool> DeleteTag(string key) { lock (tags) tags.Remove(key); R("delete tag " + key); return Task.FromResult(true); }
		public Task<Dictionary<string, object>> GetTags() { lock (tags) return Task.FromResult(new Dictionary<string, object>(tags)); }
		public Task<bool> PromptForPushNotificationsWithUserResponse() { R("prompt for push"); return Task.FromResult(false); }
	}
}
namespace OneSignalSDK.DotNet.Core { public interface IOneSignal { } }
namespace OneSignalSDK.DotNet.Core.Debug { public enum LogLevel { None, Fatal, Error, Warn, Info, Debug, Verbose } }
