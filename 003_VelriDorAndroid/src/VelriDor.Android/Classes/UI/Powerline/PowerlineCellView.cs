/*
 * Renders one row of a two-sided comparison as a label with an away value on one side and a home
 * value on the other, where each value is plain text or a five-star rating. Every constructor runs
 * Init, which inflates the cell layout into this view and caches the child views that later calls
 * use, so binding and visibility methods depend on Init having run. HideValues and ShowValues
 * switch both sides at once between a lock icon and the value text.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using AndroidX.RecyclerView.Widget;
using String = System.String;
using Math = Java.Lang.Math;
using Exception = System.Exception;
using static Android.Widget.RelativeLayout;
using VelriDor.Android.Classes.UI.Premium;
using Android.BillingClient.Api;
using Purchase = Android.BillingClient.Api.Purchase;
namespace VelriDor.Android.Classes.UI.Powerline
{
    public class PowerlineCellView : FrameLayout
    {
		private TextView homeValue;
		private TextView awayValue;
		private TextView label;
		private ImageView awayLock;
		private ImageView homeLock;

		public PowerlineCellView( Context context ) : base( context )
		{
			Init( context );
		}

		public PowerlineCellView( Context context, IAttributeSet attrs ) : base( context, attrs )
		{
			Init( context );
		}

		public PowerlineCellView( Context context, IAttributeSet attrs, int defStyleAttr ) : base( context, attrs, defStyleAttr )
		{
			Init( context );
		}

		public PowerlineCellView( Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes ) : base( context, attrs,
			defStyleAttr, defStyleRes )
		{
			Init( context );
		}

		/// <summary>
		/// Inflates with this view as the root, so the layout's children are attached here and
		/// FindViewById searches this cell's own subtree.
		/// </summary>
		public void Init( Context context )
		{
			Inflate( context, Resource.Layout.powerline_cell, this );
			homeValue = FindViewById<TextView>( Resource.Id.home_value );
			awayValue = FindViewById<TextView>( Resource.Id.away_value );
			label = FindViewById<TextView>( Resource.Id.label );
			homeLock = FindViewById<ImageView>( Resource.Id.home_lock );
			awayLock = FindViewById<ImageView>( Resource.Id.away_lock );
		}

		/// <summary>
		/// Callers pass values in visual order: left goes to the away field and right goes to the
		/// home field.
		/// </summary>
		public void BindView( String left, String middle, String right )
		{
			label.Text = middle;
			homeValue.Text = right;
			awayValue.Text = left;
		}

		/// <summary>
		/// A null side keeps whatever text that field already had, so a reused cell can show a
		/// stale value for that side. Both value fields are set to 17sp even when neither side is
		/// given.
		/// </summary>
		public void BindStars( int? left, String middle, int? right )
		{
			label.Text = middle;
			if (right != null)
			{
				homeValue.SetText( GetAttributedStars( (int)right ), TextView.BufferType.Spannable );
			}

			if (left != null)
			{
				awayValue.SetText( GetAttributedStars( (int)left ), TextView.BufferType.Spannable );
			}

			homeValue.SetTextSize( ComplexUnitType.Sp, 17 );
			awayValue.SetTextSize( ComplexUnitType.Sp, 17 );
		}

		/// <summary>
		/// Colors the first stars characters blue and the rest gray in a five-character string. For
		/// example, 3 gives blue at indices 0–2 and gray at 3–4. Zero returns empty text rather
		/// than five gray stars. Span bounds require stars to be within 0..5.
		/// </summary>
		public SpannableString GetAttributedStars( int stars )
		{
			var myString = "★★★★★";
			if ( stars == 0) return new SpannableString( "" );
			var spannableString = new SpannableString( myString );
			spannableString.SetSpan( new ForegroundColorSpan( Color.ParseColor( "#246FFA" ) ), 0, stars, SpanTypes.ExclusiveExclusive );
			spannableString.SetSpan( new ForegroundColorSpan( Color.ParseColor( "#cacaca" ) ), stars, myString.Length, SpanTypes.ExclusiveExclusive );
			return spannableString;
		}

		/// <summary>
		/// Invisible keeps the value fields' layout space, so the row does not resize when values
		/// are hidden.
		/// </summary>
		public void HideValues()
		{
			homeValue.Visibility = ViewStates.Invisible;
			awayValue.Visibility = ViewStates.Invisible;
			homeLock.Visibility = ViewStates.Visible;
			awayLock.Visibility = ViewStates.Visible;
		}

		/// <summary>
		/// The locks become Gone, not Invisible, so they take no space while values are shown.
		/// </summary>
		public void ShowValues()
		{
			homeValue.Visibility = ViewStates.Visible;
			awayValue.Visibility = ViewStates.Visible;
			homeLock.Visibility = ViewStates.Gone;
			awayLock.Visibility = ViewStates.Gone;
		}
    }
}
