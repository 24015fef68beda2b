/*
 * Shows one game-line category's odds in a RecyclerView and opens an odds bottom sheet when a row
 * is tapped. NewInstance stores the category key both in a field and in the Arguments bundle, so a
 * recreated fragment can recover it. OnResume restores the key, builds a GamePropsAdapter from the
 * shared GameDetailViewModel's game and books, and starts observing gamePropsDictionary. Each
 * dictionary update is filtered to the keys that contain the category key and is pushed into the
 * adapter through SetOdds. OnPause stops observing and writes the key back, so observation is
 * active only between resume and pause.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using Java.Util;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.ExpertPicks;
using Console = System.Console;
using DecimalFormat = Java.Text.DecimalFormat;
using Exception = System.Exception;
using Fragment = AndroidX.Fragment.App.Fragment;
using IObserver = AndroidX.Lifecycle.IObserver;
using String = Java.Lang.String;
namespace VelriDor.Android.Classes.UI.GameDetail.Props.GameProps
{
    public class GamePropsFragment : Fragment, IObserver, ExpertPicksAdapter.IShowOddsListener
    {
        /// <summary>
        /// The field serves the normal path. The Arguments copy is what a recreated fragment, whose
        /// field starts as null, reads in OnResume.
        /// </summary>
        public static GamePropsFragment NewInstance(string propType)
        {
            GamePropsFragment fragment = new GamePropsFragment();
            fragment.propKey = propType;
            fragment.Arguments = new Bundle();
            fragment.Arguments.PutString(PROP_KEY, propType);
            return fragment;
        }

        RecyclerView recyclerView;
        SAOGame SAOGame;
        GameDetailViewModel viewModel;
        private GamePropsAdapter adapter;
        private string propKey;
        private const string PROP_KEY = "PROP_KEY";
        private TextView spreadLabel;
        private TextView totalLabel;
        
        
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            viewModel =
                new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as
                    GameDetailViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.game_props_fragment, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.player_props_recyclerview);
            spreadLabel = view.FindViewById<TextView>(Resource.Id.spreadLabel);
            totalLabel = view.FindViewById<TextView>(Resource.Id.totalLabel);
        }

        public override void OnResume()
        {
            base.OnResume();
            if (Activity != null)
            {
                // Null-conditional parts concatenate as empty text, so a missing sport or game
                // state still logs a screen name, only with empty segments.
                EventLogger.Logger?.setCurrentScreen(Activity, "matchup/" + viewModel?.sport?.Hashtag?.ToLower() + "/gameprops/" + viewModel?.game?.saoGame?.state?.ToLower());
                if (Arguments != null && propKey == null)
                {
                    // This runs only when the field is null, as after recreation. "moneyline" is
                    // the fallback when the bundle lacks the key.
                    propKey = Arguments.GetString(PROP_KEY, "moneyline");
                }
                // The comparison is case-sensitive. A matching key reveals its column label, and
                // any other key leaves both labels as the layout defines them.
                switch (propKey)
                {
                    case "Total":
                        totalLabel.Visibility = ViewStates.Visible;
                        break;
                    case "Spread":
                        spreadLabel.Visibility = ViewStates.Visible;
                        break;
                }

                // OnResume already runs on the UI thread, so this block runs immediately and the
                // adapter exists before Observe below can deliver a value. A new adapter is
                // created on every resume.
                Activity.RunOnUiThread(() =>
                {
                    var books = viewModel.GetGameBooks();
                    adapter = new GamePropsAdapter(Activity, viewModel.GetSaoGame(), books, this);
                    // The count check keeps repeated resumes from stacking extra divider
                    // decorations on the same RecyclerView.
                    if (recyclerView.ItemDecorationCount == 0)
                        recyclerView.AddItemDecoration(new DividerItemDecoration(Activity, DividerItemDecoration.Vertical));
                    recyclerView.SetAdapter(adapter);
                    recyclerView.SetLayoutManager(new LinearLayoutManager(recyclerView.Context));

                });
            }
            // This fragment is the lifecycle owner, and LiveData delivers its latest value once
            // the observer is active, so the list refills on every resume.
            viewModel.gamePropsDictionary.Observe(this, this);

        }

        public override void OnPause()
        {
            base.OnPause();
            // Removing the observer here pairs with Observe in OnResume, so updates only arrive
            // while the fragment is resumed.
            viewModel.gamePropsDictionary.RemoveObserver(this);
            Arguments?.PutString(PROP_KEY, propKey);
        }

        public void OnChanged(Java.Lang.Object odds)
        {
            
            // Values that are not a JavaDictionary are ignored and leave the rows untouched.
            if (!(odds is JavaDictionary data)) return;
            EventLogger.Logger.logEvent("game_props_updated", null, null);
            var game = viewModel?.game?.saoGame;
            if (game != null) {
                if (game.away?.hashtag != null) {
                    if (game.home?.hashtag != null) {
                        EventLogger.Logger.logEvent(game.away?.hashtag + " vs " + game.home.hashtag, null, null);
                    }
                }
            }
            
            var odd = new List<SAOOdds>();
            if (propKey == null)
            {
                return;
            }
            // Keys are lowercased, but propKey is not, and matching is by substring. For example,
            // propKey "total" matches a key "Total". All matching lists are concatenated in the
            // dictionary's key order.
            foreach (var key in data.Keys)
            {
                if (key.ToString().ToLower().Contains(propKey))
                {
                    // A null value under any matching key ends the update without calling SetOdds,
                    // so the rows shown stay as they were.
                    if (data[key] == null)
                    {
                        return;
                    }

                    if (propKey != null)
                    {
                        // A value that is not a List<SAOOdds>, or is empty, is skipped, and the
                        // other keys are still processed.
                        if (!(data[key] is List<SAOOdds> prop) || prop.Count <= 0) continue;
                        odd.AddRange(prop);
                    }
                }
            }
            // When nothing matched, the empty list clears every row through the diff.
            adapter.SetOdds(odd);


        }

        /// <summary>
        /// Called by the adapter's row click listener. The sheet is shown on ChildFragmentManager
        /// under the tag ODDS_BOTTOM_SHEET.
        /// </summary>
        public void OnShowCard(SAOMarketOddsData saoMarketOddsData, SAOOddsCompareExpertPick saoOddsCompareExpertPick)
        {
            var oddsBottomSheetFragment =
                ExpertPickBottomSheetFragment.NewInstance(saoMarketOddsData, saoOddsCompareExpertPick);
            oddsBottomSheetFragment.Show(ChildFragmentManager, "ODDS_BOTTOM_SHEET");
        }

    }
}
