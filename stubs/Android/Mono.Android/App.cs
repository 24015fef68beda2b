// Stand-in for Mono.Android's Android.App: Activity (lifecycle driven by the host), Application, Dialog/AlertDialog (shown as host windows), system services, manifest attributes.
using Android.Content.PM;
using Android.Content.Res;
namespace Android.App {
	public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }
	public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
	public class Application : ContextWrapper {
		public Application() : base(null) { }
		public virtual void OnCreate() { }
		public static Context Context => Dev.Current?.App;
	}
	public class Activity : ContextWrapper {
		public Activity() : base(null) { Window = new Window(this); }
		protected Activity(IntPtr h, JniHandleOwnership t) : this() { }
		public Intent Intent { get; set; }
		public Window Window { get; }
		public LayoutInflater LayoutInflater => LayoutInflater.From(this);
		public MenuInflater MenuInflater => new MenuInflater(this);
		public string Title { get; set; }
		public void SetTitle(int res) => Title = GetString(res);
		public bool IsFinishing { get; internal set; }
		public bool IsDestroyed { get; internal set; }
		/// <summary>
		/// Always null here, where Android gives the focused view of the window.
		/// </summary>
		public View CurrentFocus => null;
		internal Result ResultCode; internal Intent ResultData; internal int RequestCode = -1; internal Activity Caller;
		internal Android.Views.Menu OptionsMenu;
		public virtual void SetContentView(int layoutResID) { var c = Content; c.RemoveAllViews(); LayoutInflater.Inflate(layoutResID, c, true); }
		public virtual void SetContentView(View view) { var c = Content; c.RemoveAllViews(); c.AddView(view); }
		public virtual void SetContentView(View view, ViewGroup.LayoutParams lp) => SetContentView(view);
		internal ViewGroup Content => ((Host.DecorView)Window.DecorView).Content;
		public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);
		public View FindViewById(int id) => Window.DecorView.FindViewById(id);
		public void RunOnUiThread(Action a) => Dev.Current?.Loop.Run(a);
		public void RunOnUiThread(Java.Lang.IRunnable r) => RunOnUiThread(r.Run);
		public virtual void Finish() => Dev.Current?.Finish(this);
		public virtual void OnBackPressed() { if (!HandleBack()) Finish(); }
		internal virtual bool HandleBack() => false;
		public void SetResult(Result r) => ResultCode = r;
		public void SetResult(Result r, Intent data) { ResultCode = r; ResultData = data; }
		public void StartActivityForResult(Intent i, int requestCode) => Dev.Current?.StartActivity(this, i, requestCode);
		public void StartActivityForResult(Type t, int requestCode) => StartActivityForResult(new Intent(this, t), requestCode);
		public void RequestPermissions(string[] permissions, int requestCode) => Dev.Current?.RequestPermissions(this, permissions, requestCode);
		/// <summary>
		/// Always false here, where Android answers from the user's earlier answers to the
		/// permission request.
		/// </summary>
		public bool ShouldShowRequestPermissionRationale(string p) => false;
		public void InvalidateOptionsMenu() => Dev.Current?.Loop.Post(() => Dev.Current?.BuildOptionsMenu(this));
		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnPostCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnRestart() { }
		protected virtual void OnResume() { }
		protected virtual void OnPostResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnStop() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnSaveInstanceState(Bundle outState) { }
		protected virtual void OnNewIntent(Intent intent) { }
		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
		bool backDown;
		public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e) { if (keyCode == Keycode.Back) { backDown = true; return true; } return false; }
		public virtual bool OnKeyUp([GeneratedEnum] Keycode keyCode, KeyEvent e) { if (keyCode != Keycode.Back || !backDown) return false; backDown = false; OnBackPressed(); return true; }
		public virtual bool DispatchKeyEvent(KeyEvent e) => e.Action == KeyEventActions.Down ? OnKeyDown(e.KeyCode, e) : OnKeyUp(e.KeyCode, e);
		public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
		public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
		// Lifecycle entry points for the host.
		internal virtual void PerformCreate(Bundle b) { OnCreate(b); OnPostCreate(b); }
		internal virtual void PerformStart() => OnStart();
		internal virtual void PerformRestart() => OnRestart();
		internal virtual void PerformResume() { OnResume(); OnPostResume(); }
		internal virtual void PerformPause() => OnPause();
		/// <summary>
		/// Instance state goes into a new Bundle that is not kept, on every stop and before OnStop;
		/// Android skips saving when the activity is finishing and hands the saved Bundle back to
		/// OnCreate on recreation.
		/// </summary>
		internal virtual void PerformStop() { OnSaveInstanceState(new Bundle()); OnStop(); }
		internal virtual void PerformDestroy() => OnDestroy();
		internal void PerformNewIntent(Intent i) => OnNewIntent(i);
		internal void PerformResult(int req, Result r, Intent d) => OnActivityResult(req, r, d);
		internal virtual void PerformCreateOptionsMenu(IMenu m) { OnCreateOptionsMenu(m); OnPrepareOptionsMenu(m); }
		internal virtual bool PerformOptionsItemSelected(IMenuItem i) => OnOptionsItemSelected(i);
	}
	public class Service : ContextWrapper {
		public Service() : base(null) { }
		public virtual void OnCreate() { }
		public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
		public virtual Android.OS.IBinder OnBind(Intent intent) => null;
		public virtual void OnDestroy() { }
		/// <summary>
		/// StopSelf, StartForeground and StopForeground do nothing here, where Android stops the
		/// service or moves it into and out of the foreground with its notification.
		/// </summary>
		public void StopSelf() { }
		public void StartForeground(int id, Notification n) { }
		public void StopForeground(bool remove) { }
	}
	public enum StartCommandResult { NotSticky = 2, Sticky = 1, RedeliverIntent = 3 }
	[Flags] public enum StartCommandFlags { Redelivery = 1, Retry = 2 }
	public class Dialog : JObject, IDialogInterface {
		public Dialog(Context c) { Context = c; Window = new Window(c); }
		/// <summary>
		/// The theme is ignored, unlike Android, where it styles the dialog.
		/// </summary>
		public Dialog(Context c, int theme) : this(c) { }
		public Context Context { get; }
		public Window Window { get; }
		public bool IsShowing { get; private set; }
		internal bool Cancelable = true;
		internal bool Created;
		public void SetCancelable(bool b) => Cancelable = b;
		/// <summary>
		/// Titles set on a plain Dialog are dropped here; Android shows them in the window title.
		/// </summary>
		public virtual void SetTitle(string t) { }
		public virtual void SetTitle(int res) => SetTitle(Context?.GetString(res));
		public void SetContentView(int layout) { var c = ((Host.DecorView)Window.DecorView).Content; c.RemoveAllViews(); LayoutInflater.From(Context).Inflate(layout, c, true); }
		public void SetContentView(View v) { var c = ((Host.DecorView)Window.DecorView).Content; c.RemoveAllViews(); c.AddView(v); }
		public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);
		public event EventHandler DismissEvent;
		public event EventHandler CancelEvent;
		public event EventHandler ShowEvent;
		IDialogInterfaceOnDismissListener onDismiss; IDialogInterfaceOnCancelListener onCancel;
		public void SetOnDismissListener(IDialogInterfaceOnDismissListener l) => onDismiss = l;
		public void SetOnCancelListener(IDialogInterfaceOnCancelListener l) => onCancel = l;
		protected virtual void OnCreate(Bundle b) { }
		protected virtual void OnStart() { }
		protected virtual void OnStop() { }
		public virtual void Show() {
			if (IsShowing) return;
			if (!Created) { Created = true; OnCreate(null); }
			IsShowing = true;
			OnStart();
			Dev.Current?.ShowWindow(Window.DecorView, GetType().Name, () => { if (Cancelable) Cancel(); });
			ShowEvent?.Invoke(this, EventArgs.Empty);
		}
		public virtual void Dismiss() {
			if (!IsShowing) return;
			IsShowing = false;
			Dev.Current?.CloseWindow(Window.DecorView);
			OnStop();
			onDismiss?.OnDismiss(this);
			DismissEvent?.Invoke(this, EventArgs.Empty);
		}
		/// <summary>
		/// Hide dismisses here, firing the dismiss listeners and closing the window, where Android
		/// only hides the window and keeps the dialog for a later Show.
		/// </summary>
		public void Hide() => Dismiss();
		public virtual void Cancel() { onCancel?.OnCancel(this); CancelEvent?.Invoke(this, EventArgs.Empty); Dismiss(); }
		public virtual void OnBackPressed() { if (Cancelable) Cancel(); }
	}
	public class AlertDialog : Dialog {
		internal readonly Host.AlertContent A;
		protected internal AlertDialog(Context c) : base(c) { A = new Host.AlertContent(this); }
		public override void SetTitle(string t) => A.Title = t;
		public void SetMessage(string m) => A.Message = m;
		protected override void OnCreate(Bundle b) => SetContentView(A.Build(Context));
		public class Builder : JObject {
			readonly Context c; readonly Host.AlertContent A;
			internal virtual AlertDialog Make(Context c) => new AlertDialog(c);
			public Builder(Context c) : this(c, 0) { }
			/// <summary>
			/// The theme is ignored, unlike Android, which builds the dialog in the given theme.
			/// </summary>
			public Builder(Context c, int theme) { this.c = c; A = new Host.AlertContent(null); }
			public Builder SetTitle(string t) { A.Title = t; return this; }
			public Builder SetMessage(string m) { A.Message = m; return this; }
			public Builder SetCancelable(bool b) { A.Cancelable = b; return this; }
			public Builder SetPositiveButton(string t, EventHandler<DialogClickEventArgs> h) { A.Set(-1, t, h); return this; }
			public Builder SetNegativeButton(string t, EventHandler<DialogClickEventArgs> h) { A.Set(-2, t, h); return this; }
			public Builder SetPositiveButton(int r, EventHandler<DialogClickEventArgs> h) => SetPositiveButton(c.GetString(r), h);
			public Builder SetNegativeButton(int r, EventHandler<DialogClickEventArgs> h) => SetNegativeButton(c.GetString(r), h);
			public Builder SetPositiveButton(string t, IDialogInterfaceOnClickListener l) => SetPositiveButton(t, Wrap(l));
			public Builder SetNegativeButton(string t, IDialogInterfaceOnClickListener l) => SetNegativeButton(t, Wrap(l));
			static EventHandler<DialogClickEventArgs> Wrap(IDialogInterfaceOnClickListener l) => l == null ? null : (s, e) => l.OnClick((IDialogInterface)s, e.Which);
			public AlertDialog Create() { var d = Make(c); A.CopyTo(d); return d; }
			public AlertDialog Show() { var d = Create(); d.Show(); return d; }
		}
	}
	public enum NotificationImportance { None = 0, Min = 1, Low = 2, Default = 3, High = 4, Max = 5 }
	public class NotificationChannel : JObject {
		public NotificationChannel(string id, string name, NotificationImportance i) { Id = id; Name = name; Importance = i; }
		public string Id { get; } public string Name { get; } public NotificationImportance Importance { get; }
		public string Description { get; set; }
		public string Group { get; set; }
	}
	public class NotificationChannelGroup : JObject { public NotificationChannelGroup(string id, string name) { Id = id; } public string Id { get; } }
	public class Notification : JObject { internal string Text; public override string ToString() => Text; }
	public class NotificationManager : JObject {
		static Host.Device D => Dev.Current;
		/// <summary>
		/// The notification is only recorded with the host; nothing is posted, and the tagged
		/// overload below drops its tag.
		/// </summary>
		public void Notify(int id, Notification n) => D?.Record("notification", id + " " + n);
		public void Notify(string tag, int id, Notification n) => Notify(id, n);
		public void Cancel(int id) => D?.Record("notification", "cancel " + id);
		public void CancelAll() => D?.Record("notification", "cancel all");
		public void CreateNotificationChannel(NotificationChannel c) => D?.Record("notification", "channel " + c.Id);
		public void CreateNotificationChannelGroup(NotificationChannelGroup g) => D?.Record("notification", "channel group " + g.Id);
	}
	public class UiModeManager : JObject {
		public UiMode CurrentModeType => Dev.Current?.Television == true ? UiMode.TypeTelevision : UiMode.TypeNormal;
		/// <summary>
		/// Only stored; setting it does not switch the app between day and night as Android does.
		/// </summary>
		public UiNightMode NightMode { get; set; } = UiNightMode.No;
	}
	public enum UiNightMode { Auto = 0, No = 1, Yes = 2 }
	[Flags] public enum PendingIntentFlags { UpdateCurrent = 134217728, OneShot = 1073741824, Immutable = 67108864, Mutable = 33554432, CancelCurrent = 268435456 }
	public class PendingIntent : JObject {
		internal Intent Intent;
		/// <summary>
		/// The request code and flags are ignored, and each call gives a new object holding the
		/// intent.
		/// </summary>
		public static PendingIntent GetActivity(Context c, int req, Intent i, PendingIntentFlags f) => new PendingIntent { Intent = i };
		public static PendingIntent GetBroadcast(Context c, int req, Intent i, PendingIntentFlags f) => new PendingIntent { Intent = i };
	}
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute {
		public string Name { get; set; } public string Label { get; set; } public string Theme { get; set; } 		public bool MainLauncher { get; set; } public bool Exported { get; set; } public bool NoHistory { get; set; } 		public ScreenOrientation ScreenOrientation { get; set; } public ConfigChanges ConfigurationChanges { get; set; } public LaunchMode LaunchMode { get; set; } 	}
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute {
		public IntentFilterAttribute(string[] actions) { Actions = actions; }
		public string[] Actions { get; } public string[] Categories { get; set; } public string[] DataSchemes { get; set; } public string DataScheme { get; set; } public string DataHost { get; set; } public string[] DataHosts { get; set; }
		public string DataPathPrefix { get; set; } public string DataPath { get; set; } public string DataMimeType { get; set; } public int Priority { get; set; } public bool AutoVerify { get; set; } public string Label { get; set; } public string Icon { get; set; }
	}
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)] public sealed class ApplicationAttribute : Attribute { public string Name { get; set; } public string Label { get; set; } public string Icon { get; set; } public string Theme { get; set; } public bool AllowBackup { get; set; } public bool Debuggable { get; set; } public bool UsesCleartextTraffic { get; set; } public string NetworkSecurityConfig { get; set; } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ServiceAttribute : Attribute { public string Name { get; set; } public bool Exported { get; set; } public bool Enabled { get; set; } public string Permission { get; set; } }
}
