/*
 * Binds one game row of the odds list: team logos, names, game time, two flag shapes tinted with
 * team colors, and the away and home share of bets for the chosen bet type. BindGame fills every
 * view and keeps the game, so handleBetTypeChange can later recompute only the percentages from
 * that same object. The holder is also the Glide listener for the home logo request. That one
 * result decides whether logos or flag shapes are shown for both teams.
 */
using System;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using Bumptech.Glide.Load.Engine;
using Bumptech.Glide.Request;
using Bumptech.Glide.Request.Target;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Odds
{
    public class OddsGameViewHolder : RecyclerView.ViewHolder, IRequestListener
    {
        /// <summary>
        /// Last game passed to BindGame. SetPercentBets reads its odds from here, so if no game has
        /// been bound yet, every share comes out as 0%.
        /// </summary>
        private SAOGame game;
    
        /// <summary>
        /// Each flag is two white parallelogram drawables, a main shape and a stripe, colored by
        /// tint. They take the logos' place when the home logo fails to load.
        /// </summary>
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
        
        private TextView awayPercent;
        private TextView homePercent;

        public OddsGameViewHolder(View itemView) : base(itemView)
        {
            awayTeamLogo = itemView.FindViewById<ImageView>(Resource.Id.awayTeamImage);
            homeTeamLogo = itemView.FindViewById<ImageView>(Resource.Id.homeTeamImage);

            awayTeamCity = itemView.FindViewById<TextView>(Resource.Id.awayTeamCity);
            awayTeamMascot = itemView.FindViewById<TextView>(Resource.Id.awayTeamMascot);

            homeTeamCity = itemView.FindViewById<TextView>(Resource.Id.homeTeamCity);
            homeTeamMascot = itemView.FindViewById<TextView>(Resource.Id.homeTeamMascot);

            dateAndTime = itemView.FindViewById<TextView>(Resource.Id.dateAndTime);

            awayFlagMain = itemView.FindViewById<ImageView>(Resource.Id.flag1);
            awayFlagStripe = itemView.FindViewById<ImageView>(Resource.Id.flag1stripe);
                
            homeFlagMain = itemView.FindViewById<ImageView>(Resource.Id.flag2);
            homeFlagStripe = itemView.FindViewById<ImageView>(Resource.Id.flag2stripe);
            
            awayPercent = itemView.FindViewById<TextView>(Resource.Id.awayPercent);
            homePercent = itemView.FindViewById<TextView>(Resource.Id.homePercent);
        }

        public void BindGame(SAOGame game, string betType)
        {
            // A null game changes nothing, so the row keeps whatever it showed from its last bind.
            if (game is null) return;

            this.game = game;

            Glide.With(ItemView.Context).Load(game.away?.logo).Into(awayTeamLogo);
            // Only the home logo request reports back to this holder. Its success or failure alone
            // switches both sides between logos and flags. The away request has no listener.
            Glide.With(ItemView.Context).Load(game.home?.logo).Listener(this).Into(this.homeTeamLogo);

            // The city line is filled from the team's hashtag field.
            awayTeamCity.SetText(game.away?.hashtag, TextView.BufferType.Normal);
            awayTeamMascot.SetText(game.away?.mascot, TextView.BufferType.Normal);

            homeTeamCity.SetText(game.home?.hashtag, TextView.BufferType.Normal);
            homeTeamMascot.SetText(game.home?.mascot, TextView.BufferType.Normal);

            DateTime gameDate = Utils.UnixTimeStampToDateTime(game.date);
            // Example: a game at 7:05 in the evening on March 7 reads 03/07 7:05 PM. The hour is
            // 12-hour and unpadded, and the AM/PM marker follows the current culture.
            dateAndTime.SetText(gameDate.ToString("MM/dd h:mm tt"), TextView.BufferType.Normal);
            
            //Set flag colors
            SetAwayFlagColors(game.away?.colors);
            SetHomeFlagColors(game.home?.colors);
            
            //Set percent bets
            SetPercentBets(betType);
        }

        /// <summary>
        /// Reads the fractional bet shares for the given type and shows them as whole percentages.
        /// Away goes in the left slot and home in the right. The spread and moneyline checks are
        /// case-sensitive. A share missing anywhere along the odds chain counts as 0.
        /// </summary>
        private void SetPercentBets(string type)
        {
            double awayPercentB = 0;
            double homePercentD = 0;
            if (type.Equals("spread"))
            {
                awayPercentB = game?.odds?.current?.spread?.parity?.away == null ? 0 : game.odds.current.spread.parity.away.Value;
                homePercentD = game?.odds?.current?.spread?.parity?.home == null ? 0 : game.odds.current.spread.parity.home.Value;
            } else if (type.Contains("total"))
            {
                // Any type containing "total" matches here. The over share fills the away slot and
                // the under share fills the home slot.
                awayPercentB = game?.odds?.current?.total?.parity?.over == null ? 0 : game.odds.current.total.parity.over.Value;
                homePercentD = game?.odds?.current?.total?.parity?.under == null ? 0 : game.odds.current.total.parity.under.Value;
            } else if (type.Equals("moneyline"))
            {
                awayPercentB = game?.odds?.current?.moneyline?.parity?.away == null ? 0 : game.odds.current.moneyline.parity.away.Value;
                homePercentD = game?.odds?.current?.moneyline?.parity?.home == null ? 0 : game.odds.current.moneyline.parity.home.Value;
            }
            
            // Convert.ToInt32 rounds halves to even. A share of 0.625 gives 62.5 and shows as 62%.
            // A type that matched no branch leaves both slots at 0%.
            int awayPercentI = Convert.ToInt32(awayPercentB * 100);
            int homePercentI = Convert.ToInt32(homePercentD * 100);

            awayPercent.Text = awayPercentI + "%";
            homePercent.Text = homePercentI + "%";
            
        }

        /// <summary>
        /// Handler for bet type switches. It repaints only the two percentages from the stored game
        /// and leaves the logos, names and flags as they are.
        /// </summary>
        public void handleBetTypeChange(object sender, EventArgs args)
        {
            BetTypeChangedEventArgs a = args as BetTypeChangedEventArgs;

            SetPercentBets(a?.betType);
        }
        
        /// <summary>
        /// Both paths set the same white drawables and then tint them. Fixed default colors are
        /// used when the team has no colors, or when primary or secondary is missing. Any color
        /// string must be in a form Color.ParseColor accepts, such as #rrggbb.
        /// </summary>
        private void SetAwayFlagColors(SAOColors awayColors)
        {
            if (awayColors is null)
            {
                awayFlagMain.SetImageResource(Resource.Drawable.parallelogram_white);
                awayFlagStripe.SetImageResource(Resource.Drawable.parallelogram_white_1);
                
                // ImageTintList is only available from Lollipop on. Older devices keep the plain
                // white shapes.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    awayFlagMain.ImageTintList = ColorStateList.ValueOf(Color.ParseColor("#1a155c"));
                    awayFlagStripe.ImageTintList = ColorStateList.ValueOf(Color.ParseColor("#d66835"));
                }
                
                return;
            }
            
            awayFlagMain.SetImageResource(Resource.Drawable.parallelogram_white);
            awayFlagStripe.SetImageResource(Resource.Drawable.parallelogram_white_1);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                awayFlagMain.ImageTintList = ColorStateList.ValueOf(Color.ParseColor(awayColors?.primary ?? "#1a155c"));
                awayFlagStripe.ImageTintList = ColorStateList.ValueOf(Color.ParseColor(awayColors?.secondary ?? "#d66835"));
            }
        }

        /// <summary>
        /// Works like the away version but has its own default pair, so two teams without colors
        /// still look different.
        /// </summary>
        private void SetHomeFlagColors(SAOColors homeColors)
        {
            if (homeColors is null)
            {
                homeFlagMain.SetImageResource(Resource.Drawable.parallelogram_white);
                homeFlagStripe.SetImageResource(Resource.Drawable.parallelogram_white_1);

                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                {
                    homeFlagStripe.ImageTintList = ColorStateList.ValueOf(Color.ParseColor("#c5d151"));
                    homeFlagMain.ImageTintList = ColorStateList.ValueOf(Color.ParseColor("#cf4845"));
                }
                return;
            }

            homeFlagMain.SetImageResource(Resource.Drawable.parallelogram_white);
            homeFlagStripe.SetImageResource(Resource.Drawable.parallelogram_white_1);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                homeFlagMain.ImageTintList = ColorStateList.ValueOf(Color.ParseColor(homeColors.primary ?? "#cf4845"));
                homeFlagStripe.ImageTintList = ColorStateList.ValueOf(Color.ParseColor(homeColors.secondary ?? "#c5d151"));
            }
           

        }


        /// <summary>
        /// Glide calls this when the home logo cannot load. Both logos are taken out of the layout
        /// and the flags are shown in their place. Returning false lets Glide go on with its usual
        /// failure handling for the target.
        /// </summary>
        public bool OnLoadFailed(GlideException p0, Java.Lang.Object p1, ITarget p2, bool p3)
        {

            awayFlagMain.Visibility = ViewStates.Visible;
            awayFlagStripe.Visibility = ViewStates.Visible;
            
            homeFlagMain.Visibility = ViewStates.Visible;
            homeFlagStripe.Visibility = ViewStates.Visible;
            
           
            homeTeamLogo.Visibility = ViewStates.Gone;
            this.awayTeamLogo.Visibility = ViewStates.Gone;
            return false;
        }

        /// <summary>
        /// Glide calls this when the home logo is ready. The flags become Invisible, so they keep
        /// their layout space, and both logos are shown. Returning false lets Glide put the image
        /// into the view as usual.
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
