/*
 * Binds one futures odds row inside a RecyclerView. The constructor looks up the row's views once
 * and keys each sportsbook button by a numeric book id. BindData then fills the row from an
 * SAOOdds and the list of known books. When DataManager reports the odds status as live, each
 * mapped button is shown or hidden depending on whether its book has a comparison entry, and is
 * styled as best or dimmed. Otherwise every button is hidden and a single best-odds label is shown
 * instead.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;

namespace VelriDor.Android.Classes.UI.Odds.Futures
{
    public class FuturesViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
    {

        /// <summary>
        /// Public so the owner can assign it; BindData dereferences it on every call, so it must be
        /// set before binding.
        /// </summary>
        public ImageButton arrow;
        private Activity activity;

        private ImageButton fanDuelButton;
        private ImageButton draftKingsButton;
        private ImageButton betMGMButton;
        private ImageButton barstoolButton;
        private ImageButton betRivers;
        private ImageButton betMobileButton;
        private ImageButton betWhaleButton;
        private ImageButton williamButton;
        private ImageButton pointsButton;
        private ImageButton pinnacleButton;
        private ImageButton hardrockButton;
        private ImageButton caesarsButton;
        private ImageButton circaButton;

        /// <summary>
        /// Keys are matched against SAOBookObject.id in BindData. A book id with no entry here
        /// never gets a button, and a mapped id with no matching book hides its button.
        /// </summary>
        private Dictionary<int, ImageButton> bookMap;    

        private TextView nameTextView;
        private TextView timeTextView;
        private TextView bestOddText;
        /// <summary>
        /// Views are looked up once here, so BindData can run again and again as the holder is
        /// recycled without repeating the lookups.
        /// </summary>
        public FuturesViewHolder(Activity activity, View itemView) : base(itemView)
        {
            this.activity = activity;
            fanDuelButton = itemView.FindViewById<ImageButton>(Resource.Id.fanduel_button);
            draftKingsButton = itemView.FindViewById<ImageButton>(Resource.Id.draftkings_button);
            barstoolButton = itemView.FindViewById<ImageButton>(Resource.Id.barstool_button);
            betMGMButton = itemView.FindViewById<ImageButton>(Resource.Id.betmgm_button);
            betMobileButton = itemView.FindViewById<ImageButton>(Resource.Id.betmobile_button);
            betRivers = itemView.FindViewById<ImageButton>(Resource.Id.betrivers_button);
            betWhaleButton = itemView.FindViewById<ImageButton>(Resource.Id.betwhale_button);
            williamButton = itemView.FindViewById<ImageButton>(Resource.Id.williamhill_button);
            pointsButton = itemView.FindViewById<ImageButton>(Resource.Id.points_button);
            pinnacleButton = itemView.FindViewById<ImageButton>(Resource.Id.pinnacle_button);
            hardrockButton = itemView.FindViewById<ImageButton>(Resource.Id.hardrock_button);
            caesarsButton = itemView.FindViewById<ImageButton>(Resource.Id.caesars_button);
            circaButton = itemView.FindViewById<ImageButton>(Resource.Id.circa_button);
            nameTextView = itemView.FindViewById<TextView>(Resource.Id.name_subject_textview);
            timeTextView = itemView.FindViewById<TextView>(Resource.Id.futures_timestamp_textview);
            bestOddText = itemView.FindViewById<TextView>(Resource.Id.bestOddsTextView);

            bookMap = new Dictionary<int, ImageButton>()
            {
                {1, fanDuelButton },
                {2, betMGMButton },
                {4, barstoolButton },
                {5, pointsButton },
                { 9, caesarsButton },
                {11, betRivers },
                {12, betWhaleButton },
                {13, williamButton },
                {15, pinnacleButton },
                {16, hardrockButton },
                {19, betMobileButton },
                {20, draftKingsButton },
                {21, circaButton }
            };
            




        }
        

        public void BindData(SAOOdds odds, List<SAOBookObject> books)
        {
            nameTextView.Text = odds.name;
            timeTextView.Text = odds.updated.ToString();
            arrow.Visibility = ViewStates.Visible;

            // On the live path each book gets its own button; on the other path only a summary
            // text is shown.
            if (DataManager.Manager.IsLive(odds.status))
            {
                bestOddText.Visibility = global::Android.Views.ViewStates.Gone;
                foreach (KeyValuePair<int, ImageButton> bookEntry in this.bookMap)
                {

                    // Find returns null when no book carries this id, which sends the button into
                    // the hidden branch below.
                    SAOBookObject bookObject = books.Find(x => x.id == bookEntry.Key);

                    // Comparison keys are lowercase book names, so the lookup lowercases the name
                    // too. A null comparison hides every button.
                    if (bookObject == null || odds.comparison == null || !odds.comparison.ContainsKey(bookObject.name.ToLower()))
                    {
                        bookEntry.Value.Visibility = ViewStates.Gone;
                        continue;
                    }

                    // The whole comparison and this book's entry are passed in, and the result
                    // picks between the normal and the dim drawable.
                    bool isBestMoneyline = DataManager.Manager.isBestMoneyline(odds.comparison, odds.comparison[bookObject.name.ToLower()], false);

                    bookEntry.Value.Visibility = ViewStates.Visible;

                    // The drawable name is built from the capitalLetters entry for the book's
                    // sysname. For example, a prefix X gives X_moneyline_button when the book is
                    // best and X_moneyline_dim_button otherwise. GetIdentifier returns 0 when no
                    // drawable has that name.
                    var imageID = context().Resources?.GetIdentifier(CurrentConfig.capitalLetters[bookObject.sysname] + "_moneyline_" + (isBestMoneyline ? "" : "dim_") + "button", "drawable", context().PackageName);

                    // Zero, or a null result from missing Resources, falls back to the default dim
                    // drawable, so a book without its own art still shows a button.
                    if (imageID != null && imageID > 0)
                    {
                        bookEntry.Value.SetBackgroundResource(imageID.Value);
                    }
                    else
                    {
                        bookEntry.Value.SetBackgroundResource(Resource.Drawable.default_moneyline_dim_button);
                    }
                }
            }
            else
            {
                foreach (ImageButton bookButton in this.bookMap.Values)
                {
                    bookButton.Visibility = ViewStates.Gone;
                }
                // Takes the moneyline over all comparison values; a null comparison passes null
                // through.
                int? bestMoneyline = DataManager.Manager.getMoneyline(true, odds.comparison?.Values.ToList());
                // The book is found by matching its sysname against the odds status. Its lowercase
                // name then serves as the comparison key.
                string bookName = books?.Find(x => x.sysname == odds.status)?.name.ToLower();
                SAOOdds book = bookName != null && odds.comparison?.ContainsKey(bookName) == true ? odds.comparison[bookName] : null;
                // Joins the moneyline and the book's display name with a bullet; a null moneyline
                // leaves the number part empty.
                bestOddText.Text = bestMoneyline + " • " + books.Find(x => x.name == bookName)?.displayname ?? bookName;
                bestOddText.Visibility = global::Android.Views.ViewStates.Visible;
            }
        }

        /// <summary>
        /// Returns the application context, not the activity, and is used only for resource and
        /// package lookups.
        /// </summary>
        private global::Android.Content.Context context()
        {
            return activity.ApplicationContext;
        }

        



    }
}
