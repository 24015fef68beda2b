/*
 * Adapter for the list of parlay market suggestions. SetData swaps in the suggestions, the
 * selected bets and an optional game, then redraws every row. Each row is bound to one suggestion,
 * told whether it is already among the selected bets, and shown or denied two badges, ev_percent
 * and change_percent. Which badges appear depends on the mode flags and on
 * DataManager.Manager.checkForSameGame. firstList is the baseline for how far a suggestion's
 * percent has risen.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Views;

using AndroidX.RecyclerView.Widget;

using Firebase.Crashlytics;

using Java.Lang;

using JallaTra.Core.Models;

using static VelriDor.Android.ParlayMarketsFragment;

namespace VelriDor.Android
{
    public class ParlaySuggestionsAdapter : RecyclerView.Adapter
    {
        private Activity activity;

        private IParlayOddsSelected propSelectedListener;

        private List<SAOParlayMarket> suggestions = new List<SAOParlayMarket>();

        private SAOGame game;

        /// <summary>
        /// Baseline suggestions, matched by odds id and side, used for the percent change shown on
        /// rows and returned by getPercentChange.
        /// </summary>
        private List<SAOParlayMarket> firstList;

        private List<SAOParlayMarket> selectedBets = new List<SAOParlayMarket>();

        private bool isAllGames, isBetSlip;

        public ParlaySuggestionsAdapter(Activity activity, IParlayOddsSelected propSelectedListener,
                                        List<SAOParlayMarket> firstList, bool isAllGames, bool isBetSlip)
        {
            this.firstList = firstList;
            this.propSelectedListener = propSelectedListener;
            this.activity = activity;
            this.isAllGames = isAllGames;
            this.isBetSlip = isBetSlip;
        }

        /// <summary>
        /// The lists are stored by reference, not copied, and NotifyDataSetChanged rebinds all rows
        /// at once.
        /// </summary>
        public void SetData(List<SAOParlayMarket> saoSuggestions, List<SAOParlayMarket> selectedBets, SAOGame game)
        {
            this.selectedBets = selectedBets;
            this.suggestions = saoSuggestions;
            this.game = game;
            NotifyDataSetChanged();
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (!(holder is ParlaySuggestionViewHolder viewHolder))
            {
                return;
            }

            // Both badges start hidden so a recycled row drops badges from its last binding,
            // including when the early return below leaves the row unfilled.
            viewHolder.change_percent.Visibility = ViewStates.Gone;
            viewHolder.ev_percent.Visibility = ViewStates.Gone;
            try
            {
                if (position > suggestions.Count - 1)
                {
                    return;
                }
                var suggestion = suggestions[position];
                // True when a selected bet has the same odds id and side. A null selectedBets
                // turns the comparison into null > 0, which is false.
                var duplication = ((this.selectedBets?.Where(arg => arg.odds.id.Equals(suggestion.odds.id) && arg.side.Equals(suggestion.side))?.ToList())?.Count > 0);
                // The adapter's game wins when set. The suggestion's own game is used only when
                // the adapter has none.
                if (this.game == null && suggestion.game != null)
                {
                    viewHolder.BindView(suggestion, suggestion.game, duplication);
                }
                else
                {
                    viewHolder.BindView(suggestion, this.game, duplication);
                }
                if (selectedBets != null && selectedBets.Count > 0 && DataManager.Manager.checkForSameGame(suggestion.game, selectedBets))
                {
                    viewHolder.ev_percent.Visibility = ViewStates.Gone;
                }
                else
                {
                    viewHolder.ev_percent.Visibility = ViewStates.Visible;
                }
                if (this.isAllGames)
                {
                    viewHolder.ev_percent.Visibility = ViewStates.Visible;
                }
                // change_percent can show only outside the all-games and bet-slip modes, when bets
                // are selected and checkForSameGame returns true for this suggestion's game.
                if (!this.isAllGames && !this.isBetSlip)
                {
                    if (this.selectedBets?.Count > 0 )
                    {
                        if ( DataManager.Manager.checkForSameGame(suggestion.game, selectedBets))
                        {
                            viewHolder.change_percent.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            viewHolder.change_percent.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        viewHolder.change_percent.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    viewHolder.change_percent.Visibility = ViewStates.Gone;
                }

                List<SAOParlayMarket> list = this.firstList?.Where(arg => arg.odds.id == suggestion.odds.id && arg.side.Equals(suggestion.side))?.ToList();
                // Text is set only for a rise. A suggestion percent of 12 against a baseline of 9
                // makes the badge read "+3%".
                if (list != null && list.Count > 0 && suggestion.percent - list[0].percent > 0)
                {
                    viewHolder.change_percent.Text = "+" + (suggestion.percent - list[0].percent).ToString() + "%";
                }
                // A suggestion already among the selected bets never shows change_percent,
                // whatever the mode checks above decided.
                if(duplication)
                {
                    viewHolder.change_percent.Visibility = ViewStates.Gone;
                }
            }
            catch (System.ArgumentOutOfRangeException ex) 
            {
                // Logging happens only when position is a valid index, so the odds id can be read.
                // Other exception types are not caught here.
                if (suggestions.Count > position)
                {
                    FirebaseCrashlytics.Instance.Log("Suggestion: " + suggestions?[position]?.odds?.id);
                    FirebaseCrashlytics.Instance.RecordException(new Throwable(ex.Message));
                }
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new ParlaySuggestionViewHolder(LayoutInflater.From(activity)?.Inflate(SharedParlayIQ.Resource.Layout.viewholder_parlay_suggestion, parent, false), activity, this.propSelectedListener);
        }

        public override int ItemCount
        {
            get
            {
                return suggestions?.Count ?? 0;
            }
        }

        public long getPercentChange(SAOParlayMarket prop) 
        {
            // Uses the same match as OnBindViewHolder, and the first baseline entry wins. For
            // example, 12 against 9 gives 3, and a null or unmatched firstList gives -1.
            List<SAOParlayMarket> list = firstList?.Where(arg => arg.odds.id == prop.odds.id && arg.side.Equals(prop.side))?.ToList();
            if (list != null && list.Count > 0)
            {
                return prop.percent - list[0].percent;
            }
            return -1;
        }
    }
}
