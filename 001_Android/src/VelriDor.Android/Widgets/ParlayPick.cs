/*
 * Binds one row of a RecyclerView to a single chosen parlay market. The row shows a short name, an
 * uppercased stat label, team colour flags, an EV percent, and a strip of expert avatars with a
 * pick count and an underlined "Read" link. BindView picks the name, the flag colours and the odds
 * value fed to DataManager.getEVPercent from the market's type and side. SetupExpertAnalysisView
 * rebuilds the avatar strip and stores the picks and their callback. Both the prop view and the
 * "Read" label route taps to the same OnClick, which tells them apart by the tapped view's Tag.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Format;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using JallaTra.Core.Models;
using SharedParlayIQ;
using ContextCompat = AndroidX.Core.Content.ContextCompat;
using Activity = Android.App.Activity;
using Font = Android.Graphics.Typeface;
using Exception = System.Exception;
using Html = AndroidX.Core.Text.HtmlCompat;
using ICharSequence = Java.Lang.ICharSequence;
using String = System.String;


namespace VelriDor.Android {
  public class ParlayPickViewHolder : RecyclerView.ViewHolder, View.IOnClickListener {
    private ImageView teamRectangleMain;
    private ImageView teamRectangleAccent;
    private TextView player_name;
    private TextView prop_name;
    private ParlayPropView propView;
    public TextView ev_percent;
    public TextView change_percent;
    LinearLayout expertHeadshots;
    TextView pickCountLabel;
    TextView readLabel;

    Activity activity;
    ParlayMarketsFragment.IParlayOddsSelected propSelectedListener;
    SAOParlayMarket prop;
    
    /// <summary>
    /// Starts empty. SetupExpertAnalysisView replaces it with the caller's list by assignment, not
    /// a copy.
    /// </summary>
    List<SAOPremiumPick> expertPicks = new();
    ParlayPicksFragment.IOnExpertAnalysisClicked onExpertAnalysisClicked;

    /// <summary>
    /// Subviews are found once here and reused on every bind of this recycled holder.
    /// </summary>
    public ParlayPickViewHolder(View itemView, Activity activity,
                             ParlayMarketsFragment.IParlayOddsSelected propSelectedListener
    ) : base(itemView) {
      this.propSelectedListener = propSelectedListener;
      this.activity = activity;

      teamRectangleMain = itemView.FindViewById<ImageView>(Resource.Id.team_color_main);
      teamRectangleAccent = itemView.FindViewById<ImageView>(Resource.Id.team_color_accent);
      propView = itemView.FindViewById<ParlayPropView>(Resource.Id.parlay_prop);
      player_name = itemView.FindViewById<TextView>(Resource.Id.bet_title);
      prop_name = itemView.FindViewById<TextView>(Resource.Id.bet_type);
      ev_percent = itemView.FindViewById<TextView>(Resource.Id.ev_percent);
      change_percent = itemView.FindViewById<TextView>(Resource.Id.change_percent);
      expertHeadshots = itemView.FindViewById<LinearLayout>(Resource.Id.expert_headshots);
      pickCountLabel = itemView.FindViewById<TextView>(Resource.Id.pick_count_label);
      readLabel = itemView.FindViewById<TextView>(Resource.Id.read_label);
    }


    public void BindView(SAOParlayMarket prop, SAOGame game, bool isSelected) {
      this.prop = prop;
      propView.BindData(prop, isSelected);

      // Taps on the prop view reach OnClick below, where its Tag decides the action.
      propView.SetOnClickListener(this);
      if (prop.type.Equals("player_prop")) {
        // Builds an initial plus last name: first name "Jane" and last name "Doe" give "J. Doe".
        // An empty first name makes ElementAt(0) throw.
        player_name.Text = prop?.odds.player.first_name.ElementAt(0) + ". " + prop?.odds.player.last_name;
        
        // Only the "away" and "home" sides set the flags. Any other side leaves the flag images as
        // they were before this bind.
        if (prop.odds.side.Equals("away")) {
          SetFlagColors(game?.away?.colors);
        }
        else if (prop.odds.side.Equals("home")) {
          SetFlagColors(game?.home?.colors);
        }
        
        // The description is preferred when present. Otherwise the stat name is used, and both are
        // uppercased.
        if (prop?.odds?.description != null) {
          prop_name.Text = prop?.odds?.description.ToUpper();
        }
        else {
          prop_name.Text = prop?.odds?.stat.ToUpper();
        }

        // "over" feeds the over odds. Any other side feeds the under odds. The chosen nullable
        // must hold a value, or .Value throws.
        if (prop.side.Equals("over")) {
          if (ev_percent != null) {
            ev_percent.Text = DataManager.Manager.getEVPercent((prop?.odds?.over).Value, prop.percent);
          }
        }
        else {
          if (ev_percent != null) {
            ev_percent.Text = DataManager.Manager.getEVPercent((prop?.odds?.under).Value, prop.percent);
          }
        }
      }
      else if (prop.type.Equals("team_prop")) {
        // Team props take the name and colours from the odds' own team rather than from the game.
        player_name.Text = prop?.odds?.team?.hashtag;
        SetFlagColors(prop?.odds?.team?.colors);
        
        if (prop?.odds?.description != null) {
          prop_name.Text = prop?.odds?.description.ToUpper();
        }
        else {
          prop_name.Text = prop?.odds?.stat.ToUpper();
        }

        if (prop.side.Equals("over")) {
          ev_percent.Text = DataManager.Manager.getEVPercent((prop?.odds?.over).Value, prop.percent);
        }
        else {
          ev_percent.Text = DataManager.Manager.getEVPercent((prop?.odds?.under).Value, prop.percent);
        }
      }
      else if (prop.type.Equals("game_line")) {
        
        if (prop?.odds?.description != null) {
          prop_name.Text = prop?.odds?.description.ToUpper();
        }
        else {
          prop_name.Text = prop?.odds?.stat.ToUpper();
        }

        // A total has no single team, so the name is "AWAY @ HOME" from both hashtags and no flag
        // colours are set.
        if (prop.odds.stat.Equals("total")) {
          player_name.Text = game?.away?.hashtag + " @ " + game?.home?.hashtag;

          if (prop.side.Equals("over")) {
            ev_percent.Text = DataManager.Manager.getEVPercent((prop?.odds?.over).Value, prop.percent);
          }
          else {
            ev_percent.Text = DataManager.Manager.getEVPercent((prop?.odds?.under).Value, prop.percent);
          }
        }             
        else if (prop.odds.stat.Equals("spread")) {
            // A "home" side uses the home team and home odds. Any other side falls through to
            // away.
            if (prop.side.Equals("home")) {
              SetFlagColors(game.home.colors);
              player_name.Text = game?.home?.hashtag;
              ev_percent.Text = DataManager.Manager.getEVPercent((prop?.odds?.home).Value, prop.percent);
            }
            else {
              SetFlagColors(game.away.colors);
              player_name.Text = game?.away?.hashtag;
              ev_percent.Text = DataManager.Manager.getEVPercent((prop?.odds?.away).Value, prop.percent);
            }
          }
          else if (prop.odds.stat.Equals("moneyline")) {
            if (prop.side.Equals("home")) {
              SetFlagColors(game.home.colors);
              player_name.Text = game?.home?.hashtag;
              ev_percent.Text = DataManager.Manager.getEVPercent((prop?.odds?.home).Value, prop.percent);
            }
            else {
              SetFlagColors(game.away.colors);
              player_name.Text = game?.away?.hashtag;
              ev_percent.Text = DataManager.Manager.getEVPercent((prop?.odds?.away).Value, prop.percent);
            }
          }
        
      }
    }

    /// <summary>
    /// The primary and secondary colours are handled independently, so a missing one leaves its
    /// rectangle unchanged. Each colour string must be in a format Color.ParseColor accepts, or it
    /// throws.
    /// </summary>
    void SetFlagColors(SAOColors? colors) {
      if (colors?.primary != null) {
        Drawable mainDrawable = ContextCompat.GetDrawable(activity,Resource.Drawable.ic_team_rectangle_main);
        DrawableCompat.SetTint(mainDrawable, Color.ParseColor(colors.primary));
        teamRectangleMain.SetImageDrawable(mainDrawable);
      }
      if (colors?.secondary != null) {
        Drawable accentDrawable = ContextCompat.GetDrawable(activity,Resource.Drawable.ic_team_rectangle_accent);
        DrawableCompat.SetTint(accentDrawable, Color.ParseColor(colors.secondary));
        teamRectangleAccent.SetImageDrawable(accentDrawable);
      }
    }

    public void OnClick(View v) {
      // Every view given this listener must carry a Tag, or ToString fails on null. Tags other
      // than the two cases below are ignored.
      string tag = v.Tag.ToString();
      switch (tag) {
        case "SUGGESTION":
          propSelectedListener.PropsSelected(prop);
          break;
        case "READ":
          // Depends on SetupExpertAnalysisView having stored the callback first.
          onExpertAnalysisClicked.OnExpertAnalysisClicked(expertPicks);
          break;
      }
    }

    public void SetupExpertAnalysisView(List<SAOPremiumPick> expertPicks, ParlayPicksFragment.IOnExpertAnalysisClicked onExpertAnalysisClicked) {
      this.expertPicks = expertPicks;
      this.onExpertAnalysisClicked = onExpertAnalysisClicked;

      // Clears avatars from a previous bind, so a recycled row does not pile up headshots.
      expertHeadshots.RemoveAllViews();
      foreach (SAOPremiumPick expert in expertPicks) {
        // 28dp is converted to pixels for the current screen density and used for both the width
        // and the height.
        int size = (int) Utils.ConvertDpToPx(activity, 28);
        int margins = -20;
        // Only the first avatar gets a zero start margin. Each later one gets -20 px, so it
        // overlaps the avatar before it.
        if (expertHeadshots.ChildCount == 0) margins = 0;
        
        String url = expert.user.avatar;
        
        LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams(size, size);
        lp.MarginStart = margins;
        lp.Gravity = GravityFlags.Center;

        ImageView headshotView = new ImageView(activity) {
          LayoutParameters = lp
        };
        headshotView.SetAdjustViewBounds(true);
        headshotView.SetScaleType(ImageView.ScaleType.FitXy);
        // Glide loads the avatar URL asynchronously, crops it to a circle and places it into the
        // view once it arrives.
        Glide.With(headshotView.Context).Load(url).CircleCrop().Into(headshotView);
        expertHeadshots.AddView(headshotView);
      }

      // The plural only applies above one: 3 gives "3 Expert picks", while 1 or 0 gives "1 Expert
      // pick" or "0 Expert pick".
      if (expertPicks?.Count > 1)
        pickCountLabel.Text = $"{expertPicks?.Count} Expert picks";
      else
        pickCountLabel.Text = $"{expertPicks?.Count} Expert pick";

      var readString = new String("Read");
      var readLabelSpannable = new SpannableStringBuilder(readString);
      // The underline spans the whole word, from index 0 to 4.
      readLabelSpannable.SetSpan(new UnderlineSpan(), 0, readString?.Length ?? 0, 0);
      // BufferType.Spannable keeps the underline span on the label.
      readLabel.SetText(readLabelSpannable, TextView.BufferType.Spannable);
      readLabel.SetOnClickListener(this);
    }
  }
}
