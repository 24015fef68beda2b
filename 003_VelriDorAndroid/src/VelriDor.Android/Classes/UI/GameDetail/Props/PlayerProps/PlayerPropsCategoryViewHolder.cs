/*
 * Holds the text views of an inline category header row and sets its labels for a game state.
 * Pregame rows show under, over and a projection column; any other state shows closing and actual
 * and hides that column.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using VelriDor.Android.Classes.UI.Games;
using JallaTra.Core.Models;
using Xamarin.Essentials;
using AndroidX.RecyclerView.Widget;
using Android.Media.TV;
using Android.Provider;
using Android.Views.Animations;
using Android.OS;
using System;
using Google.Android.Material.BottomSheet;
using Android.Text.Method;
using Color = Android.Graphics.Color;

namespace VelriDor.Android.Classes.UI.GameDetail.Props.PlayerProps
{
    public class PlayerPropsCategoryViewHolder : RecyclerView.ViewHolder
    {
        private TextView category;
        private TextView gameStateLabel;
        private TextView propLabel;
        private TextView oddsLabel;
        private TextView projLabel;

        public PlayerPropsCategoryViewHolder(View itemView) : base(itemView)
        {
            category = itemView.FindViewById<TextView>(Resource.Id.category);
            gameStateLabel = itemView.FindViewById<TextView>(Resource.Id.state);
            propLabel = itemView.FindViewById<TextView>(Resource.Id.under);
            oddsLabel = itemView.FindViewById<TextView>(Resource.Id.over);
            // Uses the same id as category, so projLabel and category are one view, and hiding it
            // in non-pregame states also hides the category text set in BindView.
            projLabel = itemView.FindViewById<TextView>(Resource.Id.category);
        }

        public void BindView(string category, string gameState)
        {
            // Both arguments must be non-null because they are upper- or lower-cased. The state
            // comparison ignores case, so the "PREGAME" passed by the adapter matches.
            this.category.Text = category.ToUpper();
            gameStateLabel.Text = gameState;

            if (gameState.ToLower().Equals("pregame"))
            {
                propLabel.Text = "UNDER";
                oddsLabel.Text = "OVER";
                projLabel.Visibility = ViewStates.Visible;
                
            }
            else
            {
                propLabel.Text = "CLOSING";
                oddsLabel.Text = "ACTUAL";
                projLabel.Visibility = ViewStates.Gone;
            }
        }
    }
}
