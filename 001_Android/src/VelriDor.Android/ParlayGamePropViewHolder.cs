/*
 * Shows one game-line market, a total, spread or moneyline, as a two-button row: left for over or
 * away, right for under or home. BindView stores the odds and game, fills the titles, labels and
 * team flag colours, and marks each button as already chosen if a matching entry is in the list
 * given to the constructor. OnClick reads those stored odds and game when a button is tapped,
 * builds a parlay market for that side and passes it to the selection listener. BindView must run
 * before any tap, because OnClick reads the fields it sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Google.Android.Material.Tabs;
using JallaTra.Core.Models;
using SharedParlayIQ;
using String = System.String;

namespace VelriDor.Android
{
	/// <summary>
	/// Both buttons use this holder as their click listener, so OnClick tells them apart by their
	/// view tag, not by their reference.
	/// </summary>
	public class ParlayGamePropViewHolder : ParlayPropViewHolder, View.IOnClickListener
	{
		private ImageView awayFlagMain;
		private ImageView awayFlagAccent;
		private TextView awayTeamTitle;
		private TextView awayBetType;
		private ImageView homeFlagMain;
		private ImageView homeFlagAccent;
		private TextView homeTeamTitle;
		private TextView homeBetType;

		public ParlayPropView leftBet;
		private ParlayPropView rightBet;
		
		/// <summary>
		/// Never changed in the shown code, so the game_line branches in BindView and OnClick are
		/// always taken, and every built market gets this string as its type.
		/// </summary>
		private String thisType = "game_line";
				
		private SAOOdds prop;
		private SAOGame game;
		private global::Android.App.Activity activity;
		private readonly ParlayMarketsFragment.IParlayOddsSelected propSelectedListener;
		/// <summary>
		/// Read again on every checkBet call, so a change to this list shows up only after the row
		/// is bound again.
		/// </summary>
		private List<SAOParlayMarket> currentBets;
		
		public ParlayGamePropViewHolder (View itemView, global::Android.App.Activity activity, ParlayMarketsFragment.IParlayOddsSelected propSelectedListener, List<SAOParlayMarket> saoParlayMarkets) : base(itemView, propSelectedListener)
		{
			this.activity = activity;
			this.propSelectedListener = propSelectedListener;
			this.currentBets = saoParlayMarkets;
			this.awayFlagMain = itemView.FindViewById<ImageView>(Resource.Id.away_flag_main);		
			this.awayFlagAccent = itemView.FindViewById<ImageView>(Resource.Id.away_flag_accent);
			this.awayTeamTitle = itemView.FindViewById<TextView>(Resource.Id.away_team);
			this.awayBetType = itemView.FindViewById<TextView>(Resource.Id.away_bet_type);
			this.homeFlagMain = itemView.FindViewById<ImageView>(Resource.Id.home_flag_main);
			this.homeFlagAccent = itemView.FindViewById<ImageView>(Resource.Id.home_flag_accent);
			this.homeTeamTitle = itemView.FindViewById<TextView>(Resource.Id.home_team);
			this.homeBetType = itemView.FindViewById<TextView>(Resource.Id.home_bet_type);

			this.leftBet = itemView.FindViewById<ParlayPropView>(Resource.Id.left_bet);
			this.rightBet = itemView.FindViewById<ParlayPropView>(Resource.Id.right_bet);
		}
		
		/// <summary>
		/// This override stores nothing; the game reaches the holder through BindView.
		/// </summary>
		public override void SetGame(SAOGame game)
		{
			
		}
		
		/// <summary>
		/// The stat string chooses the layout: total shows OVER and UNDER with no flag colours,
		/// while spread and moneyline tint both flags and show team hashtags. A stat matching none
		/// of the three leaves the text, flags and checked state from the last bind, but still sets
		/// the click listeners.
		/// </summary>
		public override void BindView(SAOOdds odds, SAOGame game)
		{
			prop = odds;
			this.game = game;
			
			string betSide1 = "over";
			string betSide2 = "under";
			
			if (odds.stat.Equals("total"))
			{
				this.awayTeamTitle.Text = "OVER";
				this.homeTeamTitle.Text = "UNDER";
					
				this.awayBetType.Text = "Total";
				this.homeBetType.Text = "Total";
				
				// Inside the total branch the stat is "total", so this check fails and checkBet
				// looks for the sides "over" and "under".
				if (thisType.Equals("game_line"))
				{
					if (odds.stat.Equals("spread") || odds.stat.Equals("moneyline"))
					{
						betSide1 = "away";
					}
				}
				
				var p1Checked = checkBet(odds, betSide1);
				
				if (thisType.Equals("game_line"))
				{
					if (odds.stat.Equals("spread") || odds.stat.Equals("moneyline"))
					{
						betSide2 = "home";
					}
				}
				
				var p2Checked = checkBet(odds, betSide2);
					
				// The side strings passed here must match the sides OnClick builds, so a tapped
				// bet shows as checked when the row is bound again.
				leftBet.BindData(odds, "game_line", "over", p1Checked);
				rightBet.BindData(odds, "game_line", "under", p2Checked);
			}
			else if (odds.stat.Equals("spread"))
			{
				// Flags are tinted only for team markets; in a total row they keep their last tint
				// or their layout image.
				SetHomeFlagColors(game.home.colors);
				SetAwayFlagColors(game.away.colors);
					
				this.awayTeamTitle.Text = game.away.hashtag;
				this.homeTeamTitle.Text = game.home.hashtag;
					
				this.awayBetType.Text = "Spread";
				this.homeBetType.Text = "Spread";
				
				if (thisType.Equals("game_line"))
				{
					if (odds.stat.Equals("spread") || odds.stat.Equals("moneyline"))
					{
						// For spread the side becomes "away" here and "home" below, the same sides
						// OnClick builds for these stats.
						betSide1 = "away";
					}
				}
				
				var p1Checked = checkBet(odds, betSide1);
				
				if (thisType.Equals("game_line"))
				{
					if (odds.stat.Equals("spread") || odds.stat.Equals("moneyline"))
					{
						betSide2 = "home";
					}
				}
				
				var p2Checked = checkBet(odds, betSide2);
				
				leftBet.BindData(odds, "game_line", "away", p1Checked);
				rightBet.BindData(odds, "game_line", "home", p2Checked);
			}
			else if (odds.stat.Equals("moneyline"))
			{
				SetHomeFlagColors(game.home.colors);
				SetAwayFlagColors(game.away.colors);
					
				this.awayTeamTitle.Text = game.away.hashtag;
				this.homeTeamTitle.Text = game.home.hashtag;
					
				this.awayBetType.Text = "ML";
				this.homeBetType.Text = "ML";
				
				if (thisType.Equals("game_line"))
				{
					if (odds.stat.Equals("spread") || odds.stat.Equals("moneyline"))
					{
						betSide1 = "away";
					}
				}
				
				var p1Checked = checkBet(odds, betSide1);
				
				if (thisType.Equals("game_line"))
				{
					if (odds.stat.Equals("spread") || odds.stat.Equals("moneyline"))
					{
						betSide2 = "home";
					}
				}
				
				var p2Checked = checkBet(odds, betSide2);
				
				leftBet.BindData(odds, "game_line", "away", p1Checked);
				rightBet.BindData(odds, "game_line", "home", p2Checked);
			}
			
			// Set on every bind, so a recycled holder keeps pointing at itself as listener while
			// the stored prop and game change.
			this.leftBet.SetOnClickListener(this);
			this.rightBet.SetOnClickListener(this);
		}
		
		/// <summary>
		/// Returns true when at least one current bet has the same odds id and the same side. For
		/// example, a bet on odds 42 with side "home" checks only the right button of the row
		/// showing odds 42.
		/// </summary>
		public bool checkBet(SAOOdds prop, string side)
		{
			var isChecked = false;
			
			// Each entry's odds and side are dereferenced, so an entry with null odds or null side
			// would throw here.
			var selectedBet = currentBets.Where(arg => arg.odds.id.Equals(prop.id) && arg.side.Equals(side)).ToList();
			
			if (selectedBet.Count == 0)
			{
				isChecked = false;
			}
			else
			{
				isChecked = true;
			}
			
			return isChecked;
		}
		
		/// <summary>
		/// Each colour is applied on its own: a null primary leaves the main stripe as it was while
		/// the accent can still be tinted. A colour string that Color.ParseColor cannot read makes
		/// it throw.
		/// </summary>
		private void SetHomeFlagColors (SAOColors colors)
		{
			if (colors?.primary != null)
			{
				// A new drawable is loaded each time so the tint is applied to that copy before it
				// is set on the view.
				var drawable1 = AndroidX.Core.Content.ContextCompat.GetDrawable(activity, Resource.Drawable.ic_right_skinny_rectangle_main);
				AndroidX.Core.Graphics.Drawable.DrawableCompat.SetTint(drawable1, Color.ParseColor(colors.primary));
				homeFlagMain.SetImageDrawable(drawable1);
			}

			if (colors?.secondary != null)
			{
				var drawable2 = AndroidX.Core.Content.ContextCompat.GetDrawable(activity, Resource.Drawable.ic_right_skinny_rectangle_accent);
				AndroidX.Core.Graphics.Drawable.DrawableCompat.SetTint(drawable2, Color.ParseColor(colors.secondary));
				homeFlagAccent.SetImageDrawable(drawable2);
			}
		}

		/// <summary>
		/// Mirrors SetHomeFlagColors with left-facing shapes for the away team.
		/// </summary>
		private void SetAwayFlagColors (SAOColors colors) 
		{
			if (colors?.primary != null)
			{
				var drawable3 = AndroidX.Core.Content.ContextCompat.GetDrawable(activity, Resource.Drawable.ic_left_skinny_rectangle_main);
				AndroidX.Core.Graphics.Drawable.DrawableCompat.SetTint(drawable3, Color.ParseColor(colors.primary));
				awayFlagMain.SetImageDrawable(drawable3);
			}

			if (colors?.secondary != null)
			{
				var drawable4 = AndroidX.Core.Content.ContextCompat.GetDrawable(activity, Resource.Drawable.ic_left_skinny_rectangle_accent);
				AndroidX.Core.Graphics.Drawable.DrawableCompat.SetTint(drawable4, Color.ParseColor(colors.secondary));
				awayFlagAccent.SetImageDrawable(drawable4);
			}
		}
		
		/// <summary>
		/// Parity is a fraction scaled to a whole percent and truncated: a parity.away of 0.567
		/// gives 56. A missing parity object or side value gives 0.
		/// </summary>
		public void OnClick(View v)
		{
			if (v?.Tag?.ToString() == "left")
			{
				var thisSide = "over";
				long thisPercent = 0;
				
				if (thisType.Equals("game_line"))
				{
					// Spread and moneyline use the away parity, while total and any other stat
					// keep the side "over" and use the over parity.
					if (prop.stat.Equals("spread") || prop.stat.Equals("moneyline"))
					{
						thisSide = "away";
						if (prop.parity != null && prop.parity.away != null)
							thisPercent = (long) (prop.parity.away * 100);
						else
						{
							thisPercent = 0;
						}
					}
					else
					{
						if (prop.parity != null && prop.parity.over != null)
							thisPercent = (long) (prop.parity.over * 100);
						else
						{
							thisPercent = 0;
						}
					}
				}
				else
				{
					if (prop.parity != null && prop.parity.over != null)
						thisPercent = (long) (prop.parity.over * 100);
					else
					{
						thisPercent = 0;
					}
				}

				// A new market object is built for each tap; whether the tap adds or removes the
				// bet is left to the listener.
				var parlayMarket = new SAOParlayMarket();
				parlayMarket.odds = prop;
				parlayMarket.type = this.thisType;
				parlayMarket.side = thisSide;
				parlayMarket.percent = thisPercent;
				parlayMarket.game = game;
				this.propSelectedListener.PropsSelected(parlayMarket);
			}
			else if (v?.Tag?.ToString() == "right")
			{
				var newType = "under";
				long newPercent = 0;
				if (thisType.Equals("game_line"))
				{
					if (prop.stat.Equals("spread") || prop.stat.Equals("moneyline"))
					{
						newType = "home";
						// Mirrors the left branch: home parity for spread and moneyline, under
						// parity otherwise.
						if (prop.parity != null && prop.parity.home != null)
							newPercent = (long) (prop.parity.home * 100);
						else
						{
							newPercent = 0;
						}
					}
					else
					{
						if (prop.parity != null && prop.parity.under != null)
							newPercent = (long) (prop.parity.under * 100);
						else
						{
							newPercent = 0;
						}
					}
				}
				else
				{
					if (prop.parity != null && prop.parity.under != null)
						newPercent = (long) (prop.parity.under * 100);
					else
					{
						newPercent = 0;
					}
				}

				var parlayMarket2 = new SAOParlayMarket();
				parlayMarket2.odds = prop;
				parlayMarket2.type = this.thisType;
				parlayMarket2.side = newType;
				parlayMarket2.percent = newPercent;
				parlayMarket2.game = game;
				this.propSelectedListener.PropsSelected(parlayMarket2);
			}
		}
	}
}
