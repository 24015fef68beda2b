/*
 * Feeds a RecyclerView of parlay market rows, one ParlayPickViewHolder per entry in the
 * suggestions list. The owner builds it with a baseline list and two mode flags, then calls
 * SetData with the suggestions, the user's selected bets, the game and the premium picks. Each
 * bind uses the selections and flags to decide whether the row shows its EV badge and its change
 * badge. It writes the percent rise against the baseline and hands the matching premium picks to
 * the row's expert analysis view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using AndroidX.Core.Content.Resources;
using AndroidX.RecyclerView.Widget;
using Android.App;
using Android.Icu.Util;
using JallaTra.Core.Models;
using Android.Content;
using Android.Views;
using Android.Text;
using Android.Content.Res;
using Android.Widget;
using Java.Security;
using AndroidX.CardView.Widget;
using AndroidX.ConstraintLayout.Widget;
using VelriDor.Android;

namespace VelriDor.Android
{
	public class ParlayPicksAdapter : RecyclerView.Adapter
	{
		private Activity activity;
		private ParlayMarketsFragment.IParlayOddsSelected propSelectedListener;
		private ParlayPicksFragment.IOnExpertAnalysisClicked onExpertAnalysisClicked;
		private SAOGame game;
		private List<SAOParlayMarket> suggestions = new List<SAOParlayMarket>();
		/// <summary>
		/// Baseline entries used to measure how a suggestion's percent has moved, matched by odds
		/// id and side.
		/// </summary>
		private List<SAOParlayMarket> firstList;
		private List<SAOParlayMarket> selectedBets = new List<SAOParlayMarket>();
		private List<SAOPremiumPick> saoPremiumPicks = new List<SAOPremiumPick>();
		private bool isAllGames;
		private bool isBetSlip;



		public ParlayPicksAdapter(Activity activity, ParlayMarketsFragment.IParlayOddsSelected propSelectedListener, ParlayPicksFragment.IOnExpertAnalysisClicked onExpertAnalysisClicked, List<SAOParlayMarket> firstList, bool isAllGames, bool isBetSlip) : base()
		{
			this.firstList = firstList;
			this.propSelectedListener = propSelectedListener;
			this.onExpertAnalysisClicked = onExpertAnalysisClicked;
			this.activity = activity;
			this.isAllGames = isAllGames;
			this.isBetSlip = isBetSlip;
		}

		/// <summary>
		/// Stores the four given references as they are and redraws every row.
		/// </summary>
		public void SetData(List<SAOParlayMarket> saoSuggestions, List<SAOParlayMarket> selectedBets, SAOGame game, List<SAOPremiumPick> saoPremiumPicks)
		{
			this.selectedBets = selectedBets;
			suggestions = saoSuggestions;
			this.game = game;
			this.saoPremiumPicks = saoPremiumPicks;
			NotifyDataSetChanged();
		}

		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
			var viewHolder = holder as ParlayPickViewHolder;
			if (viewHolder != null)
			{
				// Both badges start hidden because holders are recycled and may still carry the
				// previous row's visibility.
				viewHolder.change_percent.Visibility = ViewStates.Gone;
				viewHolder.ev_percent.Visibility = ViewStates.Gone;
				var suggestion = suggestions[position];
				// True when the user has already picked this exact market and side.
				var checkForSameBet = selectedBets.Where(arg => arg.odds.id.Equals(suggestion.odds.id) && arg.side.Equals(suggestion.side)).ToList().Count > 0;
				if (game == null && suggestion.game != null)
				{
					viewHolder.BindView(suggestion, suggestion.game, checkForSameBet);
				}
				else
				{
					viewHolder.BindView(suggestion, game, checkForSameBet);
				}

				// The EV badge hides when there are selections and DataManager.checkForSameGame
				// matches this row's game against them. The all-games mode turns it back on below.
				if (selectedBets.Count > 0 && DataManager.Manager.checkForSameGame(suggestion.game, selectedBets))
				{
					viewHolder.ev_percent.Visibility = ViewStates.Gone;
				}
				else
				{
					viewHolder.ev_percent.Visibility = ViewStates.Visible;
				}

				if (isAllGames)
				{
					viewHolder.ev_percent.Visibility = ViewStates.Visible;
				}
				// The change badge appears only outside all-games and bet-slip modes, and only
				// under the same selection condition as above.
				if (!isAllGames && !isBetSlip && selectedBets.Count > 0 && DataManager.Manager.checkForSameGame(suggestion.game, selectedBets))
				{
					viewHolder.change_percent.Visibility = ViewStates.Visible;
				}
				else
				{
					viewHolder.change_percent.Visibility = ViewStates.Gone;
				}
				var firstProp = firstList?.Where(arg => arg.odds.id == suggestion.odds.id && arg.side.Equals(suggestion.side))?.ToList();
				if (firstProp != null && firstProp.Count > 0)
				{
					// Text is written only for a rise: 62 now against 55 in the baseline gives
					// "+7%". A fall or no change leaves the text untouched.
					if (suggestion.percent - firstProp[0].percent > 0)
					{
						viewHolder.change_percent.Text = "+" + (suggestion.percent - firstProp[0].percent).ToString() + "%";
					}
				}
				// A row that is itself already selected never shows the change badge.
				if(checkForSameBet)
				{
					viewHolder.change_percent.Visibility = ViewStates.Gone;
				}
				// Premium picks are narrowed to the adapter's game, then to this row's market id
				// and side.
				var studyProactForEvent = saoPremiumPicks.Where(arg => arg.market.event_id.Equals(game.id)).ToList().Where(arg => suggestion.odds.id.Equals(arg.market.id) && suggestion.side.Equals(arg.side))?.ToList();
				viewHolder.SetupExpertAnalysisView(studyProactForEvent, onExpertAnalysisClicked);

			}

		}
		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			// attachToRoot is false because RecyclerView adds the row view itself.
			var view = LayoutInflater.From(this.activity)?.Inflate(SharedParlayIQ.Resource.Layout.viewholder_parlay_pick, parent, false);
			return new ParlayPickViewHolder(view, activity, propSelectedListener);
		}

		/// <summary>
		/// Zero rows while no suggestions list is set.
		/// </summary>
		public override int ItemCount => suggestions?.Count ?? 0;
		/// <summary>
		/// Change against the baseline entry with the same odds id and side, e.g. 62 − 55 = 7.
		/// Returns -1 when the baseline has no such entry.
		/// </summary>
		public long getPercentChange(SAOParlayMarket prop)
		{
			var firstProp = firstList.Where(arg => arg.odds.id == prop.odds.id && arg.side.Equals(prop.side))?.ToList();
			if(firstProp != null && firstProp.Count > 0)
			{
				return prop.percent - firstProp[0].percent;
			}
			return -1;
		}
	}
}
