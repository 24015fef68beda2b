/*
 * Plots how a game's moneyline moved for either team, with one tab per team choosing which side is
 * drawn. The fragment owns its LineMovementsViewModel and observes that model's plot LiveData from
 * creation. On a tab change or a resume, it asks the view model to build the away or home plot and
 * posts the result. OnChanged then writes the opening and current values and swaps in a new
 * PlotView. The game comes from NewInstance and is pushed into the view model, or is read back
 * from the view model when the fragment starts without one.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Lifecycle;
using Bumptech.Glide;
using Google.Android.Material.Tabs;
using Java.Lang;
using OxyPlot;
using OxyPlot.Xamarin.Android;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using AndroidX.Fragment.App;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace VelriDor.Android.Classes.UI.GameDetail.LineMovements.Moneyline
{
    public class MoneylineMovementFragment : Fragment, IObserver
	{
        LineMovementsViewModel viewModel;
        SAOGame game { get; set; }

        TabLayout teamsTabs;
        TextView openValue;
        TextView currentValue;
        FrameLayout plotview;

        /// <summary>
        /// The game is held in a field rather than the arguments bundle, so it is empty when the
        /// system recreates the fragment; OnCreate then falls back to the view model's game.
        /// </summary>
        public static MoneylineMovementFragment NewInstance(SAOGame game)
        {
            return new MoneylineMovementFragment() { game = game };
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The view model is scoped to this fragment, so each line movement fragment has its
            // own view model and plot LiveData.
            viewModel = new ViewModelProvider(this).Get(Class.FromType(typeof(LineMovementsViewModel))) as LineMovementsViewModel;
            ((LiveData)viewModel?.lineMovementPlotModel)?.Observe(this, this);
            // When NewInstance supplied a game, it becomes the view model's game. Otherwise the
            // fragment adopts the game the view model already holds.
            if (viewModel != null && game != null)
                viewModel.game = game;
            else if (viewModel != null)
                game = viewModel.game;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) =>
            inflater.Inflate(Resource.Layout.fragment_line_movement_money_line, container, false);

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            teamsTabs = view.FindViewById<TabLayout>(Resource.Id.teams_tabs);
            // Tab 0 is the away team and tab 1 the home team, matching the switch below and the
            // check in OnResume.
            var awayTab = teamsTabs.GetTabAt(0);
            var homeTab = teamsTabs.GetTabAt(1);
            awayTab.SetCustomView(GetAwayTabView());
            homeTab.SetCustomView(GetHomeTabView());

            teamsTabs.TabSelected += (sender, args) =>
            {
                switch (args.Tab.Position)
                {
                    case 0:
                        AwayClicked();
                        break;
                    case 1:
                        HomeClicked();
                        break;
                }
            };
            awayTab.Select();

            currentValue = view.FindViewById<TextView>(Resource.Id.current_value);
            openValue = view.FindViewById<TextView>(Resource.Id.open_value);
            plotview = view.FindViewById<FrameLayout>(Resource.Id.plotview);
        }

        public void AwayClicked()
        {
            // PostValue hands the plot to the main thread, so OnChanged runs on a later main-loop
            // pass rather than inside this call.
            viewModel.lineMovementPlotModel.PostValue(viewModel.makeAwayMoneylinePlot());
        }

        public void HomeClicked()
        {
            viewModel.lineMovementPlotModel.PostValue(viewModel.makeHomeMoneylinePlot());
        }

        public override void OnResume()
        {
            base.OnResume();
            // Redraws for whichever tab is selected. Away is the default, used when tab 0 is
            // selected or the tabs have not been looked up.
            if (teamsTabs?.SelectedTabPosition == 1)
                HomeClicked();
            else
                AwayClicked();
        }

        public View GetAwayTabView()
        {
            View view = LayoutInflater.From(Activity)?.Inflate(Resource.Layout.line_movement_team_tab, null);
            var teamLogo = view.FindViewById<ImageView>(Resource.Id.team_logo);
            var teamAbbri = view.FindViewById<TextView>(Resource.Id.team_abbr);
            // For preferred sport ids 7 and 8 the label shows the team hashtag; for other ids it
            // shows the mascot. A missing game or team gives an empty label.
            if (DataManager.Manager.PreferredSport.Id == 7 || DataManager.Manager.PreferredSport.Id == 8)
            {
                if (teamAbbri != null)
                    teamAbbri.Text = game?.away?.hashtag ?? "";
            }
            else
            {
                if (teamAbbri != null)
                    teamAbbri.Text = game?.away?.mascot ?? "";
            }

            // Glide.With(Activity) ties the logo load to the activity's lifecycle.
            Glide.With(Activity).Load(game?.away?.logo).Into(teamLogo);
            return view;
        }

        public View GetHomeTabView()
        {
            View view = LayoutInflater.From(Activity)?.Inflate(Resource.Layout.line_movement_team_tab, null);
            var teamLogo = view.FindViewById<ImageView>(Resource.Id.team_logo);
            var teamAbbri = view.FindViewById<TextView>(Resource.Id.team_abbr);

            if (DataManager.Manager.PreferredSport.Id == 7 || DataManager.Manager.PreferredSport.Id == 8)
            {
                if (teamAbbri != null)
                    teamAbbri.Text = game?.home?.hashtag ?? "";
            }
            else
            {
                if (teamAbbri != null)
                    teamAbbri.Text = game?.home?.mascot ?? "";
            }
            Glide.With(Activity).Load(game?.home?.logo).Into(teamLogo);
            return view;
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
            // Clearing after base has written empties the bundle, so no saved state comes back on
            // recreation. OnCreate relies on the view model for the game instead.
            outState.Clear();
            Log.Debug(Class.SimpleName, "outState cleared");
        }

        public void OnChanged(Object plotModel)
        {
            EventLogger.Logger.logEvent("moneyline_plotline_updated", null, null);
            // Values of any other type are ignored after the event is logged.
            if (plotModel is not LineMovementPlotModel lineMovementPlotModel) return;
            openValue.Text = lineMovementPlotModel.openingMovementValue;
            currentValue.Text = lineMovementPlotModel.currentMovementValue;
            // Clearing first keeps a single PlotView in the container; each update builds a new
            // one bound to the new model.
            plotview.RemoveAllViews();
            plotview.AddView(new PlotView(Context) { Model = lineMovementPlotModel.plotModel });
        }
    }
}
