/*
 * Shows each bookmaker as an OddsHouseViewHolder in a list. The activity passed in is used both to
 * inflate the rows and to build each holder.
 */
using System.Collections.Generic;
using Android.App;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Odds;

public class HouseRecyclerViewAdapter : RecyclerView.Adapter
{
    private List<SAOBookObject> houses;

    private Activity activity;

    public HouseRecyclerViewAdapter(Activity activity, List<SAOBookObject> houses)
    {
        this.activity = activity;
        this.houses = houses;
    }

    public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
    {
        (holder as OddsHouseViewHolder)?.BindHouse(houses[position]);
    }

    public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
    {
        View oddsHouseView = LayoutInflater.From(activity)?.Inflate(Resource.Layout.view_odds_house, parent, attachToRoot: false);
        return new OddsHouseViewHolder(activity, oddsHouseView);
    }

    /// <summary>
    /// There is no null check here; SetupHousesRecycler only builds this adapter with a non-null
    /// list.
    /// </summary>
    public override int ItemCount => houses.Count;
}
