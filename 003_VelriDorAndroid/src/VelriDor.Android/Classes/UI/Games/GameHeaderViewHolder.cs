/*
 * Binds a header row in the games list, turning a game state string into a category label and
 * showing the closing and score columns only for live games. The constructor finds the three text
 * views once, and BindView then sets them for each header.
 */
using System;
using Android.Views;
using Android.App;
using Android.Graphics;
using Android.Widget;
using JallaTra.Core.Data;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Games
{
    public class GameHeaderViewHolder : GameViewHolder
    {
        TextView category, closing, score;

 
        public GameHeaderViewHolder(View itemView, Activity activity, Boolean hasPremium) : base(itemView, activity, hasPremium)
        {
            category = itemView.FindViewById<TextView>(Resource.Id.header_category);
            closing = itemView.FindViewById<TextView>(Resource.Id.header_closing);
            score = itemView.FindViewById<TextView>(Resource.Id.header_score);
        }
        /// <summary>
        /// A state that matches none of the four constants leaves the label and visibilities
        /// exactly as an earlier binding set them.
        /// </summary>
        public void BindView(String headerState) {
            switch(headerState)
            {
                case GameHeader.LIVE:
                {
                    // Only the live case shows the state string itself as the label. The other
                    // three cases use fixed labels and hide both columns.
                    category.Text = headerState;
                    closing.Visibility = ViewStates.Visible;
                    score.Visibility = ViewStates.Visible;
                    break;
                }
                case GameHeader.FUTURE:{
                    category.Text = "SCHEDULED";
                    closing.Visibility = ViewStates.Gone;
                    score.Visibility = ViewStates.Gone;
                    break;
                }
                case GameHeader.PAST:{
                    category.Text = "FINAL";
                    closing.Visibility = ViewStates.Gone;
                    score.Visibility = ViewStates.Gone;
                    break;
                }
                case GameHeader.POSTPONED:{
                    category.Text = "POSTPONED";
                    closing.Visibility = ViewStates.Gone;
                    score.Visibility = ViewStates.Gone;
                    break;
                }
            }        

        }

     }
}
