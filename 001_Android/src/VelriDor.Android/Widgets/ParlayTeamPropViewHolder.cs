/*
 * Shows one team prop in a list row as two tappable sides, over on the left and under on the
 * right. A side appears picked when the list of parlay markets passed in already holds one with
 * the same odds id and side. BindView stores the odds and game that OnClick later reads, so taps
 * before binding do nothing. A tap builds a new parlay market from them and hands it to the
 * listener.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using JallaTra.Core.Models;

namespace VelriDor.Android
{
    public class ParlayTeamPropViewHolder : ParlayPropViewHolder, View.IOnClickListener
    {
        private readonly Activity activity;
        private readonly ParlayMarketsFragment.IParlayOddsSelected propSelectedListener;
        private readonly List<SAOParlayMarket> currentBets;
        private readonly ImageView teamRectangleMain, teamRectangleAccent;
        private readonly TextView betTitle, betType;
        private readonly ParlayPropView leftBet, rightBet;
        private SAOOdds prop;
        private SAOGame game;

        public ParlayTeamPropViewHolder(View itemView, Activity activity, ParlayMarketsFragment.IParlayOddsSelected propSelectedListener,
            List<SAOParlayMarket> saoParlayMarkets) : base(itemView, propSelectedListener)
        {
            this.activity = activity;
            this.propSelectedListener = propSelectedListener;
            // A null list becomes an empty one, so IsSelected needs no null check.
            currentBets = saoParlayMarkets ?? new List<SAOParlayMarket>();
            betTitle = itemView.FindViewById<TextView>(Resource.Id.bet_title);
            betType = itemView.FindViewById<TextView>(Resource.Id.bet_type);
            leftBet = itemView.FindViewById<ParlayPropView>(Resource.Id.left_bet);
            rightBet = itemView.FindViewById<ParlayPropView>(Resource.Id.right_bet);
            teamRectangleMain = itemView.FindViewById<ImageView>(Resource.Id.team_color_main);
            teamRectangleAccent = itemView.FindViewById<ImageView>(Resource.Id.team_color_accent);
        }

        public override void BindView(SAOOdds odds, SAOGame game)
        {
            prop = odds;
            this.game = game;
            // The odds' own team wins; otherwise side "home" picks the game's home team, and any
            // other side (null too) picks away.
            var team = odds?.team ?? (odds?.side == "home" ? game?.home : game?.away);
            betTitle.Text = team?.hashtag ?? team?.mascot ?? odds?.description;
            betType.Text = odds?.stat;
            leftBet.BindData(odds, ParlayPropView.TEAM_PROP_KEY, ParlayPropView.OVER_KEY, IsSelected(odds, ParlayPropView.OVER_KEY));
            rightBet.BindData(odds, ParlayPropView.TEAM_PROP_KEY, ParlayPropView.UNDER_KEY, IsSelected(odds, ParlayPropView.UNDER_KEY));
            // Both sides share this listener, so OnClick tells them apart by comparing the tapped
            // view.
            leftBet.SetOnClickListener(this);
            rightBet.SetOnClickListener(this);
            SetFlagColors(activity, teamRectangleMain, teamRectangleAccent, team?.colors);
        }

        /// <summary>
        /// Only the game is replaced, so later taps carry the new game with the old odds.
        /// </summary>
        public override void SetGame(SAOGame game) => this.game = game;

        /// <summary>
        /// Two markets whose odds ids are both null also count as a match.
        /// </summary>
        private bool IsSelected(SAOOdds odds, string side) => currentBets.Any(arg => arg.odds?.id == odds?.id && arg.side == side);


        public void OnClick(View v)
        {
            if (prop == null) return;
            // Any view other than leftBet counts as the under.
            var over = v == leftBet;
            // The percent is parity times 100, truncated: 0.557 gives 55, and missing parity gives
            // 0.
            propSelectedListener?.PropsSelected(new SAOParlayMarket
            {
                odds = prop,
                type = ParlayPropView.TEAM_PROP_KEY,
                side = over ? ParlayPropView.OVER_KEY : ParlayPropView.UNDER_KEY,
                percent = (long)((over ? prop.parity?.over : prop.parity?.under) * 100 ?? 0),
                game = game
            });
        }
    }
}
