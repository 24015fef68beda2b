/*
 * Shows one row per sportsbook with that book's price for a single golf prop. The adapter maps
 * each list position to an entry of the book dictionary and passes that book, plus the one shared
 * odds object, to the view holder. The holder draws the book logo, looks up the book's entry in
 * the odds comparison by lowercased name, prints the price and picks a background from the
 * best-price checks.
 */
using Android.App;
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using System.Collections.Generic;
using static AndroidX.ConstraintLayout.Widget.ConstraintLayout;
using System.Linq;
using AndroidX.ConstraintLayout.Widget;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using Bumptech.Glide;
using Android.Widget;
using Android.Graphics;

namespace VelriDor.Android.Classes.UI.Games
{
    public class GolfOddsCompareAdapter : RecyclerView.Adapter
    {

        private Activity activity;
        private SAOGolfOddsObject saoGolfOdds;

        /// <summary>
        /// Row order follows this dictionary's enumeration order, since rows are picked by index
        /// into it.
        /// </summary>
        private Dictionary<string, SAOBookObject> golfBooks;

        public GolfOddsCompareAdapter(Activity activity, SAOGolfOddsObject saoGolfOdds, Dictionary<string, SAOBookObject> golfBooks) : base()
        {
            this.activity = activity;
            this.saoGolfOdds = saoGolfOdds;
            this.golfBooks = golfBooks;

        }
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is not GolfOddsCompareViewHolder compareViewHolder)
                return;

            // The dictionary is copied to a list on every bind so it can be indexed; position
            // stays in range because ItemCount reports the same Count.
            var book = golfBooks.ToList()[position];
            compareViewHolder.BindView(book.Value, saoGolfOdds);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(activity)?.Inflate(Resource.Layout.item_nba_odds, parent, false);

            var viewHolder = new GolfOddsCompareViewHolder(activity, itemView);
            return viewHolder;

        }

        public override int ItemCount => golfBooks?.Count ?? 0;

    }

    public class GolfOddsCompareViewHolder : RecyclerView.ViewHolder
    {
        private Activity activity;

        private ImageView bookImage;

        private TextView betValue;
        ConstraintLayout betHolder;

        public GolfOddsCompareViewHolder(Activity activity, global::Android.Views.View itemView) : base(itemView)
        {
            this.activity = activity;
            bookImage = itemView.FindViewById<ImageView>(Resource.Id.book_image);
            betValue = itemView.FindViewById<TextView>(Resource.Id.bet_text);
            betHolder = itemView.FindViewById<ConstraintLayout>(Resource.Id.odds_holder);
        }

        /// <summary>
        /// Text and background are reset before any early return, so a recycled row never keeps the
        /// previous book's price. With no odds, or no entry for this book, the row shows only the
        /// logo on the default background.
        /// </summary>
        public void BindView(SAOBookObject golfBook, SAOGolfOddsObject golfOdds)
        {

            Glide.With(activity).Load(golfBook.icon).Into(bookImage);
            bookImage.SetBackgroundColor(golfBook.color != null ? Color.ParseColor(golfBook.color) : Color.White);
            betValue.Text = string.Empty;
            betHolder?.SetBackgroundResource(Resource.Drawable.sao_best_bet_bg);

            if (golfOdds == null)
            {
                return;
            }
            // Comparison entries are matched by the book name in lower case, so a book named "Foo"
            // is found under the key "foo".
            if (golfOdds.comparison.ContainsKey(golfBook.name?.ToLower()) == false)
            {
                return;
            }
            var betObject = golfOdds.comparison?[golfBook.name?.ToLower()];

            // Positive prices get an explicit plus sign, so 150 prints "+150", while -120 and 0
            // print as "-120" and "0".
            if (betObject.over > 0)
            {
                betValue.Text = "+" + betObject.over;
            }
            else
            {
                betValue.Text = betObject.over.ToString();
            }

            // The first check that passes sets the background: green when the plain best-total
            // check holds, orange when the variant that also gets this book's name holds, and the
            // default otherwise.
            if (DataManager.Manager.isBestTotal(golfOdds.comparison, betObject, true) == true)
            {
                betHolder?.SetBackgroundResource(Resource.Drawable.sao_best_bet_green);
            }
            else if (DataManager.Manager.isBestTotal(golfOdds.comparison, betObject, true, golfBook.name, true) == true)
            {
                betHolder?.SetBackgroundResource(Resource.Drawable.sao_best_bet_orange);
            }
            else
            {
                betHolder?.SetBackgroundResource(Resource.Drawable.sao_best_bet_bg);
            }
        }

    }
}
