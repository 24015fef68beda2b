/*
 * Binds sport ids from a Leanback adapter to SportGridItem tiles, setting each tile's title and
 * icon from the data manager's sport record. A click stores that sport as the preferred sport and
 * opens TVActivity. Because tiles are recycled, the handler from the previous bind is kept per
 * tile and removed before the new one is attached, so one click starts one activity.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using AndroidX.Leanback.Widget;
using JallaTra.Core.Data;

namespace VelriDor.Android.TV.SportSelector;


public class SportsPresenter : Presenter
{
    private readonly Dictionary<SportGridItem, EventHandler> _clickHandlers = new Dictionary<SportGridItem, EventHandler>();
    public override void OnBindViewHolder(Presenter.ViewHolder viewHolder, Java.Lang.Object item)
    {
        // Items are cast to long sport ids; a missing record leaves a null title and no icon call.
        var sport = DataManager.Manager.GetSport((long)item);
        
        var sportGridView = (SportGridItem)viewHolder.View;
        if (sportGridView == null) return;
        
        sportGridView.SetTitle(sport?.Hashtag);
        if (sport != null)
        {
            // Ids 1 and 7 share one icon, and 3 and 8 share another; any other id gets no SetIcon
            // call.
            switch (sport.Id)
            {
                case 1: case 7:
                    sportGridView.SetIcon(Resource.Drawable.ic_nfl);
                    break;
                    case 3: case 8:
                    sportGridView.SetIcon(Resource.Drawable.ic_ncaaf);
                    break;
                case 2: 
                    sportGridView.SetIcon(Resource.Drawable.ic_nba);
                    break;
            }
        }
        
        if (_clickHandlers.TryGetValue(sportGridView, out var previousHandler))
            sportGridView.Click -= previousHandler;
        EventHandler clickHandler = (sender, args) =>
        {
            // The lambda captures this bind's sport record, so the click uses the sport shown at
            // the time of the latest bind.
            DataManager.Manager.PreferredSport = sport; 
            sportGridView.Context?.StartActivity(new Intent(sportGridView.Context, typeof(TVActivity)));
        };
        sportGridView.Click += clickHandler;
        _clickHandlers[sportGridView] = clickHandler;
    }
    
    public override Presenter.ViewHolder OnCreateViewHolder(ViewGroup parent)
    {
        return new Presenter.ViewHolder(new SportGridItem(parent.Context)
        {
            Focusable = true,
            FocusableInTouchMode = true
        });
    }

    public override void OnUnbindViewHolder(Presenter.ViewHolder viewHolder) { }
}
