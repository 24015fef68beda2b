/*
 * Feeds a RecyclerView with the odds of one game and picks a row layout for each item: player
 * props, team props or game props, depending on which of player and team is set on the odds. When
 * showCategories is true and the first odds has a player, each row is instead a group of odds that
 * share a description, sorted by descending over value. A category row can ask the adapter to
 * redraw it through ArrowClicked. SetData must run before binding, because binding and view types
 * index the odds list directly; the selected bets and the listener are handed to each holder.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using AndroidX.RecyclerView.Widget;
using Android.Runtime;
using Android.Views;
using JallaTra.Core.Models;
using SharedParlayIQ;

namespace VelriDor.Android
{
    public class ParlayMarketsAdapter : RecyclerView.Adapter, IExpandArrowClicked
    {
        /// <summary>
        /// View type codes returned by GetItemViewType and switched on in OnCreateViewHolder; any
        /// code other than 1 or 2 yields a game prop row.
        /// </summary>
        const int PLAYER_PROP_VIEW_ID = 2;
        const int TEAM_PROP_VIEW_ID = 1;
        const int GAME_PROP_VIEW_ID = 0;

        readonly global::Android.App.Activity activity;
        List<SAOOdds> odds;
        SAOGame game;
        readonly ParlayMarketsFragment.IParlayOddsSelected propSelectedListener;
        /// <summary>
        /// Read when holders are created and when rows are counted, so a change affects only
        /// holders created and counts taken afterwards.
        /// </summary>
        public bool showCategories;

        List<SAOParlayMarket> selectedBets = new List<SAOParlayMarket>();

        public ParlayMarketsAdapter(global::Android.App.Activity activity,
            ParlayMarketsFragment.IParlayOddsSelected propSelectedListener)
        {
            this.activity = activity;
            this.propSelectedListener = propSelectedListener;
        }

        /// <summary>
        /// Replaces all three references at once and redraws every row; the lists are kept by
        /// reference, not copied.
        /// </summary>
        public void SetData(List<SAOOdds> odds,
            List<SAOParlayMarket> selectedBets,
            SAOGame game)
        {
            this.selectedBets = selectedBets;
            this.odds = odds;
            this.game = game;
            NotifyDataSetChanged();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            switch (holder)
            {
                // Flat rows bind the odds at the same index as the row.
                case ParlayPropViewHolder gameHolder:
                    gameHolder.BindView(odds[position], game);
                    gameHolder.SetGame(game);
                    break;
            }

            if (holder is ParlayPlayerPropCategoryViewHolder categoryHolder)
            {
                var categoryProps = new List<List<SAOOdds>>();
                // GroupBy keeps the order in which descriptions first appear, so odds with
                // descriptions A, B, A give two rows, [A, A] then [B]; this grouping matches the
                // one in ItemCount so that row indexes line up.
                categoryProps = odds.GroupBy(arg => arg.description)
                    .Select(grp => grp.OrderByDescending(arg => arg.parity.over)
                        .ToList()).ToList();

                categoryHolder.BindView(categoryProps[position], position);
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            switch (viewType)
            { 
                case TEAM_PROP_VIEW_ID:
                    {
                        var view = LayoutInflater.From(activity)?.Inflate(
                            Resource.Layout.viewholder_parlay_team_prop, parent, false);
                            
                        return new ParlayTeamPropViewHolder(
                            view, activity, propSelectedListener, selectedBets);
                    }
                case PLAYER_PROP_VIEW_ID:
                    {
                        if (showCategories)
                        {
                            var view = LayoutInflater.From(activity)?.Inflate(
                                Resource.Layout.viewholder_parlay_player_prop_category,
                                parent, false);

                            return new ParlayPlayerPropCategoryViewHolder(
                                view, activity, propSelectedListener, selectedBets, game, this);
                        }
                        else
                        {
                            var view = LayoutInflater.From(activity)?.Inflate(
                                Resource.Layout.viewholder_parlay_player_prop, parent, false);

                            return new ParlayPlayerPropViewHolder(
                                view, activity, propSelectedListener, selectedBets);
                        }

                    }
                default:
                    {
                        var view = LayoutInflater.From(activity)?.Inflate(
                            Resource.Layout.viewholder_parlay_game_prop, parent, false);
                        return new ParlayGamePropViewHolder(view, activity, propSelectedListener, selectedBets);
                    }
            }
        }
        /// <summary>
        /// Player is checked before team, so odds with both set still get a player row.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (odds[position].player != null)
            {
                return PLAYER_PROP_VIEW_ID;
            }
            else if (odds[position].team != null)
            {
                return TEAM_PROP_VIEW_ID;
            }
            else
            {
                return GAME_PROP_VIEW_ID;
            }
        }
        public override int ItemCount
        {
            get
            {
                // With categories on, the row count is the number of distinct descriptions: five
                // player odds spread over two descriptions give two rows. A null or empty list
                // gives zero.
                if (odds != null && odds.Count > 0)
                {
                    if (odds?[0]?.player != null && showCategories)
                    {
                        return odds.GroupBy(arg => arg.description)
                            .Select(grp => grp.OrderByDescending(arg => arg.parity.over)
                                .ToList()).ToList().Count;
                    }
                    else
                    {
                        return odds?.Count ?? 0;
                    }
                }

                return odds?.Count ?? 0;
            }
        }

        /// <summary>
        /// Called by a category holder when its arrow is tapped; NotifyItemChanged makes the
        /// RecyclerView bind that row again with the current data.
        /// </summary>
        public void ArrowClicked(int position)
        {
            NotifyItemChanged(position);
        }
    }
}
