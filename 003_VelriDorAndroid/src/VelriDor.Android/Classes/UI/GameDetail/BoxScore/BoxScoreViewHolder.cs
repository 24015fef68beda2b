/*
 * Holds one box_score_item row: a first-cell TextView for the name or category, and a LinearLayout
 * filled with one generated TextView per remaining value. isHeaderRow must be set before BindData,
 * since it decides text color and weight. BindData formats the first cell and then calls
 * BindStats, which clears and rebuilds the stat cells on every bind.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Widget;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;
using Debug = System.Diagnostics.Debug;

namespace VelriDor.Android.Classes.UI.GameDetail.BoxScore;

public class BoxScoreViewHolder : RecyclerView.ViewHolder
{
    private TextView firstRow;
    private LinearLayout statHolder;
    private Activity activity;

    public bool isHeaderRow { get; set; }
    
    public BoxScoreViewHolder(Activity activity, View itemView) : base(itemView)
    {
        this.activity = activity;
        firstRow = itemView.FindViewById<TextView>(Resource.Id.firstRow);
        statHolder = itemView.FindViewById<LinearLayout>(Resource.Id.stat_holder);
    }
 
    public void BindData(List<object> stats)
    {
        var title = stats[0].ToString();
        // A title containing a space is treated as a player name, so "First Last" becomes "F.
        // Last". Any other title is uppercased, so "passing" becomes "PASSING".
        title = title.Contains(" ") ? FormatPlayerName(title) : title.ToUpper();
        firstRow.Text = title;
        if (isHeaderRow)
        {
            firstRow.SetTextColor(Color.White);
        }
        else
        {
            firstRow.SetTextColor(Color.DarkGray);
        }
  

        BindStats(stats);
    }



    public void BindStats(List<object> stats)
    {
        // Holders are recycled, so old cells are removed before the new ones are added.
        statHolder.RemoveAllViews();
        for (var i = 1; i < stats.Count; i++)
        {
            var value = stats[i];
            var stat = "";
            // Only string, double and long values are converted. Any other type, including int or
            // null, shows an empty cell.
            if (value is string s)
            {
                stat = s;
            }
            else if (value is double d)
            {
                // Uses Java's formatting, so 12.0 is shown as "12.0".
                stat = Java.Lang.Double.ToString(d);
            }
            else if (value is long l)
            {
                stat = Java.Lang.Long.ToString(l);
            }

            var textView = new TextView(statHolder.Context);

            // Each cell gets a fixed 35dp width, which keeps header and data columns lined up
            // across rows.
            var layoutParams = new LinearLayout.LayoutParams((int)Utils.ConvertDpToPx(activity, 35), ViewGroup.LayoutParams.WrapContent)
            {
                Gravity = GravityFlags.Center
            }; 
            textView.Gravity = GravityFlags.Center;
            textView.LayoutParameters = layoutParams;
            textView.TextSize = 10;
            textView.SetText(stat.ToUpper(), TextView.BufferType.Normal); 
            TextViewCompat.SetAutoSizeTextTypeWithDefaults(textView, TextViewCompat.AutoSizeTextTypeUniform);

            // Autosizing scales the text uniformly between 8 and 14 sp in 1 sp steps to fit the
            // cell.
            TextViewCompat.SetAutoSizeTextTypeUniformWithConfiguration(
                textView,
                8, // Minimum desired text size
                14, // Maximum desired text size
                1, // Step granularity (optional)
                (int)ComplexUnitType.Sp); // Unit (e.g., sp for scale-independent pixels)

            if (isHeaderRow)
            {
                textView.SetTextColor(Color.White);
                textView.SetTypeface(textView.Typeface, TypefaceStyle.Bold);
            }
            else
            {
                // Data cells set no color, so they keep the TextView default; only header cells
                // are made white.
                textView.SetTypeface(textView.Typeface, TypefaceStyle.Normal);
            }

            statHolder.AddView(textView);
        }
    }

    private string FormatPlayerName(string fullName)
    {
        var formattedName = "";
        // The first word must be non-empty, since ElementAt(0) reads its first character. The
        // first word is cut to that initial plus a dot and the rest are kept, so "First Middle
        // Last" becomes "F. Middle Last".
        var nameList = fullName.Split(" ").ToList();
        for (int i = 0; i < nameList.Count; i++)
        {
            if (i == 0)
            {
                formattedName += nameList[0].ElementAt(0) + ".";
            }
            else
            {
                formattedName += $" {nameList[i]}";
            }
        }
        return formattedName;

    }
}
