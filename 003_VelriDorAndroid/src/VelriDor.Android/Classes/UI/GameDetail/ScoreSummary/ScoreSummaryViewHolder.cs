/*
 * Binds one period of the score summary. The key is the period label, and the value holds the away
 * and home scores plus whether this is the current inning. Keys with any non-digit character are
 * drawn bold in black, and digit-only keys in a faded color. The cell width depends on the
 * preferred sport.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;

using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;

using Google.Android.Material.Chip;

using JallaTra.Core.Data;

namespace VelriDor.Android.Classes.UI.GameDetail.ScoreSummary;

public class ScoreSummaryViewHolder : RecyclerView.ViewHolder
{
    private TextView period;
    private TextView awayScore;
    private TextView homeScore;
    private ImageView periodIndicator;
    private LinearLayout holder;

    public ScoreSummaryViewHolder(View itemView) : base(itemView)
    {
        period = itemView.FindViewById<TextView>(Resource.Id.period);
        awayScore = itemView.FindViewById<TextView>(Resource.Id.awayScore);
        homeScore = itemView.FindViewById<TextView>(Resource.Id.homeScore);
        periodIndicator = itemView.FindViewById<ImageView>(Resource.Id.periodIndicator);
        holder = itemView.FindViewById<LinearLayout>(Resource.Id.holder);
    }

    public void BindView(KeyValuePair<string, ScoreSummaryItem> keyValuePair)
    {
        period.Text = keyValuePair.Key;
        awayScore.Text = keyValuePair.Value.awayValue;
        homeScore.Text = keyValuePair.Value.homeValue;
        // Only a value equal to true shows the indicator; anything else collapses it with Gone.
        periodIndicator.Visibility = keyValuePair.Value.currentInning == true ? ViewStates.Visible : ViewStates.Gone;

        // Holders are reused across rows, so the weights are reset before each bind.
        period.SetTypeface(period.Typeface, TypefaceStyle.Normal);
        awayScore.SetTypeface(awayScore.Typeface, TypefaceStyle.Normal);
        homeScore.SetTypeface(homeScore.Typeface, TypefaceStyle.Normal);

        // if the string contains letters, it is a game summary object... highlight it
        if (TextUtils.IsDigitsOnly(keyValuePair.Key) == false)
        {
            period.SetTextColor(Color.Black);
            period.SetTypeface(period.Typeface, TypefaceStyle.Bold);
            awayScore.SetTypeface(awayScore.Typeface, TypefaceStyle.Bold);
            homeScore.SetTypeface(homeScore.Typeface, TypefaceStyle.Bold);
        }
        else
        {
            // Digit-only keys, for example "3", take the darkFaded color and normal weight.
            period.SetTextColor(new Color(ContextCompat.GetColor(ItemView.Context, Resource.Color.darkFaded)));
            period.SetTypeface(period.Typeface, TypefaceStyle.Normal);
            awayScore.SetTypeface(awayScore.Typeface, TypefaceStyle.Normal);
            homeScore.SetTypeface(homeScore.Typeface, TypefaceStyle.Normal);
        }

        // By default the cell fills its parent. Any preferred sport other than id 2 gets a fixed
        // width of 60 dp, converted to pixels, with wrapped height.
        var params1 = new FrameLayout.LayoutParams(FrameLayout.LayoutParams.MatchParent, FrameLayout.LayoutParams.MatchParent);

        if (DataManager.Manager.PreferredSport.Id != 2)
        {
            params1 = new FrameLayout.LayoutParams(((int)Utils.ConvertDpToPx(ItemView?.Context, 60)), FrameLayout.LayoutParams.WrapContent);
        }

        holder.LayoutParameters = params1;
    }
}
