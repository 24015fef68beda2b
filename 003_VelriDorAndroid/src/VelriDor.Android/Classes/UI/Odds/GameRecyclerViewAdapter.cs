/*
 * Binds each game to an OddsGameViewHolder using the current bet type. It also passes later
 * bet-type changes to rows that are already bound, through the betTypeChanged event, so they can
 * switch without being rebound.
 */
using Android.Views;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.Odds.Futures;
using System;
using System.Collections.Generic;

namespace VelriDor.Android.Classes.UI.Odds;

public class GameRecyclerViewAdapter : RecyclerView.Adapter
{
    private List<SAOGame> games;

    public event EventHandler betTypeChanged;

    /// <summary>
    /// Defaults to "spread" until the creator or UpdateBetType sets it.
    /// </summary>
    public string betType = "spread";

    public GameRecyclerViewAdapter(List<SAOGame> games)
    {
        this.games = games;
    }

    public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
    {
        SAOGame game = games[position];
        if (holder is OddsGameViewHolder oddsGameViewHolder)
        {
            oddsGameViewHolder.BindGame(game, betType);
            // Subscribes the holder so that a later UpdateBetType reaches rows already on screen.
            // Subscriptions are added on every bind.
            betTypeChanged += oddsGameViewHolder.handleBetTypeChange;
        }
    }

    public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
    {
        View view = LayoutInflater.From(parent.Context)?.Inflate(Resource.Layout.view_odds_game, parent, attachToRoot: false);
        return new OddsGameViewHolder(view);
    }

    /// <summary>
    /// Stores the type for rows bound later, then raises betTypeChanged with the type in
    /// BetTypeChangedEventArgs for rows already bound.
    /// </summary>
    public void UpdateBetType(string betType)
    {
        this.betType = betType;
        BetTypeChangedEventArgs eventArgs = new BetTypeChangedEventArgs
        {
            betType = betType
        };
        betTypeChanged?.Invoke(this, eventArgs);
    }

    /// <summary>
    /// A null games list shows no rows.
    /// </summary>
    public override int ItemCount => games?.Count ?? 0;
}

public class BetTypeChangedEventArgs : EventArgs
{
    public string betType { get; set; }
}
