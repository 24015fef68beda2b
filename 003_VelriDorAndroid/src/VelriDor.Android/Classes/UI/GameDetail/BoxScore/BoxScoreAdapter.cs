/*
 * Feeds a RecyclerView a flat list of box-score rows, using each item's GetCategory value to
 * choose between header and data handling when binding. Both row kinds share one layout and one
 * view holder class. The holder's isHeaderRow flag is set before BindData so the holder can pick
 * its text styling. Header rows are filled with a team's primary color, away or home as chosen by
 * the constructor flag. Data rows alternate between a light tint and white by position.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Views; 
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;
using Android.Util;
using static Android.Content.ClipData;
using VelriDor.Android.Classes.UI.Odds;

namespace VelriDor.Android.Classes.UI.GameDetail.BoxScore;

public class BoxScoreAdapter : RecyclerView.Adapter 
{
    private readonly Activity activity;
    /// <summary>
    /// Picks which team's primary color fills header rows; the constructor defaults it to true,
    /// meaning the away team.
    /// </summary>
    private bool away;
    private SAOGame game;
    private List<BoxScoreListItem> boxScoreItems = new List<BoxScoreListItem>();

    public BoxScoreAdapter(Activity activity, List<BoxScoreListItem> boxScoreItems, SAOGame game, bool away = true)
    {
        this.activity = activity;
        this.boxScoreItems = boxScoreItems;
        this.away = away;
        this.game = game;
    }

    public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
    {
        var type = GetItemViewType(position);
        var vh = holder as BoxScoreViewHolder;
        if (vh == null)
        {
            return;
        }

        

        // Each fallback hex applies when the game, the team, its colors or its primary value is
        // null.
        var homeTextColor = game?.home?.colors?.primary?.ToLower() ?? "#cf4845";
        var awayTextColor = game?.away?.colors?.primary?.ToLower() ?? "#c5d151";
        
        var backgroundColor = Color.ParseColor(away ? awayTextColor : homeTextColor);

        switch (type)
        {
            case BoxScoreListItem.DATA:
                vh.isHeaderRow = false;
                var statRow = boxScoreItems[position] as BoxScoreStatItem;
                if (statRow?.stats != null)
                {
                    vh.BindData(statRow.stats);
                }

                // The position counts header rows too, so striping follows the list index rather
                // than the row within a section. With a header at 0 and data at 1, 2 and 3, rows 1
                // and 3 are white and row 2 is tinted.
                if (position % 2 == 0)
                {
                    vh.ItemView.SetBackgroundColor(Color.ParseColor("#f9fbfc"));
                }
                else
                {

                    vh.ItemView.SetBackgroundColor(Color.White);
                }
                break;
            case BoxScoreListItem.HEADER:
                vh.isHeaderRow = true;
                if (boxScoreItems[position] is BoxScoreHeaderItem headerRow && headerRow.columns != null)
                {
                    vh.BindData(headerRow.columns);
                }

                vh.ItemView.SetBackgroundColor(backgroundColor);
                break;
        }
    }

    public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
    {
        var view = LayoutInflater.From(parent.Context)?.Inflate(Resource.Layout.box_score_item, parent, false);
        return new BoxScoreViewHolder(activity, view);
    }

    /// <summary>
    /// Returns HEADER (1) or DATA (-1) from the item. An index outside the list is logged and then
    /// rethrown, not swallowed.
    /// </summary>
    public override int GetItemViewType(int position)
    {
        try
        {
            return boxScoreItems[position].GetCategory();
        }
        catch (Exception e)
        {
            Log.Debug(Class.SimpleName, e.Message);
            Console.WriteLine(e);
            throw;
        }
    }

    public override int ItemCount
    {
        // A null list reports zero items rather than throwing.
        get { return boxScoreItems?.Count ?? 0; }
    }
}
