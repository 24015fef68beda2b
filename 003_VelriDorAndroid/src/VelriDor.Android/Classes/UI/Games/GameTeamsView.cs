/*
 * Displays a game's away and home teams: each constructor calls Init, which inflates the layout
 * into this frame and caches the six child views, and BindData later fills them from two team
 * objects.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Util;
using Bumptech.Glide;
using JetBrains.Annotations;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Games;

public class GameTeamsView : FrameLayout
{
    private ImageView awayLogo;
    private TextView awayHashtag;
    private TextView awayMascot;

    private ImageView homeLogo;
    private TextView homeHashtag;
    private TextView homeMascot;

    public GameTeamsView([NotNull] Context context) : base(context) { Init(context); }
    public GameTeamsView([NotNull] Context context, IAttributeSet attrs) : base(context, attrs) { Init(context); }
    public GameTeamsView([NotNull] Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { Init(context); }
    public GameTeamsView([NotNull] Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { Init(context); }
    
    public void Init(Context context)
    {
        // Inflating with this as root attaches the layout here, so the lookups below find its
        // children; they must come after this call.
        Inflate(context, Resource.Layout.fragment_game_teams_view, this);
        awayLogo = FindViewById<ImageView>(Resource.Id.awayLogo);
        awayHashtag = FindViewById<TextView>(Resource.Id.awayHashtag);
        awayMascot = FindViewById<TextView>(Resource.Id.awayMascot);

        homeLogo = FindViewById<ImageView>(Resource.Id.homeLogo);
        homeHashtag = FindViewById<TextView>(Resource.Id.homeHashtag);
        homeMascot = FindViewById<TextView>(Resource.Id.homeMascot);
    }

    public void BindData(SAOTeam away, SAOTeam home)
    {
        // Glide loads the logo into the view only when the team and its logo are present.
        if (away?.logo != null) { Glide.With(Context).Load(away?.logo).Into(awayLogo); }
        // A null team or hashtag yields an empty string; otherwise a hashtag such as "go" shows as
        // "GO".
        awayHashtag.Text = away?.hashtag?.ToUpper() ?? "";
        awayMascot.Text = away?.mascot ?? "";

        if (home?.logo != null) { Glide.With(Context).Load(home?.logo).Into(homeLogo); }
        homeHashtag.Text = home?.hashtag?.ToUpper() ?? "";
        homeMascot.Text = home?.mascot ?? "";
    }
}
