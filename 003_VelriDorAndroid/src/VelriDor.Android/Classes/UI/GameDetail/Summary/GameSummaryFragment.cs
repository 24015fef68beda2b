/*
 * Builds a game summary screen out of child fragments. NewInstance stores the game and odds in
 * fields. OnCreate passes the game to a view model shared through the hosting activity. Each
 * OnResume with odds set then fills layout holders by replacing their child fragments. The game's
 * state string and the preferred sport id from DataManager decide which play fragments are added,
 * and the score summary and game lines fragments are added every time the odds check passes.
 */
using System;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using AndroidX.Fragment.App.Strict;
using AndroidX.Lifecycle;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.GameDetail.FieldPosition;
using VelriDor.Android.Classes.UI.GameDetail.GameLines;
using VelriDor.Android.Classes.UI.GameDetail.ScoreSummary;
using VelriDor.Android.Classes.UI.GameDetail.ScoringPlays;
using VelriDor.Android.Classes.UI.GameDetail.ScoringPlays.MLB;
using Log = Android.Util.Log;
using Android.Widget;

namespace VelriDor.Android.Classes.UI.GameDetail.Summary {
    public class GameSummaryFragment: AndroidX.Fragment.App.Fragment, AndroidX.Fragment.App.IFragmentOnAttachListener {
        /// <summary>
        /// Only checked for null in OnResume, where a null value skips building all child views.
        /// </summary>
        SAOGame odds = null;
        SAOGame game = null;

        LinearLayout viewHolder;
        GameDetailViewModel viewModel;

        /// <summary>
        /// Values go into fields rather than an arguments bundle, so they exist only on this
        /// instance.
        /// </summary>
        public static GameSummaryFragment NewInstance(SAOGame game, SAOGame odds) {
            var frag = new GameSummaryFragment() {
                odds = odds,
                game = game
            };

            return frag;
        }

        public override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);

            // The provider is keyed on the activity, so other fragments that ask the same activity
            // for GameDetailViewModel get this same instance and the game wrapped below.
            viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;
            if(viewModel != null && game != null) {
                viewModel.game = new Game() {
                    saoGame = game
                };
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            var view = inflater.Inflate(Resource.Layout.fragment_game_detail_summary, container, false);

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState) {
            base.OnViewCreated(view, savedInstanceState);

            viewHolder = view.FindViewById<LinearLayout>(Resource.Id.viewHolder);
        }

        public override void OnResume() {
            base.OnResume();

            // Without odds nothing is added, not even the score summary.
            if(odds == null)
                return;

            // Runs on every resume, so each holder gets a new child fragment that replaces the one
            // added before.
            SetupSummaryViews();
        }


        private void SetupSummaryViews() {
            SetupScoreSummary();

            // ToLower makes the match ignore case: a state of "Live" takes this branch, "PostGame"
            // takes the next, and any other state adds only the score summary and game lines.
            if(game?.state != null && game.state.ToLower().Equals("live")) {
                MakeRecentPlaysView();

                // Sport id 7 adds the field position view here, though MakeRecentPlaysView adds no
                // play fragment for it.
                if(DataManager.Manager.PreferredSport.Id == 1 || DataManager.Manager.PreferredSport?.Id == 7) {
                    MakeFieldPositionView();
                }
            } else if(game?.state != null && game.state.ToLower().Equals("postgame")) {
                MakeScoringPlaysView();
            }

            SetupGameLinesSummary();
        }

        private void MakeScoringPlaysView() {
            var sport = DataManager.Manager.PreferredSport.Id;

            // Id 3, and any id not listed, adds nothing to scoringPlaysHolder.
            switch(sport) {
                case 1:
                    MakeScoringNFLPlaysView();
                    break;
                case 2:
                    MakeScoringMLBPlaysView();
                    break;
                case 3:
                    break;
                case 4:
                    MakeScoringNHLPlaysView();
                    break;
            }
        }

        private void MakeScoringNHLPlaysView() {
            ChildFragmentManager.BeginTransaction()
                .Replace(Resource.Id.scoringPlaysHolder, new ScoringPlaysFragment())
                .Commit();
        }

        private void MakeScoringMLBPlaysView() {
            ChildFragmentManager.BeginTransaction()
                .Replace(Resource.Id.scoringPlaysHolder, new MLBRecentPlaysFragment())
                .Commit();
        }

        private void MakeScoringNFLPlaysView() {
            // Only the id 1 paths set showPlays, so other sports leave the view model's value as
            // it was.
            viewModel.showPlays = true;

            ChildFragmentManager.BeginTransaction()
                .Replace(Resource.Id.scoringPlaysHolder, new NFLScoringPlaysFragment())
                .Commit();
        }

        private void MakeFieldPositionView() {
            ChildFragmentManager.BeginTransaction()
                .Replace(Resource.Id.fieldPositionHolder, new FieldPositionFragment())
                .Commit();
        }

        private void MakeRecentPlaysView() {
            var sport = DataManager.Manager.PreferredSport.Id;

            // Same mapping as MakeScoringPlaysView but aimed at recentPlaysHolder. Ids 2 and 4 use
            // the same fragment types as in the postgame case, and ids 3 or unlisted add nothing.
            switch(sport) {
                case 1:
                    MakeRecentNFLPlaysView();
                    break;
                case 2:
                    MakeRecentMLBPlaysView();
                    break;
                case 3:
                    break;
                case 4:
                    MakeRecentNHLPlaysView();
                    break;
            }
        }

        private void MakeRecentNHLPlaysView() {
            ChildFragmentManager.BeginTransaction()
                .Replace(Resource.Id.recentPlaysHolder, new ScoringPlaysFragment())
                .Commit();
        }

        private void MakeRecentMLBPlaysView() {
            ChildFragmentManager.BeginTransaction()
                .Replace(Resource.Id.recentPlaysHolder, new MLBRecentPlaysFragment())
                .Commit();
        }

        private void MakeRecentNFLPlaysView() {
            viewModel.showPlays = true;

            ChildFragmentManager.BeginTransaction()
                .Replace(Resource.Id.recentPlaysHolder, new NFLScoringPlaysFragment())
                .Commit();
        }

        private void SetupScoreSummary() {
            // Commit is asynchronous, so the child fragment is attached after this method returns,
            // on a later pass of the main thread.
            ChildFragmentManager.BeginTransaction()
                .Replace(Resource.Id.scoreSummaryHolder, new ScoreSummaryFragment())
                .Commit();
        }

        private void SetupGameLinesSummary() {
            ChildFragmentManager.BeginTransaction()
                .Replace(Resource.Id.gameLinesHolder, new GameLinesSummaryFragment())
                .Commit();
        }

        /// <summary>
        /// Logs the simple class name of the attached child fragment passed as p1, and p0 is not
        /// used.
        /// </summary>
        public void OnAttachFragment(FragmentManager p0, Fragment p1) {
            Log.Debug(Class.SimpleName, $"fragment attached: {p1.Class.SimpleName}");
        }
    }
}
