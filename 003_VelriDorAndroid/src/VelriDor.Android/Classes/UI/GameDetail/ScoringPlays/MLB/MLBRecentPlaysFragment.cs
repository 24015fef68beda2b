/*
 * Shows the live baseball situation for the game held in the activity-scoped GameDetailViewModel,
 * with a list of possessions below it. The situation covers hitter and pitcher with photos, team
 * logos and stat lines, ball, strike and out indicators, and base state. While the fragment is
 * resumed it observes two view-model sources, and a change from either runs a full rebuild through
 * MakeRecentMLBPlaysView. That rebuild shows or hides the whole matchup panel depending on IsLive.
 * It then fills the possession RecyclerView with the latest possession when live, or with the
 * scoring plays otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using Bumptech.Glide;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.GameDetail.Possession;

namespace VelriDor.Android.Classes.UI.GameDetail.ScoringPlays.MLB;

public class MLBRecentPlaysFragment : AndroidX.Fragment.App.Fragment, AndroidX.Lifecycle.IObserver
{
    GameDetailViewModel viewModel;
    ConstraintLayout parent;
    ImageView hitterProfile, hitterTeamLogo;
    TextView hitterName, hitterStats;
    ImageView pitcherProfile, pitcherTeamLogo;
    TextView pitcherName, pitcherStats;
    ImageView ballOne, ballTwo, ballThree, strikeOne, strikeTwo, outOne, outTwo, firstBase, secondBase, thirdBase;
    AndroidX.RecyclerView.Widget.RecyclerView possessionRecycler;
    
    public override void OnCreate(global::Android.OS.Bundle? savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        // Scoping the provider to the host activity returns the activity's shared
        // GameDetailViewModel instance rather than one owned by this fragment.
        viewModel = new AndroidX.Lifecycle.ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;
    }

    public override global::Android.Views.View? OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup? container, global::Android.OS.Bundle? savedInstanceState)
    {
        return inflater.Inflate(Resource.Layout.fragment_game_detail_recent_plays, container, false);
    }
    public override void OnViewCreated(global::Android.Views.View view, global::Android.OS.Bundle? savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        parent = view.FindViewById<ConstraintLayout>(Resource.Id.recent_plays_parent);
        possessionRecycler = view.FindViewById<AndroidX.RecyclerView.Widget.RecyclerView>(Resource.Id.possession_recycler);
        
        hitterProfile = view.FindViewById<ImageView>(Resource.Id.mlb_scoring_hitter_profile);
        hitterTeamLogo = view.FindViewById<ImageView>(Resource.Id.mlb_scoring_hitter_logo);
        hitterName = view.FindViewById<TextView>(Resource.Id.mlb_scoring_hitter_name);
        hitterStats = view.FindViewById<TextView>(Resource.Id.mlb_scoring_hitter_stats);
        
        pitcherProfile = view.FindViewById<ImageView>(Resource.Id.mlb_scoring_pitcher_profile);
        pitcherTeamLogo = view.FindViewById<ImageView>(Resource.Id.mlb_scoring_pitcher_logo);
        pitcherName = view.FindViewById<TextView>(Resource.Id.mlb_scoring_pitcher_name);
        pitcherStats = view.FindViewById<TextView>(Resource.Id.mlb_scoring_pitcher_stats);
        
        // The ball, strike and out indicators are bound to these view IDs. They are later passed
        // to the Setup methods as arrays whose order decides which circle lights first.
        ballTwo = view.FindViewById<ImageView>(Resource.Id.out_two_bottom);
        ballOne = view.FindViewById<ImageView>(Resource.Id.out_one_bottom);
        ballThree = view.FindViewById<ImageView>(Resource.Id.out_three_bottom);
        strikeOne = view.FindViewById<ImageView>(Resource.Id.strike_one);
        strikeTwo = view.FindViewById<ImageView>(Resource.Id.out_two);
        outOne = view.FindViewById<ImageView>(Resource.Id.out_one);
        outTwo = view.FindViewById<ImageView>(Resource.Id.out_two_top);
        firstBase = view.FindViewById<ImageView>(Resource.Id.first_base);
        secondBase = view.FindViewById<ImageView>(Resource.Id.two_base);
        thirdBase = view.FindViewById<ImageView>(Resource.Id.three_base);
        
    }
    
    public override void OnResume()
    {
        base.OnResume();
        // Observing in OnResume and removing in OnPause limits redraws to the time the fragment is
        // resumed. This fragment is both lifecycle owner and observer, so either source calls
        // OnChanged.
        viewModel.gameLiveData.Observe(this, this);
        viewModel.singleGameOdds.Observe(this, this);
    }

    public override void OnPause()
    {
        base.OnPause();
        viewModel.gameLiveData.RemoveObserver(this);
        viewModel.singleGameOdds.RemoveObserver(this);
    }

    void MakeRecentMLBPlaysView()
    {
        // Matchup state comes from viewModel.game.saoGame, while the count methods and the
        // possession list read through GetSaoGame and GetSAOGame.
        SAOGame? game = viewModel.game.saoGame;
        if (parent != null)
        {
            // A live game reveals every child of the matchup panel and anything else hides them
            // all; the possession list below is refreshed in both cases.
            if (viewModel.IsLive())
            {
                for (int i = 0; i < parent.ChildCount; i++)
                {
                    parent.GetChildAt(i).Visibility = ViewStates.Visible;
                }
                
                // When status.half is "B" the home logo goes beside the hitter and the away logo
                // beside the pitcher. Any other half, or a null game or status, swaps them.
                if (game is { status.half: "B" })
                {
                    Glide.With(hitterTeamLogo).Load(game.home?.logo).Into(hitterTeamLogo);
                    Glide.With(pitcherTeamLogo).Load(game.away?.logo).Into(pitcherTeamLogo);
                }
                else
                {
                    Glide.With(hitterTeamLogo).Load(game?.away?.logo).Into(hitterTeamLogo);
                    Glide.With(pitcherTeamLogo).Load(game?.home?.logo).Into(pitcherTeamLogo);
                }

                // Without a hitter xml_id Glide is given null and falls back to the default
                // headshot placeholder.
                var hitterImage = game is { status.hitter.xml_id: not null }
                    ? PlayerUtils.GetPlayerImageURL("mlb", game?.status?.hitter?.xml_id)
                    : null;
                hitterProfile.Visibility = ViewStates.Visible;
                Glide.With(hitterProfile).Load(hitterImage).Placeholder(Resource.Drawable.defaultHeadshot).CircleCrop().Into(hitterProfile);
                // Missing name parts print as empty, so a null hitter yields a single space. The
                // same full-name string is the lookup key for the box-score stats line.
                hitterName!.Text = $"{game?.status?.hitter?.first_name} {game?.status?.hitter?.last_name}";
                hitterStats!.Text = DataManager.Manager.getStatsByString($"{game?.status?.hitter?.first_name} {game?.status?.hitter?.last_name}", game?.boxscore?.stats, false);

                var pitcherImage = game is { status.pitcher.xml_id: not null }
                    ? PlayerUtils.GetPlayerImageURL("mlb", game?.status?.pitcher?.xml_id)
                    : null;
                pitcherProfile.Visibility = ViewStates.Visible;
                Glide.With(pitcherProfile).Load(pitcherImage).Placeholder(Resource.Drawable.defaultHeadshot).CircleCrop().Into(pitcherProfile);
                pitcherName!.Text = $"{game?.status?.pitcher?.first_name} {game?.status?.pitcher?.last_name}";
                
                // The pitcher line uses the same lookup with the flag set to true, where the
                // hitter passes false.
                pitcherStats.Text = DataManager.Manager.getStatsByString($"{game?.status?.pitcher?.first_name} {game?.status?.pitcher?.last_name}", game?.boxscore?.stats, true);
                
                // Each indicator group reads its own count from the view model and recolours its
                // circles; each method treats a missing count in its own way.
                SetupBalls(new[] { ballOne, ballTwo, ballThree });
                SetupStrikes(new[] { strikeOne, strikeTwo });
                SetupOuts(new[] { outOne, outTwo });
                SetupBases(new[] { firstBase, secondBase, thirdBase });
            }
            else
            {
                for (int i = 0; i < parent.ChildCount; i++)
                {
                    parent.GetChildAt(i).Visibility = ViewStates.Gone;
                }
            }
        }

        // This runs whether or not parent was found and whether or not the game is live.
        possessionRecycler.Visibility = ViewStates.Visible;
        SetupLatestPossession(possessionRecycler);
    } 
    
    void SetupLatestPossession(AndroidX.RecyclerView.Widget.RecyclerView possessionRecycler)
    {
        SAOGame ? oddsGame = viewModel.GetSAOGame();

        List<SAOPossession>? possession;
        
        // With no possessions the method returns before touching the recycler, so any earlier
        // adapter and its rows stay in place.
        if (oddsGame?.possessions == null || oddsGame.possessions?.Count <= 0) return;

        List<Possessions> possData = new();

        // A live game keeps only the most recent possession and reverses its plays in place via
        // ReversePlaysOnce. Other games get the list that DataManager.getScoringPlays returns.
        if (viewModel.IsLive())
        {
            possession = oddsGame.possessions?.TakeLast(1).ToList();
            if (possession is { Count: > 0 }) GameDetailViewModel.ReversePlaysOnce(possession[0]?.plays);
        }  else if (oddsGame.possessions != null) possession = DataManager.Manager.getScoringPlays(oddsGame.possessions);
        else return;

        // An empty result also returns early and leaves the recycler as it was.
        if (possession == null || possession.Count == 0) return;
        
        // Plays for which PlayItemView.IsPitcher is true are stripped from the first possession
        // only. Iterating a ToList copy lets Remove change the real list without breaking the
        // enumeration.
        foreach (var pos in possession[0].plays.ToList().Where(play => PlayByPlay.PlayItemView.IsPitcher(play)))
        {
            possession[0].plays.Remove(pos);
        }
        
        possData?.AddRange(possession.Select(possession => new Possessions { possessions = possession}));
        // The recycler receives a new list holding the same possessions.
        SetupPossessionRecycler(possessionRecycler, new(possession));          
    }     
    
    void SetupPossessionRecycler(AndroidX.RecyclerView.Widget.RecyclerView playsRecycler, List<SAOPossession> possession)
    {
        var oddsGame = viewModel.GetSAOGame();
        
        // A new adapter replaces the previous one on every refresh; showPlays is false while the
        // game is live.
        PossessionAdapter adapter = new(Activity)
        {
            oddsGame = oddsGame,
            showPlays = !viewModel.IsLive()
        };
        playsRecycler.SetAdapter(adapter);            
        // Without this check each refresh would stack another divider decoration on the same
        // RecyclerView.
        if (playsRecycler.ItemDecorationCount == 0)
        {
            playsRecycler.AddItemDecoration(new AndroidX.RecyclerView.Widget.DividerItemDecoration(playsRecycler.Context, AndroidX.RecyclerView.Widget.DividerItemDecoration.Vertical));
        }
        playsRecycler.SetLayoutManager(new AndroidX.RecyclerView.Widget.LinearLayoutManager(playsRecycler.Context));
        // Passes a further new list, so later changes to the caller's list do not reach the one
        // the adapter receives.
        adapter.SetPossessions(new(possession));
    }
    
    void SetupBases(ImageView[] bases)
    {
        ImageView firstBase = bases[0];
        ImageView secondBase = bases[1];
        ImageView thirdBase = bases[2];
        
        Color red = new(AndroidX.Core.Content.ContextCompat.GetColor(Context, Resource.Color.bases_red));
        Color gray = new(AndroidX.Core.Content.ContextCompat.GetColor(Context, Resource.Color.live_app_color));

        // A base turns red only when its status flag is true; false and null both give gray. The
        // same rule applies to all three bases.
        if (viewModel.game.saoGame is { status.first: not null } && viewModel.game.saoGame?.status?.first == true)
        {
            firstBase.SetBackgroundColor(red);
        }
        else firstBase.SetBackgroundColor(gray);

        if (viewModel.game.saoGame is { status.second: not null } && viewModel.game.saoGame?.status?.second == true)
        {
            secondBase.SetBackgroundColor(red);
        }
        else secondBase.SetBackgroundColor(gray);

        if (viewModel.game.saoGame is { status.third: not null } && viewModel.game.saoGame?.status?.third == true)
        {
            thirdBase.SetBackgroundColor(red);
        }
        else thirdBase.SetBackgroundColor(gray);
    }
    void SetupStrikes(ImageView[] strikeViews)
    {
        SAOGame? game = viewModel.GetSaoGame();

        ImageView strikeOne = strikeViews[0];
        ImageView strikeTwo = strikeViews[1];
        
        // A null strike count is treated as 2, which lights both circles. A count of 1 lights only
        // the first, and 0 or anything above 2 leaves both gray.
        var count = game?.status?.strikes != null ? (int)game.status.strikes : 2;

        ColorDrawable red = new()
        {
            Color = Color.Red
        };
        
        ColorDrawable gray = new()
        {
            Color = new(AndroidX.Core.Content.ContextCompat.GetColor(Context, Resource.Color.live_app_color))
        };
        
        switch (count)
        {
            case 1:
                Glide.With(strikeOne).Load(red).CircleCrop().Into(strikeOne);
                Glide.With(strikeTwo).Load(gray).CircleCrop().Into(strikeTwo);
                break;
            case 2:
                Glide.With(strikeOne).Load(red).CircleCrop().Into(strikeOne);
                Glide.With(strikeTwo).Load(red).CircleCrop().Into(strikeTwo);
                break;
            default:
                Glide.With(strikeOne).Load(gray).CircleCrop().Into(strikeOne);
                Glide.With(strikeTwo).Load(gray).CircleCrop().Into(strikeTwo);
                break;
        }
    }
    void SetupBalls(ImageView[] ballViews)
    {
        SAOGame? game = viewModel.GetSaoGame();

        ImageView ballOne = ballViews[0];
        ImageView ballTwo = ballViews[1];
        ImageView ballThree = ballViews[2];
        
        // A null ball count is treated as 2, so two of the three circles turn green. Counts from 1
        // to 3 light that many circles in order, and any other value leaves all three gray.
        var count = game?.status?.balls != null ? (int)game.status.balls : 2;

        // Colours here resolve through the first ball view's context, where strikes and outs use
        // the fragment's Context.
        ColorDrawable green = new()
        {
            Color = new(AndroidX.Core.Content.ContextCompat.GetColor(ballOne.Context, Resource.Color.biggest_winner))
        };
        
        ColorDrawable gray = new()
        {
            Color = new(AndroidX.Core.Content.ContextCompat.GetColor(ballOne.Context, Resource.Color.live_app_color))
        };
        
        switch (count)
        {
            case 1:
                Glide.With(ballOne).Load(green).CircleCrop().Into(ballOne);
                Glide.With(ballTwo).Load(gray).CircleCrop().Into(ballTwo);
                Glide.With(ballThree).Load(gray).CircleCrop().Into(ballThree);
                break;
            case 2:
                Glide.With(ballOne).Load(green).CircleCrop().Into(ballOne);
                Glide.With(ballTwo).Load(green).CircleCrop().Into(ballTwo);
                Glide.With(ballThree).Load(gray).CircleCrop().Into(ballThree);
                break;
            case 3:
                Glide.With(ballOne).Load(green).CircleCrop().Into(ballOne);
                Glide.With(ballTwo).Load(green).CircleCrop().Into(ballTwo);
                Glide.With(ballThree).Load(green).CircleCrop().Into(ballThree);
                break;
            default:
                Glide.With(ballOne).Load(gray).CircleCrop().Into(ballOne);
                Glide.With(ballTwo).Load(gray).CircleCrop().Into(ballTwo);
                Glide.With(ballThree).Load(gray).CircleCrop().Into(ballThree);
                break;
        }
    }
    void SetupOuts(ImageView[] outViews)
    {
        SAOGame? game = viewModel.GetSaoGame();
        
        ImageView outOne = outViews[0];
        ImageView outTwo = outViews[1];
        
        // A null out count is treated as 2, so both circles turn red. A count of 1 lights only the
        // first, and 0 or 3 and above leave both gray.
        var count = game?.status?.outs != null ? (int)game.status.outs : 2;

        ColorDrawable red = new()
        {
            Color = Color.Red
        };
        
        ColorDrawable gray = new()
        {
            Color = new(AndroidX.Core.Content.ContextCompat.GetColor(Context, Resource.Color.live_app_color))
        };
        
        switch (count)
        {
            case 1:
                Glide.With(outOne).Load(red).CircleCrop().Into(outOne);
                Glide.With(outTwo).Load(gray).CircleCrop().Into(outTwo);
                break;
            case 2:
                Glide.With(outOne).Load(red).CircleCrop().Into(outOne);
                Glide.With(outTwo).Load(red).CircleCrop().Into(outTwo);
                break;
            default:
                Glide.With(outOne).Load(gray).CircleCrop().Into(outOne);
                Glide.With(outTwo).Load(gray).CircleCrop().Into(outTwo);
                break;
        }
    }

    /// <summary>
    /// The payload is ignored; a change from either observed source triggers the same full redraw.
    /// </summary>
    public void OnChanged(Java.Lang.Object? p0)
    {
        MakeRecentMLBPlaysView();
    }
}
