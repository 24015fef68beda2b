// Stand-in for AndroidX.Navigation: NavHostFragment reads Resources/navigation/<graph>.xml; NavController navigates by destination or action id and keeps a back stack of fragments.
using System.Xml.Linq;
using Android.App;
using Android.Host;
using AndroidX.Fragment.App;
using Google.Android.Material.Navigation;
using AFragment = AndroidX.Fragment.App.Fragment;
using NavHost = AndroidX.Navigation.Fragment.NavHostFragment;
namespace AndroidX.Navigation {
	public class NavDestination : JObject {
		public int Id { get; internal set; }
		public string Label { get; internal set; }
		public NavGraph Parent { get; internal set; }
		public string NavigatorName { get; internal set; } = "fragment";
		public string ClassName { get; internal set; }
		public string DisplayName => Device.Current?.Res.IdName(Id) ?? Id.ToString();
		internal readonly Dictionary<int, NavAction> Actions = new();
		internal readonly Bundle Defaults = new Bundle();
		public NavAction GetAction(int id) => Actions.TryGetValue(id, out var a) ? a : Parent?.GetAction(id);
		public override string ToString() => ClassName ?? DisplayName;
	}
	public class NavAction : JObject {
		public int DestinationId { get; internal set; }
		public NavOptions NavOptions { get; internal set; }
		public Bundle DefaultArguments { get; internal set; }
	}
	public class NavGraph : NavDestination {
		internal readonly List<NavDestination> Nodes = new();
		public int StartDestination { get; set; }
		public NavDestination FindNode(int id) => id == Id ? this : Nodes.Select(n => n.Id == id ? n : (n as NavGraph)?.FindNode(id)).FirstOrDefault(n => n != null);
		internal NavDestination Start { get { NavDestination d = FindNode(StartDestination); while (d is NavGraph g && g != this) d = g.FindNode(g.StartDestination); return d; } }
		internal static NavGraph Load(int graphRes) {
			var res = Device.Current.Res;
			var x = res.Xml("navigation", graphRes, "Navigation") ?? throw new Java.Lang.IllegalArgumentException("navigation graph " + (res.Name("Navigation", graphRes) ?? graphRes.ToString()) + " not found");
			return (NavGraph)Parse(x.Root, res, null);
		}
		static NavDestination Parse(XElement e, ResourceTable res, NavGraph parent) {
			var kind = e.Name.LocalName;
			if (kind == "include") { var inc = res.Xml("navigation", ResourceTable.Ref(ResourceTable.Attr(e, "graph")).name); if (inc == null) return null; e = inc.Root; kind = "navigation"; }
			NavDestination d = kind == "navigation" ? new NavGraph() : new NavDestination { NavigatorName = kind };
			d.Parent = parent;
			d.Id = res.RefId(ResourceTable.Attr(e, "id"));
			d.Label = res.Text(ResourceTable.Attr(e, "label"));
			d.ClassName = ResourceTable.Attr(e, "name");
			foreach (var c in e.Elements())
				switch (c.Name.LocalName) {
					case "action":
						// Only an action's destination id and its popUpTo, popUpToInclusive and
						// launchSingleTop attributes are read. <argument> children of an <action>
						// and its animation attributes are ignored, whereas AndroidX's inflater
						// reads them into the action's default arguments and NavOptions.
						var a = new NavAction { DestinationId = res.RefId(ResourceTable.Attr(c, "destination")) };
						var pop = ResourceTable.Attr(c, "popUpTo");
						a.NavOptions = new NavOptions { PopUpTo = pop == null ? -1 : res.RefId(pop), PopUpToInclusive = ResourceTable.Attr(c, "popUpToInclusive") == "true", LaunchSingleTop = ResourceTable.Attr(c, "launchSingleTop") == "true" };
						d.Actions[res.RefId(ResourceTable.Attr(c, "id"))] = a;
						break;
					case "argument":
						var v = ResourceTable.Attr(c, "defaultValue"); var n = ResourceTable.Attr(c, "name");
						// The type comes from the text alone. A value that parses as a bool is
						// stored as a boolean whatever argType says, an integer only when argType
						// is integer, and anything else, floats included, as a string. AndroidX
						// honours argType and, without it, infers int, float or boolean from the
						// value, so defaultValue 5 with no argType is the string "5" here but an
						// int there.
						if (v != null && n != null) { if (bool.TryParse(v, out var b)) d.Defaults.PutBoolean(n, b); else if (int.TryParse(v, out var i) && ResourceTable.Attr(c, "argType") == "integer") d.Defaults.PutInt(n, i); else d.Defaults.PutString(n, v == "@null" ? null : v); }
						break;
					default:
						if (d is NavGraph g) { var child = Parse(c, res, g); if (child != null) g.Nodes.Add(child); }
						break;
				}
			if (d is NavGraph gr) gr.StartDestination = res.RefId(ResourceTable.Attr(e, "startDestination"));
			return d;
		}
	}
	public class NavOptions : JObject {
		public int PopUpTo { get; internal set; } = -1;
		public bool PopUpToInclusive { get; internal set; }
		public bool LaunchSingleTop { get; internal set; }
		public class Builder : JObject {
			readonly NavOptions o = new NavOptions();
			public Builder SetPopUpTo(int id, bool inclusive) { o.PopUpTo = id; o.PopUpToInclusive = inclusive; return this; }
			public Builder SetLaunchSingleTop(bool b) { o.LaunchSingleTop = b; return this; }
			public NavOptions Build() => o;
		}
	}
	public interface INavDirections { int ActionId { get; } Bundle Arguments { get; } }
	public class NavBackStackEntry : JObject {
		internal NavBackStackEntry(NavDestination d, Bundle a, AFragment f) { Destination = d; Arguments = a; Frag = f; }
		public NavDestination Destination { get; }
		public Bundle Arguments { get; }
		internal readonly AFragment Frag;
	}
	public class NavController : JObject {
		internal readonly List<NavBackStackEntry> Stack = new();
		readonly List<IOnDestinationChangedListener> listeners = new();
		internal NavHost Host;
		internal NavController(NavHost host) { Host = host; }
		public NavGraph Graph { get; private set; }
		public NavDestination CurrentDestination => Stack.LastOrDefault()?.Destination;
		public void SetGraph(int graphRes) => SetGraph(NavGraph.Load(graphRes), null);
		public void SetGraph(NavGraph g, Bundle args) {
			foreach (var e in Stack.ToList()) Drop(e);
			Stack.Clear();
			Graph = g;
			var start = g.Start;
			if (start != null) Push(start, args, null);
		}
		public void AddOnDestinationChangedListener(IOnDestinationChangedListener l) { listeners.Add(l); if (CurrentDestination != null) l.OnDestinationChanged(this, CurrentDestination, Stack[^1].Arguments); }
		public void Navigate(int resId) => Navigate(resId, null, null);
		public void Navigate(int resId, Bundle args) => Navigate(resId, args, null);
		public void Navigate(INavDirections d) => Navigate(d.ActionId, d.Arguments, null);
		public void Navigate(int resId, Bundle args, NavOptions options) {
			var cur = CurrentDestination ?? (NavDestination)Graph;
			var action = cur?.GetAction(resId);
			int destId = action?.DestinationId ?? resId;
			options ??= action?.NavOptions;
			if (action != null && destId == 0) {
				if (options?.PopUpTo > 0) PopTo(options.PopUpTo, options.PopUpToInclusive);
				return;
			}
			var dest = Graph?.FindNode(destId);
			if (dest == null) {
				var name = Device.Current?.Res.IdName(resId) ?? resId.ToString();
				throw new Java.Lang.IllegalArgumentException("Navigation action/destination " + name + " cannot be found from the current destination " + cur);
			}
			while (dest is NavGraph g) dest = g.FindNode(g.StartDestination) ?? throw new Java.Lang.IllegalArgumentException("no start destination in " + g.DisplayName);
			var bundle = new Bundle(dest.Defaults);
			if (action?.DefaultArguments != null) bundle.PutAll(action.DefaultArguments);
			if (args != null) bundle.PutAll(args);
			if (options?.PopUpTo > 0) PopTo(options.PopUpTo, options.PopUpToInclusive);
			if (options?.LaunchSingleTop == true && CurrentDestination?.Id == dest.Id) { Changed(); return; }
			Push(dest, bundle, Stack.LastOrDefault());
		}
		void Push(NavDestination dest, Bundle args, NavBackStackEntry below) {
			// An activity destination whose class cannot be found is skipped without error in this
			// stub, while on Android starting an unknown activity throws
			// ActivityNotFoundException. In both cases no back stack entry is added.
			if (dest.NavigatorName == "activity") {
				var t = Device.Current.FindType(dest.ClassName);
				var ctx = Host?.Activity ?? (Context)Device.Current.CurrentActivity;
				if (t != null) ctx.StartActivity(new Intent(ctx, t).PutExtras(args));
				return;
			}
			var f = Make(dest);
			f.Arguments = args;
			var e = new NavBackStackEntry(dest, args, f);
			Stack.Add(e);
			if (f is DialogFragment df) df.OnDismissRequested = () => { if (Stack.Contains(e)) { Drop(e); Stack.Remove(e); Changed(); } };
			Host?.ChildFragmentManager.Enqueue(() => {
				if (!Stack.Contains(e) || Host == null) return;
				var fm = Host.ChildFragmentManager;
				if (!(f is DialogFragment) && below != null && below.Frag.Fm == fm && !(below.Frag is DialogFragment)) fm.Remove(below.Frag, true);
				if (f is DialogFragment) fm.Add(f, 0, null, null);
				else { fm.Add(f, Host.Id, null, null); fm.PrimaryNavigationFragment = f; }
			});
			Changed();
		}
		static AFragment Make(NavDestination d) {
			var t = d.ClassName == null ? null : Device.Current.FindType(d.ClassName);
			// A missing or non-fragment class yields a placeholder fragment that shows the name,
			// where AndroidX's fragment factory throws when it cannot instantiate the class.
			if (t == null || !typeof(AFragment).IsAssignableFrom(t)) return new MissingDestinationFragment(d.ClassName ?? d.DisplayName);
			return (AFragment)Activator.CreateInstance(t);
		}
		void Drop(NavBackStackEntry e) { var f = e.Frag; Host?.ChildFragmentManager.Enqueue(() => f.Fm?.Remove(f, false)); }
		void Changed() { var e = Stack.LastOrDefault(); if (e == null) return; foreach (var l in listeners.ToArray()) l.OnDestinationChanged(this, e.Destination, e.Arguments); }
		bool PopTo(int destId, bool inclusive) {
			int i = Stack.FindLastIndex(e => e.Destination.Id == destId || (e.Destination.Parent?.Id == destId && destId != Graph?.Id));
			if (i < 0 && destId == Graph?.Id) i = inclusive ? 0 : -1;
			if (i < 0) return false;
			int keep = inclusive ? i : i + 1;
			if (keep == Stack.Count) return false;
			for (int k = Stack.Count - 1; k >= keep; k--) { Drop(Stack[k]); Stack.RemoveAt(k); }
			var top = Stack.LastOrDefault();
			if (top != null) Host?.ChildFragmentManager.Enqueue(() => { var fm = Host?.ChildFragmentManager; if (fm != null && !fm.Has(top.Frag) && !(top.Frag is DialogFragment)) { fm.Add(top.Frag, Host.Id, null, null); fm.PrimaryNavigationFragment = top.Frag; } });
			return true;
		}
		public bool PopBackStack() {
			if (Stack.Count <= 1) return false;
			var r = PopTo(Stack[^1].Destination.Id, true);
			Changed();
			return r;
		}
		public bool PopBackStack(int destId, bool inclusive) { var r = PopTo(destId, inclusive); if (r) Changed(); return r; }
		public bool NavigateUp() => PopBackStack();
		public interface IOnDestinationChangedListener { void OnDestinationChanged(NavController p0, NavDestination p1, Bundle p2); }
	}
	// Shown for a destination whose class the app does not have.
	public class MissingDestinationFragment : AFragment {
		readonly string name;
		public MissingDestinationFragment(string name) { this.name = name; }
		public override View OnCreateView(LayoutInflater i, ViewGroup c, Bundle b) { var f = new FrameLayout(Context); f.AddView(new TextView(Context) { Text = "(missing destination " + name + ")" }); return f; }
	}
	public static class Navigation {
		internal const int NavKey = 0x7e7e0002;
		public static NavController FindNavController(global::Android.App.Activity a, int viewId) {
			var v = a.FindViewById(viewId);
			// AndroidX only walks up from the view and throws when no ancestor holds a
			// NavController. This also checks the view's direct children, then falls back to the
			// activity's first NavHostFragment with a logged warning.
			var c = v == null ? null : Find(v) ?? Below(v);
			if (c != null) return c;
			var host = (a as FragmentActivity)?.SupportFragmentManager.Fragments.OfType<NavHost>().FirstOrDefault();
			if (host != null) { Android.Util.Log.Warn("Navigation", "no NavController at " + (Device.Current?.Res.IdName(viewId) ?? viewId.ToString()) + "; using the activity's nav host"); return host.NavController; }
			throw new Java.Lang.IllegalStateException("Activity " + a + " does not have a NavController set on " + viewId);
		}
		public static NavController FindNavController(View v) => Find(v) ?? throw new Java.Lang.IllegalStateException("View " + v + " does not have a NavController set");
		internal static NavController Find(View v) { for (; v != null; v = v.Parent) if (v.GetTag(NavKey) is NavController c) return c; return null; }
		static NavController Below(View v) => (v as ViewGroup)?.Children.Select(c => c.GetTag(NavKey) as NavController).FirstOrDefault(c => c != null);
		public static void SetViewNavController(View v, NavController c) => v.SetTag(NavKey, c);
	}
	public static class NavigationViewExtensions {
		public static NavController FindNavController(this View v) => Navigation.FindNavController(v);
		public static void SetupWithNavController(this NavigationBarView v, NavController c) => UI.NavigationUI.SetupWithNavController(v, c);
	}
}
namespace AndroidX.Navigation.UI {
	public class AppBarConfiguration : JObject {
		internal int[] Top;
		public class Builder : JObject { readonly int[] ids; public Builder(params int[] ids) { this.ids = ids; } public Builder(NavGraph g) { ids = new[] { g.StartDestination }; } public AppBarConfiguration Build() => new AppBarConfiguration { Top = ids }; }
	}
	public static class NavigationUI {
		public static void SetupWithNavController(NavigationBarView v, NavController c) {
			v.SetOnItemSelectedListener(new Sel(c));
			c.AddOnDestinationChangedListener(new Watch(v));
		}
		public static bool OnNavDestinationSelected(IMenuItem item, NavController c) {
			try { c.Navigate(item.ItemId, null, new NavOptions.Builder().SetLaunchSingleTop(true).SetPopUpTo(c.Graph.StartDestination, false).Build()); return true; }
			catch (Java.Lang.IllegalArgumentException) { return false; }
		}
		sealed class Sel : JObject, NavigationBarView.IOnItemSelectedListener { readonly NavController c; public Sel(NavController c) { this.c = c; } public bool OnNavigationItemSelected(IMenuItem i) => OnNavDestinationSelected(i, c); }
		sealed class Watch : JObject, NavController.IOnDestinationChangedListener {
			readonly NavigationBarView v; public Watch(NavigationBarView v) { this.v = v; }
			public void OnDestinationChanged(NavController c, NavDestination d, Bundle b) {
				for (var x = d; x != null; x = x.Parent) { var i = v.Items.FirstOrDefault(m => m.ItemId == x.Id); if (i != null) { i.SetChecked(true); return; } }
			}
		}
	}
}
namespace AndroidX.Navigation.Fragment {
	public class NavHostFragment : AFragment {
		internal int GraphRes; internal bool DefaultHost; internal FrameLayout Container;
		NavController controller;
		public NavController NavController => controller ??= new NavController(this);
		public static NavHostFragment Create(int graphRes) => new() { GraphRes = graphRes };
		public static NavController FindNavController(AFragment f) {
			for (var x = f; x != null; x = x.ParentFragment) if (x is NavHostFragment h) return h.NavController;
			return (f.View == null ? null : Navigation.Find(f.View)) ?? throw new Java.Lang.IllegalStateException("Fragment " + f + " does not have a NavController set");
		}
		public override void OnCreate(Bundle b) {
			base.OnCreate(b);
			// The saved Bundle is not used to restore the back stack as AndroidX does. A
			// controller that already has a graph keeps it; otherwise the graph is loaded fresh at
			// its start destination.
			if (GraphRes != 0 && NavController.Graph == null) NavController.SetGraph(GraphRes);
		}
		public override View OnCreateView(LayoutInflater i, ViewGroup c, Bundle b) {
			Container = new FragmentContainerView(Context) { Id = Id };
			Navigation.SetViewNavController(Container, NavController);
			return Container;
		}
		internal override void AttachView(View v, ViewGroup container) {
			base.AttachView(v, container);
			if (container != null) Navigation.SetViewNavController(container, NavController);
		}
		internal override bool HandleBack() => NavController.PopBackStack();
	}
}
