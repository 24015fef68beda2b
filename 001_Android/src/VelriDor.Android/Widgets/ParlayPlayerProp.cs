/*
 * Binds a player-prop row that offers two buttons, over on the left and under on the right.
 * BindView stores the odds and game, writes an "F. Last" title and the stat name, and checks the
 * shared currentBets list to mark each side as already chosen. It then binds both buttons and
 * tints the team flags from the odds' side. A button tap builds a fresh SAOParlayMarket for that
 * side, with a percent taken from the odds' parity, and hands it to the selection listener.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using JallaTra.Core.Models;
using SharedParlayIQ;
using System.Collections.Generic;
using System.Linq;

namespace VelriDor.Android {

  public class ParlayPlayerPropViewHolder : ParlayPropViewHolder, View.IOnClickListener {
    Activity activity;
    private ImageView teamRectangleMain;
    private ImageView teamRectangleAccent;
    private TextView betTitle;
    private TextView betType;
    private ParlayPropView leftBet;
    private ParlayPropView rightBet;
    SAOOdds prop;
    SAOGame game;
    
    private ParlayMarketsFragment.IParlayOddsSelected propSelectedListener;
    List<SAOParlayMarket> currentBets;

    /// <summary>
    /// This value is stamped into the type of every market this holder creates, and the side and
    /// percent logic compares against it.
    /// </summary>
    string thisType = "player_prop";

    public ParlayPlayerPropViewHolder(View itemView, 
                           Activity activity,
                           ParlayMarketsFragment.IParlayOddsSelected propSelectedListener,
                           List<SAOParlayMarket> saoParlayMarkets
                           ) : base(itemView, propSelectedListener) {
      this.activity = activity;
      this.propSelectedListener = propSelectedListener;
      // The list is held by reference, so bets the owner adds or removes show up on the next
      // BindView without building a new holder.
      this.currentBets = saoParlayMarkets;
      betTitle = itemView.FindViewById<TextView>(Resource.Id.bet_title);
      betType = itemView.FindViewById<TextView>(Resource.Id.bet_type);
      leftBet = itemView.FindViewById<ParlayPropView>(Resource.Id.left_bet);
      rightBet = itemView.FindViewById<ParlayPropView>(Resource.Id.right_bet);
      teamRectangleMain = itemView.FindViewById<ImageView>(Resource.Id.team_color_main);
      teamRectangleAccent = itemView.FindViewById<ImageView>(Resource.Id.team_color_accent);
    }

    public override void BindView(SAOOdds odds, SAOGame game) {
      prop = odds;
      this.game = game;
      // A null or empty first name yields ". Doe". Otherwise "jane" and "Doe" give "J. Doe".
      betTitle.Text = (string.IsNullOrEmpty(odds?.player?.first_name) ? "" : odds.player.first_name.Substring(0,1).ToUpper()) + ". " + odds?.player?.last_name;
      betType.Text = prop.stat;
      string overSide = "over";
      if (thisType.Equals("game_line")) {
        if (odds.stat.Equals("spread") || odds.stat.Equals("moneyline")) {
          overSide = "away";
        }
      }
      // The selection state is worked out separately for each side, so each button highlights on
      // its own.
      var isSelectedOver = checkBet(odds, overSide);
      
      string underSide = "under";
      if (thisType.Equals("game_line")) {
        if (odds.stat.Equals("spread") || odds.stat.Equals("moneyline")) {
          underSide = "home";
        }
      }
      var isSelectedUnder = checkBet(odds, underSide);

      // The left button always shows over and the right button under, both bound as "player_prop".
      leftBet.BindData(odds, "player_prop", "over", isSelectedOver);
      rightBet.BindData(odds, "player_prop", "under", isSelectedUnder);
      leftBet.SetOnClickListener(this);
      rightBet.SetOnClickListener(this);

      // Only "away" and "home" sides tint the flags from the game's teams. Other sides leave the
      // previous images.
      if (odds.side.Equals("away")) {
        SetFlagColors(game?.away?.colors);
      }
      else if (odds.side.Equals("home")) {
        SetFlagColors(game?.home?.colors);
      }
    }

    void SetFlagColors(SAOColors colors) {
      if (colors?.primary != null) {
        Drawable mainDrawable = ContextCompat.GetDrawable(activity,Resource.Drawable.ic_team_rectangle_main);
        DrawableCompat.SetTint(mainDrawable, Color.ParseColor(colors.primary));
        teamRectangleMain.SetImageDrawable(mainDrawable);
      }
      if (colors?.secondary != null) {
        Drawable accentDrawable = ContextCompat.GetDrawable(activity,Resource.Drawable.ic_team_rectangle_accent);
        DrawableCompat.SetTint(accentDrawable, Color.ParseColor(colors.secondary));
        teamRectangleAccent.SetImageDrawable(accentDrawable);
      }
    }

    /// <summary>
    /// A side counts as chosen when some bet has the same odds id and the exact same side string.
    /// For example, a bet with id 7 and side "over" makes checkBet(id 7, "over") true and
    /// checkBet(id 7, "under") false. An empty list gives false.
    /// </summary>
    public bool checkBet(SAOOdds prop, string side) {
      bool hasBet = false;
      if (currentBets.Where(arg => arg.odds.id.Equals(prop.id) && arg.side.Equals(side)).ToList().Count == 0) {
        hasBet = false;
      }
      else hasBet = true;
      return hasBet;
    }

    public override void SetGame(SAOGame game) {
    }

    public void OnClick(View v) {
      // A view with no Tag gives null, which matches no case, so the tap does nothing.
      switch (v?.Tag?.ToString()) {
        case "left":
          var left = "over";
          long percentLeft = 0;
          if (thisType.Equals("game_line")) {
            if (prop.stat.Equals("spread") || prop.stat.Equals("moneyline")) {
              left = "away";
              percentLeft = (long) (prop?.parity?.away * 100).Value;
            }
          }
          else percentLeft = (long) (prop?.parity?.over * 100 ?? 0);
          // A new market object is made for each tap. It points at the same odds and game objects
          // this holder holds.
          var selectedLeftProp = new SAOParlayMarket();
          selectedLeftProp.odds = prop;
          selectedLeftProp.type = thisType;
          selectedLeftProp.side = left;
          selectedLeftProp.percent = percentLeft;
          selectedLeftProp.game = game;
          propSelectedListener.PropsSelected(selectedLeftProp);
          break;
        case "right":
          var right = "under";
          long percentRight = 0;
          if (thisType.Equals("game_line")) {
            if (prop.stat.Equals("spread") || prop.stat.Equals("moneyline")) {
              right = "home";
              percentRight = (long) (prop?.parity?.home * 100).Value;
            }
          }
          else percentRight = (long) (prop?.parity?.under * 100 ?? 0);
          var selectedRightProp = new SAOParlayMarket();
          selectedRightProp.odds = prop;
          selectedRightProp.type = thisType;
          selectedRightProp.side = right;
          selectedRightProp.percent = percentRight;
          selectedRightProp.game = game;
          propSelectedListener.PropsSelected(selectedRightProp);
          break;
      }
    }
  }
}
