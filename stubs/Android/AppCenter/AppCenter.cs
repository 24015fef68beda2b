// Stand-in for App Center's analytics client (Microsoft.AppCenter.Analytics), which NuGet doesn't serve here: it records each event on the device.
namespace Microsoft.AppCenter.Analytics {
	public static class Analytics {
		public static void TrackEvent(string name, IDictionary<string, string> properties = null) => Dev.Current?.Record("appcenter", name);
	}
}
