/*
 * Binds one possession row and manages its nested list of plays. BindView stores the possession
 * and game, then chooses by preferred sport id: ids 1 and 7 use BindNFL, which fills the summary,
 * scores and logo and shows the nested list only when showPlays is set or the row is expanded; id
 * 2 uses BindMLB, which always shows the plays. Any other id leaves the row as an earlier bind
 * left it. The expanded state itself lives in the adapter: a tap on the arrow rotates it, reports
 * the row position through the listener, and fades the nested list in or out. A new PlaysAdapter
 * is built each time the plays are shown.
 */
using System;
using Android.Animation;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Interpolator.View.Animation;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using Firebase.Crashlytics;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using Android.Util;
using Java.Lang;

namespace VelriDor.Android.Classes.UI.GameDetail.Possession
{
    public class PossessionItemView : RecyclerView.ViewHolder, View.IOnClickListener
    {
        public int listPosition { get; set; }
        public ImageView arrow;
        private ImageView teamLogo;
        private TextView result, possessionSummary;
        private TextView awayScore, homeScore;
        /// <summary>
        /// Tracks the arrow angle between taps and stays at 0 or 180 after the modulo in OnClick.
        /// </summary>
        private int rotationAngle;
        /// <summary>
        /// Set by the adapter just before BindView, from its list of expanded positions.
        /// </summary>
        public bool isExpanded;
        public bool showPlays;
        public bool shouldAnimate;
        private RecyclerView possessionsRecycler;
        private SAOPossession saoPossession;
        private SAOGame oddsGame;
        private Activity activity;
        private IViewHolderExpandedListener expandedChangeListener;

        public PossessionItemView(Activity activity, View itemView, IViewHolderExpandedListener expandedChangeListener) : base(itemView)
        {
            this.activity = activity;
            this.expandedChangeListener = expandedChangeListener;
            this.arrow = itemView.FindViewById<ImageView>(Resource.Id.possession_expand_arrow);
            this.teamLogo = itemView.FindViewById<ImageView>(Resource.Id.possession_team_logo);
            this.result = itemView.FindViewById<TextView>(Resource.Id.possession_result);
            this.possessionSummary = itemView.FindViewById<TextView>(Resource.Id.possession_summary);
            this.awayScore = itemView.FindViewById<TextView>(Resource.Id.possession_score_away);
            this.homeScore = itemView.FindViewById<TextView>(Resource.Id.possession_score_home);
            this.possessionsRecycler = itemView.FindViewById<RecyclerView>(Resource.Id.possessions_recycler);
        }

        public void BindView(SAOPossession possession, SAOGame game)
        {
            this.saoPossession = possession;
            this.oddsGame = game;

            switch (DataManager.Manager.PreferredSport.Id)
            {
                case 1:
                case 7:
                    BindNFL();
                    break;
                case 2:
                    BindMLB();
                    break;
            }
            
        }

        /// <summary>
        /// Picks the away team when the possession code equals the away hashtag and the home team
        /// otherwise, including when the game or its away hashtag is null; a possession code "X"
        /// with away hashtag "Y" gives the home team.
        /// </summary>
        private SAOTeam? GetOffensiveTeam(SAOGame game)
        {
            if (this.saoPossession?.possession != null)
            {
                if (!this.saoPossession.possession.Equals(game?.away?.hashtag))
                {
                    return game?.home;
                }
                else
                {
                    return game?.away;
                }
            }

            return null;
        }

        private void BindMLB()
        {
            try
            {
                var game = this.oddsGame;
                var team = GetOffensiveTeam(game);
                var possession = this.saoPossession;

                // For this layout the plays are always visible and there is no arrow to expand
                // them.
                arrow.Visibility = ViewStates.Gone;
                possessionsRecycler.Visibility = ViewStates.Visible;
                if (possession?.possession != null)
                {
                    if (DataManager.Manager?.PreferredSport?.Hashtag != null)
                    {
                        // The logo URL joins the sport hashtag in lower case with the possession
                        // code in upper case.
                        var url = "https://team-images.example/team-logos/" +
                                  DataManager.Manager.PreferredSport.Hashtag.ToLower() + "/" +
                                  possession.possession.ToUpper() + ".png";

                        Glide.With(teamLogo.Context).Load(url).Into(teamLogo);
                    }
                }

                if (team?.mascot != null)
                {
                    // The text is the mascot, then " - ", then the inning string built from the
                    // possession.
                    result.Text = team.mascot + " - " +
                                  DataManager.Manager?.getInningString(possession);
                }

                SetupPlaysAdapter();
            }
            catch (System.NullReferenceException npe)
            {
                FirebaseCrashlytics.Instance.RecordException(new Java.Lang.Throwable("BindMLB nre: " + npe.Message));
            }
            catch (System.Exception ex)
            {
                FirebaseCrashlytics.Instance.RecordException(new Java.Lang.Throwable("BindMLB error: " + ex.Message));
            }
        }

        private void SetupPlaysAdapter()
        {
            // A new adapter is built on every call, replacing any adapter left from an earlier
            // bind of this recycled holder.
            var adapter = new PlayByPlay.PlaysAdapter(activity);
            adapter.oddsGame = oddsGame;
            possessionsRecycler.SetAdapter(adapter);
            // The item count check stops rebinds from stacking a new divider onto the same
            // recycler each time.
            if (DataManager.Manager.PreferredSport.Id == 2L && possessionsRecycler.ItemDecorationCount == 0)
            {
                possessionsRecycler.AddItemDecoration(new DividerItemDecoration(possessionsRecycler.Context, DividerItemDecoration.Vertical));
            }
            possessionsRecycler.SetLayoutManager(new LinearLayoutManager(possessionsRecycler.Context));
            adapter.SetPlays(saoPossession.plays);
        }

        private void BindNFL()
        {
            possessionSummary.Visibility = ViewStates.Visible;
            var possession = this.saoPossession;
            if(possession == null)
                return;

            // If the hashtag or possession code is null, the concatenation puts an empty string in
            // its place.
            var url = "https://team-images.example/team-logos/" +
                      DataManager.Manager.PreferredSport?.Hashtag?.ToLower() + "/" +
                      possession.possession?.ToUpper() + ".png";

            Glide.With(teamLogo?.Context)
                .Load(url).Into(teamLogo);

            result.Text = possession.result ?? "";
            // With 5 plays, 42 yards and time "3:10", the summary reads "5 PLAYS, 42 YARDS, 3:10";
            // missing values become 0 or empty.
            var plays = possession.summary?.plays ?? 0;
            var yards = possession.summary?.yards ?? 0;
            var time = possession.summary?.time ?? "";
            possessionSummary.Text = plays + " PLAYS, " + yards + " YARDS, " + time;
            // When score is null the whole expression is null, so the label is set to an empty
            // string.
            awayScore.Text = possession.score?.away.ToString()??"";
            homeScore.Text = possession.score?.home.ToString()??"";

            // showPlays keeps the nested list open with no arrow; otherwise the adapter's expanded
            // state decides.
            if (showPlays)
            {
                possessionsRecycler.Visibility = ViewStates.Visible;
                arrow.Visibility = ViewStates.Gone;
                SetupPlaysAdapter();
            }
            else
            {
                arrow.Visibility = ViewStates.Visible;
                arrow.SetOnClickListener(this);
                if (isExpanded)
                {
                    possessionsRecycler.Visibility = ViewStates.Visible;
                    // An expanded row gets its arrow turned without animation, so a rebound row
                    // looks the same as it did before it scrolled away.
                    arrow.Rotation = 180;
                    SetupPlaysAdapter();
                }
                else
                {
                    possessionsRecycler.Visibility = ViewStates.Gone;
                }
            }

            // Both scores are reset first because a recycled holder may still carry bold text from
            // another row.
            homeScore.SetTypeface(null, TypefaceStyle.Normal);
            awayScore.SetTypeface(null, TypefaceStyle.Normal);

            // Positive points make the side that had the possession bold, and negative points make
            // the other side bold. Points 7 with the possession equal to the home hashtag makes
            // home bold, while -2 in the same case makes away bold. Zero or null points leave both
            // normal.
            if (possession.summary?.points != null && possession.summary?.points > 0)
            {
                if (possession.possession != null) {
                    if (possession.possession.Equals(oddsGame?.home?.hashtag))
                    {
                        homeScore.SetTypeface(null, TypefaceStyle.Bold);
                        awayScore.SetTypeface(null, TypefaceStyle.Normal);
                        // Returning here skips the away default below, which applies when the
                        // possession is not the home team.
                        return;
                    }
                }

                awayScore.SetTypeface(null, TypefaceStyle.Bold);
                homeScore.SetTypeface(null, TypefaceStyle.Normal);
            }
            else if (possession.summary?.points != null && possession.summary?.points < 0)
            {
                if (possession.possession != null) {
                    if (possession.possession.Equals(oddsGame?.home?.hashtag))
                    {
                        awayScore.SetTypeface(null, TypefaceStyle.Bold);
                        homeScore.SetTypeface(null, TypefaceStyle.Normal);
                        return;
                    }
                }

                homeScore.SetTypeface(null, TypefaceStyle.Bold);
                awayScore.SetTypeface(null, TypefaceStyle.Normal);
            }
        }

        private void TogglePlays(SAOPossession possession)
        {
            // The position is reported before the visibility changes, so the adapter's expanded
            // set flips in step with what is shown.
            this.expandedChangeListener.OnExpandedChanged(this.AbsoluteAdapterPosition);

            if (possessionsRecycler.Visibility == ViewStates.Gone)
            {
                if (shouldAnimate) { 
                    var animation = AnimationUtils.LoadLayoutAnimation(
                    possessionsRecycler.Context,
                    Resource.Animation.item_animation_fall_down_possession);

                    possessionsRecycler.LayoutAnimation = animation;
                }

                // The collapse fade leaves alpha at zero, so it is reset before the list is shown
                // again.
                possessionsRecycler.Alpha = 1f;
                possessionsRecycler.Visibility = ViewStates.Visible;
                // The fall-down layout animation, when set above, runs on the next layout pass.
                possessionsRecycler.ScheduleLayoutAnimation();
              
                var adapter = new PlayByPlay.PlaysAdapter(this.activity);
                possessionsRecycler.SetAdapter(adapter);
                possessionsRecycler.SetLayoutManager(new LinearLayoutManager(possessionsRecycler.Context));
                adapter.SetPlays(possession.plays);
            }
            else
            {
               
                // The list fades out over 150 ms and is hidden only in the end action, so it stays
                // laid out until the fade has finished.
                possessionsRecycler.Animate().TranslationY(0)
                    .Alpha(0.0f)
                    .SetDuration(150L)
                    .SetInterpolator(new FastOutLinearInInterpolator()).WithEndAction(new Runnable(() =>
                    {
                        possessionsRecycler.ClearAnimation();
                        possessionsRecycler.Visibility = ViewStates.Gone;
                    }));
            }
        }

        public void OnClick(View v)
        {
            // Animates from the stored angle to 180 degrees further, for example 0 to 180 on one
            // tap and 180 to 360 on the next.
            var anim = ObjectAnimator.OfFloat(v, "rotation", new float[] { (float)rotationAngle, (float)(rotationAngle + 180) });
            anim.SetDuration(250L);
            anim.Start();
            
            rotationAngle += 180;
            // 180 plus 180 wraps to 0, and a rotation of 360 looks the same as 0, so the next tap
            // starts from the right place.
            rotationAngle %= 360;
            Log.Debug(Class.SimpleName, "RotationAngle: " + rotationAngle.ToString());

            TogglePlays(saoPossession);
        }
    }

}
