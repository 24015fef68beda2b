/*
 * Row for one sport in the selection list. It shows the sport's hashtag in upper case and, when
 * tapped, stores that sport as DataManager.Manager.PreferredSport.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Navigation;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core;
using JallaTra.Core.Models;


namespace VelriDor.Android
{
    public class ParlaySportViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
    {
        private Activity activity;
        private TextView sportLabel;
        private NavController navController;
        private ISport sport;

        public ParlaySportViewHolder(View itemView, Activity activity) : base(itemView)
        {
            this.activity = activity;
            sportLabel = itemView.FindViewById<TextView>(SharedParlayIQ.Resource.Id.sport_label);
        }

        public void BindView(ISport sport)
        {
            this.sport = sport;
            sportLabel.Text = sport.Hashtag.ToUpper();
            // The holder itself is the click listener, so a tap stores whichever sport was bound
            // last, since recycled rows are rebound to other positions.
            ItemView.SetOnClickListener(this);
        }

        public void OnClick(View v)
        {
            DataManager.Manager.PreferredSport = this.sport;
        }
    }
}
