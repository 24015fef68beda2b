/*
 * Binds one premium pick into the compact teaser card: the expert's avatar is loaded with a circle
 * crop, and the two text views get a bet-type headline and the pick's marketing text.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Data;
using JallaTra.Core.Models;

using Bumptech.Glide;
using Android.OS;


namespace VelriDor.Android.Classes.UI.ExpertPicks
{
    public class ExpertPickTeaserViewHolder : RecyclerView.ViewHolder
    {
        private Activity activity;

        private ImageView expertProfileImage;

        private TextView pickDescription, marketingDescription;


        public ExpertPickTeaserViewHolder(Activity activity, View itemView) : base(itemView)
        {
            this.activity = activity;
            this.expertProfileImage = itemView.FindViewById<ImageView>(Resource.Id.expert_profile_image);
            this.pickDescription = itemView.FindViewById<TextView>(Resource.Id.expert_marketing_message);
            this.marketingDescription = itemView.FindViewById<TextView>(Resource.Id.expert_review_description);
        }

        /// <summary>
        /// A null pick leaves every view untouched. The avatar request is made only when the user
        /// has an avatar; otherwise nothing is set on the image view. With bettype "Spread" and
        /// user name "Expert", the headline reads "Spread Pick from Expert". A missing user gives
        /// "Spread Pick from ".
        /// </summary>
        public void BindView(SAOPremiumPick pick)
        {
            if (pick != null)
            {
                if (pick.user?.avatar != null)
                {
                    var imageUrl = pick?.user?.avatar;
                    Glide.With(activity).Load(imageUrl).CircleCrop().Into(expertProfileImage);
                }

                pickDescription.Text = pick.bettype + " Pick from " + pick.user?.name;
                marketingDescription.Text = pick.marketing;
            }
        }

    }
}
