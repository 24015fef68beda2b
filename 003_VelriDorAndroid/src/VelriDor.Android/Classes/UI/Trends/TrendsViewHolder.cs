/*
 * Holds the views of one trend row and fills them from a trend record: a title-cased bet type, a
 * colored advice line and a sentence summing up the record. ShowTrend and HideTrend switch between
 * readable text and blur overlays with a lock icon.
 */
using System;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using static Android.Graphics.BitmapFactory;

namespace VelriDor.Android.Classes.UI.Trends;

public class TrendsViewHolder : RecyclerView.ViewHolder
{
    private const string BET_COLOR_WIN = "#4aae00";
    private const string BET_COLOR_LOSS = "#d65e57";
    private TextView advice;
    private TextView betType;
    private TextView analysis;
    private ImageView adviceBlur;
    private ImageView analysisBlur;
    private ImageView lockedTrend;
    
    public TrendsViewHolder(View itemView) : base(itemView)
    {
        advice = itemView.FindViewById<TextView>(Resource.Id.advice);
        betType = itemView.FindViewById<TextView>(Resource.Id.betType);
        analysis = itemView.FindViewById<TextView>(Resource.Id.analysis);
        adviceBlur = itemView.FindViewById<ImageView>(Resource.Id.adviceBlur);
        analysisBlur = itemView.FindViewById<ImageView>(Resource.Id.analysisBlur);
        lockedTrend = itemView.FindViewById<ImageView>(Resource.Id.lockedTrend);
    }

    public void BindView(SAOMatchupsTrendData trend)
    {
        betType.Text = trend.type.ToTitleCase(); 
        advice.SetTextColor(global::Android.Graphics.Color.ParseColor(getBetColor(trend)));
        advice.Text = getBetData(trend);
        analysis.Text = getTrendData(trend);
    }

    private string getBetColor(SAOMatchupsTrendData data)
    {
        // A unit count of zero gets the win color, the same as a positive count.
        if (data.units >= 0)
            return BET_COLOR_WIN;

        return BET_COLOR_LOSS;
    }
    
    private String getBetData(SAOMatchupsTrendData data)
    {
        // The sign of units picks the direction, and the type picks the subject. For example, 3
        // units on an over trend give "Bet  on Over", and -2 units for team hashtag abc give "Bet
        // against ABC".
        String advice = "Bet " + ((data.units >= 0) ? " on " : " against ");
        // Over and under trends name the total, title-cased; every other type names the team by
        // its uppercased hashtag.
        if (data.type.ToLower().Equals("over") || data.type.ToLower().Equals("under"))
        {
            advice += data.type.ToTitleCase();
        }
        else
        {
            advice += data.team.hashtag.ToUpper();
        }
        return advice;
    }

    private String getTrendData(SAOMatchupsTrendData data)
    {
        var trend = data.wins + "-" + data.losses;
        // The win share is truncated rather than rounded: 3 wins and 1 loss give 75, and 2 wins
        // and 1 loss give 66.
        var winPercentage = " (" + (int)((float)data.wins / (data.wins + data.losses) * 100) + "%) in ";
        // The sentence reads mascot, record, share, type, description, then units and whether they
        // were won or lost, with the same sign rule as the color.
        var description = data.team.mascot + " are " + trend + winPercentage + data.type + " bets " + data.description + " for " + data.units + " units " +
                          ((data.units >= 0) ? "won" : "lost");
        return description;
    }

    public void ShowTrend()
    {
        analysis.Visibility = ViewStates.Visible;
        advice.Visibility = ViewStates.Visible;
        adviceBlur.Visibility = ViewStates.Gone;
        analysisBlur.Visibility = ViewStates.Gone;
        lockedTrend.Visibility = ViewStates.Gone;
    }

    public void HideTrend()
    {
        // Invisible rather than Gone keeps the text's space in the layout, so the row keeps its
        // height while the blur images cover it.
        analysis.Visibility = ViewStates.Invisible;
        advice.Visibility = ViewStates.Invisible;
        adviceBlur.Visibility = ViewStates.Visible;
        analysisBlur.Visibility = ViewStates.Visible;
        lockedTrend.Visibility = ViewStates.Visible;
    }
}
