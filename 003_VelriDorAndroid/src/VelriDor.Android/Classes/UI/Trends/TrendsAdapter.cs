/*
 * Binds matchup trends to TrendsViewHolder rows and shows each row either readable or locked
 * behind blur. The list starts unset and arrives through SetData, which redraws every row.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Data;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Trends;

public class TrendsAdapter : RecyclerView.Adapter
{
    private global::Android.App.Activity activity;
    private long saoGameId;
    private List<SAOMatchupsTrendData> trends;
    
    public TrendsAdapter(global::Android.App.Activity activity, long saoGameId)
    {
        this.activity = activity;
        this.saoGameId = saoGameId;
    }
    
    public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
    {
        if(!(holder is TrendsViewHolder trendsViewHolder)) return;
        var saoMatchupsTrendData = trends[position];
        
        trendsViewHolder.BindView(saoMatchupsTrendData);
        // Row 0 is always readable. Later rows need product 1000 under a key made of the preferred
        // sport's lowercased hashtag, a slash and the game id; for example, hashtag NBA and id 42
        // give nba/42.
        if (position == 0 || DataManager.Manager.hasProductWithId(1000, DataManager.Manager.PreferredSport.Hashtag.ToLower() + "/" + saoGameId))
        {
            trendsViewHolder.ShowTrend(); 
        }
        else
        {
            trendsViewHolder.HideTrend();
        }
    }
    
    public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
    {
        return new TrendsViewHolder(LayoutInflater.From(activity)?.Inflate(Resource.Layout.ltrends_cell, parent, false)); 
    }
    
    /// <summary>
    /// There are zero rows until SetData supplies a list.
    /// </summary>
    public override int ItemCount => trends?.Count ?? 0;

    public void SetData(List<SAOMatchupsTrendData> trends)
    {
        this.trends = trends;
        NotifyDataSetChanged();
    }
}
