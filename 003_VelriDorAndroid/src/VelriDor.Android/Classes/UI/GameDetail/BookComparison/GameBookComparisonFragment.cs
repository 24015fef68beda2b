/*
 * Hosts the book-comparison list for one game. It takes the odds from a GameDetailViewModel shared
 * through the activity and observes its singleGameOdds only between OnResume and OnPause. Each
 * non-empty update goes to the adapter, which diffs it into the list. On each resume the fragment
 * also logs the screen and installs a new adapter seeded with the current odds.
 */
using System;
using AndroidX.Fragment.App;
using Android.OS;
using Android.Views;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Data;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.GameDetail.BookComparison;

public class GameBookComparisonFragment : Fragment, IObserver
{
    private RecyclerView oddsRecycler;
    private SAOGame game;
    private GameBookComparisonAdapter mGameComparisonBookAdapter;
    private GameDetailViewModel gameDetailViewModel;

    public static GameBookComparisonFragment NewInstance(SAOGame game)
    {
        return new GameBookComparisonFragment { game = game };
    }


    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        // Scoping the provider to the activity gives this fragment the same view model instance as
        // the other fragments in that activity.
        gameDetailViewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        return inflater.Inflate(Resource.Layout.fragment_game_book_comparison, container, false);
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        oddsRecycler = view.FindViewById<RecyclerView>(Resource.Id.oddsRecycler);
        oddsRecycler.SetLayoutManager(new LinearLayoutManager(Activity));
        mGameComparisonBookAdapter = new GameBookComparisonAdapter(Activity);

        mGameComparisonBookAdapter.books = gameDetailViewModel.GetGameBooks();
        oddsRecycler.SetAdapter(mGameComparisonBookAdapter);
    }

    public override void OnResume()
    {
        base.OnResume();
        if (Activity == null)
        {
            return;
        }
        // Example: a preferred sport hashtag "NFL" and state "Live" log the screen
        // "matchup/nfl/bookodds/live". Null parts leave empty segments.
        EventLogger.Logger?.setCurrentScreen(Activity, $"matchup/{DataManager.Manager.PreferredSport?.Hashtag?.ToLower()}/bookodds/{gameDetailViewModel?.game?.saoGame?.state?.ToLower()}");
        // This is paired with the RemoveObserver in OnPause, so updates are handled only while the
        // fragment is resumed.
        gameDetailViewModel?.singleGameOdds.Observe(this, this);
        
        Activity.RunOnUiThread(() =>
        {
            var singleGameOdds = gameDetailViewModel.singleGameOdds.Value as SingleGameOdds;
            mGameComparisonBookAdapter = new GameBookComparisonAdapter(Activity) { singleGameOdds = singleGameOdds };
            oddsRecycler.SetAdapter(mGameComparisonBookAdapter);
        });
    }

    public override void OnPause()
    {
        base.OnPause();
        gameDetailViewModel.singleGameOdds.RemoveObserver(this);
    }

    public override void OnSaveInstanceState(Bundle outState)
    {
        base.OnSaveInstanceState(outState);
        // Empties the bundle after the base class has written to it, so no saved state survives
        // for this fragment.
        outState.Clear();
        global::Android.Util.Log.Debug(Class.SimpleName, "outState cleared");
    }

    public void OnChanged(Java.Lang.Object o)
    {
        EventLogger.Logger.logEvent("book_comparison_updated");
        // Updates that are not SingleGameOdds, or that carry no books, are dropped and the list
        // stays as it was.
        if (o is not SingleGameOdds singleGameOdds || singleGameOdds.books == null || singleGameOdds.books?.Count < 1)
        {
            return;
        }
        mGameComparisonBookAdapter?.SetComparisonData(singleGameOdds);
    }
}
