/*
 * Binds one sportsbook row in the odds comparison list: the book logo and the odds that book
 * offers for the compared entry. BindView paints the logo first and returns early when the book
 * has no odds. Otherwise it fills the away/home cells according to bet type. Both holders turn
 * green when DataManager judges this book's odds best within the entry's comparison map.
 * PickOddsObject is the bundle the compare view builds, holding parallel per-book lists for the
 * adapter.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using JallaTra.Core.Models;
using System.Collections.Generic;

namespace VelriDor.Android.Classes.UI.Odds.Futures
{
    public class FuturesCompareViewHolder : RecyclerView.ViewHolder
    {
        readonly Activity activity;
        readonly ImageView bookLogo;

        readonly TextView awayTop;
        readonly TextView awayBottom;

        readonly TextView homeTop;
        readonly TextView homeBottom;

        readonly ConstraintLayout awayHolder;
        readonly ConstraintLayout homeHolder;

        /// <summary>
        /// Caches the row's views once so BindView can reuse them on every rebind.
        /// </summary>
        public FuturesCompareViewHolder(Activity activity, View itemView) : base(itemView)
        {
            this.activity = activity;

            this.bookLogo = itemView.FindViewById<ImageView>(Resource.Id.bookLogo);

            this.awayTop = itemView.FindViewById<TextView>(Resource.Id.awayTop);
            this.homeTop = itemView.FindViewById<TextView>(Resource.Id.homeTop);

            this.awayBottom = itemView.FindViewById<TextView>(Resource.Id.awayBottom);
            this.homeBottom = itemView.FindViewById<TextView>(Resource.Id.homeBottom);

            this.awayHolder = itemView.FindViewById<ConstraintLayout>(Resource.Id.awayHolder);
            this.homeHolder = itemView.FindViewById<ConstraintLayout>(Resource.Id.homeHolder);
        }

        /// <summary>
        /// saoOdds supplies the full comparison map used for the best-odds check, bookOdds is this
        /// book's own quote, and siteUrl and color style the logo.
        /// </summary>
        public void BindView(SAOOdds saoOdds, string siteUrl, SAOOdds? bookOdds, string color, string type = "total")
        {
            // The logo is painted before the null check, so a book with no quote still shows its
            // icon and background.
            if (color != null) this.bookLogo.SetBackgroundColor(Color.ParseColor(color));
            Glide.With(this.activity)
                .Load(siteUrl)
                .Into(this.bookLogo);

            if (bookOdds == null)
                return;


            // For spreads the favorite gets "-value" and the other side "+value"; for example
            // value 3.5 with an away favorite shows "-3.5" away and "+3.5" home. Price rows are
            // written only when that price is non-null.
            if (type.Equals("spread"))
            {
                this.awayBottom.Visibility = ViewStates.Visible;
                this.homeBottom.Visibility = ViewStates.Visible;

                if ("away".Equals(DataManager.Manager.getFavorite(bookOdds)))
                {
                    awayTop.Text = "-" + bookOdds!.value;
                    if (bookOdds!.away != null) awayBottom.Text = bookOdds!.away.ToString();
                    homeTop.Text = "+" + bookOdds!.value;
                    if (bookOdds!.home != null) homeBottom.Text = bookOdds!.home.ToString();
                }
                else
                {
                    awayTop.Text = "+" + bookOdds!.value;
                    if (bookOdds!.away != null) awayBottom.Text = bookOdds!.away.ToString();
                    homeTop.Text = "-" + bookOdds!.value;
                    if (bookOdds!.home != null) homeBottom.Text = bookOdds!.home.ToString();
                }

                // Both holders call the same check with the same arguments, so they always get the
                // same background.
                awayHolder.SetBackgroundResource(DataManager.Manager.isBestFuturesOdds(saoOdds.comparison, bookOdds) ? Resource.Drawable.layout_background_green : Resource.Drawable.layout_background_zinc_600);
                homeHolder.SetBackgroundResource(DataManager.Manager.isBestFuturesOdds(saoOdds.comparison, bookOdds) ? Resource.Drawable.layout_background_green : Resource.Drawable.layout_background_zinc_600);
            }
            else if(type.Contains("total"))
            {
                this.awayBottom.Visibility = ViewStates.Visible;
                this.homeBottom.Visibility = ViewStates.Visible;

                awayTop.Text = "o" + bookOdds!.value;
                awayBottom.Text = bookOdds!.over.ToString();

                homeTop.Text = "u" + bookOdds!.value;
                if (bookOdds!.under != null) homeBottom.Text = bookOdds!.under.ToString();

                awayHolder.SetBackgroundResource(DataManager.Manager.isBestFuturesOdds(saoOdds.comparison, bookOdds) ? Resource.Drawable.layout_background_green : Resource.Drawable.layout_background_zinc_600);
                homeHolder.SetBackgroundResource(DataManager.Manager.isBestFuturesOdds(saoOdds.comparison, bookOdds) ? Resource.Drawable.layout_background_green : Resource.Drawable.layout_background_zinc_600);
            }
            else if(type.Equals("moneyline"))
            {
                this.awayBottom.Visibility = ViewStates.Gone;
                this.homeBottom.Visibility = ViewStates.Gone;

                if (bookOdds!.over > 0)
                {
                    awayTop.Text = "+" + bookOdds!.over;
                } else awayTop.Text = "" + bookOdds!.over;

                awayHolder.SetBackgroundResource(DataManager.Manager.isBestFuturesOdds(saoOdds.comparison, bookOdds) ? Resource.Drawable.layout_background_green : Resource.Drawable.layout_background_zinc_600);
                homeHolder.SetBackgroundResource(DataManager.Manager.isBestFuturesOdds(saoOdds.comparison, bookOdds) ? Resource.Drawable.layout_background_green : Resource.Drawable.layout_background_zinc_600);
            }
        }

        /// <summary>
        /// The three lists are indexed by book position. They start empty so the adapter never gets
        /// null lists when a field is not set.
        /// </summary>
        public class PickOddsObject
        {
            public SAOOdds? odds;
            public string? betType;

            public List<string> color = new List<string>();
            public List<string> sites = new List<string>();
            public List<SAOOdds> bookOdds = new List<SAOOdds>();
        }
    }
}
