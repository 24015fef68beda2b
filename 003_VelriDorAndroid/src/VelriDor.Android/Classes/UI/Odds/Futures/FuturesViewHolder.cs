/*
 * Draws one row of the futures list: the outcome's name, a headshot or team logo, and the best
 * price with the sportsbook offering it. BindData asks DataManager for the best odds across the
 * given books, as "moneyline" when the value is 0 and "total" otherwise. It then fills in the book
 * icon and color, the name and image, and the price text. Teams without a logo get two tinted
 * color panels instead of an image. The Glide listener callbacks show or hide those same panels
 * depending on whether an image load failed or succeeded.
 */
using System.Collections.Generic;
using Android.App;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using Bumptech.Glide.Load.Engine;
using Bumptech.Glide.Request;
using Bumptech.Glide.Request.Target;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using Color = Android.Graphics.Color;
using Object = Java.Lang.Object;


namespace VelriDor.Android.Classes.UI.Odds.Futures {
    public class FuturesViewHolder : RecyclerView.ViewHolder, IRequestListener {
        private readonly ImageView headshot;
        private readonly TextView name;
        private readonly TextView bestOdds;
        private readonly ImageView bestBook;
        private readonly TextView thru;
        private readonly TextView score;
        private readonly ImageView awayDecorationPrimary;
        private readonly ImageView awayDecorationSecondary;
        /// <summary>
        /// The arrow is public, so code outside the holder can reach it.
        /// </summary>
        public readonly ImageView arrow;

        
        private readonly Activity activity;
        public FuturesViewHolder(Activity activity, View itemView) : base(itemView) {
            this.activity = activity;
            awayDecorationPrimary = itemView.FindViewById<ImageView>(Resource.Id.awayDecorationPrimary)!;
            awayDecorationSecondary = itemView.FindViewById<ImageView>(Resource.Id.awayDecorationSecondary)!;
            name = itemView.FindViewById<TextView>(Resource.Id.outcomeName)!;
            this.headshot = itemView.FindViewById<ImageView>(Resource.Id.logo)!;
            bestOdds = itemView.FindViewById<TextView>(Resource.Id.bestOdds)!;
            this.thru = itemView.FindViewById<TextView>(Resource.Id.thru)!;
            this.score = itemView.FindViewById<TextView>(Resource.Id.score)!;
            this.bestBook = itemView.FindViewById<ImageView>(Resource.Id.bestSite)!;
            this.arrow = itemView.FindViewById<ImageView>(Resource.Id.arrow)!;
        }

        public void BindData(SAOOdds prop, List<SAOBookObject> golfBooks) {
            // Holders are recycled, so the team-color panels are hidden first; otherwise a row
            // last bound to a team without a logo would keep them.
            awayDecorationPrimary.Visibility = ViewStates.Gone;
            awayDecorationSecondary.Visibility = ViewStates.Gone;

            VIOddsPair? bestOddsPair = null;
            if (prop.value == 0) {
                bestOddsPair = DataManager.Manager.getBestFuturesOdds(prop, golfBooks, "moneyline");
            }
            else {
                bestOddsPair = DataManager.Manager.getBestFuturesOdds(prop, golfBooks, "total");
            }
            // The background tint is set only when the top book supplies a color string, which
            // Color.ParseColor reads in a form such as "#1a155c".
            Glide.With(activity).Load(bestOddsPair?.topBook?.icon).Into(bestBook);
            if (bestOddsPair != null) {
                if (bestOddsPair.topBook?.color != null) {
                    this.bestBook.SetBackgroundColor(Color.ParseColor(bestOddsPair.topBook?.color));
                }
            }
            
            if (prop.player != null) {// odds, where you show the player
                name.Text = $"{prop.player.first_name}\n{prop.player.last_name}";
                // The headshot URL uses the preferred sport's lowercase hashtag and the player's
                // xml_id, so it depends on DataManager's current sport rather than on this row.
                var imageURL = PlayerUtils.GetPlayerImageURL(DataManager.Manager.PreferredSport.Hashtag.ToLower(), prop.player?.xml_id);
                Glide.With(activity).Load(imageURL).CircleCrop().Into(headshot);
            }
            else if (prop.team != null) {
                name.Text = $"{prop?.team?.city}\n{prop.team?.mascot}";
                
                if (prop.team?.logo != null) {
                    awayDecorationPrimary.Visibility = ViewStates.Gone;
                    awayDecorationSecondary.Visibility = ViewStates.Gone;
                    Glide.With(activity).Load(prop.team?.logo).Into(headshot);
                }
                else {
                    awayDecorationPrimary.Visibility = ViewStates.Visible;
                    awayDecorationSecondary.Visibility = ViewStates.Visible;
                    // Missing team colors fall back to fixed default colors for both panels.
                    var primaryColor = prop.team?.colors?.primary ?? "#1a155c";
                    var secondaryColor = prop.team?.colors?.secondary ?? "#d66835";

                    var primaryDrawable = ContextCompat.GetDrawable(activity, Resource.Drawable.quantum_panel_shape_primary_item)!;
                    DrawableCompat.SetTint(primaryDrawable, Color.ParseColor(primaryColor));
                    awayDecorationPrimary.SetBackgroundDrawable(primaryDrawable);
                    // gives the appearance of a slanted line separating the primary and secondary team colors.
                    var secondaryDrawable = ContextCompat.GetDrawable(activity, Resource.Drawable.quantum_panel_shape_secondary_item)!;
                    DrawableCompat.SetTint(secondaryDrawable, Color.ParseColor(secondaryColor));
                    awayDecorationSecondary.SetBackgroundDrawable(secondaryDrawable);
                }
            }

            // A moneyline shows only the top book's over price, while a total also shows the line.
            if (prop.value == 0) {
                SetBestMoneyline(bestOddsPair);
            }
            else {
                SetBestTotal(bestOddsPair?.top, true);
            }
        }

        /// <summary>
        /// With value 2.5, over 150 and top true, the text is "o2.5 +150"; with top false and under
        /// -110, it is "u2.5 -110". A null theseOdds leaves the previous text in place.
        /// </summary>
        private void SetBestTotal(SAOOdds? theseOdds, bool top) {
            if (theseOdds != null) {
                string ou = "";
                string odds = "";
                if (top) {
                    ou = $"o{theseOdds.value}";
                    odds = theseOdds.over > 0 ? "+" + theseOdds.over : theseOdds.over.ToString();
                }
                else {
                    ou = "u" + theseOdds.value;
                    odds = theseOdds.under > 0 ? "+" + theseOdds.under : theseOdds.under.ToString();
                }
                
                this.bestOdds.Text = ou + " " + odds;
            }
            
        }

        /// <summary>
        /// An over of 120 shows "+120", -150 shows "-150", 0 shows "0", and a missing pair or top
        /// shows an empty string.
        /// </summary>
        private void SetBestMoneyline(VIOddsPair? bestOddsPair) {
            if (bestOddsPair?.top?.over > 0) {
                this.bestOdds.Text = "+" + bestOddsPair?.top.over;
            }
            else {
                this.bestOdds.Text = bestOddsPair?.top?.over.ToString() ?? "";
            }
        }

        /// <summary>
        /// Counts rounds scored above zero, so scores 68, 70, 0, 0 give "2"; a null list or no
        /// scored rounds gives an empty string.
        /// </summary>
        private string getRound(List<SAOGolfRoundsObject> rounds) {
            if (rounds == null) {
                return "";
            }

            int c = 0;
            for (int i = 0; i < rounds.Count; i++) {
                if (rounds[i].score > 0) c++;
            }

            if (c == 0) {
                return "";
            }

            return c.ToString();
        }
        
        /// <summary>
        /// Returning false lets Glide go on to its normal failure handling after the color panels
        /// are shown.
        /// </summary>
        public bool OnLoadFailed(GlideException? p0, Object? p1, ITarget? p2, bool p3) {
            awayDecorationPrimary.Visibility = ViewStates.Visible;
            awayDecorationSecondary.Visibility = ViewStates.Visible;
            return false;
        }

        /// <summary>
        /// Returning true tells Glide this listener handled the result, so Glide does not pass the
        /// image to the target itself.
        /// </summary>
        public bool OnResourceReady(Object? p0, Object? p1, ITarget? p2, Bumptech.Glide.Load.DataSource? p3, bool p4) {
            awayDecorationPrimary.Visibility = ViewStates.Invisible;
            awayDecorationSecondary.Visibility = ViewStates.Invisible;
            return true;
        }
    }
}
