/*
 * Shows a preview card of the current best odds (spread, total and moneyline) for the game held in
 * GameDetailViewModel, plus an away/home team header. OnCreate gets the view model from the host
 * activity's ViewModelProvider, so this fragment reads the same game as the other fragments in
 * that activity. OnViewCreated looks up the text views, binds the teams and fills the odds from
 * viewModel.game.saoGame in a single pass, with no observers. Tapping the shortcut logs an event
 * and asks a listener to switch to tab index 1.
 */
using VelriDor.Android.Classes.UI.Games;
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using Java.Lang;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.GameDetail.Preview
{
    public class BestOddsPreviewFragment : Fragment, View.IOnClickListener
    {
        /// <summary>
        /// Set only by the one-argument constructor, so it is null when Android recreates the
        /// fragment with the parameterless one; OnClick then looks for a listener among the parent
        /// fragments.
        /// </summary>
        IShortcutClickListener shortcutListener;
        GameTeamsView teamsView;

        TextView spreadAwayProp;
        TextView spreadAwayValue;
        TextView spreadHomeProp;
        TextView spreadHomeValue;
        TextView overProp;
        TextView overValue;
        TextView underProp;
        TextView underValue;
        TextView mlAwayProp;
        TextView mlAwayValue;
        TextView mlHomeProp;
        TextView mlHomeValue;
        
        /// <summary>
        /// Read in OnViewCreated without null checks, so game.saoGame and its away and home teams
        /// must already be set when the view is created.
        /// </summary>
        GameDetailViewModel viewModel;
        TextView shortcut;
        public BestOddsPreviewFragment(IShortcutClickListener shortcutListener)
        {
            this.shortcutListener = shortcutListener;
        }

        /// <summary>
        /// Lets Android recreate the fragment from saved state; shortcutListener stays null in that
        /// case.
        /// </summary>
        public BestOddsPreviewFragment() { }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Scoping the provider to RequireActivity rather than to this fragment returns the
            // instance shared by every fragment in the same activity.
            viewModel = new ViewModelProvider(RequireActivity()).Get(Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            View view = inflater.Inflate(Resource.Layout.fragment_game_details_v2_preview_best_odds, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            spreadAwayProp = view.FindViewById<TextView>(Resource.Id.game_details_v2_preview_best_odds_spread_away_prop);
            spreadAwayValue = view.FindViewById<TextView>(Resource.Id.game_details_v2_preview_best_odds_spread_away_value);
            spreadHomeProp = view.FindViewById<TextView>(Resource.Id.game_details_v2_preview_best_odds_spread_home_prop);
            spreadHomeValue = view.FindViewById<TextView>(Resource.Id.game_details_v2_preview_best_odds_spread_home_value);

            mlAwayProp = view.FindViewById<TextView>(Resource.Id.ml_away_prop);
            mlAwayValue = view.FindViewById<TextView>(Resource.Id.ml_away_value);
            mlHomeProp = view.FindViewById<TextView>(Resource.Id.ml_home_prop);
            mlHomeValue = view.FindViewById<TextView>(Resource.Id.ml_home_value);

            overProp = view.FindViewById<TextView>(Resource.Id.over_prop);
            overValue = view.FindViewById<TextView>(Resource.Id.over_value);
            underProp = view.FindViewById<TextView>(Resource.Id.under_prop);
            underValue = view.FindViewById<TextView>(Resource.Id.under_value);

            this.shortcut = view.FindViewById<TextView>(Resource.Id.game_details_v2_preview_best_odds_shortcut);
            this.shortcut.SetOnClickListener(this);

            teamsView = view.FindViewById<GameTeamsView>(Resource.Id.game_details_v2_preview_best_odds_teams);
            // Init runs before BindData so the team view has its context before it receives data.
            teamsView.Init(Context);
            teamsView.BindData(viewModel.game.saoGame.away, viewModel.game.saoGame.home);

            // SetOdds is called only here, so the card shows the odds as they stood when the view
            // was created.
            SetOdds(viewModel.game.saoGame);
            
        }

        private void SetOdds(SAOGame game)
        {
            // Each market is filled only when its block exists; a missing block leaves the
            // layout's default text. The favorite gets "-" and the other side "+" on the same
            // line, e.g. value 3.5 with favorite "away" gives away "-3.5" and home "+3.5". Any
            // other favorite, including null, is treated as home.
            if(game.odds?.current?.spread != null)
            {
                // The null check comes before Equals so that a missing favorite falls through to
                // the home-favorite branch instead of throwing.
                if (getFavorite(game.odds?.current) != null && getFavorite(game.odds?.current).Equals("away"))
                {
                    spreadHomeProp.Text = "+" + game.odds.current.spread.value;
                    spreadAwayProp.Text = "-" + game.odds.current.spread.value;
                    spreadHomeValue.Text = game.odds.current.spread.home.ToString();
                    spreadAwayValue.Text = game.odds.current.spread.away.ToString();
                }
                else
                {
                    spreadHomeProp.Text = "-" + game.odds.current.spread.value;
                    spreadAwayProp.Text = "+" + game.odds.current.spread.value;
                    spreadHomeValue.Text = game.odds.current.spread.home.ToString();
                    spreadAwayValue.Text = game.odds.current.spread.away.ToString();
                }
            }

            // Line prefixed with "o" or "u", e.g. total 47.5 shows "o47.5" and "u47.5", each
            // beside its own price.
            if (game.odds?.current?.total != null)
            {
                underProp.Text = "u" + game.odds.current.total.value;
                underValue.Text = game.odds.current.total.under.ToString();
                overProp.Text = "o" + game.odds.current.total.value;
                overValue.Text = game.odds.current.total.over.ToString();
            }

            // Only strictly positive prices get an explicit "+", e.g. 150 gives "+150", while -170
            // and 0 are printed as they are.
            if(game.odds?.current?.moneyline != null)
            {
                if (game.odds.current.moneyline.home > 0)
                {
                    mlHomeProp.Text = "+" + game.odds.current.moneyline.home;
                }
                else
                {
                    mlHomeProp.Text = game.odds.current.moneyline.home.ToString();
                }

                if (game.odds.current.moneyline.away > 0)
                {
                    mlAwayProp.Text = "+" + game.odds.current.moneyline.away;
                }
                else
                {
                    mlAwayProp.Text = game.odds.current.moneyline.away.ToString();
                }
            }
        }

        /// <summary>
        /// Returns null when the odds set or its spread is null.
        /// </summary>
        public string getFavorite(SAOSet odds)
        {
            return odds?.spread?.favorite;
        }

        public void OnClick(View v)
        {
            // The listener is chosen in this order: the constructor's listener, then the parent
            // fragment, then the grandparent. If none implements IShortcutClickListener, the click
            // is logged and nothing else happens.
            EventLogger.Logger.logEvent("best_odds_shortcut_clicked", null, null);
            (shortcutListener ?? (ParentFragment as IShortcutClickListener) ?? (ParentFragment?.ParentFragment as IShortcutClickListener))?.ShiftToTab(1);
        }
    }
}
