/*
 * Draws one leaderboard row for a golfer: a two-line name, a headshot, the best price across books
 * with that book's logo, the position with its score, and the round progress. The best price comes
 * from DataManager.getBestGolfOdds, run over the golfer's comparison and the book dictionary.
 * Round progress comes from getRound, which counts the rounds that have a positive score.
 */
using Android.App;
using Android.Graphics;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using Java.Util;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using System.Collections.Generic;

namespace VelriDor.Android.Classes.UI.Games
{
    public class GolfScoresViewHolder : RecyclerView.ViewHolder
    {
        private ImageView headshot;
        private TextView name;
        private TextView bestOdds;
        private ImageView bestBook;
        private TextView thru;
        private TextView score;
        private ISport sport;
        private Activity activity;

        public GolfScoresViewHolder(Activity activity, global::Android.Views.View itemView, ISport sport) : base(itemView)
        {
            this.activity = activity;
            this.sport = sport;
            name = itemView.FindViewById<TextView>(Resource.Id.name);
            headshot = itemView.FindViewById<ImageView>(Resource.Id.headshot);
            bestOdds = itemView.FindViewById<TextView>(Resource.Id.best_odds);
            thru = itemView.FindViewById<TextView>(Resource.Id.thru);
            score = itemView.FindViewById<TextView>(Resource.Id.score);
            bestBook = itemView.FindViewById<ImageView>(Resource.Id.bestBook);
        }

        public void BindData(SAOGolfOddsObject saoGolfOddsObject, Dictionary<string, SAOBookObject> golfBooks)
        {


            name.Text = saoGolfOddsObject.player.first_name + "\n" + saoGolfOddsObject.player.last_name;
            var sportType = "pga";
            // The image sport key is "pga" only when the sport's Id is 6. Any other Id uses the
            // sport's lowercased hashtag, and a null sport gives a null key.
            if (sport?.Id != 6)
            {
                sportType = sport?.Hashtag.ToLower();
            }
            var url = PlayerUtils.GetPlayerImageURL(sportType, saoGolfOddsObject.player?.xml_id);
            Glide.With(activity).Load(url)
                .CircleCrop()
                .Placeholder(Resource.Drawable.placeholder_player_512)
                .Into(headshot);

            var bestOddsPair = DataManager.Manager.getBestGolfOdds(saoGolfOddsObject.comparison, golfBooks);
            // Positive best prices get a plus sign, so 250 prints "+250". A negative price such as
            // -110 prints as is, and a missing pair or price leaves the text empty.
            if (bestOddsPair != null && bestOddsPair.bestodds?.over > 0)
            {
                bestOdds.Text = "+" + bestOddsPair?.bestodds?.over;
            }
            else
            {
                bestOdds.Text = bestOddsPair?.bestodds?.over?.ToString() ?? "";
            }

            Glide.With(activity).Load(bestOddsPair?.bestbook.Value?.icon).Into(bestBook);
            if (bestOddsPair?.bestbook.Value?.color != null)
            {
                bestBook.SetBackgroundColor(Color.ParseColor(bestOddsPair?.bestbook.Value?.color));
            }

            if (saoGolfOddsObject?.current?.rank != null && saoGolfOddsObject?.current?.score != null)
            {
                var playersScore = "";
                // A score of 0 shows as "E", and other scores print their number. The row then
                // reads the getRankEnding text for the rank followed by, say, " (-4)" or " (E)".
                if (saoGolfOddsObject?.current?.score == 0)
                {
                    playersScore = "E";
                }
                else
                {
                    playersScore = saoGolfOddsObject?.current?.score.ToString();
                }

                score.Text = DataManager.Manager.getRankEnding(saoGolfOddsObject.current.rank.Value)
                    + $" ({playersScore})";
            }
            else
            {
                score.Text = "";
            }

            if (saoGolfOddsObject?.current?.rounds?.Count > 0)
            {
                // The text is "R", then the count of scored rounds, then the status, or "F" when
                // the status is null. For example, rounds scored 70, 68, 0 give "R2 F".
                thru.Text = "R" + getRound(saoGolfOddsObject?.current?.rounds) + " " +  (saoGolfOddsObject?.current?.status ?? "F");
            }
            else
            {
                thru.Text = "";
            }

        }

        /// <summary>
        /// Counts the rounds whose score is above zero. It returns "" for a null list or when no
        /// round qualifies, and the row then shows just "R" followed by a space and the status.
        /// </summary>
        private string getRound(List<SAOGolfRoundsObject> rounds)
        {
            if (rounds == null)
            {
                return "";
            }
            var round = 0;
            for (int i = 0; i < rounds.Count; i++)
            {
                if (rounds[i].score > 0)
                {
                    round++;
                }
            }

            if (round == 0)
            {
                return "";
            }
            return round.ToString();
        }


    }

}
