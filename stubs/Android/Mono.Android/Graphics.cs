// Stand-in for Mono.Android's Android.Graphics and Android.Graphics.Drawables: value holders (colours, fonts, shapes); nothing is drawn.
using System.Globalization;
using Android.Content.Res;
namespace Android.Graphics {
	public struct Color {
		readonly int v;
		public Color(int argb) { v = argb; }
		public int ToArgb() => v;
		public static implicit operator int(Color c) => c.v;
		public static bool operator ==(Color a, Color b) => a.v == b.v;
		public static bool operator !=(Color a, Color b) => a.v != b.v;
		public override bool Equals(object o) => o is Color c && c.v == v;
		public override int GetHashCode() => v;
		public override string ToString() => "#" + ((uint)v).ToString("X8");
		public static Color ParseColor(string s) {
			// Colour names such as "red" throw here, although Android's parseColor accepts them.
			if (s == null || s.Length < 2 || s[0] != '#') throw new Java.Lang.IllegalArgumentException("Unknown color");
			var h = s.Substring(1);
			// Three- and four-digit forms are expanded by doubling each digit, so "#F80" becomes
			// "#FF8800", while Android rejects these short forms.
			if (h.Length == 3 || h.Length == 4) { var e = ""; foreach (var ch in h) e += new string(ch, 2); h = e; }
			if (!uint.TryParse(h, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var u) || h.Length != 6 && h.Length != 8) throw new Java.Lang.IllegalArgumentException("Unknown color");
			return new Color(unchecked((int)(h.Length == 6 ? 0xFF000000 | u : u)));
		}
		public static Color Black => new Color(unchecked((int)0xFF000000));
		public static Color White => new Color(-1);
		public static Color Transparent => new Color(0);
		public static Color Red => new Color(unchecked((int)0xFFFF0000));
		public static Color Green => new Color(unchecked((int)0xFF008000));
		public static Color Gray => new Color(unchecked((int)0xFF808080));
		public static Color DarkGray => new Color(unchecked((int)0xFFA9A9A9));
		public static Color Orange => new Color(unchecked((int)0xFFFFA500));
	}
	public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }
	public class Typeface : JObject {
		public TypefaceStyle Style { get; private set; }
		public string Family { get; private set; }
		public static Typeface Default { get; } = new();
		public static Typeface Create(Typeface f, TypefaceStyle s) => new Typeface { Family = f?.Family, Style = s };
		public static Typeface Create(string family, TypefaceStyle s) => new Typeface { Family = family, Style = s };
	}
	public enum Style { Fill = 0, Stroke = 1, FillAndStroke = 2 }
	public class Canvas : JObject {
		public Canvas() { } public Canvas(Bitmap b) { }
		/// <summary>
		/// Width and height are always 0 here, while Android reports the size of the target bitmap.
		/// </summary>
		public int Width => 0; public int Height => 0;
		public int Save() => 1; public void Restore() { } public void Translate(float x, float y) { }     }
	public class Rect : JObject {
		public Rect() { } public Rect(int l, int t, int r, int b) { Set(l, t, r, b); }
		public int Left, Top, Right, Bottom;
		public void Set(int l, int t, int r, int b) { Left = l; Top = t; Right = r; Bottom = b; }
		public int Width() => Right - Left; public int Height() => Bottom - Top;
		public bool Contains(int x, int y) => x >= Left && x < Right && y >= Top && y < Bottom;
	}
	public class Path : JObject { public void Close() { } public void Reset() { } public enum Direction { Cw, Ccw } }
	public class ColorFilter : JObject { }
	public static class PorterDuff { public enum Mode { Clear, Src, Dst, SrcOver, DstOver, SrcIn, DstIn, SrcOut, DstOut, SrcAtop, DstAtop, Xor, Darken, Lighten, Multiply, Screen, Add, Overlay } }
	public class ColorSpace : JObject { }
	public class Bitmap : JObject {
		internal string Source;
		public int Width { get; private set; }
		public int Height { get; private set; }
		public static Bitmap CreateBitmap(int w, int h, Config c) => new Bitmap { Width = w, Height = h, Source = "bitmap" };
		/// <summary>
		/// This returns true and writes nothing to the stream, whereas Android encodes the bitmap
		/// into it.
		/// </summary>
		public bool Compress(CompressFormat f, int q, System.IO.Stream s) => true;
		public sealed class Config : JObject { public static readonly Config Argb8888 = new(); }
		public sealed class CompressFormat : JObject { public static readonly CompressFormat Png = new(); }
	}
	public static class BitmapFactory {
	}
}
namespace Android.Graphics.Drawables {
	public class Drawable : JObject {
		internal string Name;
		public int Alpha { get; set; } = 255;
		public Color? Tint { get; internal set; }
		public void SetTint(int c) => Tint = new Color(c);
		public void SetColorFilter(Color c, PorterDuff.Mode m) { }
		public void SetColorFilter(ColorFilter f) { }
		public virtual void Draw(Canvas c) { }
		public Drawable Current => this;
	}
	public class ColorDrawable : Drawable { public ColorDrawable() { } public ColorDrawable(Color c) { Color = c; Name = c.ToString(); } public Color Color { get; set; } }
	public class LayerDrawable : Drawable {
		readonly Drawable[] layers; internal int[] Ids;
		public LayerDrawable(Drawable[] layers) { this.layers = layers; }
		public Drawable GetDrawable(int i) => layers[i];
		public Drawable FindDrawableByLayerId(int id) => System.Array.IndexOf(Ids ?? new int[0], id) is var i && i >= 0 ? layers[i] : null;
	}
}
