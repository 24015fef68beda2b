/*
 * Feeds a RecyclerView with a flat list of prop rows, where category header entries sit in front
 * of the player or team odds rows they head. SetProps swaps in a new list through DiffUtil, and
 * GetItemViewType maps each entry's own item type to either a header holder or an odds holder.
 * OnBindViewHolder fills odds rows with premium content or a call to action, depending on a flag
 * fixed at construction. The IStickyHeader members let a header decoration find the nearest header
 * above any row and relabel it. Both header paths read the game state, and when no game is set
 * they use the state on the row after the header.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Tabs;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using Xamarin.Essentials;
using VelriDor.Android.Classes.UI.ExpertPicks;
using VelriDor.Android.Classes.UI.Games;
using VelriDor.Android.Classes.UI.SAOItemTouchHelper;
using VelriDor.Android.Classes.UI.StickyHeader;

namespace VelriDor.Android.Classes.UI.GameDetail.Props.PlayerProps
{
    public class PlayerPropsAdapter : RecyclerView.Adapter,
        IStickyHeader, IItemTouchHelperAdapter
    {
        private ExpertPicksAdapter.IShowOddsListener showOddsListener;

        /// <summary>
        /// Starts empty rather than null, so ItemCount, the diff and the header lookups work before
        /// the first SetProps. Entries are indexed by adapter position, with headers interleaved
        /// among the odds rows.
        /// </summary>
        private List<PlayerPropCategories> props = new ();
        public string                   sport;

        /// <summary>
        /// When set, its state decides the labels of every header; when null, each header uses the
        /// state of the odds row directly after it.
        /// </summary>
        public SAOGame                game;
        public List<SAOOdds>          odds;
        private Dictionary<string, SAOBookObject> books;
        private Activity activity;
        /// <summary>
        /// Set only in the constructors, so this instance never re-reads the purchase state after
        /// creation.
        /// </summary>
        private bool isPremium;
        private IOnStarClickedListener starClickListener;

        /// <summary>
        /// Used by PlayerPropsFragment; the activity and the star listener are handed to every odds
        /// view holder created in OnCreateViewHolder.
        /// </summary>
        public PlayerPropsAdapter(Activity activity, IOnStarClickedListener starClickListener = null)
        {
            this.starClickListener = starClickListener;
            this.activity = activity;
            if (DataManager.Manager.hasProductWithId(1000, null))
            {
                isPremium = true;
            }
        }

        /// <summary>
        /// Leaves activity and starClickListener null, so odds holders created by an instance built
        /// here receive null for both.
        /// </summary>
        public PlayerPropsAdapter(Dictionary<string, SAOBookObject> books, ExpertPicksAdapter.IShowOddsListener showOddsListener)
        {
            this.books = books;
            this.showOddsListener = showOddsListener;
            if (DataManager.Manager.hasProductWithId(1000, null))
            {
                isPremium = true;
            }
        }
        
        public void SetProps(List<PlayerPropCategories> props)
        {
            var oldProps = this.props;
            var newProps = props;
            // The diff is computed against the list still held in the field, before it is
            // replaced. DispatchUpdatesTo then sends insert, remove and move notifications while
            // the field already holds the new list, so rebinds read the new positions. Passing
            // null clears the list: the new size counts as 0 and ItemCount then returns 0.
            var diffResult = DiffUtil.CalculateDiff(new PlayerPropsDiffUtil(oldProps, newProps));
            this.props = newProps;
            diffResult.DispatchUpdatesTo(this);
        }

        public SAOOdds GetOddsByPosition(int position)
        {
            // Returns null for any entry that is not a PlayerPropItem, such as a header; a
            // position outside the list throws.
            var listItem = props[position];
            var item = listItem as PlayerPropItem;
            return item?.saoOdds;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var item = props[position];

            // Odds rows run the premium gate first: BindCTA is called instead of
            // BindPremiumContent for non-premium users, while BindView or BindTeam still fills in
            // the player or team details.
            if (holder is PlayerPropsViewHolder stockPropsViewHolder)
            {
                var oddsHolder = holder as PlayerPropsViewHolder;

                if (item is PlayerPropItem propItem)
                {
                    if (isPremium)
                    {
                        oddsHolder.BindPremiumContent(propItem.saoOdds);
                    }
                    else
                    {
                        oddsHolder.BindCTA();
                    }
                    oddsHolder.BindView(propItem);
                }
                else if (item is TeamPropItem teamProp)
                {
                    if (isPremium)
                    {
                        oddsHolder.BindPremiumContent(teamProp.saoOdds);
                    }
                    else
                    {
                        oddsHolder.BindCTA();
                    }
                    oddsHolder.BindTeam(teamProp);
                }

                return; 
            }
            else if (holder is PlayerPropsCategoryViewHolder categoryViewHolder)
            {
                
                if (item is PlayerPropHeader categoryHeader)
                {
                    PlayerPropItem prop = null;
                    
                    // A header needs a sample odds row for its state, and the entry right after it
                    // is used. For example, a header at 4 in a 10-entry list reads entry 5, while
                    // a header in the last slot falls back to its own position.
                    if (props != null && props.Count > position+1)
                    {
                        prop = props[position + 1] as PlayerPropItem;
                    }
                    else
                    {
                        prop = props[position] as PlayerPropItem;
                    }

                    if (game != null)
                    {
                        // A game state wins over any row state. Live and postgame headers get the
                        // text "actual" in place of the category name. An unknown or null state
                        // returns without binding, so the holder keeps the text it last showed.
                        switch (game.state?.ToLower())
                        {
                            case "pregame":
                                categoryViewHolder.BindView(categoryHeader?.propHeader, "PREGAME");
                                break;
                            case "live":
                                categoryViewHolder.BindView("actual", "LIVE");
                                break;
                            case "postgame":
                            case "final":
                                categoryViewHolder.BindView("actual", "POSTGAME");
                                break;
                            default:
                                return;
                        }
                    }
                    else
                    {
                        if (prop?.saoOdds?.state != null)
                        {
                            switch (prop?.saoOdds?.state?.ToLower())
                            {
                                case "pregame":
                                    categoryViewHolder.BindView(categoryHeader?.propHeader, "PREGAME");
                                    break;
                                case "live":
                                    categoryViewHolder.BindView("actual", "LIVE");
                                    break;
                                case "postgame":
                                case "final":
                                    categoryViewHolder.BindView("actual", "POSTGAME");
                                    break;
                                default:
                                    return;
                            }
                        }
                        else
                        {
                            // A missing state on the following row, or no odds row after the
                            // header, is treated as pregame.
                            categoryViewHolder.BindView(categoryHeader?.propHeader, "PREGAME");
                        }
                    }

                    return;
                }
            }
            return;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // viewType is the entry's GetItemType value from GetItemViewType. Stock and team props
            // share one layout and holder, and any other value yields null.
            switch ((GameViewType)viewType)
            {
                case GameViewType.Category:
                    var categoryView = LayoutInflater.From(parent.Context)?.Inflate(Resource.Layout.player_props_content_bet_category_layout, parent, false);
                    return new PlayerPropsCategoryViewHolder(categoryView);
                case GameViewType.StockProps:
                case GameViewType.TeamProps:
                    var gameView = LayoutInflater.From(parent.Context)?.Inflate(Resource.Layout.player_props_content_layout, parent, false);
                    return new PlayerPropsViewHolder(activity, gameView,sport,starClickListener);
                default:
                    return null;
            }
        }

        public override void OnViewRecycled(Java.Lang.Object holder)
        {
            // Clears the progress view of a recycled odds holder before it is reused; category
            // holders fail the cast and are skipped.
            base.OnViewRecycled(holder);
            var item = holder as PlayerPropsViewHolder;
            item?.ResetProgressView();
        }

        public override int ItemCount => props?.Count ?? 0;

        public override int GetItemViewType(int position)
        {
            return props[position].GetItemType();
        }

        /// <summary>
        /// Compares entries by Equals for both identity and content, so an entry whose data changed
        /// is reported as a removal plus an insertion rather than an in-place change. A null list
        /// counts as size 0.
        /// </summary>
        private class PlayerPropsDiffUtil : DiffUtil.Callback
        {
            private List<PlayerPropCategories> staleProps;
            private List<PlayerPropCategories> freshProps;

            public PlayerPropsDiffUtil(List<PlayerPropCategories> staleProps, List<PlayerPropCategories> freshProps)
            {
                this.staleProps = staleProps;
                this.freshProps = freshProps;
            }

            public override bool AreContentsTheSame(int oldItemPosition, int newItemPosition)
            {
                var oldProp = staleProps[oldItemPosition];
                var newProp = freshProps[newItemPosition];

                return oldProp.Equals(newProp);
            }

            public override bool AreItemsTheSame(int oldItemPosition, int newItemPosition)
            {
                return AreContentsTheSame(oldItemPosition, newItemPosition);
            }

            public override int NewListSize => freshProps?.Count ?? 0;
            public override int OldListSize => staleProps?.Count ?? 0;
        }

        #region IStickyHeader
        /**
         * Method for RecyclerView.ItemDecoration to get header
         */
        public int GetHeaderPositionForItem(int itemPosition)
        {
            // Walks backward from the row to the first header. With headers at 0 and 5,
            // itemPosition 7 checks 7, 6 and 5 and returns 5; if no header is found down to 0, the
            // result is 0.
            var headerPosition = 0;
            do
            {
                if (IsHeader(itemPosition))
                {
                    headerPosition = itemPosition;
                    break;
                }
                itemPosition -= 1;
            }
            while (itemPosition >= 0);

            return headerPosition;
        }

        /**
         * Method for RecyclerView.ItemDecoration to get the header layout
         */
        public int GetHeaderLayout(int headerPosition)
        {
            // Same layout as the inline category rows, so the sticky copy has the same views for
            // BindHeaderData to fill.
            return Resource.Layout.player_props_content_bet_category_layout;
        }

        /**
         * Method for RecyclerView.ItemDecoration to bind the header data
         */
        public void BindHeaderData(View header, int headerPosition)
        {
            var category = header.FindViewById<TextView>(Resource.Id.category);
            var over = header.FindViewById<TextView>(Resource.Id.over);
            var under = header.FindViewById<TextView>(Resource.Id.under);
            var pregame = header.FindViewById<TextView>(Resource.Id.state);
            var categoryHeader = props[headerPosition];
            // State comes from the game if one is set, otherwise from the row after the header.
            // Only an exact "pregame" gets the pregame labels; any other value, null included,
            // gets the postgame set with the category column hidden.
            PlayerPropItem stat = props.Count > headerPosition+1 ? props[headerPosition+1] as PlayerPropItem : null;
            var gameState = game != null ? game.state?.ToLower() : stat?.saoOdds?.state?.ToLower();
            if (gameState != null && gameState.Equals("pregame"))
            {
                pregame.Text = "PREGAME";
                under.Text = "UNDER";
                over.Text = "OVER";
                category.Text = "PROJ";
                category.Visibility = ViewStates.Visible;
                under.Visibility = ViewStates.Visible;
            }
            else
            {
                pregame.Text = "POSTGAME";
                under.Text = "CLOSING";
                over.Text = "ACTUAL";
                category.Visibility = ViewStates.Gone;
                under.Visibility = ViewStates.Visible;
            }
        }

        /**
         * Method for RecyclerView.ItemDecoration to know headers
         */
        public bool IsHeader(int position)
        {
            // A negative position such as -1 is never a header and is not used as an index.
            if (position < 0)
            {
                return false;
            }

            var data = props[position];
            return data.GetItemType() == (int)GameViewType.Category;
        }

        #endregion

        #region IItemTouchHelperAdapter

        public bool OnItemMove(int fromPosition, int toPosition)
        {
            // Reports every move as accepted without reordering props; OnItemDismiss likewise
            // leaves the list unchanged.
            return true;
        }

        public void OnItemDismiss(int position)
        {

        }
        #endregion
    }
}
