/*
 * Fills a game row's views, inherited from GameViewHolder, for a game not yet started. The row
 * shows a time line with status or channel, the starting pitchers, and current spread, total and
 * moneyline odds. BindUpcomingGame writes each odds or pitcher field only when that data exists. A
 * reused row therefore keeps earlier text in any section the new game lacks. Scores are hidden and
 * team and city texts reset to the normal text color on every bind. SetPicksIcon switches the
 * free-picks label by icon name.
 */
using System;
using Android.App;
using Android;
using Android.Content;
using Android.Views;
using Android.Widget;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Games
{
    public class UpcomingGameViewHolder : GameViewHolder, ViewTreeObserver.IOnGlobalLayoutListener
    {
        public UpcomingGameViewHolder(View itemView, Activity activity, bool hasPremium) : base(itemView
            , activity, hasPremium)
        {
        }

        public void BindUpcomingGame(SAOGame game)
        {
            favoriteStar.Visibility = ViewStates.Visible;

            var time = UnixTimeStampToDateTime(game.date);
            // A missing status or state makes the chain null, and the ?? false treats that as not
            // postponed. Example: state "Postponed" gives a line like "Sat 6/05 7:05 PM ·
            // Postponed", with the state kept as written.
            if (game.status?.state?.ToLower().Equals("postponed") ?? false)
            {
                mGameTime.SetText(time.ToString("ddd M/dd h:mm tt") + " · " +
                                  game.status.state, (TextView.BufferType?)null);
            }
            else
            {
                // A delayed state is shown uppercased, e.g. "Delayed" becomes "… · DELAYED".
                if (game != null && game.status?.state != null && (game.status?.state.ToLower().Equals("delayed") ?? false))
                {
                    mGameTime.Text = time.ToString("ddd M/dd h:mm tt") + " · " + game.status.state.ToUpper();
                }
                else
                {
                    // Otherwise the uppercased channel follows the time. A null channel
                    // concatenates as empty, leaving the line ending in " · ".
                    mGameTime.SetText(time.ToString("ddd M/dd h:mm tt") + " · " + 
                                      game?.channel?.ToUpper(), (TextView.BufferType?)null);
                }
            }

            channel.Visibility = ViewStates.Visible;
            channel.Visibility = ViewStates.Gone;
            if (game?.channel != null  && game?.channel != null)
            {
                channel.Text = game.channel;
            }



            // No scores are shown for a game that has not started, and colors are reset because a
            // reused row may carry other colors.
            mHomeScore.Visibility = ViewStates.Gone;
            mAwayScore.Visibility = ViewStates.Gone;
            mHomeCity.SetTextColor(Utils.GetColor(Resource.Color.text));
            mAwayCity.SetTextColor(Utils.GetColor(Resource.Color.text));
            mHomeTeam.SetTextColor(Utils.GetColor(Resource.Color.text));
            mAwayTeam.SetTextColor(Utils.GetColor(Resource.Color.text));

            // The pitcher goes in parentheses after the hashtag, e.g. "NYY" and "Cole" give "NYY
            // (Cole)"; without a pitcher the city text is left untouched.
            if (game.away?.starting_pitcher?.last_name != null)
            {
                mAwayCity.Text = game.away.hashtag + " (" + game.away.starting_pitcher.last_name + ")";
            }

            if (game.home?.starting_pitcher?.last_name != null)
            {
                mHomeCity.Text = game.home.hashtag + " (" + game.home.starting_pitcher.last_name + ")";
            }

            // The sign is added as text in front of spread.value. When getFavorite returns "away",
            // home gets "+" and away gets "-", e.g. 1.5 gives home "+1.5" and away "-1.5". Any
            // other result, including null, gives home "-" and away "+". The prices are copied
            // unchanged in every case.
            if (game.odds?.current?.spread != null)
            {
                if (getFavorite(game.odds?.current) != null)
                {
                    if (getFavorite(game.odds?.current).Equals("away"))
                    {
                        homeSpreadProp.Text = "+" + game.odds.current.spread.value;
                        awaySpreadProp.Text = "-" + game.odds.current.spread.value;
                        homeSpreadValue.Text = game.odds.current.spread.home.ToString();
                        awaySpreadValue.Text = game.odds.current.spread.away.ToString();
                    }
                    else
                    {
                        homeSpreadProp.Text = "-" + game.odds.current.spread.value;
                        awaySpreadProp.Text = "+" + game.odds.current.spread.value;
                        homeSpreadValue.Text = game.odds.current.spread.home.ToString();
                        awaySpreadValue.Text = game.odds.current.spread.away.ToString();
                    }
                }
                else
                {
                    homeSpreadProp.Text = "-" + game.odds.current.spread.value;
                    awaySpreadProp.Text = "+" + game.odds.current.spread.value;
                    homeSpreadValue.Text = game.odds.current.spread.home.ToString();
                    awaySpreadValue.Text = game.odds.current.spread.away.ToString();
                }
            }

            if (game.odds?.current?.total != null)
            {
                // A total of 8.5 shows as "u8.5" and "o8.5", with the under and over prices in the
                // value fields.
                underProp.Text = "u" + game.odds.current.total.value;
                overProp.Text = "o" + game.odds.current.total.value;
                underValue.Text = game.odds.current.total.under.ToString();
                overValue.Text = game.odds.current.total.over.ToString();
            }
            

            if (game.odds?.current?.moneyline != null)
            {
                homeMlValue.Text = "";
                // Positive lines get an explicit "+", e.g. 150 gives "+150". Zero or negative
                // lines print as is, so -170 stays "-170" and 0 prints "0". The value field is
                // always labeled "ML".
                if (game.odds.current.moneyline.home > 0)
                {
                    homeMlValue.Visibility = ViewStates.Visible;
                    homeMlProp.Text = "+" + game.odds.current.moneyline.home;
                    homeMlValue.Text = "ML";
                }
                else
                {
                    homeMlValue.Visibility = ViewStates.Visible;
                    homeMlProp.Text = game.odds.current.moneyline.home + "";
                    homeMlValue.Text = "ML";
                }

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
                    awayMlProp.Text = game.odds.current.moneyline.away + "";
                    awayMlValue.Text = "ML";
                }
            }
        }

        public void SetPicksIcon(string iconUrl)
        {
            picksLabel.Visibility = ViewStates.Visible;
            // iconUrl must not be null, since Equals is called on it. Only "icon_free" shows the
            // free label; any other name collapses it to Gone. picksLabel ends Invisible in both
            // branches, so its space stays reserved.
            if (iconUrl.Equals("icon_free"))
            {
                picksLabel.Visibility = ViewStates.Invisible;
                freePicksLabel.Visibility = ViewStates.Visible;
            }
            else
            {
                picksLabel.Visibility = ViewStates.Invisible;
                freePicksLabel.Visibility = ViewStates.Gone;
            }
        }

        public void SetPicksLabel(string label)
        {
            picksLabel.Visibility = ViewStates.Visible;
        }

        public void OnGlobalLayout()
        {
            
        }
    }
}
