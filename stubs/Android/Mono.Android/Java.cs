// Stand-in for Mono.Android's Java.* bindings: plain .NET objects with boxed Java values; no JVM.
using System.Globalization;
namespace Java.Lang {
	public interface ICharSequence : IEnumerable<char> { int Length(); char CharAt(int index); string ToString(); }
	public interface IRunnable { void Run(); }
	public interface IComparable { int CompareTo(Object o); }
	public class Object : IDisposable, IJavaObject {
		public Object() { }
		public Object(IntPtr handle, JniHandleOwnership transfer) { }
		/// <summary>
		/// Handle is always zero here, since no JNI reference exists, unlike Mono.Android, where it
		/// names the peer Java object.
		/// </summary>
		public IntPtr Handle => IntPtr.Zero;
		public Class Class => Class.FromType(GetType());
		public virtual void Dispose() { }
		protected virtual void Dispose(bool disposing) { }
		internal virtual object JValue => this;
		static object B(Object o) => o?.JValue;
		public static implicit operator Object(string v) => v == null ? null : new String(v);
		public static implicit operator Object(bool v) => new Boolean(v);
		public static implicit operator Object(int v) => new Integer(v);
		public static implicit operator Object(long v) => new Long(v);
		public static implicit operator Object(float v) => new Float(v);
		public static implicit operator Object(double v) => new Double(v);
		public static explicit operator string(Object o) => o == null ? null : B(o) is string s ? s : throw new InvalidCastException(o.GetType().Name + " is not a string");
		public static explicit operator bool(Object o) => (bool)B(o);
		public static explicit operator int(Object o) => Convert.ToInt32(B(o));
		public static explicit operator long(Object o) => Convert.ToInt64(B(o));
		public static explicit operator float(Object o) => Convert.ToSingle(B(o));
		public static explicit operator double(Object o) => Convert.ToDouble(B(o));
		/// <summary>
		/// This always returns null here, whereas Mono.Android returns a managed wrapper for the
		/// handle.
		/// </summary>
		public static Object GetObject<T>(IntPtr h, JniHandleOwnership t) => null;
	}
	public abstract class ValueObject<T> : Object, IComparable {
		public readonly T V;
		protected ValueObject(T v) { V = v; }
		internal override object JValue => V;
		public override string ToString() => Convert.ToString(V, CultureInfo.InvariantCulture);
		public override bool Equals(object o) => o is ValueObject<T> x && Equals(x.V, V);
		public override int GetHashCode() => V?.GetHashCode() ?? 0;
		/// <summary>
		/// Comparing against another value type fails the cast with InvalidCastException here,
		/// where Java throws ClassCastException.
		/// </summary>
		public int CompareTo(Object o) => Comparer<T>.Default.Compare(V, ((ValueObject<T>)o).V);
	}
	public sealed class String : ValueObject<string>, ICharSequence {
		public String(string s) : base(s) { }
		public int Length() => V.Length;
		public char CharAt(int i) => V[i];
		public override string ToString() => V;
		public IEnumerator<char> GetEnumerator() => V.GetEnumerator();
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => V.GetEnumerator();
	}
	public sealed class Boolean : ValueObject<bool> { public Boolean(bool value) : base(value) { } public bool BooleanValue() => V; public override string ToString() => V ? "true" : "false"; }
	public sealed class Integer : ValueObject<int> { public Integer(int value) : base(value) { } public int IntValue() => V; public static int ParseInt(string s) => int.Parse(s, CultureInfo.InvariantCulture); public static string ToString(int i) => i.ToString(CultureInfo.InvariantCulture); }
	public sealed class Long : ValueObject<long> { public Long(long value) : base(value) { } public static string ToString(long l) => l.ToString(CultureInfo.InvariantCulture); }
	public sealed class Float : ValueObject<float> {
		public Float(float value) : base(value) { }
		public static int Compare(float a, float b) => a.CompareTo(b);
		public static float ParseFloat(string s) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : throw new NumberFormatException("For input string: \"" + s + "\"");
	}
	public sealed class Double : ValueObject<double> {
		public Double(double value) : base(value) { }
		public static string ToString(double d) => d.ToString(CultureInfo.InvariantCulture);
	}
	public class Class : Object {
		public Type Type { get; }
		Class(Type t) { Type = t; }
		public static Class FromType(Type t) => new Class(t);
		public string SimpleName => Type.Name;
		public override bool Equals(object o) => o is Class c && c.Type == Type;
		public override int GetHashCode() => Type.GetHashCode();
		public override string ToString() => "class " + Type.FullName;
	}
	public class Runnable : Object, IRunnable { readonly Action a; public Runnable(Action a) { this.a = a; } public virtual void Run() => a?.Invoke(); }
	public static class JavaSystem { public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
	public static class Math { public static double Abs(double v) => System.Math.Abs(v); public static int Round(float v) => (int)System.Math.Floor(v + 0.5f); public static long Round(double v) => (long)System.Math.Floor(v + 0.5); public static double Max(double a, double b) => System.Math.Max(a, b); public static double Min(double a, double b) => System.Math.Min(a, b); }
	public class Throwable : System.Exception {
		public Throwable() { }
		public Throwable(string message) : base(message) { }
		public Throwable(string message, System.Exception inner) : base(message, inner) { }
		public Throwable(IntPtr h, JniHandleOwnership t) { }
		public static Throwable FromException(System.Exception e) => e as Throwable ?? new Throwable(e.Message, e);
		public virtual string LocalizedMessage => Message;
		public void PrintStackTrace() => Console.Error.WriteLine(this);
		public Class Class => Class.FromType(GetType());
	}
	public class Exception : Throwable { public Exception() { } public Exception(string m) : base(m) { } public Exception(string m, System.Exception i) : base(m, i) { } }
	public class RuntimeException : Exception { public RuntimeException() { } public RuntimeException(string m) : base(m) { } }
	public class ClassCastException : RuntimeException { public ClassCastException() { } public ClassCastException(string m) : base(m) { } }
	public class NullPointerException : RuntimeException { }
	public class IllegalStateException : RuntimeException { public IllegalStateException() { } public IllegalStateException(string m) : base(m) { } }
	public class IllegalArgumentException : RuntimeException { public IllegalArgumentException() { } public IllegalArgumentException(string m) : base(m) { } }
	public class NumberFormatException : IllegalArgumentException { public NumberFormatException() { } public NumberFormatException(string m) : base(m) { } }
	public class IndexOutOfBoundsException : RuntimeException { }
}
namespace Android.Host {
	// Holds any .NET value handed to a Java API that takes Java.Lang.Object.
	public sealed class JavaBox : Java.Lang.Object { public readonly object V; public JavaBox(object v) { V = v; } internal override object JValue => V; public override string ToString() => V?.ToString(); }
}
namespace Java.Lang.Reflect { public class Field : Java.Lang.Object { } }
namespace Java.IO {
	public class IOException : Java.Lang.Exception { public IOException() { } public IOException(string m) : base(m) { } }
	public class File : Java.Lang.Object {
		public File(string path) { Path = path; }
		public File(File dir, string name) { Path = System.IO.Path.Combine(dir.Path, name); }
		public string Path { get; }
		public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
		/// <summary>
		/// This returns true even when the directory already existed, and a failure throws through
		/// Directory.CreateDirectory; Java returns false in both cases.
		/// </summary>
		public bool Mkdirs() { System.IO.Directory.CreateDirectory(Path); return true; }
		public override string ToString() => Path;
	}
}
namespace Java.Util {
	public class Locale : Java.Lang.Object {
		/// <summary>
		/// The default locale is fixed at en_US here, while Java reads it from the system.
		/// </summary>
		public static Locale Default { get; } = new Locale("en", "US");
		public Locale(string language, string country = "") { Language = language; Country = country; }
		public string Language { get; } public string Country { get; }
		public override string ToString() => Language + (Country == "" ? "" : "_" + Country);
	}
	public class Date : Java.Lang.Object { public long Time { get; set; } = Java.Lang.JavaSystem.CurrentTimeMillis(); }
}
namespace Java.Util.Jar { public class Attributes : Java.Lang.Object { } }
namespace Java.Security { public class MessageDigest : Java.Lang.Object { } }
namespace Java.Text {
	public class DecimalFormat : Java.Lang.Object {
		readonly string pattern;
		public DecimalFormat(string pattern) { this.pattern = pattern; }
		/// <summary>
		/// Apostrophes are stripped and the rest is read as a .NET custom format string, so Java's
		/// quoted literal text and other Java-only pattern syntax do not carry over.
		/// </summary>
		public string Format(double v) => v.ToString(pattern.Replace("'", ""), CultureInfo.InvariantCulture);
	}
}
namespace Java.Interop {
	public static class JavaObjectExtensions { public static T JavaCast<T>(this Android.Runtime.IJavaObject o) where T : class => o as T; }
}
