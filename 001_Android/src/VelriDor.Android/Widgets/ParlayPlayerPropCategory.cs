/*
 * Binds a collapsible category row. The title comes from the first odds' description, and a nested
 * list shows all odds in the category through a ParlayMarketsAdapter with category headers turned
 * off. Tapping the arrow toggles the nested list between visible and gone and swaps the arrow
 * icon. BindView relies on the activity, listener, selected markets and game given to the full
 * constructor. The one-argument constructor only finds the views.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;
using SharedParlayIQ;

namespace VelriDor.Android {
  public class ParlayPlayerPropCategoryViewHolder : RecyclerView.ViewHolder, View.IOnClickListener {
    private Activity activity;
    private ParlayMarketsFragment.IParlayOddsSelected propSelectedListener;
    private List<SAOParlayMarket> selectedMarkets;
    private SAOGame game;
    private TextView category;
    public ImageView arrow;
    public RecyclerView recyclerView;
    private IExpandArrowClicked arrowListener;

    public ParlayPlayerPropCategoryViewHolder(View itemView) : base(itemView) {
      category = itemView.FindViewById<TextView>(Resource.Id.category);
      arrow = itemView.FindViewById<ImageView>(Resource.Id.arrow);
      recyclerView = itemView.FindViewById<RecyclerView>(Resource.Id.recycler);
    }

    public ParlayPlayerPropCategoryViewHolder(View itemView, 
                                              Activity activity,
                                              ParlayMarketsFragment.IParlayOddsSelected propSelectedListener,
                                              List<SAOParlayMarket> selectedMarkets, 
                                              SAOGame game,
                                              IExpandArrowClicked arrowListener) : base(itemView) {
      this.game = game;
      this.activity = activity;
      this.propSelectedListener = propSelectedListener;
      this.selectedMarkets = selectedMarkets;
      this.arrowListener = arrowListener;

      category = itemView.FindViewById<TextView>(Resource.Id.category);
      arrow = itemView.FindViewById<ImageView>(Resource.Id.arrow);
      recyclerView = itemView.FindViewById<RecyclerView>(Resource.Id.recycler);
    }

    /// <summary>
    /// An empty list leaves the row exactly as an earlier bind left it, including its title,
    /// adapter and arrow handler.
    /// </summary>
    public void BindView(List<SAOOdds> saoOddsList, int position) {
      if (saoOddsList.Count > 0) {
        category.Text = saoOddsList[0].description;
        // A new layout manager and adapter are created on every bind, replacing whatever a
        // recycled row held.
        recyclerView.SetLayoutManager(new LinearLayoutManager(activity));
        ParlayMarketsAdapter markets = new ParlayMarketsAdapter(activity, propSelectedListener);
        markets.showCategories = false;
        // The count check adds the divider only once, so rebinding a recycled row does not stack
        // duplicate dividers.
        if (recyclerView.ItemDecorationCount == 0)
          recyclerView.AddItemDecoration(new DividerItemDecoration(activity, 1));
        recyclerView.SetAdapter(markets);
        // The data goes to the adapter after it is attached, together with the shared selected
        // markets and the game, so the child rows can mark chosen sides.
        markets.SetData(saoOddsList, selectedMarkets, game);
        arrow.SetOnClickListener(this);
      }
    }

    public void OnClick(View v) {
      // Only Gone counts as collapsed. Visible, and also Invisible, switch to Gone with the down
      // arrow.
      if (recyclerView.Visibility == ViewStates.Gone) {
        recyclerView.Visibility = ViewStates.Visible;
        arrow.SetImageResource(Resource.Drawable.arrow_up);
      }
      else {
        recyclerView.Visibility = ViewStates.Gone;
        arrow.SetImageResource(Resource.Drawable.arrow_down);
      }
    }
  }
}
