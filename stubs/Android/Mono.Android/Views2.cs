// Stand-in for Mono.Android's Android.Views support types: LayoutInflater (reads layout XML via the host), menus, key/motion events, Window.
using Android.Graphics;
using Android.Graphics.Drawables;
namespace Android.Views {
	public class LayoutInflater : JObject {
		public Context Context { get; }
		internal AndroidX.Fragment.App.FragmentManager Fm;
		internal LayoutInflater(Context c, AndroidX.Fragment.App.FragmentManager fm = null) { Context = c; Fm = fm; }
		public static LayoutInflater From(Context c) => new LayoutInflater(c, (c as AndroidX.Fragment.App.FragmentActivity)?.SupportFragmentManager);
		public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);
		public View Inflate(int resource, ViewGroup root, bool attachToRoot) => Host.Inflater.Inflate(this, resource, root, attachToRoot);
	}
	public interface IMenu {
		IMenuItem Add(string title);
		IMenuItem Add(int groupId, int itemId, int order, string title);
		IMenuItem Add(int groupId, int itemId, int order, Java.Lang.ICharSequence title);
		IMenuItem FindItem(int id);
		IMenuItem GetItem(int index);
		int Size();
		void Clear();
		void RemoveItem(int id);
		bool HasVisibleItems { get; }
		void SetGroupVisible(int group, bool visible);
	}
	public interface IMenuItem {
		int ItemId { get; }
		int GroupId { get; }
		int Order { get; }
		Java.Lang.ICharSequence TitleFormatted { get; }
		bool IsChecked { get; }
		bool IsVisible { get; }
		bool IsEnabled { get; }
		bool IsCheckable { get; }
		View ActionView { get; }
		IMenuItem SetTitle(string title);
		IMenuItem SetTitle(int res);
		IMenuItem SetChecked(bool c);
		IMenuItem SetCheckable(bool c);
		IMenuItem SetVisible(bool v);
		IMenuItem SetEnabled(bool e);
		IMenuItem SetIcon(int res);
		IMenuItem SetIcon(Drawable d);
		IMenuItem SetActionView(View v);
		void SetShowAsAction(ShowAsAction a);
	}
	public enum ShowAsAction { Never = 0, IfRoom = 1, Always = 2, WithText = 4, CollapseActionView = 8 }
	public static class MenuItemExtensions { public static string Title(this IMenuItem i) => i.TitleFormatted?.ToString(); }
	// A plain menu: the items of a menu XML or added in code.
	public class Menu : JObject, IMenu {
		internal readonly List<Item> Items = new();
		internal Action<Item> OnChange;
		/// <summary>
		/// Android's add(title) gives order 0; here the order is the current item count.
		/// </summary>
		public IMenuItem Add(string title) => Add(0, 0, Items.Count, title);
		public IMenuItem Add(int g, int id, int o, Java.Lang.ICharSequence t) => Add(g, id, o, t?.ToString());
		/// <summary>
		/// Items keep their insertion order here, whereas Android sorts menu items by their order
		/// value.
		/// </summary>
		public IMenuItem Add(int g, int id, int o, string t) { var i = new Item(this) { ItemId = id, GroupId = g, Order = o, Text = t }; Items.Add(i); OnChange?.Invoke(i); return i; }
		public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);
		public IMenuItem GetItem(int index) => Items[index];
		public int Size() => Items.Count;
		public void Clear() { Items.Clear(); OnChange?.Invoke(null); }
		public void RemoveItem(int id) { Items.RemoveAll(i => i.ItemId == id); OnChange?.Invoke(null); }
		public bool HasVisibleItems => Items.Any(i => i.IsVisible);
		public void SetGroupVisible(int g, bool v) { foreach (var i in Items.Where(i => i.GroupId == g)) i.SetVisible(v); }
		internal void Load(int menuRes) {
			var d = Dev.Current;
			var x = d?.Res.Xml("menu", menuRes, "Menu");
			if (x == null) return;
			foreach (var e in x.Root.Descendants().Where(e => e.Name.LocalName == "item")) {
				var i = (Item)Add(0, d.Res.RefId(Host.ResourceTable.Attr(e, "id")), Items.Count, d.Res.Text(Host.ResourceTable.Attr(e, "title")));
				i.Icon = Host.ResourceTable.Ref(Host.ResourceTable.Attr(e, "icon")).name;
				if (Host.ResourceTable.Attr(e, "visible") == "false") i.SetVisible(false);
				if (Host.ResourceTable.Attr(e, "checked") == "true") i.SetChecked(true);
				if (Host.ResourceTable.Attr(e, "actionLayout") is string al) i.SetActionView(LayoutInflater.From(d.CurrentActivity).Inflate(d.Res.RefId(al), null));
				else if (d.FindType(Host.ResourceTable.Attr(e, "actionViewClass")) is System.Type av) i.SetActionView((View)Activator.CreateInstance(av, (Context)d.CurrentActivity));
			}
		}
		public class Item : JObject, IMenuItem {
			readonly Menu menu;
			internal Item(Menu m) { menu = m; }
			internal string Text, Icon;
			public int ItemId { get; internal set; }
			public int GroupId { get; internal set; }
			public int Order { get; internal set; }
			public Java.Lang.ICharSequence TitleFormatted => Text == null ? null : new Java.Lang.String(Text);
			public bool IsChecked { get; private set; }
			public bool IsVisible { get; private set; } = true;
			public bool IsEnabled { get; private set; } = true;
			public bool IsCheckable { get; private set; }
			public View ActionView { get; private set; }
			IMenuItem Ch() { menu.OnChange?.Invoke(this); return this; }
			public IMenuItem SetTitle(string t) { Text = t; return Ch(); }
			public IMenuItem SetTitle(int res) { Text = Dev.Current?.Res.String(res); return Ch(); }
			/// <summary>
			/// Every other item in the menu is unchecked, whatever its group; Android unchecks
			/// others only within an exclusive checkable group.
			/// </summary>
			public IMenuItem SetChecked(bool c) { if (c) foreach (var o in menu.Items) o.IsChecked = false; IsChecked = c; return Ch(); }
			public IMenuItem SetCheckable(bool c) { IsCheckable = c; return this; }
			public IMenuItem SetVisible(bool v) { IsVisible = v; return Ch(); }
			public IMenuItem SetEnabled(bool e) { IsEnabled = e; return Ch(); }
			public IMenuItem SetIcon(int res) { Icon = Dev.Current?.Res.Name("Drawable", res); return this; }
			/// <summary>
			/// The drawable is ignored in this stub.
			/// </summary>
			public IMenuItem SetIcon(Drawable d) => this;
			public IMenuItem SetActionView(View v) { ActionView = v; return this; }
			public void SetShowAsAction(ShowAsAction a) { }
			public override string ToString() => Text;
		}
	}
	public class MenuInflater : JObject {
		public MenuInflater(Context c) { }
		/// <summary>
		/// Only a Menu from this stub is filled; any other IMenu is left unchanged.
		/// </summary>
		public void Inflate(int menuRes, IMenu menu) => (menu as Menu)?.Load(menuRes);
	}
	public class InputEvent : JObject { public InputSourceType Source { get; set; } = InputSourceType.Keyboard; }
	[Flags] public enum InputSourceType { Unknown = 0, Keyboard = 257, Dpad = 513, Gamepad = 1025, Touchscreen = 4098, Joystick = 16777232 }
	public enum KeyEventActions { Down = 0, Up = 1, Multiple = 2 }
	public class KeyEvent : InputEvent {
		public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
		public KeyEventActions Action { get; }
		public Keycode KeyCode { get; }
	}
	public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4, Mask = 255 }
	public enum Axis { X = 0, Y = 1, HatX = 15, HatY = 16 }
	public class MotionEvent : InputEvent {
		public MotionEventActions Action { get; private set; }
		public float RawX { get; private set; }
		public float RawY { get; private set; }
		/// <summary>
		/// Always 0, whatever the axis.
		/// </summary>
		public float GetAxisValue(Axis a) => 0;
		/// <summary>
		/// Times and meta state are ignored here; only the action and the raw position are kept.
		/// </summary>
		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) => new MotionEvent { Action = action, RawX = x, RawY = y, Source = InputSourceType.Touchscreen };
	}
	public enum Keycode { Unknown = 0, Back = 4, Num0 = 7, Num1 = 8, DpadUp = 19, DpadDown = 20, DpadLeft = 21, DpadRight = 22, DpadCenter = 23, Enter = 66, Del = 67, Menu = 82, Search = 84, MediaPlayPause = 85, ButtonA = 96, ButtonB = 97, ButtonSelect = 109, Escape = 111 }
	[Flags] public enum GravityFlags { NoGravity = 0, Top = 48, Bottom = 80, Left = 3, Right = 5, CenterVertical = 16, CenterHorizontal = 1, Center = 17, FillVertical = 112, FillHorizontal = 7, Fill = 119, Start = 8388611, End = 8388613 }
	public static class Gravity { public const int Top = 48, Bottom = 80, Left = 3, Right = 5, Center = 17, CenterVertical = 16, Start = 8388611, End = 8388613; }
	[Flags] public enum WindowManagerFlags { KeepScreenOn = 128, Fullscreen = 1024, LayoutNoLimits = 512, TranslucentStatus = 67108864, TranslucentNavigation = 134217728, DrawsSystemBarBackgrounds = -2147483648, Secure = 8192, NotTouchable = 16, DimBehind = 2 }
	public class Display : JObject { }
	public interface IWindowManager { Display DefaultDisplay { get; } }
	public class WindowManagerLayoutParams : ViewGroup.LayoutParams {
		public WindowManagerLayoutParams() : base(-1, -1) { }
		public WindowManagerFlags Flags { get; set; }
	}
	public class Window : JObject {
		internal Window(Context c) { DecorView = new Host.DecorView(c); }
		public View DecorView { get; }
		public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
		public void AddFlags(WindowManagerFlags f) => Attributes.Flags |= f;
		public void SetBackgroundDrawable(Drawable d) { }
		/// <summary>
		/// Always null here, even when a view has focus.
		/// </summary>
		public View CurrentFocus => null;
		public View FindViewById(int id) => DecorView.FindViewById(id);
	}
}
namespace Android.Views.InputMethods {
	public enum ImeAction { Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6 }
	[Flags] public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }
	public class InputMethodManager : JObject {
		public static InputMethodManager FromContext(Context c) => (InputMethodManager)c.GetSystemService(Context.InputMethodService);
		public bool HideSoftInputFromWindow(Android.OS.IBinder token, HideSoftInputFlags f) => true;
		public bool IsActive => false;
	}
}
namespace Android.Views.Animations {
	public class Animation : JObject {
		public IInterpolator Interpolator { get; set; }
		public event EventHandler<AnimationStartEventArgs> AnimationStart;
		public event EventHandler<AnimationEndEventArgs> AnimationEnd;
		IAnimationListener listener;
		/// <summary>
		/// Start and Reset do nothing here; listeners and events fire only when the host calls Run.
		/// </summary>
		public void Start() { }
		public void Reset() { }
		internal void Run() => Dev.Current?.Loop.Post(() => {
			listener?.OnAnimationStart(this); AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
			listener?.OnAnimationEnd(this); AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
		});
		public interface IAnimationListener { void OnAnimationStart(Animation a); void OnAnimationEnd(Animation a); void OnAnimationRepeat(Animation a); }
		public class AnimationStartEventArgs : EventArgs { public AnimationStartEventArgs(Animation a) { Animation = a; } public Animation Animation { get; } }
		public class AnimationEndEventArgs : EventArgs { public AnimationEndEventArgs(Animation a) { Animation = a; } public Animation Animation { get; } }
	}
	public enum Dimension { Absolute = 0, RelativeToSelf = 1, RelativeToParent = 2 }
	/// <summary>
	/// The resource id is ignored and an empty controller is returned.
	/// </summary>
	public static class AnimationUtils { public static LayoutAnimationController LoadLayoutAnimation(Context c, int id) => new LayoutAnimationController(); }
	public class LayoutAnimationController : JObject { }
	public interface IInterpolator : Android.Animation.ITimeInterpolator { }
	public class LinearInterpolator : JObject, IInterpolator { public float GetInterpolation(float i) => i; }
}
namespace Android.Views { public class ContextThemeWrapper : ContextWrapper { public ContextThemeWrapper(Context c, int theme) : base(c) { } } }
