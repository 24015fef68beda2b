/*
 * Binds one game's teams, scores, rotation numbers and odds into a row of text views for the TV
 * bets list. The constructor looks up the views once. BindView sizes the row, fills names and
 * scores, blanks the six odds fields, and then calls BindCurrentOdds or BindLiveOdds depending on
 * the game state. Both odds methods use getFavorite to decide which side's spread gets the minus
 * sign, and GetTextViews gives the adapter the views it recolors.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Newtonsoft.Json;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using GameViewHolder = VelriDor.Android.Classes.UI.Games.GameViewHolder;

namespace VelriDor.Android.TV;

public class BetViewHolder : RecyclerView.ViewHolder
{
    private TextView homeBetNumber;
    private TextView awayBetNumber;
    
    public TextView mHomeCity, mAwayCity, mHomeScore, mAwayScore, 
        mHomeSpread, mAwaySpread, mHomeTotal, mAwayTotal, mHomeMoneyLine, mAwayMoneyLine;
    

    public BetViewHolder(View itemView) : base(itemView)
    {
        homeBetNumber = itemView.FindViewById<TextView>(Resource.Id.bet_viewholder_home_rotation_desktop);
        awayBetNumber = itemView.FindViewById<TextView>(Resource.Id.bet_viewholder_away_rotation_desktop);
        
        mHomeCity = itemView.FindViewById<TextView>(Resource.Id.bet_viewholder_home_city);
        mAwayCity = itemView.FindViewById<TextView>(Resource.Id.bet_viewholder_away_city);
        mHomeScore = itemView.FindViewById<TextView>(Resource.Id.bet_viewholder_home_score);
        mAwayScore = itemView.FindViewById<TextView>(Resource.Id.bet_viewholder_away_score);
        
        // Spreads
        mHomeSpread = itemView.FindViewById<TextView>(Resource.Id.bet_viewholder_home_spread);
        mAwaySpread = itemView.FindViewById<TextView>(Resource.Id.bet_viewholder_away_spread);
        
        //Totals
        mHomeTotal = itemView.FindViewById<TextView>(Resource.Id.bet_viewholder_home_total);
        mAwayTotal = itemView.FindViewById<TextView>(Resource.Id.bet_viewholder_away_total);
        
        //MoneyLine
        mHomeMoneyLine = itemView.FindViewById<TextView>(Resource.Id.bet_viewholder_home_money);
        mAwayMoneyLine = itemView.FindViewById<TextView>(Resource.Id.bet_viewholder_away_money);
    }

    /// <summary>
    /// Returns at once for a null game. Holders are reused, so every field that depends on the game
    /// is rewritten here.
    /// </summary>
    public void BindView(SAOGame game)
    {
        if (null == game)
            return;

        var displayMetrics = ItemView?.Context?.Resources?.DisplayMetrics;
        var dpToPx = ConvertDpToPx(ItemView?.Context, 96f);

        if (displayMetrics != null)
        {
            // The row gets half of the screen width that is left after 96dp is removed: 1920px at
            // density 2 gives (1920 - 192) / 2 = 864px, and integer division drops any odd pixel.
            // Without display metrics the row keeps its layout's own parameters.
            var layoutParams = new ViewGroup.LayoutParams((int)(displayMetrics.WidthPixels - dpToPx) / 2, ViewGroup.LayoutParams.WrapContent);
            ItemView.LayoutParameters = layoutParams;
        }
        
        
        // Sport Id 7 or 8 shows the team city and any other sport shows the mascot. Both are
        // upper-cased, and a missing value becomes an empty string.
        if (DataManager.Manager.PreferredSport.Id == 7 || DataManager.Manager.PreferredSport.Id == 8)
        {
            mHomeCity.SetText(game.home?.city?.ToUpper() ?? "", TextView.BufferType.Normal);
            mAwayCity.SetText(game.away?.city?.ToUpper() ?? "", TextView.BufferType.Normal);
        }
        else
        {
            mHomeCity.SetText(game.home?.mascot?.ToUpper() ?? "", TextView.BufferType.Normal);
            mAwayCity.SetText(game.away?.mascot?.ToUpper() ?? "", TextView.BufferType.Normal);
        }

        mHomeScore.Text = game.home?.score?.ToString();
        mAwayScore.Text = game.away?.score?.ToString();

        // Only the last three characters of a rotation are shown, and a missing rotation shows
        // nothing.
        awayBetNumber.Text = game.away?.rotation != null ? GetRotationNumber(game.away?.rotation.ToString()) : "";
        homeBetNumber.Text = game.home?.rotation != null ? GetRotationNumber(game.home?.rotation.ToString()) : "";
        
        var gameStatus = game.state.ToLower();

        // Blanking all odds first stops a reused holder from showing its previous game's odds.
        // That would otherwise happen when the new game lacks some odds or has a state other than
        // pregame, postgame or live.
        mHomeSpread.Text = mAwaySpread.Text = mHomeTotal.Text = mAwayTotal.Text = mHomeMoneyLine.Text = mAwayMoneyLine.Text = "";

        // Pregame and postgame show the current odds, live shows the live odds, and any other
        // state leaves the odds blank.
        switch (gameStatus)
        {
            case "postgame":
            case "pregame":
                BindCurrentOdds(game);
                break;
            case "live":
                BindLiveOdds(game);
                break;
        }
    }

    /// <summary>
    /// Scales by screen density, so 96dp at density 2 is 192px. Missing metrics give a density of 0
    /// and a result of 0.
    /// </summary>
    public static float ConvertDpToPx(Context context, float dp)
    {
        float density = context.Resources?.DisplayMetrics?.Density ?? 0;
        return dp * density;
    }

    /// <summary>
    /// For example "1234" gives "234", while "123" or "12" come back unchanged.
    /// </summary>
    private string GetRotationNumber(string rotationNumber)
    {
        // check length of string and create the substring of the last 3 digits.
        if(rotationNumber.Length > 3)
            return rotationNumber.Substring( rotationNumber.Length - 3);
        
        return rotationNumber;
    }

    /// <summary>
    /// A favorite of "away" puts the minus sign on the away spread, so a value of 3.5 reads home
    /// +3.5, away -3.5. Any other favorite, or none, gives home the minus sign. Each block is
    /// skipped when its odds are missing, which leaves that field blank.
    /// </summary>
    private void BindCurrentOdds(SAOGame game)
    {
        if (game.odds?.current?.spread != null)
        {
            if (getFavorite(game.odds?.current) != null)
            {
                if (getFavorite(game.odds?.current).Equals("away"))
                {
                    //Away Fav
                    mHomeSpread.SetText("+" + game.odds.current.spread.value, TextView.BufferType.Normal);
                    mAwaySpread.SetText("-" + game.odds.current.spread.value, TextView.BufferType.Normal);
                }
                else
                {
                    //Home Fav
                    mHomeSpread.SetText("-" + game.odds.current.spread.value, TextView.BufferType.Normal);
                    mAwaySpread.SetText("+" + game.odds.current.spread.value, TextView.BufferType.Normal);
                }
            }
            else
            {
                mHomeSpread.SetText("-" + game.odds.current.spread.value, TextView.BufferType.Normal);
                mAwaySpread.SetText("+" + game.odds.current.spread.value, TextView.BufferType.Normal);
            }
        }

        if (game.odds?.current?.total != null)
        {
            // The over mark goes on the away row and the under mark on the home row, both with the
            // same total value.
            mAwayTotal.SetText("o" + game.odds.current.total.value, TextView.BufferType.Normal);
            mHomeTotal.SetText("u" + game.odds.current.total.value, TextView.BufferType.Normal);
        }

        if (game.odds?.current?.moneyline == null) return;
        
        // Positive prices get an explicit plus, so 150 shows +150. Zero and negative prices print
        // as they are, such as -120.
        if (game.odds.current.moneyline.away > 0)
            mAwayMoneyLine.SetText( "+" + game.odds.current.moneyline.away, TextView.BufferType.Normal);
        else
            mAwayMoneyLine.SetText(game.odds.current.moneyline.away.ToString() ?? "", TextView.BufferType.Normal);

        if (game.odds.current.moneyline.home > 0)
            mHomeMoneyLine.SetText("+" + game.odds.current.moneyline.home, TextView.BufferType.Normal);
        else
            mHomeMoneyLine.SetText(game.odds.current.moneyline.home.ToString() ?? "", TextView.BufferType.Normal);
    }

    /// <summary>
    /// Follows the same sign and over/under rules as BindCurrentOdds, but on the live odds set. The
    /// moneyline block runs only when the live home price is present, and then it writes both
    /// sides.
    /// </summary>
    private void BindLiveOdds(SAOGame game)
    {
        if (game.odds?.live?.spread != null)
        {
            if (getFavorite(game.odds?.live) != null)
            {
                if (getFavorite(game?.odds?.live).Equals("away"))
                {
                    // Away Fav
                    mHomeSpread.Text = "+" + game.odds.live.spread.value;
                    mAwaySpread.Text = "-" + game.odds.live.spread.value;
                }
                else
                {
                    // Home Fav
                    mHomeSpread.Text = "-" + game.odds.live.spread.value;
                    mAwaySpread.Text = "+" + game.odds.live.spread.value;
                }
            }
            else
            {
                mHomeSpread.Text = "-" + game.odds.live.spread.value;
                mAwaySpread.Text = "+" + game.odds.live.spread.value;
            }
        }

        if (game.odds?.live?.total != null)
        {
            mHomeTotal.Text = "u" + game.odds.live.total.value;
            mAwayTotal.Text = "o" + game.odds.live.total.value;
        }


        if (game.odds?.live?.moneyline?.home == null) return;
        
        if (game.odds.live.moneyline.away > 0)
            mAwayMoneyLine.Text = "+" + game.odds.live.moneyline.away;
        else
            mAwayMoneyLine.Text = game.odds.live.moneyline.away.ToString() ?? "";

        if (game.odds.live.moneyline.home > 0)
            mHomeMoneyLine.Text = "+" + game.odds.live.moneyline.home;
        else
            mHomeMoneyLine.Text = game.odds.live.moneyline.home.ToString() ?? "";
    }
    
    /// <summary>
    /// Gives the favorite side of the set's spread, or null when the set or its spread is missing.
    /// Callers compare the result with "away".
    /// </summary>
    public string getFavorite(SAOSet odds)
    {
        return odds?.spread?.favorite;
    }

    /// <summary>
    /// Returns ten views, home then away, each side in city, score, spread, total, moneyline order.
    /// The two rotation views are left out, so the adapter's coloring does not reach them.
    /// </summary>
    public TextView[] GetTextViews()
    {
        return new[]
        {
            mHomeCity,
            mHomeScore,
            mHomeSpread,
            mHomeTotal,
            mHomeMoneyLine,
            mAwayCity,
            mAwayScore,
            mAwaySpread,
            mAwayTotal,
            mAwayMoneyLine
        };
    }
}
