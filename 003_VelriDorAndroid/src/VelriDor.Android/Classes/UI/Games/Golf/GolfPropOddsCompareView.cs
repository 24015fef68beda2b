/*
 * Shows one golf prop bet: a label with the odds description and a horizontally scrolling list
 * that compares that prop across books. Every constructor routes into Init, which inflates the
 * layout and looks up the two child views. BindData must therefore come after construction, since
 * it writes to those views. Each BindData call stores its arguments, sets the label and builds a
 * fresh GolfOddsCompareAdapter from the odds object and the book dictionary. It also sets a new
 * horizontal layout manager, so rebinding the view replaces the whole list rather than updating
 * it.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using JetBrains.Annotations;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Games.Golf
{
    public class GolfPropOddsCompareView : FrameLayout
    {
        private Activity activity;
        private TextView betType;
        private RecyclerView recyclerView;
        private GolfOddsCompareAdapter adapter;
        private SAOGolfOddsObject saoGolfOdds;
        private Dictionary<String, SAOBookObject> golfBooks;
        
        public GolfPropOddsCompareView([NotNull] Context context) : base(context)
        {
            Init(context);
        }

        public GolfPropOddsCompareView([NotNull] Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
        }

        public GolfPropOddsCompareView([NotNull] Context context, IAttributeSet attrs,
            int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init(context);
        }

        public GolfPropOddsCompareView([NotNull] Context context, IAttributeSet attrs, int defStyleAttr,
            int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Init(context);
        }

        public void Init(Context context)
        {
            // Passing this as the root attaches the inflated children to this FrameLayout, which
            // is what lets the FindViewById calls below find them on this view.
            LayoutInflater.From(context).Inflate(Resource.Layout.view_compare_golf_prop_odds, this);
            
            this.betType = this.FindViewById<TextView>(Resource.Id.betType);
            this.recyclerView = this.FindViewById<RecyclerView>(Resource.Id.oddsToCompare);
        }

        public void BindData(Activity activity, SAOGolfOddsObject saoGolfOdds, Dictionary<String, SAOBookObject> golfBooks)
        {
            this.activity = activity;
            this.saoGolfOdds = saoGolfOdds;
            this.golfBooks = golfBooks;

            betType.Text = saoGolfOdds.description;

            // Makes the list visible whatever visibility the inflated layout or an earlier state
            // left on it.
            recyclerView.Visibility = ViewStates.Visible;
            
            // A new adapter per bind, so data from a previous bind is not carried over.
            adapter = new GolfOddsCompareAdapter(this.activity, saoGolfOdds, golfBooks);

            // Horizontal and not reversed: book entries sit side by side, scrolling left to right.
            var layoutManager = new LinearLayoutManager(activity, LinearLayoutManager.Horizontal, false);
            recyclerView.SetLayoutManager(layoutManager);
            recyclerView.SetAdapter(adapter);
        }
    }
}
