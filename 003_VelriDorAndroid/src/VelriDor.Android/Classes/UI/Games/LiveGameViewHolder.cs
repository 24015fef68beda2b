/*
 * Fills a list row's inherited views with a live game's status, scores, closing and live odds,
 * possession and score-versus-time progress bars. BindLiveGame is the entry point. It sets text
 * and visibility, then calls UpdateTotalProgress and UpdatePossession, and calls
 * UpdateRedZoneIndicator only for sport ids 1, 7 and 8. The sport id comes from
 * DataManager.Manager.PreferredSport, app-wide state shared by these methods. Binding also writes
 * default scores back into the game object it is given.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using Firebase.Crashlytics;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Games
{
    public class LiveGameViewHolder : GameViewHolder
    {
        /// <summary>
        /// Set only after the null check, so binding null keeps the previously bound game here.
        /// </summary>
        public SAOGame mGame { get; set; }

        public LiveGameViewHolder(View itemView, Activity activity, bool hasPremium) : base(itemView, activity, hasPremium)
        {
        }

        public void BindLiveGame(SAOGame game)
        {
            // A null game returns before any view is touched, so the row keeps whatever a previous
            // bind showed.
            if (game is null)
            {
                return;
            }

            mGame = game;

            picksLabel.Visibility = ViewStates.Invisible;
            freePicksLabel.Visibility = ViewStates.Invisible;
            favoriteStar.Visibility = ViewStates.Visible;

            liveOddsBorder.Visibility = ViewStates.Visible;
            liveOddsLabel.Visibility = ViewStates.Visible;

            closingTotal.Visibility = ViewStates.Visible;
            currentTotal.Visibility = ViewStates.Visible;
            homeClosingLineBg.Visibility = ViewStates.Visible;
            homeClosingLine.Visibility = ViewStates.Visible;
            homeClosingValue.Visibility = ViewStates.Visible;
            awayClosingLineBg.Visibility = ViewStates.Visible;
            awayClosingLine.Visibility = ViewStates.Visible;
            awayClosingValue.Visibility = ViewStates.Visible;

            // Null scores are replaced with 0 on the model object itself, so the score text and
            // GetCurrentTotalScore both see 0 instead of null.
            if(game.home is not null && (game.home.score is null))
                game.home.score = 0;
            if(game.away is not null && (game.away.score is null))
                game.away.score = 0;

            // Stays empty when status is null, so the time label is blank in that case.
            string formattedStatus = "";
            if (game?.status != null)
            {
                formattedStatus = DataManager.Manager.getGameStatus(game.status);
            }
            String gameTime = formattedStatus;

            if(game != null && game.status?.state != null)
            {
                // The state check ignores case. If getGameStatus returned X and the state is
                // "Suspended", the label becomes "SUSPENDED X".
                if(game.status.state.ToLower().Equals("delayed") || game.status.state.ToLower().Equals("suspended"))
                {
                    formattedStatus = game.status.state.ToUpper() + " " + formattedStatus;
                    gameTime = formattedStatus;
                }
            }
            if(DataManager.Manager.PreferredSport.Id == 1 || DataManager.Manager.PreferredSport.Id == 7)
            {
                if(game.status != null)
                {
                    // For sports 1 and 7 the label becomes status, territory and yardline joined
                    // by spaces, ending in a space. Null parts concatenate as empty text.
                    gameTime = formattedStatus + " " + game.status.territory + " " + game.status.yardline + " ";
                }
            }
            mGameTime.Text = gameTime;
            // The channel text is assigned below, but the view stays Gone within this method.
            channel.Visibility = ViewStates.Gone;
            if(game?.channel != null)
            {
                channel.Text = game.channel;
            }

            // A missing team gives null text, since the null-conditional call yields null.
            mHomeScore.Text = game.home?.score.ToString();
            mAwayScore.Text = game.away?.score.ToString();
            mHomeScore.Visibility = ViewStates.Visible;
            mAwayScore.Visibility = ViewStates.Visible;
            mHomeScore.SetTextColor(Utils.GetColor(Resource.Color.gray_50));
            mAwayScore.SetTextColor(Utils.GetColor(Resource.Color.gray_50));

            mHomeCity.SetTextColor(Utils.GetColor(Resource.Color.gray_50));
            mAwayCity.SetTextColor(Utils.GetColor(Resource.Color.gray_50));
            mHomeTeam.SetTextColor(Utils.GetColor(Resource.Color.gray_50));
            mAwayTeam.SetTextColor(Utils.GetColor(Resource.Color.gray_50));

            // The last-update line shows only for non-empty text; otherwise it collapses to Gone.
            if (game.last != null && !game.last.Equals(null) && !string.IsNullOrEmpty(game.last))
            {
                latestUpdate.Visibility = ViewStates.Visible;
                latestUpdate.Text = game.last;
            }
            else
            {
                latestUpdate.Visibility = ViewStates.Gone;
            }

            homeClosingLine.Visibility = ViewStates.Visible;
            homeClosingValue.Visibility = ViewStates.Visible;
            awayClosingLine.Visibility = ViewStates.Visible;
            awayClosingValue.Visibility = ViewStates.Visible;

            // Closing spread: the favorite side gets "-" and the other side "+". For example,
            // value 3.5 with favorite "away" gives away "-3.5" and home "+3.5". Any other favorite
            // result, including null, treats home as the favorite. Prices are shown per side
            // unchanged.
            if (game.odds?.current?.spread != null)
            {
                if(DataManager.Manager.getFavorite(game.odds?.current.spread) != null)
                {
                    if (DataManager.Manager.getFavorite(game.odds?.current.spread).Equals("away"))
                    {
                        awayClosingLine.Text = "-" + game.odds.current.spread.value.ToString();
                        awayClosingValue.Text = game.odds.current.spread.away.ToString();
                        homeClosingLine.Text = "+" + game.odds.current.spread.value.ToString();
                        homeClosingValue.Text = game.odds.current.spread.home.ToString();
                    }
                    else
                    {
                        awayClosingLine.Text = "+" + game.odds.current.spread.value.ToString();
                        homeClosingLine.Text = "-" + game.odds.current.spread.value.ToString();
                        awayClosingValue.Text = game.odds.current.spread.away.ToString();
                        homeClosingValue.Text = game.odds.current.spread.home.ToString();
                    }
                }
                else
                {
                    awayClosingLine.Text = "+" + game.odds.current.spread.value.ToString();
                    homeClosingLine.Text = "-" + game.odds.current.spread.value.ToString();
                    awayClosingValue.Text = game.odds.current.spread.away.ToString();
                    homeClosingValue.Text = game.odds.current.spread.home.ToString();
                }
                
            }

            if(game.odds?.live?.spread is not null)
            {
                // The live spread uses the unqualified getFavorite on the whole live odds object,
                // not DataManager's version on the spread. The sign rule is the same: the favorite
                // gets "-", and home is the default favorite.
                if (getFavorite(game.odds?.live) != null)
                {
                    if (getFavorite(game?.odds?.live).Equals("away"))
                    {
                        homeSpreadProp.Text = "+" + game.odds.live.spread.value.ToString();
                        awaySpreadProp.Text = "-" + game.odds.live.spread.value.ToString();
                        homeSpreadValue.Text = game.odds.live.spread.home.ToString();
                        awaySpreadValue.Text = game.odds.live.spread.away.ToString();
                    }
                    else
                    {
                        homeSpreadProp.Text = "-" + game.odds.live.spread.value.ToString();
                        awaySpreadProp.Text = "+" + game.odds.live.spread.value.ToString();
                        homeSpreadValue.Text = game.odds.live.spread.home.ToString();
                        awaySpreadValue.Text = game.odds.live.spread.away.ToString();
                    }
                }
                else
                {
                    homeSpreadProp.Text = "-" + game.odds.live.spread.value.ToString();
                    awaySpreadProp.Text = "+" + game.odds.live.spread.value.ToString();
                    homeSpreadValue.Text = game.odds.live.spread.home.ToString();
                    awaySpreadValue.Text = game.odds.live.spread.away.ToString();
                }

            }
            
            if(game.odds?.live?.total is not null)
            {
                // Both total labels show the same line with a prefix. For example, 47.5 gives
                // "u47.5" and "o47.5", with the under and over prices in the value views.
                underProp.Text = "u" + game.odds.live.total.value.ToString();
                overProp.Text = "o" + game.odds.live.total.value.ToString();
                underValue.Text = game.odds.live.total.under.ToString();
                overValue.Text = game.odds.live.total.over.ToString();
            }
            

            // moneyline
            if (game.odds?.live?.moneyline?.home is not null)
            {
            // The block is entered on a non-null home moneyline, but away is read as well.
            // Positive odds get a "+" prefix, so 150 gives "+150". Zero and negative values print
            // as they are, so -170 gives "-170". The value label reads "ML".
            awayMlValue.Text = "";
            if (game.odds.live.moneyline.away > 0)
            {
                awayMlValue.Visibility = ViewStates.Visible;
                awayMlProp.Text = "+" + game.odds.live.moneyline.away;
                awayMlValue.Text = "ML";
            }
            else
            {
                awayMlValue.Visibility = ViewStates.Visible;
                awayMlProp.Text = (game.odds.live.moneyline.away).ToString() ?? "";
                awayMlValue.Text = "ML";
            }

            homeMlValue.Text = "";
            if (game.odds.live.moneyline.home > 0)
            {
                homeMlValue.Visibility = ViewStates.Visible;
                homeMlProp.Text = "+" + game.odds.live.moneyline.home;
                homeMlValue.Text = "ML";
            }
            else
            {
                homeMlValue.Visibility = ViewStates.Visible;
                homeMlProp.Text = (game.odds.live.moneyline.home).ToString() ?? "";
                homeMlValue.Text = "ML";
            }
            }

            // progress bars

            UpdateTotalProgress(game);
            // UpdateTotalProgress runs for every sport. UpdatePossession does its own sport check
            // and returns early outside ids 1, 7 and 8.
            UpdatePossession(game);

            // Only sport ids 1, 7 and 8 reach the red zone update.
            if (DataManager.Manager.PreferredSport.Id != 1 && DataManager.Manager.PreferredSport.Id != 7 && DataManager.Manager.PreferredSport.Id != 8) return;

            // football & college football
            UpdateRedZoneIndicator(game);
        }
        

        private void UpdateRedZoneIndicator(SAOGame game)
        {
            if (game is null)
            {
                redZoneIndicator.Visibility = ViewStates.Gone;
                return;
            }

            if (game.status?.redzone is null)
            {
                redZoneIndicator.Visibility = ViewStates.Gone;
            }
            else
            {
                redZoneIndicator.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Builds the status text followed by the channel. The status span is bold in one parsed
        /// color and the channel span bold in another, split at status.Length. An empty status
        /// gives zero-length status spans. A Java exception returns the string with whatever spans
        /// were already set.
        /// </summary>
        private SpannableString? GetGameText(String status, String channel)
        {
            var gameTime = status + channel;
            var spannableTest = new SpannableString(gameTime);

            try
            {
                spannableTest.SetSpan(new ForegroundColorSpan(Color.ParseColor("#F04444")), 0, status.Length,
                    SpanTypes.ExclusiveExclusive);
                spannableTest.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, status.Length,
                    SpanTypes.ExclusiveExclusive);

                spannableTest.SetSpan(new ForegroundColorSpan(Color.ParseColor("#a1a9b3")), status.Length,
                    gameTime.Length,
                    SpanTypes.ExclusiveExclusive);
                spannableTest.SetSpan(new StyleSpan(TypefaceStyle.Bold), status.Length, gameTime.Length,
                    SpanTypes.ExclusiveExclusive);
                return spannableTest;
            }
            catch (Java.Lang.Exception)
            {
                return spannableTest;
            }
        }

        /// <summary>
        /// For sports other than 1, 7 and 8 the method returns without touching either indicator,
        /// so a recycled row keeps its earlier state.
        /// </summary>
        private void UpdatePossession(SAOGame? game)
        {
            if (DataManager.Manager.PreferredSport.Id != 1 && DataManager.Manager.PreferredSport.Id != 7 &&
                DataManager.Manager.PreferredSport.Id != 8) return;

            if (game != null && game.status?.possession != null)
            {
                // The possession value is matched against team hashtags, away first. A value
                // matching neither team hides both indicators.
                if (game.status.possession.Equals(game.away?.hashtag))
                {
                    awayPossessionIndicator.Visibility = ViewStates.Visible;
                    homePossessionIndicator.Visibility = ViewStates.Gone;
                }
                else if (game.status.possession.Equals(game.home?.hashtag))
                {
                    awayPossessionIndicator.Visibility = ViewStates.Gone;
                    homePossessionIndicator.Visibility = ViewStates.Visible;
                }
                else
                {
                    awayPossessionIndicator.Visibility = ViewStates.Gone;
                    homePossessionIndicator.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                awayPossessionIndicator.Visibility = ViewStates.Gone;
                homePossessionIndicator.Visibility = ViewStates.Gone;
            }
        }


        private void UpdateTotalProgress(SAOGame game)
        {
            // Without a closing total the method returns before touching the bars or totals,
            // leaving whatever the row showed before.
            if (game?.odds?.current?.total == null)
                return;
            
            double closingTotalScore = game.odds.current.total.value;
            FirebaseCrashlytics.Instance.Log("closingTotalScore: " + closingTotalScore);
            int currentTotalScore = GetCurrentTotalScore(game);
            FirebaseCrashlytics.Instance.Log("currentTotalScore: " + currentTotalScore);
            
            int currentProgress = 0;
            int avgProgress = 0;
            const int length = 100;
            var progress = game.progress;
            // Example: closing total 50.5, current score 30, progress 0.5. The elapsed bar is 50,
            // and the score bar is (int)(30 / 50.5 * 100) = 59. Progress at or below 0 leaves both
            // at 0. Progress of 1 or more pins the elapsed bar at 100. The score bar is not capped
            // and can exceed 100.
            if (progress > 0.0 && progress < 1.0)
            {
                avgProgress = (int)(progress * length);
                currentProgress = (int)((currentTotalScore / closingTotalScore) * length);
            }
            else if (progress >= 1.0)
            {
                avgProgress = length;
                currentProgress = (int)((currentTotalScore / closingTotalScore) * length);
            }

            // Bar widths are in dp, so a progress of 100 means 100dp wide. Both bars are 6dp tall.
            var barHeight = (int)Utils.ConvertDpToPx(progressView.Context, 6);
            
            var progressBarLayoutParams = new FrameLayout.LayoutParams((int)Utils.ConvertDpToPx(progressView.Context, currentProgress), barHeight);
            var propBarLayoutParams = new FrameLayout.LayoutParams((int)Utils.ConvertDpToPx(progressView.Context, avgProgress), barHeight);
            
            // propProgressBar gets the score-ratio width and gameProgressBar the elapsed-time
            // width, despite the variable names.
            propProgressBar.LayoutParameters = progressBarLayoutParams;
            gameProgressBar.LayoutParameters = propBarLayoutParams;
            
            propProgressBar.Visibility = ViewStates.Visible;
            gameProgressBar.Visibility = ViewStates.Visible;
            
            // When the score bar is shorter than the elapsed bar, both bars switch to the _over
            // drawables. Equal or longer uses the plain drawables.
            if (currentProgress < avgProgress)
            {
                closingTotal.Visibility = ViewStates.Visible;
                gameProgressBar.SetBackgroundResource(Resource.Drawable.game_progress_bar_background_over);
                propProgressBar.SetBackgroundResource(Resource.Drawable.prop_progress_bar_background_over);
            }
            else
            {
                gameProgressBar.SetBackgroundResource(Resource.Drawable.game_progress_bar_background);
                propProgressBar.SetBackgroundResource(Resource.Drawable.prop_progress_bar_background);
            }
            // For example, a closing total of 50.5 shows "O/U 50.5" next to the integer current
            // total.
            closingTotal.Text = "O/U " + closingTotalScore;
            currentTotal.Text = currentTotalScore.ToString();
            if (progressView != null) progressView.Visibility = ViewStates.Visible;
            if (propProgressBar != null) propProgressBar.Visibility = ViewStates.Visible;
            if (gameProgressBar != null) gameProgressBar.Visibility = ViewStates.Visible;
        }
        
        /// <summary>
        /// Multiplies progress by the measured view width in pixels. A null view gives null, and a
        /// view not yet laid out gives 0.
        /// </summary>
        private double? GetAvgProgress(double progress)
        {
            var avgProgress = progress;
            var barLength = progressView?.Width;
            
            double? gameMiles = barLength;
            return avgProgress * gameMiles;
        }

        /// <summary>
        /// Scales the score-to-closing-total ratio by barLength. A score of 0 is forced to 0
        /// explicitly. For example, 30 over 60 with barLength 200 gives 100.
        /// </summary>
        private static double GetCurrentProgress(int currentTotalScore, double closingTotalScore, float barLength)
        {
            var progress = currentTotalScore / closingTotalScore * barLength;
            if (currentTotalScore == 0)
            {
                progress = 0;
            }

            return progress;
        }

        /// <summary>
        /// Sums the scores only when both are present, otherwise returns 0. For example, 21 and 14
        /// give 35. BindLiveGame has already replaced null scores with 0 for teams that exist, so
        /// the sum is taken whenever both teams are present.
        /// </summary>
        private static int GetCurrentTotalScore(SAOGame game)
        {
            int currentTotalScore = 0;
            if (game.home?.score != null &&
                game.away?.score != null)
            {
                var homeScore = game.home?.score;
                var awayScore = game.away?.score;
                long? totalScore = homeScore + awayScore;
                currentTotalScore = (int)totalScore;
            }
            return currentTotalScore;
        }
    }
}
