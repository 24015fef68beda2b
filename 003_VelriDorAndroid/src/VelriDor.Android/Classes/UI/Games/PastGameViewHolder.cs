/*
 * Fills a recycled game row with a game's final state. It hides the closing-line views, shows the
 * kick-off time with the upper-cased status, and prints both scores. It colours each side by which
 * one scored more, then marks the winning side of the spread, the total and the moneyline from the
 * game's current odds. BindPastGame is called by the adapter after it has set mGame to the same
 * game and run the shared BindGame, so reads of mGame and of the game argument see one object.
 * UpdateGame and BindChanges form a second path: UpdateGame stores fresh scores and odds on
 * mGame.changes, and BindChanges writes them to the score views on the main thread.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Games
{
    public class PastGameViewHolder : GameViewHolder
    {
        /// <summary>
        /// All view lookups and premium handling come from GameViewHolder; this holder adds nothing
        /// at construction.
        /// </summary>
        public PastGameViewHolder(View itemView, Activity activity, bool hasPremium) : base(itemView, activity, hasPremium)
        {
            
        }

        /// <summary>
        /// Every view this method does not touch keeps whatever an earlier bind of this recycled
        /// holder left in it, so each branch sets visibility explicitly where it can.
        /// </summary>
        public void BindPastGame(SAOGame game)
        {
            // With no game the row keeps its previous content.
            if (game == null)
            {
                return;
            }
            
            favoriteStar.Visibility = ViewStates.Visible;
            picksLabel.Visibility = ViewStates.Gone;
            
            // All closing-line views for both teams are hidden on a past row.
            awayClosingLine.Visibility = ViewStates.Gone;
            awayClosingValue.Visibility = ViewStates.Gone;

            awayClosingLineBg.Visibility = ViewStates.Gone;
            awayClosingLine.Visibility = ViewStates.Gone;
            awayClosingValue.Visibility = ViewStates.Gone;
            
            homeClosingLine.Visibility = ViewStates.Gone;
            homeClosingValue.Visibility = ViewStates.Gone;
            homeClosingLineBg.Visibility = ViewStates.Gone;
            
            // The date is a Unix timestamp. The format gives abbreviated day, 12-hour time and
            // AM/PM, for example "Sun 1:05 PM", followed by " · " and the upper-cased state.
            // game.status and its state must be non-null or this throws.
            var gameTimeText = UnixTimeStampToDateTime(game.date).ToString("ddd h:mm tt") + " · " + game.status.state.ToUpper();

            mGameTime.SetText(gameTimeText, TextView.BufferType.Normal);
            channel.Visibility = ViewStates.Gone;
            // Concatenating with "" turns the scores into text. game.home and game.away must be
            // non-null here and in all the odds checks below.
            mHomeScore.SetText("" + game.home.score, TextView.BufferType.Normal);
            mAwayScore.SetText("" + game.away.score, TextView.BufferType.Normal);
            
            // The combined score, compared later against the total line to decide over or under.
            var pastTotal = game.home.score + game.away.score;

            // The side with more points gets colour resource 2131099761 on score, city and team
            // name, and the other side gets 2131099758. Equal scores give both sides 2131099761.
            // If mGame is null, both lifted scores are null and compare equal, so the tie
            // colouring is used.
            if (mGame?.home?.score > mGame?.away?.score)
            {
                mHomeScore.SetTextColor(Utils.GetColor(2131099761));
                mAwayScore.SetTextColor(Utils.GetColor(2131099758));

                mHomeCity.SetTextColor(Utils.GetColor(2131099761));
                mAwayCity.SetTextColor(Utils.GetColor(2131099758));
                
                mHomeTeam.SetTextColor(Utils.GetColor(2131099761));
                mAwayTeam.SetTextColor(Utils.GetColor(2131099758));
            }
            else if (mGame?.home?.score == mGame?.away?.score)
            {
                mHomeScore.SetTextColor(Utils.GetColor(2131099761));
                mAwayScore.SetTextColor(Utils.GetColor(2131099761));

                mHomeCity.SetTextColor(Utils.GetColor(2131099761));
                mAwayCity.SetTextColor(Utils.GetColor(2131099761));
                
                mHomeTeam.SetTextColor(Utils.GetColor(2131099761));
                mAwayTeam.SetTextColor(Utils.GetColor(2131099761));
            }
            else
            {
                mHomeScore.SetTextColor(Utils.GetColor(2131099758));
                mAwayScore.SetTextColor(Utils.GetColor(2131099761));

                mHomeCity.SetTextColor(Utils.GetColor(2131099758));
                mAwayCity.SetTextColor(Utils.GetColor(2131099761));
                
                mHomeTeam.SetTextColor(Utils.GetColor(2131099758));
                mAwayTeam.SetTextColor(Utils.GetColor(2131099761));
            }
            
            // Spread markers and labels are set only when a current spread exists; otherwise they
            // keep their earlier state.
            if (game.odds?.current?.spread != null)
            {
                // getFavorite comes from the base holder; a null result falls to the last branch,
                // and any non-null value other than "away" takes the home-favourite branch.
                if (getFavorite(game.odds?.current) != null)
                {
                    if (getFavorite(game.odds?.current).Equals("away"))
                    {
                        // The away favourite covers if its score minus the spread beats the home
                        // score. Example: away 24, home 20, spread 3 gives 21 > 20, so the away
                        // marker shows. With 23 to 20 it is 20 == 20, a push, and both markers
                        // hide.
                        var labelAwayTest = game.away.score - game.odds.current.spread.value;
                        var labelHomeTest = game.home.score;

                        if (labelAwayTest > labelHomeTest)
                        {
                            awaySpreadWinner.Visibility = ViewStates.Visible;
                            homeSpreadWinner.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            if (labelAwayTest == labelHomeTest)
                            {
                                awaySpreadWinner.Visibility = ViewStates.Gone;
                                homeSpreadWinner.Visibility = ViewStates.Gone;
                            }
                            else
                            {
                                awaySpreadWinner.Visibility = ViewStates.Gone;
                                homeSpreadWinner.Visibility = ViewStates.Visible;
                            }
                        }
                        
                        // The favourite's line is shown with "-" and the underdog's with "+", both
                        // using the same spread value.
                        homeSpreadProp.Text = "+" + game.odds.current.spread.value;
                        awaySpreadProp.Text = "-" + game.odds.current.spread.value;
                        homeSpreadValue.Text = "" + game.odds.current.spread.home;
                        awaySpreadValue.Text = "" + game.odds.current.spread.away;
                    }
                    else
                    {
                        // Despite the variable names, this tests the home side: home score minus
                        // spread against away score. Example: home 27, away 20, spread 7.5 gives
                        // 19.5 < 20, so the away marker shows.
                        var labelAwayTest = game.home.score - game.odds.current.spread.value;
                        var labelHomeTest = game.away.score;

                        if (labelAwayTest > labelHomeTest)
                        {
                            awaySpreadWinner.Visibility = ViewStates.Gone;
                            homeSpreadWinner.Visibility = ViewStates.Visible;
                        }
                        else 
                        {
                            if (labelAwayTest == labelHomeTest)
                            {
                                awaySpreadWinner.Visibility = ViewStates.Gone;
                                homeSpreadWinner.Visibility = ViewStates.Gone;
                            }
                            else
                            {
                                awaySpreadWinner.Visibility = ViewStates.Visible;
                                homeSpreadWinner.Visibility = ViewStates.Gone;
                            }
                        }

                        homeSpreadProp.Text = "-" + game.odds.current.spread.value;
                        awaySpreadProp.Text = "+" + game.odds.current.spread.value;
                        homeSpreadValue.Text = "" + game.odds.current.spread.home;
                        awaySpreadValue.Text = "" + game.odds.current.spread.away;
                    }
                }
                else
                {
                    // With no favourite, the spread is applied to the home side exactly as in the
                    // home-favourite branch, with the same labels.
                    var labelAwayTest = game.home.score - game.odds.current.spread.value;
                    var labelHomeTest = game.away.score;

                    if (labelAwayTest > labelHomeTest)
                    {
                        awaySpreadWinner.Visibility = ViewStates.Gone;
                        homeSpreadWinner.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        var labelAwayTest2 = game.home.score - game.odds.current.spread.value;
                        var labelHomeTest2 = game.away.score;

                        if (labelAwayTest2 == labelHomeTest2)
                        {
                            awaySpreadWinner.Visibility = ViewStates.Gone;
                            homeSpreadWinner.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            awaySpreadWinner.Visibility = ViewStates.Visible;
                            homeSpreadWinner.Visibility = ViewStates.Gone;
                        }
                    }

                    homeSpreadProp.Text = "-" + game.odds.current.spread.value;
                    awaySpreadProp.Text = "+" + game.odds.current.spread.value;
                    homeSpreadValue.Text = "" + game.odds.current.spread.home;
                    awaySpreadValue.Text = "" + game.odds.current.spread.away;
                }
            }

            // The total line is shown as "u" and "o" plus its value, with the prices for each
            // side.
            if (game.odds?.current?.total != null)
            {
                underProp.Text = "u" + game.odds.current.total.value;
                overProp.Text = "o" + game.odds.current.total.value;
                underValue.Text = "" + game.odds.current.total.under;
                overValue.Text = "" + game.odds.current.total.over;

                if (pastTotal > game.odds.current.total.value)
                {
                    overWinner.Visibility = ViewStates.Visible;
                    underWinner.Visibility = ViewStates.Gone;
                }
                else
                {
                    overWinner.Visibility = ViewStates.Gone;
                    underWinner.Visibility = pastTotal < game.odds.current.total.value ? ViewStates.Visible : ViewStates.Gone;
                }
            }
            
            // On equal scores neither moneyline marker is assigned in this block.
            if (game.odds?.current?.moneyline != null)
            {
                if (game.home.score > game.away.score)
                {
                    homeMlWinner.Visibility = ViewStates.Visible;
                    awayMlWinner.Visibility = ViewStates.Gone;
                }
                else if (game.away.score > game.home.score)
                {
                    homeMlWinner.Visibility = ViewStates.Gone;
                    awayMlWinner.Visibility = ViewStates.Visible;
                }
                
                // Positive prices get an explicit "+" and others print as is. For example, 150
                // becomes "+150", -170 stays "-170" and 0 stays "0". Both branches show the "ML"
                // caption.
                homeMlValue.Text = "";
                if (game.odds.current.moneyline.home > 0)
                {
                    homeMlValue.Visibility = ViewStates.Visible;
                    homeMlProp.Text = "+" + game.odds.current.moneyline.home;
                    homeMlValue.Text = "ML";
                }
                else
                {
                    homeMlValue.Visibility = ViewStates.Visible;
                    homeMlProp.Text = "" + game.odds.current.moneyline.home;
                    homeMlValue.Text = "ML";
                }

                // Same formatting for the away moneyline.
                awayMlValue.Text = "";
                if (game.odds.current.moneyline.away > 0)
                {
                    awayMlValue.Visibility = ViewStates.Visible;
                    awayMlProp.Text = "+" + game.odds.current.moneyline.away;
                    awayMlValue.Text = "ML";
                }
                else
                {
                    awayMlValue.Visibility = ViewStates.Visible;
                    awayMlProp.Text = "" + game.odds.current.moneyline.away;
                    awayMlValue.Text = "ML";
                }
            }
        }

        /// <summary>
        /// Rewrites a score view only when the incoming score differs from mGame's. A null changes
        /// object or team yields null, and "" + null writes an empty string.
        /// </summary>
        private void BindChanges(SAOChanges changes)
        {
            if (mGame?.home?.score != changes?.home?.score)
            {
                mHomeScore.Text = "" + changes?.home?.score;
            }

            if (mGame?.away?.score != changes?.away?.score)
            {
                mAwayScore.Text = "" + changes?.away?.score;
            }
        }

        /// <summary>
        /// mGame and updatedGame must be non-null. Updates for a different game id are ignored so a
        /// recycled holder does not show another game's score.
        /// </summary>
        private void UpdateGame(SAOGame updatedGame)
        {
            if (mGame.id != updatedGame.id)
            {
                return;
            }

            // Holds references to the updated teams and odds on mGame for BindChanges to read.
            mGame.changes = new SAOChanges
            {
                away = updatedGame.away,
                home = updatedGame.home,
                odds = updatedGame.odds
            };
           
            // View changes are posted to the main looper because Android views may only be touched
            // on the UI thread. The lambda reads mGame.changes when it runs, so a later update
            // that arrives first is the one shown.
            new Handler(Looper.MainLooper).Post(() =>
            {
                BindChanges(mGame.changes);
            });
        }

        /// <summary>
        /// Styles one view as winning and one as losing in a single call.
        /// </summary>
        private void SetBetTextViews(TextView winner, TextView loser)
        {
            SetWinningBetTextViews(winner);
            SetLosingBetTextViews(loser);
        }

        /// <summary>
        /// The winning style is black bold text on the green rounded background.
        /// </summary>
        private void SetWinningBetTextViews(TextView tv)
        {
            tv.SetTextColor(Color.Black);
            tv.SetBackgroundResource(Resource.Drawable.green_rounded_corner_rectangle);
            tv.SetTypeface(Typeface.Default, TypefaceStyle.Bold);
            
        }
        
        /// <summary>
        /// Colour resource 2131099831, the gray background and a normal weight reverse every
        /// property the winning style sets.
        /// </summary>
        private void SetLosingBetTextViews(TextView tv)
        {
            tv.SetTextColor(Utils.GetColor(2131099831));
            tv.SetBackgroundResource(Resource.Drawable.gray_rounded_corner_rectangle);
            tv.SetTypeface(Typeface.Default, TypefaceStyle.Normal);
        }
    }
}
