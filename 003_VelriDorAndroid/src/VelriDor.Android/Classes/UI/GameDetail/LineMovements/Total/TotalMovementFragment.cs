/*
 * Plots how a game's total moved, with no choice of team. The fragment owns a
 * LineMovementsViewModel and observes its plot LiveData from creation. Each resume asks the view
 * model for the total plot and posts it. OnChanged then shows the opening and current values and
 * replaces the PlotView.
 */
using Android.Content;
using Android.Util;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Lifecycle;
using Java.Lang;
using OxyPlot;
using OxyPlot.Xamarin.Android;
using JallaTra.Core.Models;
using AndroidX.Fragment.App;

namespace VelriDor.Android.Classes.UI.GameDetail.LineMovements.Total
{
    public class TotalMovementFragment : Fragment, IObserver
	{
        LineMovementsViewModel viewModel;
        SAOGame game { get; set; }

        TextView openValue;
        TextView currentValue;
        FrameLayout plotview;

        public static TotalMovementFragment NewInstance(SAOGame game)
        {
            // The game is kept only in a field; OnCreate copies it into the view model when it is
            // set.
            return new TotalMovementFragment() { game = game };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The view model is fragment-scoped, so the plot LiveData belongs to this screen
            // alone.
            viewModel = new ViewModelProvider(this).Get(Class.FromType(typeof(LineMovementsViewModel))) as LineMovementsViewModel;
            ((LiveData)viewModel?.lineMovementPlotModel)?.Observe(this, this);
            // When the game is null, as after a recreation, the view model keeps whatever game it
            // already holds.
            if (viewModel != null && game != null)
                viewModel.game = game;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) =>
            inflater.Inflate(Resource.Layout.fragment_line_movement_total, container, false);

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            currentValue = view.FindViewById<TextView>(Resource.Id.current_value);
            openValue = view.FindViewById<TextView>(Resource.Id.open_value);
            plotview = view.FindViewById<FrameLayout>(Resource.Id.plotview);
        }

        public override void OnResume()
        {
            base.OnResume();
            // Rebuilding on every resume refreshes the plot each time the fragment returns to the
            // foreground; the result reaches the screen through OnChanged.
            viewModel.lineMovementPlotModel.PostValue(viewModel.makeTotalPlot());
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // The bundle is emptied after base writes to it, so nothing is restored on recreation.
            outState.Clear();
            Log.Debug(Class.SimpleName, "outState cleared");
        }

        public void OnChanged(Object plotModel)
        {
            EventLogger.Logger.logEvent("total_plotline_updated", null, null);
            // Values that are not a LineMovementPlotModel are ignored once the event is logged.
            if (plotModel is not LineMovementPlotModel lineMovementPlotModel) return;
            openValue.Text = lineMovementPlotModel.openingMovementValue;
            currentValue.Text = lineMovementPlotModel.currentMovementValue;
            // Clearing the container first leaves exactly one PlotView, bound to the newest model.
            plotview.RemoveAllViews();
            plotview.AddView(new PlotView(Context) { Model = lineMovementPlotModel.plotModel });
        }
    }
}
