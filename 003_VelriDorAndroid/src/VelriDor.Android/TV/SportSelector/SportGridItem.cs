/*
 * A card view for one sport tile, holding a title and an icon. Every constructor runs Init, which
 * inflates the card's layout into the card, finds the two views and sets the card's width.
 * SetTitle and SetIcon update those views afterwards and do nothing if the views were not found.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.CardView.Widget;
using JavaObject = Java.Lang.Object;

namespace VelriDor.Android.TV.SportSelector
{
    public class SportGridItem : CardView
    {
        private View rootView;
        private TextView cardTitle;
        private ImageView cardIcon;
        
        public SportGridItem(Context context) : base(context)
        {
            Init(context);
        }

        public SportGridItem(Context context, IAttributeSet? attrs) : base(context, attrs)
        {
            Init(context);
        }

        public SportGridItem(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init(context);
        }

        private void Init(Context? context)
        {
            // With this card passed as root, the layout is attached to it and the returned view is
            // the card itself, so the layout parameters below size the card.
            rootView = Inflate(context, Resource.Layout.tv_sport_selector_card_view, this);

            if (rootView == null) return;
            
            cardTitle = rootView.FindViewById<TextView>(Resource.Id.SportSelectorRowItemTitle);
            cardIcon = rootView.FindViewById<ImageView>(Resource.Id.SportSelectorRowItemImage);

            if (rootView.Context?.Resources == null) return;
            
            DisplayMetrics displayMetrics = rootView.Context.Resources.DisplayMetrics;
            var dpToPx = Utils.ConvertDpToPx(rootView.Context, 96f);

            if (displayMetrics == null) return;
            
            // Each tile takes a third of the screen width left after 96dp is removed: 1920px at
            // density 2 gives (1920 - 192) / 3 = 576px.
            ViewGroup.LayoutParams layoutParams = new ViewGroup.LayoutParams((int)(displayMetrics.WidthPixels - dpToPx) / 3, ViewGroup.LayoutParams.WrapContent);
            rootView.LayoutParameters = layoutParams;
        }

        public void SetTitle(string title)
        {
            if (cardTitle == null) return;
            
            cardTitle.Text = title;
        }

        public void SetIcon(int id)
        {
            cardIcon?.SetImageResource(id);
        }
        
    }
}
