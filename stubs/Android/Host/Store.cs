// Stand-in for Android's SharedPreferences files: every named preference set of the app in one JSON file in the data folder.
using System.Globalization;
using System.IO;
using System.Text.Json;
namespace Android.Host {
	public sealed class PrefStore {
		readonly string file;
		readonly Dictionary<string, Dictionary<string, string>> sets;
		// Android keeps one SharedPreferences a name: its listeners hear each change made through any instance of it or through Preferences.
		public readonly Dictionary<string, List<Android.Content.ISharedPreferencesOnSharedPreferenceChangeListener>> Listeners = new();
		public PrefStore(string dataDir) {
			file = Path.Combine(dataDir, "shared_prefs.json");
			sets = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(file)) : new Dictionary<string, Dictionary<string, string>>();
		}
		Dictionary<string, string> Set(string name) {
			name ??= "default";
			if (!sets.TryGetValue(name, out var s)) sets[name] = s = new Dictionary<string, string>();
			return s;
		}
		void Save() { Directory.CreateDirectory(Path.GetDirectoryName(file)); File.WriteAllText(file, JsonSerializer.Serialize(sets)); }
		public bool Contains(string set, string key) { lock (this) return Set(set).ContainsKey(key); }
		public IDictionary<string, string> All(string set) { lock (this) return new Dictionary<string, string>(Set(set)); }
		public void Remove(string set, string key) { lock (this) { if (Set(set).Remove(key)) Save(); } }
		public void Clear(string set) { lock (this) { Set(set).Clear(); Save(); } }
		public void Put(string set, string key, object v) {
			lock (this) {
				if (v == null) Set(set).Remove(key);
				else Set(set)[key] = v is DateTime dt ? dt.ToString("O", CultureInfo.InvariantCulture) : v is bool b ? (b ? "true" : "false") : Convert.ToString(v, CultureInfo.InvariantCulture);
				Save();
			}
		}
		/// <summary>
		/// Values are kept as strings and converted on read, and a failed conversion gives def.
		/// Android's typed getters throw ClassCastException for a value stored under another type.
		/// </summary>
		public T Get<T>(string set, string key, T def) {
			string s;
			lock (this) if (!Set(set).TryGetValue(key, out s)) return def;
			try {
				var t = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
				if (t == typeof(string)) return (T)(object)s;
				if (t == typeof(DateTime)) return (T)(object)DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
				return (T)Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
			}
			catch (Exception) { return def; }
		}
	}
}
