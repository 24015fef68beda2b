/*
 * Lists one row per sportsbook for a single pick, with the book's logo, the two sides' numbers and
 * a background marking the best prices. PickOddsCompareAdapter takes parallel lists from a
 * PickOddsObject (sites, colors, book odds) and pairs them by position with a separate books list.
 * OnBindViewHolder hands each row's entries to PickOddsCompareViewHolder.BindView. BindView
 * formats the text by bet type and asks DataManager which side holds the best price, measured
 * against the pick's own comparison data.
 */
using Android.App;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using System.Collections.Generic;
using static VelriDor.Android.Classes.UI.ExpertPicks.ExpertPickViewHolder;

namespace VelriDor.Android.Classes.UI.ExpertPicks
{
    public class PickOddsCompareAdapter : RecyclerView.Adapter
    {
        private readonly Activity activity;
        /// <summary>
        /// Logo sources loaded with Glide, one per row; its count sets ItemCount.
        /// </summary>
        private readonly List<string> sites = new List<string>();
        /// <summary>
        /// One color string per row, parsed with Color.ParseColor, so entries must be in a form it
        /// accepts such as "#ffffff".
        /// </summary>
        private readonly List<string> colors = new List<string>();
        /// <summary>
        /// Each book's odds in the same order as sites; may be empty.
        /// </summary>
        private readonly List<SAOOdds> bookOdds = new List<SAOOdds>();
        /// <summary>
        /// The pick's own odds; its comparison member is what every best-price check is measured
        /// against.
        /// </summary>
        private readonly SAOOdds odds;
        /// <summary>
        /// Bet type string that selects the text format in BindView.
        /// </summary>
        private readonly string type;
        private readonly List<SAOBookObject> books = new List<SAOBookObject>();

        /// <summary>
        /// The lists are shared with the pick object, not copied, and must stay aligned: row i uses
        /// sites[i], colors[i], bookOdds[i] and books[i].
        /// </summary>
        public PickOddsCompareAdapter(Activity activity, PickOddsObject pickOddsObject, List<SAOBookObject> books)
        {
            this.activity = activity;
            this.books = books;
            sites = pickOddsObject.sites;
            colors = pickOddsObject.color;
            bookOdds = pickOddsObject.bookOdds;
            odds = pickOddsObject.odds;
            type = pickOddsObject.betType;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Bind the object to the holder.
            var bookHolder = holder as PickOddsCompareViewHolder;

            if (bookHolder == null)
                return;

            // Since sites sets the row count, colors and books need at least as many entries, and
            // bookOdds too whenever it is non-empty.
            var site = sites[position];
            SAOOdds bookOdd = null;
            // A null or empty odds list passes null, so BindView draws only the logo.
            if (bookOdds != null && bookOdds.Count > 0)
                bookOdd = bookOdds[position];
            // A null color entry falls back to white.
            var color = colors[position] ?? "#ffffff";
            var bookName = books[position].name;
            bookHolder.BindView(odds, site, bookOdd, color, bookName, type);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View view = LayoutInflater.From(activity)?
                .Inflate(Resource.Layout.lv_odd_compare_item, parent, false);
            return new PickOddsCompareViewHolder(activity, view);
        }

        public override int ItemCount
        {
            get
            {
                // A null sites list yields zero rows.
                return sites?.Count ?? 0;
            }
        }
    }

    public class PickOddsCompareViewHolder : RecyclerView.ViewHolder
    {
        private readonly Activity activity;
        private readonly ImageView bookLogo;
        private readonly TextView awayTop;
        private readonly TextView awayBottom;
        private readonly TextView homeTop;
        private readonly TextView homeBottom;
        private readonly AndroidX.ConstraintLayout.Widget.ConstraintLayout awayHolder;
        private readonly AndroidX.ConstraintLayout.Widget.ConstraintLayout homeHolder;


        /// <summary>
        /// Child views are looked up once per holder and reused on every bind.
        /// </summary>
        public PickOddsCompareViewHolder(Activity activity, View itemView) : base(itemView)
        {
            this.activity = activity;
            bookLogo = itemView.FindViewById<ImageView>(Resource.Id.img_sportsbook_logo);
            awayTop = itemView.FindViewById<TextView>(Resource.Id.txt_away_top);
            homeTop = itemView.FindViewById<TextView>(Resource.Id.txt_home_top);
            awayBottom = itemView.FindViewById<TextView>(Resource.Id.txt_away_bottom);
            homeBottom = itemView.FindViewById<TextView>(Resource.Id.txt_home_bottom);
            awayHolder = itemView.FindViewById<AndroidX.ConstraintLayout.Widget.ConstraintLayout>(Resource.Id.txt_layout_away);
            homeHolder = itemView.FindViewById<AndroidX.ConstraintLayout.Widget.ConstraintLayout>(Resource.Id.txt_layout_home);

        }

        public void BindView(SAOOdds saoOdds, string siteUrl, SAOOdds bookOdds, string color, string bookName, string type = "total")
        {
            // The color fills the ImageView's background, and the Glide image is drawn over it.
            if (color != null)
                bookLogo.SetBackgroundColor(Color.ParseColor(color));
            Glide.With(activity).Load(siteUrl).Into(bookLogo);
            // Rows without book odds stop after the logo.
            if (bookOdds == null)
                return;
            // "spread" and "moneyline" must match exactly and "spread" is tested first; for totals
            // any type containing "total" matches.
            if (type.Equals("spread"))
            {
                awayBottom.Visibility = ViewStates.Visible;
                homeBottom.Visibility = ViewStates.Visible;

                // The favorite's line is shown negative and the other side positive: with value
                // 3.5 and away as favorite, away reads "-3.5" and home "+3.5", and the reverse
                // otherwise; each bottom line shows that side's price when present.
                if ("away".Equals(DataManager.Manager.getFavorite(bookOdds)))
                {
                    awayTop.Text = "-" + bookOdds.value;
                    if (bookOdds.away != null) awayBottom.Text = bookOdds.away.ToString();
                    homeTop.Text = "+" + bookOdds.value;
                    if (bookOdds.home != null) homeBottom.Text = bookOdds.home.ToString();
                }
                else
                {
                    awayTop.Text = "+" + bookOdds.value;
                    if (bookOdds.away != null) awayBottom.Text = bookOdds.away.ToString();
                    homeTop.Text = "-" + bookOdds.value;
                    if (bookOdds.home != null) homeBottom.Text = bookOdds.home.ToString();
                }
                // Highlight order for each side: best price gets green_filled_drawable, otherwise
                // the five-argument check with the book name picks test_drawable, otherwise a gray
                // border; away passes false and home passes true.
                var awayColor = DataManager.Manager.isBestSpread(saoOdds.comparison, bookOdds, false);
                if (!awayColor)
                {
                    if (DataManager.Manager.isBestSpread(saoOdds.comparison, bookOdds, false, bookName, true))
                    {
                        awayHolder.SetBackgroundResource(Resource.Drawable.test_drawable);
                    }
                    else
                    {
                        awayHolder.SetBackgroundResource(Resource.Drawable.gray_border_drawable);
                    }
                }
                else
                    awayHolder.SetBackgroundResource(Resource.Drawable.green_filled_drawable);

                var homeColor = DataManager.Manager.isBestSpread(saoOdds.comparison, bookOdds, true);
                if (!homeColor)
                {
                    if (DataManager.Manager.isBestSpread(saoOdds.comparison, bookOdds, true, bookName, true))
                    {
                        homeHolder.SetBackgroundResource(Resource.Drawable.test_drawable);
                    }
                    else
                    {
                        homeHolder.SetBackgroundResource(Resource.Drawable.gray_border_drawable);
                    }
                }
                else
                    homeHolder.SetBackgroundResource(Resource.Drawable.green_filled_drawable);
            }
            else if (type.Contains("total"))
            {
                // With neither over nor under prices the plain value is shown with MORE and LESS
                // labels; otherwise value 45.5 reads "o45.5" on the away side and "u45.5" on the
                // home side, with the prices below.
                if (bookOdds?.over == null && bookOdds?.under == null)
                {
                    awayTop.Text = bookOdds.value.ToString();
                    awayBottom.Text = "MORE";
                    homeTop.Text = bookOdds.value.ToString();
                    homeBottom.Text = "LESS";
                }
                else
                {
                    awayTop.Text = "o" + bookOdds.value;
                    awayBottom.Text = bookOdds.over.ToString();
                    homeTop.Text = "u" + bookOdds.value;
                    if (bookOdds.under != null) homeBottom.Text = bookOdds.under.ToString();
                }
                awayBottom.Visibility = ViewStates.Visible;
                // Here the away (over) side passes true and the home (under) side false, the
                // reverse of the spread checks; only the first check requires a non-null
                // comparison, while the fallback check runs regardless.
                if (saoOdds.comparison != null && DataManager.Manager.isBestTotal(saoOdds.comparison, bookOdds, true))
                {
                    awayHolder?.SetBackgroundResource(Resource.Drawable.green_filled_drawable);
                }
                else if (DataManager.Manager.isBestTotal(saoOdds.comparison, bookOdds, true, bookName, true))
                {
                    awayHolder?.SetBackgroundResource(Resource.Drawable.test_drawable);
                }
                else
                {
                    awayHolder?.SetBackgroundResource(Resource.Drawable.gray_border_drawable);
                }
                homeBottom.Visibility = ViewStates.Visible;
                if (saoOdds.comparison != null && DataManager.Manager.isBestTotal(saoOdds.comparison, bookOdds, false))
                {
                    homeHolder?.SetBackgroundResource(Resource.Drawable.green_filled_drawable);
                }
                else if (DataManager.Manager.isBestTotal(saoOdds.comparison, bookOdds, false, bookName, true))
                {
                    homeHolder?.SetBackgroundResource(Resource.Drawable.test_drawable);
                }
                else
                {
                    homeHolder?.SetBackgroundResource(Resource.Drawable.gray_border_drawable);
                }
            }
            else if (type.Equals("moneyline"))
            {
                // Moneyline has no line value, so only the top text is used and the bottom rows
                // are hidden.
                awayBottom.Visibility = ViewStates.Gone;
                homeBottom.Visibility = ViewStates.Gone;

                // Positive prices get a "+" and negative ones keep their own sign: away 150 reads
                // "+150", home -170 reads "-170".
                if (bookOdds.away > 0 && bookOdds.home != null)
                    awayTop.Text = "+" + bookOdds.away;
                else if (bookOdds.home != null)
                    awayTop.Text = bookOdds.away + "";
                if (bookOdds.home > 0 && bookOdds.home != null)
                    homeTop.Text = "+" + bookOdds.home;
                else if (bookOdds.home != null)
                    homeTop.Text = bookOdds.home + "";
                // Same three-way highlight as the spread case, using isBestMoneyline with false
                // for away and true for home.
                var awayColor = DataManager.Manager.isBestMoneyline(saoOdds.comparison, bookOdds, false);
                if (!awayColor)
                {
                    if (DataManager.Manager.isBestMoneyline(saoOdds.comparison, bookOdds, false, bookName, true))
                    {
                        awayHolder.SetBackgroundResource(Resource.Drawable.test_drawable);
                    }
                    else
                    {
                        awayHolder.SetBackgroundResource(Resource.Drawable.gray_border_drawable);
                    }
                }
                else
                    awayHolder.SetBackgroundResource(Resource.Drawable.green_filled_drawable);

                var homeColor = DataManager.Manager.isBestMoneyline(saoOdds.comparison, bookOdds, true);
                if (!homeColor)
                {
                    if (DataManager.Manager.isBestMoneyline(saoOdds.comparison, bookOdds, true, bookName, true))
                    {
                        homeHolder.SetBackgroundResource(Resource.Drawable.test_drawable);
                    }
                    else
                    {
                        homeHolder.SetBackgroundResource(Resource.Drawable.gray_border_drawable);
                    }
                }
                else
                    homeHolder.SetBackgroundResource(Resource.Drawable.green_filled_drawable);


            }
        }
    }
}
