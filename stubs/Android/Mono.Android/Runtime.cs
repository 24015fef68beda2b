// Stand-in for Mono.Android's Android.Runtime: attributes, Java collections as plain .NET lists, the unhandled-exception hook.
using System.Collections;
namespace Android.Runtime {
	public interface IJavaObject : IDisposable { IntPtr Handle { get; } }
	public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }
	/// <summary>
	/// Does nothing in this stub. In Xamarin.Android it refreshes the resource IDs of referenced
	/// libraries.
	/// </summary>
	public static class ResourceIdManager { public static void UpdateIdValues() { } }
	[AttributeUsage(AttributeTargets.All)] public sealed class GeneratedEnumAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.All)] public sealed class RegisterAttribute : Attribute {
		public RegisterAttribute(string name) { Name = name; }
		/// <summary>
		/// This stub drops the signature and connector. Mono.Android's RegisterAttribute keeps them
		/// as its Signature and Connector properties.
		/// </summary>
		public RegisterAttribute(string name, string signature, string connector) { Name = name; }
		public string Name { get; }
		public bool DoNotGenerateAcw { get; set; }
	}
	public class RaiseThrowableEventArgs : EventArgs {
		public RaiseThrowableEventArgs(Exception e) { Exception = e; }
		public Exception Exception { get; }
		public bool Handled { get; set; }
	}
	public static class AndroidEnvironment {
		public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;
		// Called by the host when app code run on the main thread throws; true when a handler marked it handled.
		public static bool Raise(Exception e) {
			var a = new RaiseThrowableEventArgs(e);
			try { UnhandledExceptionRaiser?.Invoke(null, a); } catch { }
			return a.Handled;
		}
	}
	/// <summary>
	/// Items stay in a .NET List here, with no Java object behind them. Mono.Android's JavaList
	/// wraps a java.util.ArrayList through JNI.
	/// </summary>
	public class JavaList : JObject, IList {
		readonly List<object> l = new();
		public JavaList(IEnumerable items) { foreach (var i in items) l.Add(i); }
		public object this[int i] { get => l[i]; set => l[i] = value; }
		public int Count => l.Count;
		public bool IsReadOnly => false; public bool IsFixedSize => false; public bool IsSynchronized => false; public object SyncRoot => l;
		public int Add(object v) { l.Add(v); return l.Count - 1; }
		public void Clear() => l.Clear();
		public bool Contains(object v) => l.Contains(v);
		public int IndexOf(object v) => l.IndexOf(v);
		public void Insert(int i, object v) => l.Insert(i, v);
		public void Remove(object v) => l.Remove(v);
		public void RemoveAt(int i) => l.RemoveAt(i);
		public void CopyTo(Array a, int i) => ((ICollection)l).CopyTo(a, i);
		public IEnumerator GetEnumerator() => l.GetEnumerator();
	}
	public class JavaList<T> : JObject, IList<T>, IList {
		readonly List<T> l;
		public JavaList() { l = new List<T>(); }
		public JavaList(IEnumerable<T> items) { l = new List<T>(items ?? Array.Empty<T>()); }
		public T this[int i] { get => l[i]; set => l[i] = value; }
		object IList.this[int i] { get => l[i]; set => l[i] = (T)value; }
		public int Count => l.Count;
		public bool IsReadOnly => false; public bool IsFixedSize => false; public bool IsSynchronized => false; public object SyncRoot => l;
		public void Add(T v) => l.Add(v);
		int IList.Add(object v) { l.Add((T)v); return l.Count - 1; }
		public void Clear() => l.Clear();
		public bool Contains(T v) => l.Contains(v);
		bool IList.Contains(object v) => v is T t && l.Contains(t);
		public int IndexOf(T v) => l.IndexOf(v);
		int IList.IndexOf(object v) => v is T t ? l.IndexOf(t) : -1;
		public void Insert(int i, T v) => l.Insert(i, v);
		void IList.Insert(int i, object v) => l.Insert(i, (T)v);
		public bool Remove(T v) => l.Remove(v);
		void IList.Remove(object v) { if (v is T t) l.Remove(t); }
		public void RemoveAt(int i) => l.RemoveAt(i);
		public void CopyTo(T[] a, int i) => l.CopyTo(a, i);
		void ICollection.CopyTo(Array a, int i) => ((ICollection)l).CopyTo(a, i);
		public IEnumerator<T> GetEnumerator() => l.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => l.GetEnumerator();
		public List<T> ToList() => new List<T>(l);
	}
	public class JavaDictionary : JavaDictionary<object, object> {
		public JavaDictionary(IDictionary src) { foreach (DictionaryEntry e in src) this[e.Key] = e.Value; }
	}
	public class JavaDictionary<K, V> : JObject, IDictionary<K, V> {
		readonly Dictionary<K, V> d = new();
		public JavaDictionary() { }
		public JavaDictionary(IDictionary<K, V> src) { foreach (var kv in src) d[kv.Key] = kv.Value; }
		public V this[K k] { get => d[k]; set => d[k] = value; }
		public ICollection<K> Keys => d.Keys; public ICollection<V> Values => d.Values;
		public int Count => d.Count; public bool IsReadOnly => false;
		public void Add(K k, V v) => d.Add(k, v);
		public void Add(KeyValuePair<K, V> kv) => d.Add(kv.Key, kv.Value);
		public void Clear() => d.Clear();
		public bool Contains(KeyValuePair<K, V> kv) => ((ICollection<KeyValuePair<K, V>>)d).Contains(kv);
		public bool ContainsKey(K k) => d.ContainsKey(k);
		public void CopyTo(KeyValuePair<K, V>[] a, int i) => ((ICollection<KeyValuePair<K, V>>)d).CopyTo(a, i);
		public bool Remove(K k) => d.Remove(k);
		public bool Remove(KeyValuePair<K, V> kv) => ((ICollection<KeyValuePair<K, V>>)d).Remove(kv);
		public bool TryGetValue(K k, out V v) => d.TryGetValue(k, out v);
		public IEnumerator<KeyValuePair<K, V>> GetEnumerator() => d.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => d.GetEnumerator();
	}
}
