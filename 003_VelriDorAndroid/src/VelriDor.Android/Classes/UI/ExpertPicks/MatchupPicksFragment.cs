/*
 * Shows the expert picks for the game held in the shared GameDetailViewModel as a vertical list,
 * or sends the user to the premium purchase screen when neither a purchase nor free picks give
 * access. OnCreate gets the view model and registers this fragment with the activity's
 * BillingManager. OnViewCreated builds the ExpertPicksAdapter and decides what to show. OnResume
 * starts a background pick load and subscribes to the view model's LiveData, whose changes reach
 * OnChanged and refresh the adapter.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Android.Media;
using AndroidX.RecyclerView.Widget;
using AndroidX.AppCompat.Widget;
using Android.Graphics;
using Android.Animation;
using Android.Views.Animations;
using static Java.Util.Jar.Attributes;
using Google.Android.Material.SwitchMaterial;
using AndroidX.Lifecycle;
using VelriDor.Android.Classes.UI.Trends;
using VelriDor.Android.Classes.UI.GameDetail;
using AndroidX.ViewPager2.Adapter;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Navigation.Fragment;
using Android.Content.Res;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.Powerline;
using VelriDor.Android.Billing;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace VelriDor.Android.Classes.UI.ExpertPicks
{
    public class MatchupPicksFragment : Fragment, IObserver, BillingManager.IHasFreeTrialListener, BillingManager.IProductPurchasedListener
    {
        public static Fragment NewInstance(ISport sport)
        {

            Fragment fragment = new MatchupPicksFragment
            {
                sport = sport
            };

            return fragment;
        }

        RecyclerView recyclerView;
        GameDetailViewModel viewModel;
        ExpertPicksAdapter adapter;
        ISport sport;
        BillingManager billingManager;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Scoping the provider to the activity returns the same GameDetailViewModel instance
            // the other game-detail fragments use, so the game they loaded is available here.
            viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;
            MainActivity mainActivity = Activity as MainActivity;
            // Without a MainActivity host no billing manager is set up and neither listener is
            // registered.
            if (mainActivity == null)
            {
                return;
            }
            // Reuses the activity's billing manager when it has one, otherwise creates one for
            // this activity.
            billingManager = mainActivity.billingManager != null ? mainActivity.billingManager : new BillingManager(Activity as AndroidX.AppCompat.App.AppCompatActivity);
            billingManager.SetFreeTrialListener(this);
            billingManager.SetProductPurchasedListener(this);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.matchup_picks_fragment, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recycler_view);
            // The access flag is the purchase check for product 1000 under a key made from the
            // preferred sport's lowercased hashtag, a slash and the game id; hashtag "NFL" with
            // game id "123" gives "nfl/123".
            adapter = new ExpertPicksAdapter(Activity, viewModel.game.saoGame, null, DataManager.Manager.hasProductWithId(1000, DataManager.Manager.PreferredSport.Hashtag.ToLower() + "/" + viewModel.game.saoGame?.id), true, null, false);
            // Books are copied only once a game is loaded; otherwise OnChanged fills them in when
            // data arrives.
            if (viewModel?.GetSAOGame() != null)
                adapter.books = viewModel.GetGameBooks();
            if (recyclerView == null)
                return;
            recyclerView.SetAdapter(adapter);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            recyclerView.AddItemDecoration(new DividerItemDecoration(Activity, 1));
            SetUI();
        }

        public override void OnResume()
        {
            base.OnResume();
            // Picks load off the UI thread; results come back through the LiveData observers
            // registered next, which LiveData calls on the main thread.
            Task.Run(() => {
                viewModel?.SetExpertPicks();
            });
            viewModel.expertPicksForEvent.Observe(this, this);
            viewModel.playerPropsDictionary.Observe(this, this);
        }

        private void SetUI()
        {   
            // Uses the same purchase key as OnViewCreated; a purchase or any free pick shows the
            // list, otherwise the activity's nav host moves to the premium purchase destination.
            if (DataManager.Manager.hasProductWithId(1000, DataManager.Manager.PreferredSport.Hashtag.ToLower() + "/" + viewModel.game.saoGame?.id))
                recyclerView.Visibility = ViewStates.Visible;
            else if (viewModel.AreThereFreePicks())
                recyclerView.Visibility = ViewStates.Visible;
            else
            {
                AndroidX.Navigation.Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment).Navigate(Resource.Id.buyPremiumFragment);
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            viewModel.expertPicksForEvent.RemoveObserver(this);
        }

        /// <summary>
        /// A change on either observed LiveData rebuilds the adapter from the view model and
        /// ignores p0; game and books are set before SetPicks so the new picks are drawn against
        /// current data.
        /// </summary>
        public void OnChanged(Java.Lang.Object p0)
        {
            EventLogger.Logger.logEvent("matchup_picks_updated");
            adapter.game = viewModel.game.saoGame;
            adapter.books = viewModel.GetGameBooks();
            adapter.SetPicks(viewModel.GetExpertPicks());
        }

        public void hasFreeTrial(bool doesIt, int numberOfDays)
        {
            // Only the trial flag is kept; the day count is dropped.
            viewModel.hasFreeTrial = doesIt;
        }

        public void ItemPurchaseVerified(bool successful)
        {

        }
    }
}
