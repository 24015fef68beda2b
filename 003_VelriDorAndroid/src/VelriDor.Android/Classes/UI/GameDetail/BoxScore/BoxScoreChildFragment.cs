/*
 * Shows one team's box score in a RecyclerView, reading the game from a GameDetailViewModel shared
 * through the activity. The side comes from the "isAway" argument that NewInstance writes and
 * OnCreate reads back. OnResume starts observing liveDataGames and builds the rows at once if a
 * Game value is already present. Each change notification rebuilds them from viewModel.game.
 * SetupBoxScore flattens the per-category stats into header and stat items. SetupAdapter then
 * installs a fresh BoxScoreAdapter.
 */
using System;
using System.Linq;
using System.Collections.Generic; 
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Data;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.GameDetail.BoxScore;

public class BoxScoreChildFragment : Fragment, IObserver
{
    private GameDetailViewModel viewModel;
    private RecyclerView recyclerView;

    private bool isAway;

    public static BoxScoreChildFragment NewInstance(bool isAway)
    {
        var view = new BoxScoreChildFragment
        {
            isAway = isAway
        };
        var args = new Bundle();
        // The flag also goes into Arguments because the object-initializer value is lost when the
        // system recreates the fragment; OnCreate restores it from there.
        args.PutBoolean("isAway", isAway);
        view.Arguments = args;
        return view;
    }

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        if (Arguments != null)
        {
            isAway = Arguments.GetBoolean("isAway", isAway);
        }
        // Scoped to the activity, so this fragment, its sibling and the parent tab fragment all
        // get the same view model instance.
        viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;
    }

    public override View OnCreateView(LayoutInflater inflater,
        ViewGroup container, Bundle savedInstanceState)
    {
        return inflater.Inflate(Resource.Layout.box_score_fragment, container, false);
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
    }

    public override void OnResume()
    {
        base.OnResume();
        viewModel.liveDataGames.Observe(this, this);
        if (viewModel.liveDataGames.Value is Game game)
        {
            SetupBoxScore(game.saoGame, isAway);
        }
    }

    public override void OnSaveInstanceState(Bundle outState)
    {
        base.OnSaveInstanceState(outState);
        // Empties the bundle after the base class has written to it, so no state from this call
        // comes back on recreation; the side flag still returns through Arguments.
        outState.Clear();
        Log.Debug(Class.SimpleName, $"outState cleared");
    }
    
    private void SetupBoxScore(SAOGame game, bool away = true)
    {
        isAway = away;
        // Each side maps a category name to a list of per-player dictionaries of column name to
        // value.
        var stats = game?.boxscore?.stats;
        var boxScore = stats?.away;
        if (!away)
        {
            boxScore = stats?.home;
        }

        // A missing side becomes an empty dictionary. That hits the early return below, which
        // leaves any adapter already set untouched.
        boxScore ??= new Dictionary<string, List<Dictionary<string, object>>>();
        var boxScoreSummaryList = boxScore.ToList();

        if (boxScoreSummaryList.Count <= 0)
            return;

        var boxScoreRows = new List<BoxScoreListItem>();

        foreach (var scores in boxScoreSummaryList)
        {
            if (scores.Value.Count <= 0)
                continue;

            var columns = new List<object>() { scores.Key };
            // Column names come from the first player's keys. The loop starts at 1 because the
            // category name takes the first header cell in place of key 0. Keys [name, xid, pts]
            // give columns [category, pts].
            var values = new List<string>(scores.Value[0].Keys);

            for (int i = 1; i < values.Count; i++)
            {
                Log.Debug(Class.SimpleName, $"key: {values[i]}");
                if (values[i] == "xid" || values[i] == "pos")
                    continue;
                columns.Add(values[i]);
            }

            var headerRow = new BoxScoreHeaderItem
            {
                columns = columns
            };
            boxScoreRows.Add(headerRow);

            foreach (var stat in scores.Value)
            {
                // These removals change the dictionaries held in the view model, so later rebuilds
                // find the keys already gone. The header loop above skips the same two names so
                // the columns stay aligned.
                stat.Remove("xid"); // NFL column
                stat.Remove("pos"); // NBA/NHL columns
                if (stat.ContainsKey("pct"))
                {
                    var valuePct = stat["pct"];
                    if (valuePct is double pct)
                    {
                        // A double 0.5 becomes the string "50%". Because the stored value is now a
                        // string, a later rebuild leaves it as it is instead of multiplying again.
                        stat["pct"] = pct * 100 + "%";
                    }
                }

                // Cells follow each dictionary's own key order, which the header built from the
                // first player's keys is expected to match; the first cell is the player's name.
                var rowValues = new List<object>(stat.Values);

                var statRow = new BoxScoreStatItem()
                {
                    stats = rowValues
                };
                boxScoreRows.Add(statRow);
            }
        }
        SetupAdapter(boxScoreRows, away);
    }

    private void SetupAdapter(List<BoxScoreListItem> boxScoreRows, bool away)
    {

        // Header colors come from viewModel.game rather than the game passed to SetupBoxScore.
        var adapter = new BoxScoreAdapter(Activity, boxScoreRows, viewModel.game.saoGame, away);
        recyclerView.SetAdapter(adapter);
        recyclerView.SetLayoutManager(new LinearLayoutManager(Context));
    }

    public void OnChanged(Java.Lang.Object p0)
    {
        EventLogger.Logger.logEvent("box_score_updated", null, null);
        // The changed value p0 is ignored; rows are rebuilt from the view model's current game.
        SetupBoxScore(viewModel.game.saoGame, isAway);
    }
}
