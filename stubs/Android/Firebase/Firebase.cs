// Stand-in for Firebase (Crashlytics, Messaging, Analytics, Remote Config): records what the app tells it in the device's log of records; nothing leaves the machine.
using Android.Gms.Tasks;
namespace Firebase {
	static class Rec { public static void R(string kind, string what) => Dev.Current?.Record(kind, what); public static Task Done(JObject r = null) => Tasks.ForResult(r); }
}
namespace Firebase.Crashlytics {
	public class FirebaseCrashlytics : JObject {
		public static FirebaseCrashlytics Instance { get; } = new();
		public void Log(string m) => Rec.R("crashlytics", "log " + m);
		public void RecordException(Java.Lang.Throwable t) => Rec.R("crashlytics", "exception " + t?.Message);
		public void SetUserId(string id) => Rec.R("crashlytics", "user " + id);
		public void SetCrashlyticsCollectionEnabled(bool b) => Rec.R("crashlytics", "collection " + (b ? "on" : "off"));
	}
}
namespace Firebase.Messaging {
	public class FirebaseMessaging : JObject {
		public const string StandInToken = "standin-fcm-token";
		public static FirebaseMessaging Instance { get; } = new();
		public Task SubscribeToTopic(string t) { Rec.R("messaging", "subscribe " + t); return Rec.Done(); }
		public Task UnsubscribeFromTopic(string t) { Rec.R("messaging", "unsubscribe " + t); return Rec.Done(); }
		public Task GetToken() { Rec.R("messaging", "token"); return Rec.Done(StandInToken); }
		public Task DeleteToken() { Rec.R("messaging", "delete token"); return Rec.Done(); }
		public bool AutoInitEnabled { get; set; } = true;
	}
	public class FirebaseMessagingService : Android.App.Service {
		public virtual void OnMessageReceived(RemoteMessage message) { }
		public virtual void OnNewToken(string token) { }
		public virtual void OnDeletedMessages() { }
	}
	public class RemoteMessage : JObject {
		public RemoteMessage(IDictionary<string, string> data, string title = null, string body = null) { Data = data ?? new Dictionary<string, string>(); n = title == null && body == null ? null : new Notification { Title = title, Body = body }; }
		readonly Notification n;
		public IDictionary<string, string> Data { get; }
		public string From { get; set; }
		public string MessageId { get; set; }
		public Notification GetNotification() => n;
		public class Notification : JObject { public string Title { get; set; } public string Body { get; set; } public string ImageUrl { get; set; } public string ChannelId { get; set; } }
	}
}
namespace Firebase.Analytics {
	public class FirebaseAnalytics : JObject {
		/// <summary>
		/// A new object is made on each call; the real GetInstance hands back one shared instance.
		/// </summary>
		public static FirebaseAnalytics GetInstance(Context c) => new FirebaseAnalytics();
		public void LogEvent(string name, Bundle b) => Rec.R("analytics", name + (b == null || b.IsEmpty ? "" : " " + string.Join(",", b.Map.Select(kv => kv.Key + "=" + kv.Value))));
		public void SetCurrentScreen(Android.App.Activity a, string screen, string cls) => Rec.R("analytics", "screen " + screen);
	}
}
namespace Firebase.RemoteConfig {
	public class FirebaseRemoteConfig : JObject {
		public static FirebaseRemoteConfig Instance { get; } = new();
		readonly Dictionary<string, string> values = new();
		public Task SetConfigSettingsAsync(FirebaseRemoteConfigSettings s) => Rec.Done();
		// Defaults from Resources/xml/<name>.xml (<entry><key/><value/></entry>); nothing is ever fetched.
		public Task SetDefaultsAsync(int xmlRes) {
			var x = Dev.Current?.Res.Xml("xml", xmlRes, "Xml");
			if (x != null) foreach (var e in x.Root.Elements().Where(e => e.Name.LocalName == "entry")) values[(string)e.Element("key")] = (string)e.Element("value");
			return Rec.Done();
		}
		public Task FetchAndActivate() { Rec.R("remoteconfig", "fetch"); return Rec.Done(new Java.Lang.Boolean(false)); }
		public Task Fetch() => Rec.Done();
		public string GetString(string k) => values.TryGetValue(k, out var v) ? v : "";
		/// <summary>
		/// Only the exact lowercase text true counts as true; Remote Config also accepts values
		/// such as 1, yes and on, in any casing.
		/// </summary>
		public bool GetBoolean(string k) => GetString(k) == "true";
	}
	public class FirebaseRemoteConfigSettings : JObject {
		public class Builder : JObject { public Builder SetMinimumFetchIntervalInSeconds(long s) => this; public FirebaseRemoteConfigSettings Build() => new FirebaseRemoteConfigSettings(); }
	}
}
