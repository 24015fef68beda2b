/*
 * Draws the score summary header: each team's flag and logo, a name label and a horizontal list of
 * per-period scores. On resume it fills these from the shared view model's game, wires the reused
 * adapter and layout manager, observes the odds and score summary data, and asks the view model
 * for a fresh summary. Glide loads both logos, and the result of the home logo's load decides
 * whether logos or tinted flags are shown. Observers are removed on pause, and the summary is
 * reset when the view is destroyed.
 */
using System.Collections.Generic;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;

using Bumptech.Glide;

using JallaTra.Core.Data;

namespace VelriDor.Android.Classes.UI.GameDetail.ScoreSummary;

public class ScoreSummaryFragment : Fragment, IObserver, Bumptech.Glide.Request.IRequestListener
{

    GameDetailViewModel viewModel;

    TextView awayHashTag;
    TextView homeHashTag;
    ImageView awayFlagMain;
    ImageView awayFlagStripe;
    ImageView awayLogo;
    ImageView homeFlagMain;
    ImageView homeFlagStripe;
    ImageView homeLogo;
    RecyclerView scoreSummaryRecycler;
    ScoreSummaryAdapter scoreSummaryAdapter;

    RecyclerView.LayoutManager layoutManager;

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        viewModel = (new ViewModelProvider(RequireActivity())).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        return inflater.Inflate(Resource.Layout.fragment_score_summary, container, false);
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        awayHashTag = view.FindViewById<TextView>(Resource.Id.awayHashTag);
        homeHashTag = view.FindViewById<TextView>(Resource.Id.homeHashTag);
        awayFlagMain = view.FindViewById<ImageView>(Resource.Id.awayFlagMain);
        awayFlagStripe = view.FindViewById<ImageView>(Resource.Id.awayFlagStripe);
        awayLogo = view.FindViewById<ImageView>(Resource.Id.awayLogo);
        homeFlagMain = view.FindViewById<ImageView>(Resource.Id.homeFlagMain);
        homeFlagStripe = view.FindViewById<ImageView>(Resource.Id.homeFlagStripe);
        homeLogo = view.FindViewById<ImageView>(Resource.Id.homeLogo);
        scoreSummaryRecycler = view.FindViewById<RecyclerView>(Resource.Id.scoreSummaryRecycler);
    }

    public override void OnResume()
    {
        base.OnResume();

        var sao = viewModel.game.saoGame;

        // Without a game nothing is drawn and no observers are added, so the header stays unfilled
        // until a later resume finds one.
        if (sao == null)
        {
            return;
        }

        // setup the battle flags
        SetAwayFlagColors(sao.away?.colors);
        SetHomeFlagColors(sao.home?.colors);

        // Only the home load has a listener, so the home result alone switches both teams between
        // logos and flags.
        Glide.With(View.Context)
            .Load(sao.away?.logo)
            .Into(awayLogo);

        Glide.With(View.Context)
            .Load(sao.home?.logo)
            .Listener(this)
            .Into(homeLogo);

        // For sport ids 2, 7 and 8 the labels show hashtags. Any other sport shows mascots.
        if (DataManager.Manager.PreferredSport.Id == 2 || DataManager.Manager.PreferredSport.Id == 7 || DataManager.Manager.PreferredSport.Id == 8)
        {
            awayHashTag.Text = sao.away?.hashtag;
            homeHashTag.Text = sao.home?.hashtag;
        }
        else
        {
            awayHashTag.Text = sao.away?.mascot;
            homeHashTag.Text = sao.home?.mascot;
        }

        // The adapter and layout manager are created once and kept across resumes, so the adapter
        // keeps its scores between pause and resume.
        if (scoreSummaryAdapter == null)
        {
            scoreSummaryAdapter = new ScoreSummaryAdapter(Activity);
        }

        if (layoutManager == null)
        {
            layoutManager = new LinearLayoutManager(Activity, RecyclerView.Horizontal, false);
        }

        scoreSummaryRecycler.SetAdapter(scoreSummaryAdapter);
        scoreSummaryRecycler.SetLayoutManager(layoutManager);

        // Registered after the adapter is attached, so a value delivered right away is applied to
        // the list.
        viewModel.singleGameOdds.Observe(this, this);
        viewModel.scoreSummaryData.Observe(this, this);

        // Called after the observers are in place, so any summary it publishes reaches OnChanged.
        viewModel.UpdateScoreSummary();
    }

    public override void OnPause()
    {
        base.OnPause();

        viewModel.singleGameOdds.RemoveObserver(this);
        viewModel.scoreSummaryData.RemoveObserver(this);
    }

    public override void OnDestroyView()
    {
        base.OnDestroyView();

        // The view model's summary reset runs only when the view goes away, not on every pause.
        viewModel.ResetScoreSummary();
    }

    /// <summary>
    /// Sets both flag images, then tints them. Null colors use the fixed default pair; otherwise
    /// primary and secondary each fall back to the same defaults when null. Below Lollipop the tint
    /// is skipped because ImageTintList needs that API level, which leaves the images untinted.
    /// </summary>
    private void SetAwayFlagColors(JallaTra.Core.Models.SAOColors awayColors)
    {
        if (awayColors == null)
        {
            awayFlagMain.SetImageResource(Resource.Drawable.battleflag1);
            awayFlagStripe.SetImageResource(Resource.Drawable.battleflag2);

            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                return;
            }

            awayFlagMain.ImageTintList = ColorStateList.ValueOf(Color.ParseColor("#1a155c"));
            awayFlagStripe.ImageTintList = ColorStateList.ValueOf(Color.ParseColor("#d66835"));

            return;
        }

        awayFlagMain.SetImageResource(Resource.Drawable.battleflag1);
        awayFlagStripe.SetImageResource(Resource.Drawable.battleflag2);

        if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
        {
            return;
        }

        // Color.ParseColor throws on a string it cannot parse, so team colors must be in a form it
        // accepts, such as #RRGGBB.
        awayFlagMain.ImageTintList = ColorStateList.ValueOf(Color.ParseColor(awayColors?.primary ?? "#1a155c"));
        awayFlagStripe.ImageTintList = ColorStateList.ValueOf(Color.ParseColor(awayColors?.secondary ?? "#d66835"));
    }

    /// <summary>
    /// Mirrors the away version, with its own default pair.
    /// </summary>
    private void SetHomeFlagColors(JallaTra.Core.Models.SAOColors homeColors)
    {
        if (homeColors == null)
        {
            homeFlagMain.SetImageResource(Resource.Drawable.battleflag1);
            homeFlagStripe.SetImageResource(Resource.Drawable.battleflag2);

            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                return;
            }

            homeFlagMain.ImageTintList = ColorStateList.ValueOf(Color.ParseColor("#cf4845"));
            homeFlagStripe.ImageTintList = ColorStateList.ValueOf(Color.ParseColor("#c5d151"));

            return;
        }

        homeFlagMain.SetImageResource(Resource.Drawable.battleflag1);
        homeFlagStripe.SetImageResource(Resource.Drawable.battleflag2);

        if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
        {
            return;
        }

        homeFlagMain.ImageTintList = ColorStateList.ValueOf(Color.ParseColor(homeColors.primary ?? "#cf4845"));
        homeFlagStripe.ImageTintList = ColorStateList.ValueOf(Color.ParseColor(homeColors.secondary ?? "#c5d151"));
    }

    /// <summary>
    /// When the home logo fails, the flags are redrawn from the current colors and shown, and both
    /// logos are hidden. Returning false lets Glide continue its normal failure handling.
    /// </summary>
    public bool OnLoadFailed(Bumptech.Glide.Load.Engine.GlideException p0, Java.Lang.Object p1, Bumptech.Glide.Request.Target.ITarget p2, bool p3)
    {
        var sao = viewModel.game.saoGame;

        if (sao == null)
        {
            return false;
        }

        SetAwayFlagColors(sao.away?.colors);
        SetHomeFlagColors(sao.home?.colors);

        awayFlagMain.Visibility = ViewStates.Visible;
        awayFlagStripe.Visibility = ViewStates.Visible;
        homeFlagMain.Visibility = ViewStates.Visible;
        homeFlagStripe.Visibility = ViewStates.Visible;
        homeLogo.Visibility = ViewStates.Gone;
        awayLogo.Visibility = ViewStates.Gone;

        return false;
    }

    /// <summary>
    /// When the home logo loads, the flags are hidden with Invisible, which keeps their space, and
    /// both logos are shown. Returning false lets Glide set the image on the target.
    /// </summary>
    public bool OnResourceReady(Java.Lang.Object p0, Java.Lang.Object p1, Bumptech.Glide.Request.Target.ITarget p2, Bumptech.Glide.Load.DataSource p3, bool p4)
    {
        awayFlagMain.Visibility = ViewStates.Invisible;
        awayFlagStripe.Visibility = ViewStates.Invisible;
        homeFlagMain.Visibility = ViewStates.Invisible;
        homeFlagStripe.Visibility = ViewStates.Invisible;
        homeLogo.Visibility = ViewStates.Visible;
        awayLogo.Visibility = ViewStates.Visible;

        return false;
    }

    public void OnChanged(Java.Lang.Object p0)
    {
        // New odds trigger a recomputed summary rather than touching the list directly. A score
        // summary list is applied through the other branch.
        if (p0 is SingleGameOdds singleGameOdds)
        {
            viewModel.UpdateScoreSummary();
        }
        else if (p0 is JavaList<KeyValuePair<string, ScoreSummaryItem>> scoreSummaryData)
        {
            scoreSummaryAdapter?.SetScores(scoreSummaryData.ToList());
        }
    }
}
