/*
 * Draws one sportsbook's row in the book comparison list: the book's logo plus its spread, total
 * and moneyline prices for home and away. BindView first blanks every price cell and picks the
 * live or current odds set by the game's state. It then maps the row position to a book through
 * the spread comparison entries and hands the matching odds to one formatting method per market.
 * Each of those methods writes the text, then asks DataManager which side to highlight, choosing
 * among three backgrounds. A NullReferenceException during binding is printed and leaves the row
 * as far as it got.
 */
using System;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Bumptech.Glide.Load.Engine;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using Bumptech.Glide.Load;
using Bumptech.Glide.Request;
using Bumptech.Glide.Request.Target;
using JallaTra.Core.Data;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.GameDetail.BookComparison;

public class GameBookComparisonViewHolder : RecyclerView.ViewHolder, IRequestListener
{
    private readonly ImageView bookImage;
    private readonly TextView homeTeam;
    private readonly TextView awayTeam;
    private readonly TextView homeMoneyLine;
    private readonly TextView awayMoneyLine;
    private readonly FrameLayout homeSpread;
    private readonly TextView homeSpreadTop;
    private readonly TextView homeSpreadBottom;
    private readonly FrameLayout awaySpread;
    private readonly TextView awaySpreadTop;
    private readonly TextView awaySpreadBottom;

    private readonly FrameLayout homeTotal;
    private readonly TextView homeTotalTop;
    private readonly TextView homeTotalBottom;
    private readonly FrameLayout awayTotal;
    private readonly TextView awayTotalTop;
    private readonly TextView awayTotalBottom;
    /// <summary>
    /// Used as Glide's context when a remote logo is loaded.
    /// </summary>
    private Activity activity;


    public GameBookComparisonViewHolder(Activity activity, View itemView) : base(itemView)
    {
        this.activity = activity;
        bookImage = itemView.FindViewById<ImageView>(Resource.Id.bookImage);
        homeTeam = itemView.FindViewById<TextView>(Resource.Id.homeTeam);
        awayTeam = itemView.FindViewById<TextView>(Resource.Id.awayTeam);
        homeSpread = itemView.FindViewById<FrameLayout>(Resource.Id.homeSpread);
        homeSpreadTop = itemView.FindViewById<TextView>(Resource.Id.homeSpreadTop);
        homeSpreadBottom = itemView.FindViewById<TextView>(Resource.Id.homeSpreadBottom);
        awaySpread = itemView.FindViewById<FrameLayout>(Resource.Id.awaySpread);
        awaySpreadTop = itemView.FindViewById<TextView>(Resource.Id.awaySpreadTop);
        awaySpreadBottom = itemView.FindViewById<TextView>(Resource.Id.awaySpreadBottom);
        homeTotal = itemView.FindViewById<FrameLayout>(Resource.Id.homeTotal);
        homeTotalTop = itemView.FindViewById<TextView>(Resource.Id.homeTotalTop);
        homeTotalBottom = itemView.FindViewById<TextView>(Resource.Id.homeTotalBottom);
        awayTotal = itemView.FindViewById<FrameLayout>(Resource.Id.awayTotal);
        awayTotalTop = itemView.FindViewById<TextView>(Resource.Id.awayTotalTop);
        awayTotalBottom = itemView.FindViewById<TextView>(Resource.Id.awayTotalBottom);
        homeMoneyLine = itemView.FindViewById<TextView>(Resource.Id.homeMoneyLine);
        awayMoneyLine = itemView.FindViewById<TextView>(Resource.Id.awayMoneyLine);
    }

    /// <summary>
    /// Holders are recycled across rows, so every price cell is cleared first. Without this, a row
    /// whose book lacks a market would show the previous book's numbers. The early returns below
    /// leave the cleared cells in place.
    /// </summary>
    public void BindView(int pos, SingleGameOdds singleGameOdds)
    {
        try
        {
            homeSpreadTop.Text = "";
            homeSpreadBottom.Text = "";
            awaySpreadTop.Text = "";
            awaySpreadBottom.Text = "";
            homeTotalTop.Text = "";
            homeTotalBottom.Text = "";
            awayTotalTop.Text = "";
            awayTotalBottom.Text = "";
            homeMoneyLine.Text = "";
            awayMoneyLine.Text = "";

            if (singleGameOdds == null)
            {
                return;
            }

            homeTeam.Text = singleGameOdds?.oddsGame?.home?.hashtag ?? "home";
            awayTeam.Text = singleGameOdds?.oddsGame?.away?.hashtag ?? "away";

            SAOSet oddsSet;
            // This uses the same case-insensitive "live" rule as the adapter's ItemCount, so
            // positions line up with the set chosen here.
            if (singleGameOdds.oddsGame is { state: not null } && singleGameOdds.oddsGame.state.ToLower().Equals("live"))
            {
                oddsSet = singleGameOdds.oddsGame?.odds?.live;
            }
            else
            {
                oddsSet = singleGameOdds.oddsGame?.odds?.current;
            }

            if (oddsSet == null)
            {
                return;
            }

            var spreadRef = oddsSet?.spread?.comparison;
            var totalRef = oddsSet?.total?.comparison;
            var moneyLineRef = oddsSet?.moneyline?.comparison;
            // The position indexes the spread comparison entries in their enumeration order. The
            // adapter's row count is that collection's size, so pos stays in range when both read
            // the same data.
            var bookRef = spreadRef?.ToList();

            if (singleGameOdds.books == null)
            {
                return;
            }

            var books = singleGameOdds.books.ToList();
            if (books.Count <= 0)
            {
                return;
            }

            // Finds the book whose key equals the key of the pos-th spread entry. If none matches,
            // Find returns a default pair whose Value is null, and binding stops at the next
            // check.
            var bookObj = books.Find(arg => bookRef != null && arg.Key.Equals(bookRef[pos].Key)).Value;

            if (ItemView.Resources == null || bookObj?.name == null)
            {
                return;
            }

            // A bundled drawable named "ic_" plus the lowercased book name is tried first; for
            // example, the name "Acme" looks up ic_acme. GetIdentifier returns 0 when no such
            // drawable exists.
            int drawableResourceId = ItemView.Resources.GetIdentifier("ic_" + bookObj.name.ToLower(), "drawable", ItemView.Context?.PackageName);
            if (drawableResourceId == 0)
            {
                // Without a bundled icon, Glide loads the remote logo after a ".svg" extension is
                // swapped for ".png".
                Glide.With(activity).Load(bookObj.logo.Replace(".svg", ".png")).Into(bookImage);
            }
            else
            {
                bookImage.SetImageResource(drawableResourceId);
            }

            SAOOdds spread = null;
            SAOOdds total = null;
            SAOOdds moneyLine = null;
            // The market dictionaries are keyed by the lowercased book name. A missing entry
            // leaves that market null, and its setter is skipped.
            spreadRef?.TryGetValue(bookObj?.name.ToLower() ?? string.Empty, out spread);
            totalRef?.TryGetValue(bookObj?.name.ToLower() ?? string.Empty, out total);
            moneyLineRef?.TryGetValue(bookObj?.name.ToLower() ?? string.Empty, out moneyLine);

            // Resets the backgrounds to the neutral shape, so a recycled holder does not keep a
            // previous row's highlight when a market is missing.
            awaySpread.SetBackgroundResource(Resource.Drawable.rounded_squircle);
            homeSpread.SetBackgroundResource(Resource.Drawable.rounded_squircle);
            awayTotal.SetBackgroundResource(Resource.Drawable.rounded_squircle);
            homeTotal.SetBackgroundResource(Resource.Drawable.rounded_squircle);
            homeMoneyLine.SetBackgroundResource(Resource.Drawable.rounded_squircle);
            awayMoneyLine.SetBackgroundResource(Resource.Drawable.rounded_squircle);
            if (spread != null)
            {
                SetSpreadOdds(spread, oddsSet, bookObj);
            }

            if (total != null)
            {
                SetTotalOdds(total, oddsSet, bookObj);
            }

            if (moneyLine != null)
            {
                SetMoneylineOdds(moneyLine, oddsSet, bookObj);
            }
        }
        catch (NullReferenceException e)
        {
            System.Console.WriteLine(e);
            return;
        }
    }

    /// <summary>
    /// Positive moneyline prices get an explicit plus sign, so 150 shows "+150", while -110 and 0
    /// show "-110" and "0". Each side is then highlighted.
    /// </summary>
    private void SetMoneylineOdds(SAOOdds moneyline, SAOSet oddsSet, SAOBookObject book)
    {
        string awayOdds = "";
        string homeOdds = "";

        if (moneyline.away > 0)
        {
            awayOdds = "+" + moneyline.away;
        }
        else
        {
            awayOdds = moneyline.away.ToString() ?? "";
        }

        if (moneyline.home > 0)
        {
            homeOdds = "+" + moneyline.home;
        }
        else
        {
            homeOdds = moneyline.home.ToString() ?? "";
        }
        homeMoneyLine.Text = homeOdds;
        awayMoneyLine.Text = awayOdds;

        if (oddsSet?.moneyline?.comparison == null)
        {
            return;
        }

        // Highlight order for each side: odds_up when DataManager's first check passes, odds_same
        // when the second check with this book's name and a true flag passes, otherwise the
        // neutral shape. The third argument selects the side: false for away and true for home
        // here.
        if (DataManager.Manager.isBestMoneyline(oddsSet?.moneyline?.comparison, moneyline, false))
        {
            awayMoneyLine.SetBackgroundResource(Resource.Drawable.odds_up);
        }
        else if (DataManager.Manager.isBestMoneyline(oddsSet?.moneyline?.comparison, moneyline, false, book.name, true))
        {
            awayMoneyLine.SetBackgroundResource(Resource.Drawable.odds_same);
        }
        else
        {
            awayMoneyLine.SetBackgroundResource(Resource.Drawable.rounded_squircle);
        }

        // home
        if (DataManager.Manager.isBestMoneyline(oddsSet?.moneyline?.comparison, moneyline, true))
        {
            homeMoneyLine.SetBackgroundResource(Resource.Drawable.odds_up);
        }
        else if (DataManager.Manager.isBestMoneyline(oddsSet?.moneyline?.comparison, moneyline, true, book.name, true))
        {
            homeMoneyLine.SetBackgroundResource(Resource.Drawable.odds_same);
        }
        else
        {
            homeMoneyLine.SetBackgroundResource(Resource.Drawable.rounded_squircle);
        }
    }
    
    /// <summary>
    /// Shows the total line with a side marker. The away column carries the over and the home
    /// column the under, so a line of 47.5 reads "o47.5" and "u47.5", with the over and under
    /// prices beneath.
    /// </summary>
    private void SetTotalOdds(SAOOdds total, SAOSet oddsSet, SAOBookObject book)
    {
        if (total == null)
        {
            return;
        }

        string overOdds = "o" + total.value.ToString();
        string underOdds = "u" + total.value.ToString();

        homeTotalTop.Text = underOdds;
        homeTotalBottom.Text = total.under?.ToString() ?? "";

        awayTotalTop.Text = overOdds;
        awayTotalBottom.Text = total.over?.ToString() ?? "";

        if (oddsSet?.total?.comparison == null)
        {
            return;
        }

        // For totals the flag is true for the over (away column) and false for the under (home
        // column). This reverses the pairing used by the moneyline and spread setters.
        if (DataManager.Manager.isBestTotal(oddsSet?.total?.comparison, total, true))
        {
            awayTotal?.SetBackgroundResource(Resource.Drawable.odds_up);
        }
        else if (DataManager.Manager.isBestTotal(oddsSet?.total?.comparison, total, true, book?.name, true))
        {
            awayTotal?.SetBackgroundResource(Resource.Drawable.odds_same);
        }
        else
        {
            awayTotal?.SetBackgroundResource(Resource.Drawable.rounded_squircle);
        }
        if (DataManager.Manager.isBestTotal(oddsSet?.total?.comparison, total, false))
        {
            homeTotal?.SetBackgroundResource(Resource.Drawable.odds_up);
        }
        else if (DataManager.Manager.isBestTotal(oddsSet?.total?.comparison, total, false, book?.name, true))
        {
            homeTotal?.SetBackgroundResource(Resource.Drawable.odds_same);
        }
        else
        {
            homeTotal?.SetBackgroundResource(Resource.Drawable.rounded_squircle);
        }
    }
    
    /// <summary>
    /// The spread prefix follows the favorite. When DataManager names "away" as the favorite, away
    /// gets "-" and home "+", so a value of 3.5 shows "-3.5" for away and "+3.5" for home; any
    /// other answer gives the reverse. The prefix is joined to the value as stored.
    /// </summary>
    private void SetSpreadOdds(SAOOdds spread, SAOSet oddsSet, SAOBookObject book)
    {
        string awayOdds = "";
        string homeOdds = "";

        if (spread == null)
        {
            return;
        }

        if ("away".Equals(DataManager.Manager.getFavorite(spread)))
        {
            awayOdds = "-" + spread.value;
            homeOdds = "+" + spread.value;
        }
        else
        {
            awayOdds = "+" + spread.value;
            homeOdds = "-" + spread.value;
        }

        awaySpreadTop.Text = awayOdds;
        awaySpreadBottom.Text = spread.away?.ToString() ?? "";

        homeSpreadTop.Text = homeOdds;
        homeSpreadBottom.Text = spread.home?.ToString() ?? "";

        // The text is already set, so a missing comparison collection only skips the highlighting.
        if (oddsSet?.spread?.comparison == null)
        {
            return;
        }
        
        if (DataManager.Manager.isBestSpread(oddsSet?.spread?.comparison, spread, false))
        {
            awaySpread.SetBackgroundResource(Resource.Drawable.odds_up);
        }
        else if (DataManager.Manager.isBestSpread(oddsSet?.spread?.comparison, spread, false, book.name, true))
        {
            awaySpread.SetBackgroundResource(Resource.Drawable.odds_same);
        }
        else
        {
            awaySpread.SetBackgroundResource(Resource.Drawable.rounded_squircle);
        }
        if (DataManager.Manager.isBestSpread(oddsSet?.spread?.comparison, spread, true))
        {
            homeSpread.SetBackgroundResource(Resource.Drawable.odds_up);
        }
        else if (DataManager.Manager.isBestSpread(oddsSet?.spread?.comparison, spread, true, book.name, true))
        {
            homeSpread.SetBackgroundResource(Resource.Drawable.odds_same);
        }
        else
        {
            homeSpread.SetBackgroundResource(Resource.Drawable.rounded_squircle);
        }
    }
    /// <summary>
    /// Glide's failure callback logs the root causes and the exception details. Returning true
    /// tells Glide the failure was handled, so the target's own failure handling does not run.
    /// </summary>
    public bool OnLoadFailed(GlideException e, Java.Lang.Object p1, ITarget p2, bool p3)
    {
        e.LogRootCauses(Class.SimpleName);
        global::Android.Util.Log.Debug(Class.SimpleName, e.Message);
        global::Android.Util.Log.Debug(Class.SimpleName, e.Source);
        global::Android.Util.Log.Debug(Class.SimpleName, e.HelpLink);
        global::Android.Util.Log.Debug(Class.SimpleName, e.StackTrace);
        return true;
    } 
    
    /// <summary>
    /// Returning true tells Glide the resource was handled here, so Glide does not pass it on to
    /// the target.
    /// </summary>
    public bool OnResourceReady(Java.Lang.Object p0, Java.Lang.Object p1, ITarget p2, Bumptech.Glide.Load.DataSource p3, bool p4)
    {
        return true;
    }
}
