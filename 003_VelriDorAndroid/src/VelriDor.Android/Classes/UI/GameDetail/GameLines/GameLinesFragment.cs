/*
 * Shows a game's betting lines as a three-row list fed by a GameDetailViewModel that is shared
 * across the host activity. The fragment subscribes to the view model's game LiveData only while
 * it is resumed. Each change hands the game's odds and the game itself to the adapter. The adapter
 * keeps the current and live odds sets and maps each fixed row position to one market. It passes
 * both values for that market to a GameLinesViewHolder, which renders them.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using Java.Lang;
using JallaTra.Core.Models;
using View = Android.Views.View;
using AndroidX.Fragment.App;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace VelriDor.Android.Classes.UI.GameDetail.GameLines
{
    public class GameLinesFragment : Fragment, IObserver
    {
        GameDetailViewModel viewModel;
        RecyclerView gameLinesRecyclerView;
        GameLinesRecyclerViewAdapter gameLinesAdapter;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Scoping the provider to RequireActivity returns the same view model instance that
            // other fragments of this activity get, so a game loaded elsewhere in the activity is
            // visible here.
            viewModel = new ViewModelProvider(RequireActivity()).Get(Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) =>
            inflater.Inflate(Resource.Layout.fragment_game_detail_lines, container, false);

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            gameLinesRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.game_lines_recycler_view);
        }

        public override void OnResume()
        {
            base.OnResume();
            // The screen name is built from the lowercased sport hashtag and game state. For
            // example, hashtag "ABC" and state "Final" give "matchup/abc/lines/final"; a null part
            // leaves its segment empty, as in "matchup//lines/".
            EventLogger.Logger?.setCurrentScreen(Activity, $"matchup/{viewModel?.sport?.Hashtag?.ToLower()}/lines/{viewModel?.game?.saoGame?.state?.ToLower()}");
            // A fresh adapter is made on every resume, so the rows stay empty until OnChanged
            // delivers the game to it.
            gameLinesAdapter = new GameLinesRecyclerViewAdapter();

            // The view and its decorations outlive a pause, so without this check every resume
            // would stack one more divider.
            if (gameLinesRecyclerView.ItemDecorationCount == 0)
                gameLinesRecyclerView.AddItemDecoration(new DividerItemDecoration(Activity, DividerItemDecoration.Vertical));
            gameLinesRecyclerView.SetLayoutManager(new LinearLayoutManager(gameLinesRecyclerView.Context));
            gameLinesRecyclerView.SetAdapter(gameLinesAdapter);

            ((LiveData)viewModel.gameLiveData).Observe(this, this);
        }

        public override void OnPause()
        {
            base.OnPause();
            ((LiveData)viewModel.gameLiveData).RemoveObserver(this);
        }

        /// <summary>
        /// The delivered value p0 is not read; the odds are taken from viewModel.game instead.
        /// </summary>
        public void OnChanged(Object p0)
        {
            EventLogger.Logger.logEvent("game_lines_updated", null, null);

            var allOdds = viewModel.game.saoGame?.odds;
            // When there are no odds, the adapter keeps whatever it showed before.
            if (allOdds != null)
            {
                gameLinesAdapter.SetLines(allOdds, viewModel.game.saoGame);
            }
        }
    }

    /// <summary>
    /// Lists exactly three rows, one per market, each showing the live and the current value side
    /// by side.
    /// </summary>
    public class GameLinesRecyclerViewAdapter : RecyclerView.Adapter
    {
        SAOSet currentOdds;
        SAOSet liveOdds;
        SAOGame game;

        /// <summary>
        /// saoAllOdds is dereferenced directly, so callers must pass a non-null value. A null
        /// saoGame keeps the previously stored game. NotifyDataSetChanged then rebinds all three
        /// rows.
        /// </summary>
        public void SetLines(SAOAllOdds saoAllOdds, SAOGame saoGame)
        {
            currentOdds = saoAllOdds.current;
            liveOdds = saoAllOdds.live;
            if (saoGame != null)
            {
                game = saoGame;
            }
            NotifyDataSetChanged();
        }

        #region Public
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Holders of any other type are left unbound.
            if (!(holder is GameLinesViewHolder gameLineViewHolder)) return;
            gameLineViewHolder.game = game;
            // Position 0 is spread, 1 is total and 2 is moneyline. Each case copies the live and
            // current values only when they are non-null, so a null value leaves whatever the
            // recycled holder held before.
            switch (position)
            {
                case 0:
                    if (liveOdds?.spread != null)
                    {
                        gameLineViewHolder.live = liveOdds?.spread;
                    }
                    if (currentOdds?.spread != null)
                    {
                        gameLineViewHolder.current = currentOdds?.spread;
                    }
                    gameLineViewHolder.BindView("spread");
                    break;
                case 1:
                    if (liveOdds?.total != null)
                    {
                        gameLineViewHolder.live = liveOdds?.total;
                    }
                    if (currentOdds?.total != null)
                    {
                        gameLineViewHolder.current = currentOdds?.total;
                    }
                    gameLineViewHolder.BindView("total");
                    break;
                case 2:
                    if (liveOdds?.moneyline != null)
                    {
                        gameLineViewHolder.live = liveOdds.moneyline;
                    }
                    if (currentOdds?.moneyline != null)
                    {
                        gameLineViewHolder.current = currentOdds.moneyline;
                    }
                    gameLineViewHolder.BindView("moneyline");
                    break;
                default:
                    break;
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Passing the parent with attachToRoot false gives the row the parent's layout params
            // while leaving the attaching to RecyclerView.
            View view = LayoutInflater.From(parent.Context)?.Inflate(Resource.Layout.view_holder_game_lines, parent, false);
            return new GameLinesViewHolder(view);
        }

        /// <summary>
        /// This matches the three cases in OnBindViewHolder; a position above 2 would bind nothing.
        /// </summary>
        public override int ItemCount => 3;
        #endregion
    }
}
