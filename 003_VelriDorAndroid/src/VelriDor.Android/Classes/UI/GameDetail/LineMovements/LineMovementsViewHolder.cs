/*
 * Binds one row of the line-movement history list: a timestamp, both teams' logos, names and flag
 * colors, and the spread, total and moneyline values of one movement set. The constructor looks up
 * each view once, and BindView fills them, turning each odds object into display text through the
 * small formatter methods. The holder is also the Glide listener for the home logo request, so the
 * outcome of that single load decides whether both logos or both painted flags are shown.
 */
using System;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using Bumptech.Glide.Load.Engine;
using Bumptech.Glide.Request;
using Bumptech.Glide.Request.Target;
using JallaTra.Core.Models;
using Android.Content.Res;
using Android.OS;
using Java.Lang;

namespace VelriDor.Android.Classes.UI.GameDetail.LineMovements
{
    public class LineMovementsViewHolder : RecyclerView.ViewHolder, IRequestListener
    {
        #region Properties

        private ImageView awayFlagMain;
        private ImageView awayFlagStripe;
        private ImageView homeFlagMain;
        private ImageView homeFlagStripe;
        private ImageView awayTeamLogo;
        private ImageView homeTeamLogo;
        private TextView awayTeamCity;
        private TextView awayTeamMascot;
        private TextView homeTeamCity;
        private TextView homeTeamMascot;
        private TextView dateAndTime;

        /// <summary>
        /// Public so code outside the holder can reach the odds text views directly.
        /// </summary>
        public TextView homeSpread;
        public TextView awaySpread;
        public TextView homeTotal;
        public TextView awayTotal;
        public TextView homeMoneyLine;
        public TextView awayMoneyLine;
        #endregion


        public LineMovementsViewHolder(View itemView) : base(itemView)
        {
            awayTeamLogo = itemView.FindViewById<ImageView>(Resource.Id.card_timeline_awayLogo);
            homeTeamLogo = itemView.FindViewById<ImageView>(Resource.Id.card_timeline_homeLogo);
            awayTeamCity = itemView.FindViewById<TextView>(Resource.Id.card_timeline_awayCity);
            awayTeamMascot = itemView.FindViewById<TextView>(Resource.Id.card_timeline_awayMascot);
            homeTeamCity = itemView.FindViewById<TextView>(Resource.Id.card_timeline_homeCity);
            homeTeamMascot = itemView.FindViewById<TextView>(Resource.Id.card_timeline_homeMascot);
            dateAndTime = itemView.FindViewById<TextView>(Resource.Id.card_timeline_dateAndTime);
            awayFlagMain = itemView.FindViewById<ImageView>(Resource.Id.card_timeline_awayFlagMain);
            awayFlagStripe = itemView.FindViewById<ImageView>(Resource.Id.card_timeline_awayFlagStripe);
            homeFlagMain = itemView.FindViewById<ImageView>(Resource.Id.card_timeline_homeFlagMain);
            homeFlagStripe = itemView.FindViewById<ImageView>(Resource.Id.card_timeline_homeFlagStripe);
            homeSpread = itemView.FindViewById<TextView>(Resource.Id.card_timeline_homeSpread);
            awaySpread = itemView.FindViewById<TextView>(Resource.Id.card_timeline_awaySpread);
            homeTotal = itemView.FindViewById<TextView>(Resource.Id.card_timeline_homeTotal);
            awayTotal = itemView.FindViewById<TextView>(Resource.Id.card_timeline_awayTotal);
            homeMoneyLine = itemView.FindViewById<TextView>(Resource.Id.card_timeline_homeML);
            awayMoneyLine = itemView.FindViewById<TextView>(Resource.Id.card_timeline_awayML);
        }


        public void BindView(SAOSet movement, SAOGame game)
        {
            // The row's timestamp comes from the moneyline's Unix time. Without it the date view
            // keeps whatever text it last held.
            if (movement != null && (movement.moneyline?.date.HasValue == true))
            {
                System.DateTime timeStamp = Utils.UnixTimeStampToDateTime(movement.moneyline.date.Value);
                // Formats as month/day followed by 12-hour time and the AM/PM marker.
                dateAndTime.Text = timeStamp.ToString("MM/dd h:mm tt");
            }

            Glide.With(ItemView.Context).
                Load(game.away.logo).
                Into(awayTeamLogo);

            // Only this request has the listener, so the home logo's result alone switches
            // visibility for both logos and all four flag images.
            Glide.With(ItemView.Context).
                Load(game.home.logo).
                Listener(this).
                Into(homeTeamLogo);

            if(game.away?.hashtag != null)
                awayTeamCity.SetText(game.away?.hashtag, TextView.BufferType.Normal);
            if (game.away?.mascot != null)
                awayTeamMascot.SetText(game.away?.mascot, TextView.BufferType.Normal);
            if (game.home?.hashtag != null)
                homeTeamCity.SetText(game.home?.hashtag, TextView.BufferType.Normal);
            if (game.home?.mascot != null)
                homeTeamMascot.SetText(game.home?.mascot, TextView.BufferType.Normal);

            SetAwayFlagColors(game.away?.colors);
            SetHomeFlagColors(game.home?.colors);

            // Each odds group is written only when present, so a missing group leaves that pair of
            // views with the text they showed before the holder was rebound.
            if (movement?.spread != null)
            {
                awaySpread.Text = SetAwayMovement(movement.spread);
                homeSpread.Text = SetHomeMovement(movement.spread);
            }

            if (movement?.moneyline != null)
            {
                awayMoneyLine.Text = SetAwayMoneyline(movement.moneyline);
                homeMoneyLine.Text = SetHomeMoneyline(movement.moneyline);
            }

            if (movement?.total != null)
            {
                awayTotal.Text = SetOverMovement(movement.total);
                // The over line goes to the away total view and the under line to the home total
                // view.
                homeTotal.Text = SetUnderMovement(movement.total);
            }
           
        }

        /// <summary>
        /// Prefixes "-" when getFavorite reports "away", "+" for any other non-null result, and
        /// nothing when it returns null. For example, an away favorite with value 3.5 and away odds
        /// -110 gives "-3.5" then "-110" on the next line. A value below 1 drops the number line
        /// and keeps only the sign and odds.
        /// </summary>
        private string SetAwayMovement(SAOOdds movementSpread)
        {
            string teamFavorite = "";
            if(((JallaTra.Core.Data.DataManager)DataManager.Manager).getFavorite(movementSpread) == null)
            {
                teamFavorite = "";
            }else 
                teamFavorite = ((JallaTra.Core.Data.DataManager)DataManager.Manager).getFavorite(movementSpread).Equals("away") ? "-" : "+";
            
            if(movementSpread.value < 1)
            {
                return teamFavorite + movementSpread.away;
            }
            
            return teamFavorite  + movementSpread.value + "\n" + movementSpread.away;
        }

        /// <summary>
        /// Mirrors SetAwayMovement, with "-" given when the favorite is "home".
        /// </summary>
        private string SetHomeMovement(SAOOdds movementSpread)
        {
            string teamFavorite = "";
            if (((JallaTra.Core.Data.DataManager)DataManager.Manager).getFavorite(movementSpread) == null)
            {
                teamFavorite = "";
            }
            else
                teamFavorite = ((JallaTra.Core.Data.DataManager)DataManager.Manager).getFavorite(movementSpread).Equals("home") ? "-" : "+";

            if (movementSpread.value < 1)
            {
                return teamFavorite + movementSpread.home;
            }

            return teamFavorite + movementSpread.value + "\n" + movementSpread.home;
        }

        /// <summary>
        /// Positive odds get an explicit "+", for example 150 becomes "+150". Zero or negative odds
        /// print as they are, so -120 stays "-120". A missing set or home value gives an empty
        /// string.
        /// </summary>
        private string SetHomeMoneyline(SAOOdds movementSpread)
        {
            if(movementSpread!=null && movementSpread.home!=null)
            {
                if (movementSpread.home > 0)
                    return "+" + movementSpread.home;
                else
                    return "" + movementSpread.home;
            }
            else
            {
                return "";
            }
        }

        private string SetAwayMoneyline(SAOOdds movementSpread)
        {
            if (movementSpread != null && movementSpread.away != null)
            {
                if (movementSpread.away > 0)
                    return "+" + movementSpread.away;
                else
                    return "" + movementSpread.away;
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// With value 47.5 and over odds -110 this yields "o47.5" then "-110" on the next line. A
        /// missing value or missing odds leaves that line empty, but the newline is always kept.
        /// </summary>
        private string SetOverMovement(SAOOdds movementSpread)
        {

            string over = movementSpread?.value == null ?"": "o" + movementSpread?.value;
            string underDetails = movementSpread?.over == null ?"": (movementSpread?.over > 0 ? "+" + movementSpread?.over : "" + movementSpread.over);
            return over + "\n" + underDetails;
        }

        /// <summary>
        /// Same layout as SetOverMovement with a "u" prefix and the under odds, for example "u47.5"
        /// then "+105".
        /// </summary>
        private string SetUnderMovement(SAOOdds movementSpread)
        {
            string over = movementSpread?.value == null?"": "u" + movementSpread?.value;
            string underDetails = movementSpread?.under == null?"" : (movementSpread?.under > 0 ? "+" + movementSpread?.under : "" + movementSpread?.under);
            return over + "\n" + underDetails;
        }

        /// <summary>
        /// Both branches set the same drawables. A null colors object uses the fixed default tints,
        /// and a non-null object falls back to the same defaults per missing primary or secondary
        /// color.
        /// </summary>
        private void SetAwayFlagColors(SAOColors awayColors)
        {
            if (awayColors == null)
            {
                awayFlagMain.SetImageResource(Resource.Drawable.ic_team_flag);
                awayFlagStripe.SetImageResource(Resource.Drawable.ic_team_flag_stripe);
                // Below Lollipop the drawables stay untinted.
                if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop) return;
                // Default colors
                awayFlagMain.ImageTintList = ColorStateList.ValueOf(Color.ParseColor("#1a155c"));
                awayFlagStripe.ImageTintList = ColorStateList.ValueOf(Color.ParseColor("#d66835"));
                return;
            }
            awayFlagMain.SetImageResource(Resource.Drawable.ic_team_flag);
            awayFlagStripe.SetImageResource(Resource.Drawable.ic_team_flag_stripe);
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop) return; //Lollipop added runtime support for vector drawables so this supresses warnings since we explicitly check for Api 21+
            awayFlagMain.ImageTintList = ColorStateList.ValueOf(Color.ParseColor(awayColors?.primary ?? "#1a155c"));
            awayFlagStripe.ImageTintList = ColorStateList.ValueOf(Color.ParseColor(awayColors?.secondary ?? "#d66835"));
        }

        /// <summary>
        /// Same as SetAwayFlagColors with the home team's own default tints.
        /// </summary>
        private void SetHomeFlagColors(SAOColors homeColors)
        {
            if (homeColors == null)
            {
                homeFlagMain.SetImageResource(Resource.Drawable.ic_team_flag);
                homeFlagStripe.SetImageResource(Resource.Drawable.ic_team_flag_stripe);
                if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop) return;
                // Default colors
                homeFlagMain.ImageTintList = ColorStateList.ValueOf(Color.ParseColor("#cf4845"));
                homeFlagStripe.ImageTintList = ColorStateList.ValueOf(Color.ParseColor("#c5d151"));
                return;
            }
            homeFlagMain.SetImageResource(Resource.Drawable.ic_team_flag);
            homeFlagStripe.SetImageResource(Resource.Drawable.ic_team_flag_stripe);
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop) return; //Lollipop added runtime support for vector drawables so this supresses warnings since we explicitly check for Api 21+
            homeFlagMain.ImageTintList = ColorStateList.ValueOf(Color.ParseColor(homeColors.primary ?? "#cf4845"));
            homeFlagStripe.ImageTintList = ColorStateList.ValueOf(Color.ParseColor(homeColors.secondary ?? "#c5d151"));
        }

        /// <summary>
        /// A failed home logo load hides both logos and shows the painted flags instead. Returning
        /// false lets Glide go on with its normal failure handling on the target.
        /// </summary>
        public bool OnLoadFailed(GlideException p0, Java.Lang.Object p1, ITarget p2, bool p3)
        {
            awayFlagMain.Visibility = ViewStates.Visible;
            awayFlagStripe.Visibility = ViewStates.Visible;
            homeFlagMain.Visibility = ViewStates.Visible;
            homeFlagStripe.Visibility = ViewStates.Visible;

            homeTeamLogo.Visibility = ViewStates.Gone;
            awayTeamLogo.Visibility = ViewStates.Gone;
            return false;
        }

        /// <summary>
        /// A loaded home logo hides the flags and shows both logos. Returning false lets Glide
        /// still put the image into the target view.
        /// </summary>
        public bool OnResourceReady(Java.Lang.Object p0, Java.Lang.Object p1, ITarget p2, Bumptech.Glide.Load.DataSource p3, bool p4)
        {
            awayFlagMain.Visibility = ViewStates.Invisible;
            awayFlagStripe.Visibility = ViewStates.Invisible;
            homeFlagMain.Visibility = ViewStates.Invisible;
            homeFlagStripe.Visibility = ViewStates.Invisible;

            homeTeamLogo.Visibility = ViewStates.Visible;
            awayTeamLogo.Visibility = ViewStates.Visible;
            return false;
        }
    }
}
