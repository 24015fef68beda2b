/*
 * Header row for a powerline section: a label between the away and home team logos, which Glide
 * loads. Every constructor runs Init, which inflates the layout and caches the three child views,
 * so BindView can be called right after construction.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using Java.Lang;
using JallaTra.Core;
using JallaTra.Core.Data;

namespace VelriDor.Android.Classes.UI.Powerline
{
    public class PowerlineHeaderView : FrameLayout
    {
        private ImageView awayLogo;
        private ImageView homeLogo;
        private TextView header;

        public PowerlineHeaderView(Context context) : base(context)
        {
            this.Init(context);
        }

        public PowerlineHeaderView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            this.Init(context);
        }

        public PowerlineHeaderView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            this.Init(context);
        }

        public PowerlineHeaderView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            this.Init(context);
        }

        public void Init(Context context)
        {
            // Passing this as the root makes the inflated layout the view's own children, which
            // the FindViewById calls below rely on.
            Inflate(context, Resource.Layout.partial_powerline_header, this);

            this.awayLogo = this.FindViewById<ImageView>(Resource.Id.partial_powerline_header_awaylogo);
            this.homeLogo = this.FindViewById<ImageView>(Resource.Id.partial_powerline_header_homelogo);
            this.header = this.FindViewById<TextView>(Resource.Id.partial_powerline_header_headerlabel);
        }

        /// <summary>
        /// game and its away and home entries must be non-null; a null here throws, and
        /// PowerlineFragment's catch turns that into a stopped build.
        /// </summary>
        public void BindView(JallaTra.Core.Models.SAOGame game, string header)
        {
            this.header.Text = header;
            Glide.With(Context).Load(game.away.logo).Into(this.awayLogo);
            Glide.With(Context).Load(game.home.logo).Into(this.homeLogo);
        }
    }
}
