// Stand-in for the Android resource system: reads the app's Resource constants by reflection and its Resources/ XML files.
using System.IO;
using System.Reflection;
using System.Xml.Linq;
namespace Android.Host {
	public sealed class ResourceTable {
		public static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android", AppNs = "http://schemas.android.com/apk/res-auto";
		readonly Dictionary<string, Dictionary<string, int>> byName = new(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, Dictionary<int, string>> byId = new(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<string, XElement> values = new();
		readonly Dictionary<string, XDocument> docs = new();
		int next = 0x7e000000;
		public string Dir { get; }
		public ResourceTable(Type resourceClass, string dir) {
			Dir = dir;
			// The app's Resource class first, then any other Resource class of the app (e.g. a library's).
			var classes = new List<Type> { resourceClass };
			try { if (resourceClass != null) classes.AddRange(resourceClass.Assembly.GetTypes().Where(t => t.Name == "Resource" && !t.IsNested && t != resourceClass)); } catch (ReflectionTypeLoadException) { }
			foreach (var rc in classes.Where(c => c != null))
				foreach (var nt in rc.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic))
					foreach (var f in nt.GetFields(BindingFlags.Public | BindingFlags.Static))
						if (f.FieldType == typeof(int)) Add(nt.Name, f.Name, (int)f.GetValue(null));
			if (dir != null && Directory.Exists(Path.Combine(dir, "values")))
				foreach (var file in Directory.GetFiles(Path.Combine(dir, "values"), "*.xml"))
					try {
						foreach (var e in XDocument.Load(file).Root.Elements()) {
							var n = (string)e.Attribute("name");
							if (n == null) continue;
							var kind = e.Name.LocalName == "item" ? (string)e.Attribute("type") ?? "item" : e.Name.LocalName;
							values[Kind(kind) + "/" + n] = e;
						}
					}
					catch (Exception) { }
		}
		static string Kind(string k) => k switch { "dimen" => "Dimension", "anim" => "Animation", "string-array" => "Array", "integer" => "Integer", "bool" => "Boolean", "attr" => "Attribute", "plurals" => "Plurals", _ => char.ToUpperInvariant(k[0]) + k.Substring(1) };
		void Add(string kind, string name, int v) {
			if (!byName.TryGetValue(kind, out var n)) { byName[kind] = n = new Dictionary<string, int>(); byId[kind] = new Dictionary<int, string>(); }
			n.TryAdd(name, v);
			byId[kind].TryAdd(v, name);
		}
		public string Name(string kind, int id) => byId.TryGetValue(kind, out var m) && m.TryGetValue(id, out var s) ? s : null;
		public string IdName(int id) => Name("Id", id);
		// The value of Resource.<kind>.<name>; unknown names get a fresh id that is then remembered.
		public int Id(string kind, string name) {
			if (byName.TryGetValue(kind, out var m)) {
				if (m.TryGetValue(name, out var v)) return v;
				var k = m.Keys.FirstOrDefault(x => x.Equals(name, StringComparison.OrdinalIgnoreCase) || x.Replace("_", "").Equals(name.Replace("_", "").Replace(".", ""), StringComparison.OrdinalIgnoreCase));
				if (k != null) return m[k];
			}
			// A name not found in any Resource class, even loosely (ignoring case, underscores,
			// and dots in the asked name), gets a new id from the counter and is remembered, where
			// Android's Resources.GetIdentifier gives 0 for an unknown name.
			lock (this) { Add(kind, name, ++next); return next; }
		}
		// "@+id/x", "@id/x", "@android:id/x", "@string/x" ... -> (kind, name)
		public static (string kind, string name) Ref(string s) {
			if (string.IsNullOrEmpty(s) || s[0] != '@' && s[0] != '?') return (null, null);
			var t = s.TrimStart('@', '?', '+');
			var slash = t.IndexOf('/');
			if (slash < 0) return (null, null);
			var kind = t.Substring(0, slash);
			if (kind.Contains(':')) kind = kind.Substring(kind.IndexOf(':') + 1);
			return (Kind(kind), t.Substring(slash + 1));
		}
		public int RefId(string s) { var (k, n) = Ref(s); return k == null ? 0 : Id(k, n); }
		public XElement Value(string kind, string name) => values.TryGetValue(kind + "/" + name, out var e) ? e : values.Where(kv => kv.Key.Equals(kind + "/" + name, StringComparison.OrdinalIgnoreCase)).Select(kv => kv.Value).FirstOrDefault();
		public XElement Value(string kind, int id) { var n = Name(kind, id); return n == null ? null : Value(kind, n); }
		// Literal text, or the value a reference like @string/x points at.
		public string Text(string s) {
			var (k, n) = Ref(s);
			if (k == null) return s?.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"");
			var e = Value(k, n);
			return e == null ? null : Text(e.Value);
		}
		/// <summary>
		/// A string id with no values entry gives its resource name, or an empty string if the id
		/// is unknown too, where Android's Resources.GetString throws Resources.NotFoundException.
		/// </summary>
		public string String(int id) { var e = Value("String", id); return e == null ? (Name("String", id) ?? "") : Text(e.Value); }
		public XDocument Xml(string folder, int id, string kind) { var n = Name(kind, id); return n == null ? null : Xml(folder, n); }
		public XDocument Xml(string folder, string name) {
			var key = folder + "/" + name;
			lock (docs) {
				if (docs.TryGetValue(key, out var d)) return d;
				var dir = Path.Combine(Dir ?? ".", folder);
				var file = Directory.Exists(dir) ? Directory.GetFiles(dir, "*.xml").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f).Equals(name, StringComparison.OrdinalIgnoreCase)) : null;
				return docs[key] = file == null ? null : XDocument.Load(file);
			}
		}
		public static string Attr(XElement e, string name) => (string)e.Attribute(AndroidNs + name) ?? (string)e.Attribute(AppNs + name) ?? (string)e.Attribute(name);
	}
}
