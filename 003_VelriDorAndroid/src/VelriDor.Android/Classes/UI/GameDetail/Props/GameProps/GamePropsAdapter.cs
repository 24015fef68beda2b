/*
 * Drives a RecyclerView of game-line odds rows for one game. SetOdds replaces the list and
 * dispatches a DiffUtil result, so only changed rows are notified. OnBindViewHolder hands each row
 * to GamePropsViewHolder and attaches a click listener that packages the game, the shared books
 * dictionary and that single odds entry. The listener forwards them to the IShowOddsListener given
 * at construction. The listener, game and books are set once in the constructor, while saoOdds
 * changes with each SetOdds call.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.ExpertPicks;
using FragmentManager = AndroidX.Fragment.App.FragmentManager;
using Activity = Android.App.Activity;
using View = Android.Views.View;

namespace VelriDor.Android.Classes.UI.GameDetail.Props.GameProps
{
    public class GamePropsAdapter : RecyclerView.Adapter
    {
        public List<SAOOdds> saoOdds { get; set; }
        readonly Activity activity;
        ExpertPicksAdapter.IShowOddsListener showOddsListener;
        public SAOGame game;
        private Dictionary<string, SAOBookObject> books;
        public GamePropsAdapter(Activity activity, SAOGame game,
            Dictionary<string, SAOBookObject> books,
            ExpertPicksAdapter.IShowOddsListener showOddsListener)
        {
            this.activity = activity;
            this.game = game;
            this.books = books;
            this.showOddsListener = showOddsListener;
        }

        /// <summary>
        /// The diff is computed against the current list before the field is swapped, so the
        /// callback sees both old and new lists. saoOdds must be assigned before DispatchUpdatesTo
        /// so that rows rebound by the notifications read the new data. On the first call saoOdds
        /// is null, OldListSize reports 0, and every new row is inserted.
        /// </summary>
        public void SetOdds(List<SAOOdds> odds)
        {
            var diffUtil = new GamePropsDiffUtil(saoOdds, odds);
            var result = DiffUtil.CalculateDiff(diffUtil);
            saoOdds = odds;
            result.DispatchUpdatesTo(this);

        }

        private class GamePropsDiffUtil : DiffUtil.Callback
        {
            private List<SAOOdds> staleOdds;
            private List<SAOOdds> freshOdds;

            public GamePropsDiffUtil(List<SAOOdds> staleOdds, List<SAOOdds> freshOdds)
            {
                this.staleOdds = staleOdds;
                this.freshOdds = freshOdds;
            }

            /// <summary>
            /// Identity and content use the same Equals test, so any pair that passes
            /// AreItemsTheSame is also treated as unchanged and is not rebound.
            /// </summary>
            public override bool AreContentsTheSame(int oldItemPosition, int newItemPosition)
            {
                return staleOdds[oldItemPosition].Equals(freshOdds[newItemPosition]);
            }

            public override bool AreItemsTheSame(int oldItemPosition, int newItemPosition)
            {
                return staleOdds[oldItemPosition].Equals(freshOdds[newItemPosition]);
            }

            /// <summary>
            /// Null lists count as empty, so SetOdds(null) removes every row and ItemCount then
            /// reports 0.
            /// </summary>
            public override int NewListSize => freshOdds?.Count ?? 0;
            public override int OldListSize => staleOdds?.Count ?? 0;
        }
            

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (!(holder is GamePropsViewHolder cell)) return;
            var odds = saoOdds[position];
            cell.BindView(odds, game);
            // This is built on every bind because it carries this row's stat as its type.
            // player_prop is always false in this adapter.
            var oddsCompareExpertPick = new SAOOddsCompareExpertPick()
            {
                game_id = game.id.ToString(),
                player_prop = false,
                sport = game.sport,
                type = odds.stat
            };

            var marketOddsData = new SAOMarketOddsData()
            {
                this_event = game,
                books = books,
                markets = new List<SAOOdds>() { odds }
            };
            
            if (marketOddsData.markets == null || marketOddsData.markets.Count <= 0) return;
            // A new listener replaces whatever a recycled view held, so a reused row never opens
            // the odds of the item it showed before.
            cell.ItemView.SetOnClickListener(new OnClickShowBottomSheet(showOddsListener, marketOddsData, oddsCompareExpertPick));
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // The cell is inflated against the parent without attaching it, because RecyclerView
            // attaches item views itself.
            return new GamePropsViewHolder(LayoutInflater.From(activity)?.Inflate(Resource.Layout.local_props_cell, parent, false));
        }

        /// <summary>
        /// A Java-bridged click handler that keeps the data captured at bind time and passes it
        /// unchanged to OnShowCard on every click.
        /// </summary>
        public class OnClickShowBottomSheet : Java.Lang.Object, global::Android.Views.View.IOnClickListener
        {

            ExpertPicksAdapter.IShowOddsListener showOddsListener;
            SAOMarketOddsData saoMarketOddsData;
            SAOOddsCompareExpertPick saoOddsCompareExpertPick;


            public OnClickShowBottomSheet(ExpertPicksAdapter.IShowOddsListener showOddsListener,
                SAOMarketOddsData saoMarketOddsData,
                SAOOddsCompareExpertPick saoOddsCompareExpertPick)
            {
                this.showOddsListener = showOddsListener;
                this.saoMarketOddsData = saoMarketOddsData;
                this.saoOddsCompareExpertPick = saoOddsCompareExpertPick;
            }

            public void OnClick(View v)
            {
                showOddsListener.OnShowCard(saoMarketOddsData, saoOddsCompareExpertPick);
            }
        }

        public override int ItemCount => saoOdds?.Count ?? 0;
    }
}
