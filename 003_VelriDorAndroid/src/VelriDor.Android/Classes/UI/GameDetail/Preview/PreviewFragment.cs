/*
 * Hosts the game detail preview, revealing up to four frames and filling each with its own preview
 * fragment as data arrives. It observes three LiveData streams of the activity-scoped view model
 * with itself as the single observer. OnChanged tells the streams apart by the runtime type of
 * each value: a PropCast model fills the propcast frame, a Game fills the best odds and splits
 * frames, and an ExpertPicks value shows or hides the picks frame. Each emission replaces the
 * frame's child fragment with a fresh instance.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using JallaTra.Core.Models;
using VelriDor.Android.Billing;
using VelriDor.Android.Classes.UI.Splits;
using Object = Java.Lang.Object;

namespace VelriDor.Android.Classes.UI.GameDetail.Preview
{
    public class PreviewFragment : Fragment, IObserver
    {
        private IShortcutClickListener shortcutListener;
        
        private GameDetailViewModel viewModel;

        private FrameLayout previewFrame;
        private FrameLayout playerPropFrame;
        private FrameLayout bestOddsFrame;
        private FrameLayout splitsFrame;

        public PreviewFragment()
        {
        }

        public PreviewFragment(IShortcutClickListener shortcutListener)
        {
            this.shortcutListener = shortcutListener;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The listener passed to the constructor wins. After recreation through the
            // parameterless constructor it falls back to the parent fragment, then to the
            // activity, and it may end up null. Every child preview gets this same listener.
            shortcutListener ??= ParentFragment as IShortcutClickListener ?? Activity as IShortcutClickListener;
            
            viewModel = (GameDetailViewModel)
                new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel)))!;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_preview , container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            previewFrame = view.FindViewById<FrameLayout>(Resource.Id.picks_preview);
            playerPropFrame = view.FindViewById<FrameLayout>(Resource.Id.propcast_preview);
            bestOddsFrame = view.FindViewById<FrameLayout>(Resource.Id.best_odds_preview);
            splitsFrame = view.FindViewById<FrameLayout>(Resource.Id.splits_preview);
            
            // The observers use the fragment as lifecycle owner, so each stream delivers its
            // current value once the fragment is active, and that first delivery populates the
            // frames.
            viewModel.expertPicksForEvent.Observe(this, this);
            viewModel?.playerPropsDictionary.Observe(this, this);
            viewModel.liveDataGames.Observe(this, this);
        }

        public void OnChanged(Object? p0)
        {
            if (p0 is PropCast.PropCastModel)
            {
                // Sport ids 7 and 8 get no propcast preview, and the frame keeps its layout
                // visibility.
                if (DataManager.Manager.PreferredSport.Id == 7 || DataManager.Manager.PreferredSport.Id == 8)
                {
                    return;
                }
                playerPropFrame.Visibility = ViewStates.Visible;
                ChildFragmentManager.BeginTransaction()
                    .Replace(Resource.Id.propcast_preview, new PropcastPreviewFragment(shortcutListener)).Commit();
            }

            if (p0 is Game)
            {
                splitsFrame.Visibility = ViewStates.Visible;
                bestOddsFrame.Visibility = ViewStates.Visible;
                
                ChildFragmentManager.BeginTransaction()
                    .Replace(Resource.Id.best_odds_preview, new BestOddsPreviewFragment(shortcutListener)).Commit();
                ChildFragmentManager.BeginTransaction()
                    .Replace(Resource.Id.splits_preview, new SplitsPreviewFragment(shortcutListener)).Commit();
            }
            // A payload with an empty pick list hides the frame. A non-empty one goes through
            // SetPicksPreview, which checks the view model's own list rather than this payload
            // before showing the frame.
            ExpertPicks expertPicks = p0 as ExpertPicks;
            if (expertPicks != null)
            {
                if (expertPicks.expertPicks.Count > 0)
                {
                    global::Android.Util.Log.Debug(Class.SimpleName, $"expert pick count: {expertPicks?.expertPicks?.Count}");
                    SetPicksPreview();
                }
                else
                {
                    previewFrame.Visibility = ViewStates.Gone;
                }
            }
        }

        private void SetPicksPreview()
        {
            if (viewModel.GetExpertPicks().Count > 0)
            {
                previewFrame.Visibility = ViewStates.Visible;
                ChildFragmentManager.BeginTransaction()
                    .Replace(Resource.Id.picks_preview, new PicksPreviewFragment(shortcutListener)).Commit();
            }
        }
    }
}
