// Stand-in for OxyPlot's Android view (OxyPlot.Xamarin.Android.PlotView), which NuGet doesn't serve here: a View that holds its Model; the screen shows its series' point count.
using OxyPlot.Series;
namespace OxyPlot.Xamarin.Android {
	public class PlotView : View {
		public PlotView(Context c) : base(c) { }
		public PlotView(Context c, IAttributeSet a) : base(c, a) { }
		public PlotModel Model { get; set; }
		internal override string ScreenText => Model == null ? null : "[plot " + Model.Series.OfType<DataPointSeries>().Sum(s => s.Points.Count) + " points]";
	}
}
