/*
 * Abstract base for RecyclerView rows that show parlay props. Subclasses fill a row through
 * BindView and SetGame, and can use the static SetFlagColors helper to tint a team's two flag
 * rectangles from its primary and secondary colour strings.
 */
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;
using static VelriDor.Android.ParlayMarketsFragment;

namespace VelriDor.Android
{
    public abstract class ParlayPropViewHolder : RecyclerView.ViewHolder
    {
        public ParlayPropViewHolder(View itemView, IParlayOddsSelected propSelectedListener) : base(itemView)
        {
        }

        public abstract void BindView(SAOOdds odds, SAOGame game);
        public abstract void SetGame(SAOGame game);

        /// <summary>Tints a row's two team flag rectangles with the team's colours.</summary>
        internal static void SetFlagColors(global::Android.App.Activity activity, ImageView teamRectangleMain, ImageView teamRectangleAccent, SAOColors colors)
        {
            // Each colour is applied on its own. A team with only a primary colour gets a tinted
            // main rectangle and an untouched accent, and a null colors object skips both.
            if (colors?.primary != null)
            {
                var main = AndroidX.Core.Content.ContextCompat.GetDrawable(activity, Resource.Drawable.ic_team_rectangle_main);
                // ParseColor expects a string such as "#RRGGBB" and throws on one it cannot parse.
                AndroidX.Core.Graphics.Drawable.DrawableCompat.SetTint(main, global::Android.Graphics.Color.ParseColor(colors.primary));
                teamRectangleMain.SetImageDrawable(main);
            }
            if (colors?.secondary != null)
            {
                var accent = AndroidX.Core.Content.ContextCompat.GetDrawable(activity, Resource.Drawable.ic_team_rectangle_accent);
                AndroidX.Core.Graphics.Drawable.DrawableCompat.SetTint(accent, global::Android.Graphics.Color.ParseColor(colors.secondary));
                teamRectangleAccent.SetImageDrawable(accent);
            }
        }
    }
}
