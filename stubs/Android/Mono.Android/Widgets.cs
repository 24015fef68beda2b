// Stand-in for Mono.Android's Android.Widget views: they keep text, colours, images and checked state for the host to print and tap.
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views.InputMethods;
namespace Android.Widget {
	public enum Orientation { Horizontal = 0, Vertical = 1 }
	public enum ToastLength { Short = 0, Long = 1 }
	public class TextView : View {
		public TextView(Context c) : base(c) { }
		public TextView(Context c, IAttributeSet a) : base(c, a) { }
		public TextView(Context c, IAttributeSet a, int d) : base(c, a, d) { }
		protected TextView(IntPtr h, JniHandleOwnership t) : base(h, t) { }
		Java.Lang.ICharSequence text = new Java.Lang.String("");
		public virtual string Text { get => text?.ToString() ?? ""; set => TextFormatted = new Java.Lang.String(value ?? ""); }
		public Java.Lang.ICharSequence TextFormatted {
			get => text;
			set {
				var old = Text;
				BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(old, 0, old.Length, value?.ToString().Length ?? 0));
				text = value ?? new Java.Lang.String("");
				var s = Text;
				TextChanged?.Invoke(this, new TextChangedEventArgs(s, 0, old.Length, s.Length));
				foreach (var w in watchers.ToArray()) { w.OnTextChanged(text, 0, old.Length, s.Length); w.AfterTextChanged(EditableText); }
				AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(EditableText));
			}
		}
		/// <summary>
		/// This stub gives a fresh copy on each call, so edits to it never reach the view; Android
		/// returns the view's own buffer, or null when the text is not editable.
		/// </summary>
		public IEditable EditableText => new SpannableStringBuilder(Text);
		public void SetText(string s, BufferType t) => Text = s;
		public void SetText(string s, BufferType? t) => Text = s;
		public void SetText(Java.Lang.ICharSequence s, BufferType t) => TextFormatted = s;
		public void Append(string s) => Text += s;
		public int Length() => Text.Length;
		public string Hint { get; set; }
		public Color CurrentTextColor { get; private set; } = Color.Black;
		public ColorStateList TextColors { get; private set; }
		public void SetTextColor(Color c) => CurrentTextColor = c;
		public void SetTextColor(ColorStateList c) { TextColors = c; CurrentTextColor = new Color(c?.DefaultColor ?? 0); }
		public float TextSize { get; set; } = 14;
		/// <summary>
		/// The unit is ignored in this stub, so TextSize keeps the raw number; Android converts the
		/// size by the unit, and TextSize then reports pixels.
		/// </summary>
		public void SetTextSize(ComplexUnitType u, float s) => TextSize = s;
		public Typeface Typeface { get; set; }
		public void SetTypeface(Typeface t, TypefaceStyle s) => Typeface = Typeface.Create(t, s);
		public GravityFlags Gravity { get; set; }
		/// <summary>
		/// Does nothing in this stub; Android's TextView makes the view exactly this many lines
		/// tall.
		/// </summary>
		public void SetLines(int n) { }
		/// <summary>
		/// Ignored in this stub; Android turns on uniform auto-sizing of the text to fit the view.
		/// </summary>
		public void SetAutoSizeTextTypeWithDefaults(int t) { }
		public event EventHandler<TextChangedEventArgs> TextChanged;
		public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
		public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
		public event EventHandler<EditorActionEventArgs> EditorAction;
		readonly List<ITextWatcher> watchers = new();
		IOnEditorActionListener onEditor;
		public bool OnEditorAction(ImeAction a) {
			var e = new EditorActionEventArgs(false, a, null);
			EditorAction?.Invoke(this, e);
			return (onEditor?.OnEditorAction(this, a, null) ?? false) || e.Handled;
		}
		internal override string ScreenText => "\"" + Text.Replace("\n", "\\n") + "\"" + (Text == "" && Hint != null ? " hint=\"" + Hint + "\"" : "");
		public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }
		public interface IOnEditorActionListener { bool OnEditorAction(TextView v, ImeAction actionId, KeyEvent e); }
		public class EditorActionEventArgs : EventArgs { public EditorActionEventArgs(bool handled, ImeAction a, KeyEvent e) { Handled = handled; ActionId = a; Event = e; } public bool Handled { get; set; } public ImeAction ActionId { get; } public KeyEvent Event { get; } }
	}
	public class EditText : TextView {
		public EditText(Context c) : base(c) { }
		public EditText(Context c, IAttributeSet a) : base(c, a) { }
		public EditText(Context c, IAttributeSet a, int d) : base(c, a, d) { }
		protected EditText(IntPtr h, JniHandleOwnership t) : base(h, t) { }
	}
	public class Button : TextView {
		public Button(Context c) : base(c) { }
		public Button(Context c, IAttributeSet a) : base(c, a) { }
		public Button(Context c, IAttributeSet a, int d) : base(c, a, d) { }
		protected Button(IntPtr h, JniHandleOwnership t) : base(h, t) { }
	}
	public class CompoundButton : Button {
		public CompoundButton(Context c) : base(c) { }
		public CompoundButton(Context c, IAttributeSet a) : base(c, a) { }
		public CompoundButton(Context c, IAttributeSet a, int d) : base(c, a, d) { }
		bool chk;
		public bool Checked {
			get => chk;
			set { if (chk == value) return; chk = value; onChecked?.OnCheckedChanged(this, value); CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value)); }
		}
		public void Toggle() => Checked = !Checked;
		public event EventHandler<CheckedChangeEventArgs> CheckedChange;
		IOnCheckedChangeListener onChecked;
		public void SetOnCheckedChangeListener(IOnCheckedChangeListener l) => onChecked = l;
		internal override bool HandlesClick => true;
		internal override void OnClickInternal() => Toggle();
		internal override string ScreenText => (Checked ? "[x] " : "[ ] ") + base.ScreenText;
		public interface IOnCheckedChangeListener { void OnCheckedChanged(CompoundButton b, bool isChecked); }
		public class CheckedChangeEventArgs : EventArgs { public CheckedChangeEventArgs(bool c) { IsChecked = c; } public bool IsChecked { get; } }
	}
	public class CheckBox : CompoundButton { public CheckBox(Context c) : base(c) { } public CheckBox(Context c, IAttributeSet a) : base(c, a) { } public CheckBox(Context c, IAttributeSet a, int d) : base(c, a, d) { } }
	public class ImageView : View {
		public ImageView(Context c) : base(c) { }
		public ImageView(Context c, IAttributeSet a) : base(c, a) { }
		public ImageView(Context c, IAttributeSet a, int d) : base(c, a, d) { }
		// A drawable resource name or the URL that Glide was asked to load.
		public string Image { get; set; }
		internal Drawable drawable;
		public Drawable Drawable => drawable;
		public void SetImageResource(int id) { Image = Dev.Current?.Res.Name("Drawable", id) ?? Dev.Current?.Res.Name("Mipmap", id) ?? id.ToString(); drawable = new Drawable { Name = Image }; }
		public virtual void SetImageDrawable(Drawable d) { drawable = d; Image = d?.Name ?? (d == null ? null : d.GetType().Name); }
		public void SetScaleType(ScaleType s) => ScaleTypeValue = s;
		internal ScaleType ScaleTypeValue;
		public bool AdjustViewBounds { get; set; }
		public void SetAdjustViewBounds(bool b) => AdjustViewBounds = b;
		public ColorStateList ImageTintList { get; set; }
		/// <summary>
		/// Ignored in this stub; Android tints the shown image with this colour.
		/// </summary>
		public void SetColorFilter(Color c) { }
		internal override string ScreenText => Image == null ? null : "[" + Image + "]";
		public sealed class ScaleType : JObject {
			public static readonly ScaleType FitXy = new();
		}
	}
	public class ImageButton : ImageView { public ImageButton(Context c) : base(c) { } public ImageButton(Context c, IAttributeSet a) : base(c, a) { } public ImageButton(Context c, IAttributeSet a, int d) : base(c, a, d) { } }
	public class ProgressBar : View {
		public ProgressBar(Context c) : base(c) { }
		public ProgressBar(Context c, IAttributeSet a) : base(c, a) { }
		public int Min { get; set; }
	}
	public class FrameLayout : ViewGroup {
		public FrameLayout(Context c) : base(c) { }
		public FrameLayout(Context c, IAttributeSet a) : base(c, a) { }
		public FrameLayout(Context c, IAttributeSet a, int d) : base(c, a, d) { }
		public FrameLayout(Context c, IAttributeSet a, int d, int r) : base(c, a, d, r) { }
		protected FrameLayout(IntPtr h, JniHandleOwnership t) : base(h, t) { }
		internal override ViewGroup.LayoutParams NewParams(int w, int h) => new LayoutParams(w, h);
		public new class LayoutParams : MarginLayoutParams {
			public LayoutParams(int w, int h) : base(w, h) { }
			public LayoutParams(int w, int h, GravityFlags g) : base(w, h) { Gravity = g; }
			public LayoutParams(ViewGroup.LayoutParams s) : base(s) { }
			public GravityFlags Gravity { get; set; }
		}
	}
	public class LinearLayout : ViewGroup {
		public LinearLayout(Context c) : base(c) { }
		public LinearLayout(Context c, IAttributeSet a) : base(c, a) { }
		public LinearLayout(Context c, IAttributeSet a, int d) : base(c, a, d) { }
		public LinearLayout(Context c, IAttributeSet a, int d, int r) : base(c, a, d, r) { }
		protected LinearLayout(IntPtr h, JniHandleOwnership t) : base(h, t) { }
		public Orientation Orientation { get; set; }
		internal override ViewGroup.LayoutParams NewParams(int w, int h) => new LayoutParams(w, h);
		public new class LayoutParams : MarginLayoutParams {
			public LayoutParams(int w, int h) : base(w, h) { }
			public LayoutParams(int w, int h, float weight) : base(w, h) { Weight = weight; }
			public LayoutParams(ViewGroup.LayoutParams s) : base(s) { }
			public float Weight { get; set; }
			public GravityFlags Gravity { get; set; }
		}
	}
	public class RelativeLayout : ViewGroup {
		public RelativeLayout(Context c) : base(c) { }
		public RelativeLayout(Context c, IAttributeSet a) : base(c, a) { }
		internal override ViewGroup.LayoutParams NewParams(int w, int h) => new LayoutParams(w, h);
		public new class LayoutParams : MarginLayoutParams {
			public LayoutParams(int w, int h) : base(w, h) { }
			public LayoutParams(ViewGroup.LayoutParams s) : base(s) { }
		}
	}
	public class ScrollView : FrameLayout {
		public ScrollView(Context c) : base(c) { }
		public ScrollView(Context c, IAttributeSet a) : base(c, a) { }
	}
	public class HorizontalScrollView : FrameLayout {
		public HorizontalScrollView(Context c) : base(c) { }
		public HorizontalScrollView(Context c, IAttributeSet a) : base(c, a) { }
	}
	public class Toast : JObject {
		readonly string text;
		Toast(string t, ToastLength d) { text = t; Duration = d; }
		public ToastLength Duration { get; set; }
		public static Toast MakeText(Context c, string text, ToastLength d) => new Toast(text, d);
		public void Show() => Dev.Current?.Show("toast: \"" + text + "\"");
	}
}
