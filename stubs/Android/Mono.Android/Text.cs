// Stand-in for Mono.Android's Android.Text: spannable strings keep their plain text (spans are remembered, not rendered); HTML is reduced to text.
using System.Collections;
using System.Net;
using System.Text.RegularExpressions;
using Android.Graphics;
namespace Android.Text {
	public enum SpanTypes { ExclusiveExclusive = 33, ExclusiveInclusive = 34, InclusiveExclusive = 17, InclusiveInclusive = 18, Paragraph = 51 }
	[Flags] public enum FromHtmlOptions { ModeLegacy = 0, ModeCompact = 63 }
	public interface ISpanned : Java.Lang.ICharSequence { }
	public interface ISpannable : ISpanned { void SetSpan(JObject what, int start, int end, SpanTypes flags); void RemoveSpan(JObject what); }
	public interface IEditable : ISpannable { IEditable Append(string s); void Clear(); }
	public interface ITextWatcher { void AfterTextChanged(IEditable s); void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after); void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count); }
	public class SpannableString : JObject, ISpannable {
		protected string s;
		public readonly List<(JObject span, int start, int end)> Spans = new List<(JObject, int, int)>();
		public SpannableString(string s) { this.s = s ?? ""; }
		public SpannableString(Java.Lang.ICharSequence s) : this(s?.ToString()) { }
		public static SpannableString ValueOf(string s) => new SpannableString(s);
		/// <summary>
		/// No bounds check and no de-duplication here: Android throws IndexOutOfBoundsException for
		/// a span past the text, and setting a span object that is already attached moves it
		/// instead of adding it again.
		/// </summary>
		public void SetSpan(JObject what, int start, int end, SpanTypes flags) => Spans.Add((what, start, end));
		public void RemoveSpan(JObject what) => Spans.RemoveAll(x => x.span == what);
		public int Length() => s.Length;
		public char CharAt(int i) => s[i];
		public override string ToString() => s;
		public IEnumerator<char> GetEnumerator() => s.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => s.GetEnumerator();
	}
	public class SpannableStringBuilder : SpannableString, IEditable {
		public SpannableStringBuilder() : base("") { }
		public SpannableStringBuilder(string s) : base(s) { }
		public SpannableStringBuilder(Java.Lang.ICharSequence s) : base(s) { }
		public IEditable Append(string t) { s += t; return this; }
		public SpannableStringBuilder Append(Java.Lang.ICharSequence t) { s += t?.ToString(); return this; }
		public SpannableStringBuilder Append(string t, JObject span, SpanTypes f) { SetSpan(span, s.Length, s.Length + (t?.Length ?? 0), f); s += t; return this; }
		public void Clear() => s = "";
	}
	public static class Html {
		public static ISpanned FromHtml(string html) => new SpannableString(Plain(html));
		public static ISpanned FromHtml(string html, FromHtmlOptions f) => FromHtml(html);
		internal static string Plain(string html) => WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(html ?? "", @"<br\s*/?>|</p>", "\n", RegexOptions.IgnoreCase), "<[^>]+>", ""));
	}
	public static class TextUtils {
		public static bool IsDigitsOnly(string s) => s != null && s.All(char.IsDigit);
		public static bool IsDigitsOnly(Java.Lang.ICharSequence s) => IsDigitsOnly(s?.ToString());
		public static string Join(string sep, IEnumerable items) => string.Join(sep, items.Cast<object>());
	}
	public class TextChangedEventArgs : EventArgs {
		public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
		public IEnumerable<char> Text { get; } public int Start { get; } public int BeforeCount { get; } public int AfterCount { get; }
	}
	public class AfterTextChangedEventArgs : EventArgs { public AfterTextChangedEventArgs(IEditable e) { Editable = e; } public IEditable Editable { get; } }
	public abstract class Layout : JObject { }
}
namespace Android.Text.Style {
	public abstract class CharacterStyle : JObject { }
	public abstract class MetricAffectingSpan : CharacterStyle { }
	public class ForegroundColorSpan : CharacterStyle { public ForegroundColorSpan(Color c) { ForegroundColor = c; } public ForegroundColorSpan(int c) { ForegroundColor = new Color(c); } public Color ForegroundColor { get; } }
	public class StyleSpan : MetricAffectingSpan { public StyleSpan(TypefaceStyle s) { Style = s; } public TypefaceStyle Style { get; } }
	public class UnderlineSpan : CharacterStyle { }
}
namespace Android.Text.Method {
	public interface IMovementMethod { }
}
namespace Android.Text.Format {
	/// <summary>
	/// Always answers false, where Android follows the device's 24-hour setting.
	/// </summary>
	public static class DateFormat { public static bool Is24HourFormat(Android.Content.Context c) => false; }
}
