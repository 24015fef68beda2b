/*
 * Shows one sportsbook as a tile. BindHouse paints the book's color behind the image view and
 * loads the book's icon into it with Glide, using the activity passed at construction.
 */
using Android.App;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using Bumptech.Glide.Load.Engine;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Odds
{
    public class OddsHouseViewHolder : RecyclerView.ViewHolder
    {
        private ImageView houseImage;

        private Activity activity;
        public OddsHouseViewHolder(Activity activity, View itemView) : base(itemView)
        {
            this.activity = activity;
            houseImage = itemView.FindViewById<ImageView>(Resource.Id.houseImage);
        }
        
        public void BindHouse(SAOBookObject book)
        {
            try
            {
                // A null book, color or icon leaves that part of the tile untouched.
                if (book?.color != null)
                {
                    houseImage.SetBackgroundColor(Color.ParseColor(book.color));
                }

                if (book?.icon != null)
                {
                    Glide.With(activity).Load(book.icon).Into(houseImage);
                }

            }
            catch (GlideException ex)
            {
                // A GlideException from the load call is logged under this class's simple name,
                // together with its root causes.
                Log.Debug(Class.SimpleName, "Glide exception: " + ex.Message);
                ex.LogRootCauses(Class.SimpleName);
            }

        }
    }
}
