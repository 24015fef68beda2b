// Stand-in for Microsoft.Maui.Storage/ApplicationModel and Xamarin.Essentials: Preferences kept in the device's preference file; SecureStorage, whose Keystore can't be had, kept in memory only, never in the device's files.
using Android.Content.PM;
using Android.Host;
namespace Microsoft.Maui.Storage {
	public interface IPreferences {
		bool ContainsKey(string key, string sharedName = null);
		void Remove(string key, string sharedName = null);
		void Clear(string sharedName = null);
		T Get<T>(string key, T defaultValue, string sharedName = null);
		void Set<T>(string key, T value, string sharedName = null);
	}
	public static class Preferences {
		static PrefStore S => Device.Current?.Prefs ?? throw new InvalidOperationException("no stand-in device");
		public static IPreferences Default { get; } = new Impl();
		// as on Android, no sharedName means the app's default preferences, whose listeners hear Set and Remove
		static string N(string sharedName) => sharedName ?? Device.Current?.PackageName + "_preferences";
		public static bool ContainsKey(string key, string sharedName = null) => S.Contains(N(sharedName), key);
		public static void Remove(string key, string sharedName = null) { S.Remove(N(sharedName), key); SharedPrefs.Changed(N(sharedName), key); }
		public static void Clear(string sharedName = null) => S.Clear(N(sharedName));
		public static string Get(string key, string defaultValue, string sharedName = null) => S.Get(N(sharedName), key, defaultValue);
		public static T Get<T>(string key, T defaultValue, string sharedName = null) => S.Get(N(sharedName), key, defaultValue);
		public static void Set<T>(string key, T value, string sharedName = null) { S.Put(N(sharedName), key, value); SharedPrefs.Changed(N(sharedName), key); }
		sealed class Impl : IPreferences {
			public bool ContainsKey(string key, string sharedName = null) => Preferences.ContainsKey(key, sharedName);
			public void Remove(string key, string sharedName = null) => Preferences.Remove(key, sharedName);
			public void Clear(string sharedName = null) => Preferences.Clear(sharedName);
			public T Get<T>(string key, T defaultValue, string sharedName = null) => Preferences.Get(key, defaultValue, sharedName);
			public void Set<T>(string key, T value, string sharedName = null) => Preferences.Set(key, value, sharedName);
		}
	}
	public static class SecureStorage {
		internal static readonly System.Collections.Concurrent.ConcurrentDictionary<string, string> Values = new();
		public static System.Threading.Tasks.Task SetAsync(string key, string value) { Values[key] = value; return System.Threading.Tasks.Task.CompletedTask; }
	}
}
namespace Microsoft.Maui.ApplicationModel {
	/// <summary>
	/// The empty body drops every permission result. MAUI's version passes the results on so that
	/// pending Permissions requests can complete.
	/// </summary>
	public static class Platform { public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { } }
}
namespace Microsoft.Maui { public static class MauiStandIn { } }
namespace Xamarin.Essentials {
	public static class Preferences {
		public static bool ContainsKey(string key) => Microsoft.Maui.Storage.Preferences.ContainsKey(key);
		public static void Remove(string key) => Microsoft.Maui.Storage.Preferences.Remove(key);
		public static string Get(string key, string defaultValue) => Microsoft.Maui.Storage.Preferences.Get(key, defaultValue);
		public static T Get<T>(string key, T defaultValue) => Microsoft.Maui.Storage.Preferences.Get(key, defaultValue);
		public static void Set<T>(string key, T value) => Microsoft.Maui.Storage.Preferences.Set(key, value);
	}
	public static class SecureStorage { public static System.Threading.Tasks.Task SetAsync(string key, string value) => Microsoft.Maui.Storage.SecureStorage.SetAsync(key, value); }
}
