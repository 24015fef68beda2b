/*
 * Shows one MoreItem and navigates to its destination when the row is tapped. The constructor
 * finds the views and the activity's NavController once. BindView copies the item's destination
 * and bundle into fields that OnClick later reads, and resolves the icon by name each time a row
 * is bound.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.Core.Content;
using static Android.Views.View;
using AndroidX.Navigation;
using AndroidX.Lifecycle;
using AndroidX.AppCompat.App;
using AndroidX.ConstraintLayout.Motion.Widget;
using SAOSportsModels;
using Android.Content;
using AndroidX.CardView.Widget;
using JallaTra.Core.Models;
using Xamarin.Essentials;
using SharedParlayIQ;

namespace VelriDor.Android
{
    public class MoreViewHolder : RecyclerView.ViewHolder, IOnClickListener
    {
        private Activity activity;
        private TextView title;
        private ImageView icon;
        private int destination;
        private Bundle bundle;
        private NavController navController;

        public void BindView(MoreItem moreItem)
        {
            if (moreItem.bundle != null)
            {
                bundle = moreItem.bundle;
            }
            destination = moreItem.destination;
            title.Text = moreItem.title;
            // GetIdentifier maps an icon name such as gear to a drawable id in this app's package,
            // and returns 0 when no drawable has that name.
            int resource = ItemView.Resources.GetIdentifier(moreItem.icon, "drawable", ItemView.Context?.PackageName);
            icon.SetImageResource(resource);

            ItemView.SetOnClickListener(this);
        }

        public MoreViewHolder(View itemView, Activity activity) : base(itemView)
        {
            this.activity = activity;
            title = itemView.FindViewById<TextView>(SharedParlayIQ.Resource.Id.title);
            icon = itemView.FindViewById<ImageView>(SharedParlayIQ.Resource.Id.icon);
            // The NavController is found through the activity's nav host fragment, so holders must
            // be created while that host is in the activity's layout.
            navController = Navigation.FindNavController(this.activity, SharedParlayIQ.Resource.Id.nav_host_fragment);
        }

        public void OnClick(View v)
        {
            // The stored bundle is passed as navigation arguments; rows without one navigate with
            // no arguments.
            if (bundle != null)
            {
                navController.Navigate(destination, bundle);
            }
            else
            {
                navController.Navigate(destination);
            }
        }
    }
}
