/*
 * Draws a football field panel for the game held in the shared GameDetailViewModel. It shows
 * endzones in team colors, a line-of-scrimmage marker, a first-down marker, a football icon for
 * the team with possession, status labels and the possessing team's logo. OnViewCreated looks up
 * the views. OnResume paints the endzones and team labels, away on the left and home on the right,
 * then starts observing gameLiveData. Each change runs OnChanged, which works out possession and
 * territory and then places the markers through ConstraintLayout horizontal bias, a yard value
 * divided by 100.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using Java.Interop;
using JallaTra.Core.Models;
 

namespace VelriDor.Android.Classes.UI.GameDetail.FieldPosition;

public class FieldPositionFragment : Fragment, IObserver
{
    private GameDetailViewModel viewModel;

    private ConstraintLayout parent;

    private TextView possessionLabel;
    private TextView downLabel;
    private TextView fieldPosLabel;
    private ImageView leftEndzoneMain;
    private ImageView leftEndzoneSecondary;
    private TextView leftTeam;
    private ImageView rightEndzoneMain;
    private ImageView rightEndzoneSecondary;
    private TextView rightTeam;
    private ImageView field;
    private ImageView homeFootball;
    private ImageView awayFootball;
    private ImageView lineOfScrimmage;
    private ImageView firstDown;

    private ImageView teamLogo;
    private TextView playSummary;

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;
    }
    
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        return inflater.Inflate(Resource.Layout.field_position_main, container, false);
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        parent = view.FindViewById<ConstraintLayout>(Resource.Id.constraint_layout);

        possessionLabel = view.FindViewById<TextView>(Resource.Id.poss_label);
        downLabel = view.FindViewById<TextView>(Resource.Id.down_label);
        fieldPosLabel = view.FindViewById<TextView>(Resource.Id.field_pos_label);

        leftEndzoneMain = view.FindViewById<ImageView>(Resource.Id.endzone);
        leftEndzoneSecondary = view.FindViewById<ImageView>(Resource.Id.endzone_secondary);
        leftTeam = view.FindViewById<TextView>(Resource.Id.left_team);
        rightEndzoneMain = view.FindViewById<ImageView>(Resource.Id.endzone_other);
        rightEndzoneSecondary = view.FindViewById<ImageView>(Resource.Id.endzone_other_secondary);
        rightTeam = view.FindViewById<TextView>(Resource.Id.right_team);

        field = view.FindViewById<ImageView>(Resource.Id.field);
        homeFootball = view.FindViewById<ImageView>(Resource.Id.home_football);
        awayFootball = view.FindViewById<ImageView>(Resource.Id.away_football);

        lineOfScrimmage = view.FindViewById<ImageView>(Resource.Id.line_of_scrimmage);
        firstDown = view.FindViewById<ImageView>(Resource.Id.first_down);

        teamLogo = view.FindViewById<ImageView>(Resource.Id.big_play_team_logo);
        playSummary = view.FindViewById<TextView>(Resource.Id.play_summary);
    }

    public override void OnResume()
    {
        base.OnResume();
        // Only NullReferenceException is caught, and it is just printed. A null anywhere in the
        // block, such as a view that was not found, skips every remaining step, including the
        // Observe call, so OnChanged never runs for that resume.
        try
        {
            var game = viewModel?.game?.saoGame;
            var awayTeam = game?.away;
            var homeTeam = game?.home;

            var databaseEndzone = ContextCompat.GetDrawable(Activity, Resource.Drawable.endzone_background);
            // The left endzone takes the away team's primary color, falling back to a fixed hex
            // when any part of the chain is null.
            DrawableCompat.SetTint(databaseEndzone, (int)Color.ParseColor(awayTeam?.colors?.primary ?? "#1a155c"));

            leftEndzoneMain.SetImageDrawable(databaseEndzone);
            leftEndzoneSecondary.SetBackgroundColor(Color.ParseColor(awayTeam?.colors?.secondary ?? "#d66835"));
            leftTeam.Text = awayTeam?.hashtag?.ToUpper() ?? "away";
            // The left label is turned -90 degrees to run along the vertical endzone, and the
            // right label is turned +90, so each faces its own side.
            leftTeam.Rotation = -90;

            var otherEndzone = ContextCompat.GetDrawable(Activity, Resource.Drawable.endzone_secondary_background);
            DrawableCompat.SetTint(otherEndzone, (int)Color.ParseColor(homeTeam?.colors?.primary ?? "#cf4845"));

            rightEndzoneMain.SetImageDrawable(otherEndzone);
            rightEndzoneSecondary.SetBackgroundColor(Color.ParseColor(homeTeam?.colors?.secondary ?? "#c5d151"));
            rightTeam.Text = homeTeam?.hashtag?.ToUpper() ?? "home";
            rightTeam.Rotation = 90;
                
            // Registration happens on each resume; the fragment serves as both lifecycle owner and
            // observer.
            viewModel.gameLiveData.Observe(this, this);
        }
        catch (NullReferenceException e)
        {
            Console.WriteLine(e);
        }
    }

    private void SetCurrentStatusLabels(SAOStatus status)
    {
        // Each label is a bold prefix followed by a normal value built by SetDescription. The down
        // label joins Utils.GetOrdinal of the down, " and ", and the distance.
        possessionLabel.SetText(SetDescription("POSS: ", status.possession),
            TextView.BufferType.Spannable);
        downLabel.SetText(SetDescription("DOWN: ",
            Utils.GetOrdinal((int)status.down) + " and " +
            status.distance.ToString()), TextView.BufferType.Spannable);
        fieldPosLabel.SetText(SetDescription("BALL ON: ", $"{status.territory} {status.yardline}"),
            TextView.BufferType.Spannable);
    }

    private void SetFirstDownLine(SAOStatus status, bool isHome)
    {
        var firstDownLayout = (ConstraintLayout.LayoutParams)firstDown.LayoutParameters;
        float newBias = (float)status.yardline;
        // Starts from the yardline and shifts by the distance. With yardline 30 and distance 10,
        // the line lands at 0.40 when the possessing team is in its own territory and isHome is
        // true. It lands at 0.20 when the team is in its own territory and isHome is false, or in
        // the other territory with isHome true. It stays at 0.30 in the other territory when
        // isHome is false.
        if ((status.possession.Equals(status.territory) && isHome))
        {
            newBias += (float)status.distance;
        }
        else if (status.possession.Equals(status.territory) || isHome)
        {
            newBias -= (float)status.distance;
        }

        firstDownLayout.HorizontalBias = newBias / 100;
        firstDown.LayoutParameters = firstDownLayout;
    }

    /// <summary>
    /// Home territory is the right half, measured from the right edge as 100 minus the yardline.
    /// Away territory is the left half, measured from the left. The four branches cover every
    /// combination of the two flags, so exactly one runs.
    /// </summary>
    private void SetFootballPosition(SAOStatus status, bool isHomeTeamPossession, bool isHomeTeamTerritory)
    {
        var lineOfScrimmageLayout = (ConstraintLayout.LayoutParams)lineOfScrimmage.LayoutParameters;
        float newBias = (float)status.yardline, firstDownBias = 0;
        // Visibility is reset first so a marker hidden by an earlier update comes back; two
        // branches may hide it again.
        firstDown.Visibility = ViewStates.Visible;
        // With home in possession in its own territory at yardline 25 and distance 10, the line
        // sits at 0.75 and the first down at 0.65, toward the left endzone.
        if ((isHomeTeamTerritory && isHomeTeamPossession))
        {
            newBias = 100 - (float)status.yardline;
            firstDownBias = newBias - (float)status.distance;
            homeFootball.Visibility = ViewStates.Visible;
            awayFootball.Visibility = ViewStates.Gone;
        }
        else if (!isHomeTeamTerritory && !isHomeTeamPossession)
        {
            // With away in possession in its own territory at yardline 25 and distance 10, the
            // line sits at 0.25 and the first down at 0.35, toward the right endzone.
            newBias = (float)status.yardline;
            firstDownBias = newBias + (float)status.distance;
            homeFootball.Visibility = ViewStates.Gone;
            awayFootball.Visibility = ViewStates.Visible;
        }
        else if (!isHomeTeamTerritory && isHomeTeamPossession)
        {
            newBias = (float)status.yardline;
            firstDownBias = newBias - (float)status.distance;
            // A first-down mark at or past the left edge is hidden; yardline 5 with distance 5
            // gives 0.
            if (firstDownBias <= 0)
            {
                //hide first down
                firstDown.Visibility = ViewStates.Gone;
            }
            else
            {
                firstDown.Visibility = ViewStates.Visible;
            }

            homeFootball.Visibility = ViewStates.Visible;
            awayFootball.Visibility = ViewStates.Gone;
        }
        else if (isHomeTeamTerritory && !isHomeTeamPossession)
        {
            newBias = 100 - (float)status.yardline;
            firstDownBias = newBias + (float)status.distance;
            // A first-down mark at or past the right edge (100) is hidden.
            if (firstDownBias >= 100)
            {
                //hide first down
                firstDown.Visibility = ViewStates.Gone;
            }
            else
            {
                firstDown.Visibility = ViewStates.Visible;
            }

            homeFootball.Visibility = ViewStates.Gone;
            awayFootball.Visibility = ViewStates.Visible;
        }

        lineOfScrimmageLayout.HorizontalBias = newBias / 100;
        lineOfScrimmage.LayoutParameters = lineOfScrimmageLayout;
        var firstDownLayout = (ConstraintLayout.LayoutParams)firstDown.LayoutParameters;
        // The bias is still written when the marker is hidden, so it may hold a value outside 0 to
        // 1.
        firstDownLayout.HorizontalBias = firstDownBias / 100;
        firstDown.LayoutParameters = firstDownLayout;
    }
    public SpannableString SetDescription(string first, string second)
    {
        // first is bold and second is normal; second must be non-null, because its length sets the
        // span end.
        SpannableString str = new SpannableString(first + second);
        str.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, first.Length,
            SpanTypes.ExclusiveExclusive);
        str.SetSpan(new StyleSpan(TypefaceStyle.Normal), first.Length, first.Length + second.Length,
            SpanTypes.ExclusiveExclusive);
        return str;
    }
    public void OnChanged(Java.Lang.Object p0)
    {
        var game = viewModel.game.saoGame;
        var status = game.status;
        // Without possession nothing is updated, and the markers keep their previous positions.
        if (status.possession == null)
        {
            return;
        }

        // A possession or territory value that matches neither team's hashtag counts as away.
        bool isHomeTeamPossession = game.home.hashtag.Equals(status.possession);
        bool isHomeTeamTerritory = game.home.hashtag.Equals(status.territory);

        // NFL sends team key
        if (DataManager.Manager.PreferredSport.Id == 7)
        {
            // These replace the hashtag results above, so for sport id 7 only the key comparison
            // decides.
            isHomeTeamPossession = game.home.key.Equals(status.possession);
            isHomeTeamTerritory = game.home.key.Equals(status.territory);
        }

        SetFootballPosition(status, isHomeTeamPossession, isHomeTeamTerritory);
        SetCurrentStatusLabels(status);

        // The logo shown belongs to the away team unless home has possession.
        SAOTeam team = game.away;
        if (isHomeTeamPossession)
        {
            team = game.home;
        }
        Glide.With(Activity).Load(team.logo).Into(teamLogo);
        // The summary reads as the ordinal down, " and " the distance, then " @ " followed by
        // territory and yardline.
        playSummary.Text = $"{Utils.GetOrdinal((int)status.down)} and {status.distance.ToString()} @ {status.territory} {status.yardline}";
    }
}
