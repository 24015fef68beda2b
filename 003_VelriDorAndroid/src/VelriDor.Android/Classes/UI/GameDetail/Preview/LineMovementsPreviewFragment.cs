/*
 * Fills a preview card of betting lines for the game held by the activity-scoped
 * GameDetailViewModel: the opening spread, the latest spread, the total and the moneyline.
 * OnCreate gets the shared view model. OnViewCreated looks up every label and binds the teams
 * header before the first SetOdds call. While the fragment is resumed it observes the view model's
 * games LiveData, and each change repaints the labels through SetOdds on the UI thread. A section
 * whose data is null is skipped, so its labels keep whatever text they already had.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.Games;

namespace VelriDor.Android.Classes.UI.GameDetail.Preview
{
    public class LineMovementsPreviewFragment : Fragment, IObserver
    {
        private GameTeamsView teamsView;
        
        /// <summary>
        /// Each Prop label gets the signed or prefixed line, and each Value label gets the matching
        /// side's number; SetOdds never writes the moneyline Value labels.
        /// </summary>
        private TextView spreadAwayProp;
        private TextView spreadAwayValue;
        private TextView spreadHomeProp;
        private TextView spreadHomeValue;

        private TextView openAwayProp;
        private TextView openAwayValue;
        private TextView openHomeProp;
        private TextView openHomeValue;

        private TextView overProp;
        private TextView overValue;
        private TextView underProp;
        private TextView underValue;

        private TextView mlAwayProp;
        private TextView mlAwayValue;
        private TextView mlHomeProp;
        private TextView mlHomeValue;

        private GameDetailViewModel viewModel;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // ViewModelProvider keyed on the activity returns the same GameDetailViewModel
            // instance to every fragment that asks for it this way, so this card shares game state
            // with the other preview fragments.
            viewModel =
                new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel)))
                    as GameDetailViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_line_movements_preview, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            openAwayProp = view.FindViewById<TextView>(Resource.Id.open_away_prop);
            openAwayValue = view.FindViewById<TextView>(Resource.Id.open_away_val);
            openHomeProp = view.FindViewById<TextView>(Resource.Id.open_home_prop);
            openHomeValue = view.FindViewById<TextView>(Resource.Id.open_home_val);
            
            spreadAwayProp = view.FindViewById<TextView>(Resource.Id.spread_away_prop);
            spreadAwayValue = view.FindViewById<TextView>(Resource.Id.spread_away_val);
            spreadHomeProp = view.FindViewById<TextView>(Resource.Id.spread_home_prop);
            spreadHomeValue = view.FindViewById<TextView>(Resource.Id.spread_home_val);
            
            mlAwayProp = view.FindViewById<TextView>(Resource.Id.ml_away_prop);
            mlAwayValue = view.FindViewById<TextView>(Resource.Id.ml_away_val);
            mlHomeProp = view.FindViewById<TextView>(Resource.Id.ml_home_prop);
            mlHomeValue = view.FindViewById<TextView>(Resource.Id.ml_home_val);
            
            overProp = view.FindViewById<TextView>(Resource.Id.over_prop);
            overValue = view.FindViewById<TextView>(Resource.Id.over_val);
            underProp = view.FindViewById<TextView>(Resource.Id.under_prop);
            underValue = view.FindViewById<TextView>(Resource.Id.under_val);
            teamsView = view.FindViewById<GameTeamsView>(Resource.Id.actionbar_team);

            // The teams header and the first SetOdds read viewModel.game directly, so the view
            // model must already hold a game when this view is created; later updates arrive
            // through OnChanged.
            teamsView.Init(Context);
            teamsView.BindData(viewModel.game.saoGame.away, viewModel.game.saoGame.home);
            
            SetOdds(viewModel.game.saoGame);
        }

        public override void OnResume()
        {
            base.OnResume();
            
            // Registering here and removing in OnPause keeps a single registration and stops
            // repaints while the fragment is not resumed; LiveData also delivers its current value
            // as soon as the observer becomes active.
            viewModel.liveDataGames.Observe(this, this);
        }

        public override void OnPause()
        {
            base.OnPause();
            
            viewModel.liveDataGames.RemoveObserver(this);
        }

        /// <summary>
        /// The open spread comes from odds.open, while the current spread, total and moneyline come
        /// only from the first entry of odds.movements; any later movements are ignored.
        /// </summary>
        private void SetOdds(SAOGame game)
        {
            // The favorite gets a minus and the other side a plus on the same number, and a null
            // or non-"away" favorite takes the home-favorite branch. Example: spread.value 3.5
            // with favorite "away" shows away -3.5 and home +3.5.
            if (game.odds?.open?.spread != null)
            {
                if (getFavorite(game.odds?.open) != null && getFavorite(game.odds?.open).Equals("away"))
                {
                    openHomeProp.Text = "+" + game.odds.open?.spread.value;
                    openAwayProp.Text = "-" + game.odds.open?.spread.value;
                    openHomeValue.Text = game.odds.open.spread.home + "";
                    openAwayValue.Text = game.odds.open.spread.away + "";
                }
                else
                {
                    openHomeProp.Text = "-" + game.odds.open.spread.value;
                    openAwayProp.Text = "+" + game.odds.open.spread.value;
                    openHomeValue.Text = game.odds.open.spread.home + "";
                    openAwayValue.Text = game.odds.open.spread.away + "";
                }
            }

            // FirstOrDefault guards an empty movements list, so the [0] indexing below only runs
            // when at least one movement exists.
            if (game.odds?.movements?.FirstOrDefault()?.spread != null)
            {
                if (getFavorite(game.odds?.movements[0]) != null && getFavorite(game.odds?.movements[0]).Equals("away"))
                {
                    spreadHomeProp.Text = "+" + game.odds.movements[0]?.spread.value;
                    spreadAwayProp.Text = "-" + game.odds.movements[0]?.spread.value;
                    spreadHomeValue.Text = game.odds.movements[0].spread.home + "";
                    spreadAwayValue.Text = game.odds.movements[0].spread.away + "";
                }
                else
                {
                    spreadHomeProp.Text = "-" + game.odds.movements[0].spread.value;
                    spreadAwayProp.Text = "+" + game.odds.movements[0].spread.value;
                    spreadHomeValue.Text = game.odds.movements[0].spread.home + "";
                    spreadAwayValue.Text = game.odds.movements[0].spread.away + "";
                }
            }

            if (game.odds?.movements?.FirstOrDefault()?.total != null)
            {
                // Over and under share one total line and differ only by an o/u prefix: a
                // total.value of 47.5 shows o47.5 and u47.5, with the over and under prices beside
                // them.
                underProp.Text = "u"+ game.odds.movements[0].total.value;
                underValue.Text = game.odds.movements[0].total.under+ "";
                overProp.Text = "o" + game.odds.movements[0].total.value;
                overValue.Text = game.odds.movements[0].total.over+ "";
            }
            

            if (game.odds?.movements?.FirstOrDefault()?.moneyline != null)
            {
                // Only positive moneylines get an explicit plus; zero and negatives print as they
                // are, with the minus coming from the number itself. Example: 150 shows +150, and
                // -120 shows -120.
                if (game.odds.movements[0].moneyline.home > 0)
                {
                    mlHomeProp.Text = "+" + game.odds.movements[0].moneyline.home;
                }else
                {
                    mlHomeProp.Text = game.odds.movements[0].moneyline.home + "";
                }

                if (game != null && game.odds?.movements?[0]?.moneyline?.away > 0)
                {
                    mlAwayProp.Text = "+" + game.odds.movements[0].moneyline.away;
                }
                else
                {
                    mlAwayProp.Text = game.odds.movements[0].moneyline.away + "";
                }
            }
        }

        /// <summary>
        /// Returns null when the set or its spread is missing; callers treat that as a home
        /// favorite.
        /// </summary>
        public string getFavorite(SAOSet odds)
        {
            return odds?.spread?.favorite;
        }

        /// <summary>
        /// p0 is not used. The current value of viewModel.gameLiveData is read instead, and if it
        /// is not a Game the update is dropped. The repaint is posted to the UI thread because
        /// SetOdds writes to views.
        /// </summary>
        public void OnChanged(Java.Lang.Object p0)
        {
            Java.Lang.Object obj = viewModel.gameLiveData.Value;
            Game game = obj as Game;
            if (game != null)
            {
                EventLogger.Logger.logEvent("movements_updated");
                Activity.RunOnUiThread(() =>
                {
                    SetOdds(game.saoGame);
                });
            }
        }
    }
}
