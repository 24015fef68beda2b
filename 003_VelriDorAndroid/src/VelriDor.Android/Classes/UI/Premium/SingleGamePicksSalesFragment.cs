/*
 * Shows the expert picks for a single game along with a buy button for single-game access. The
 * view model is scoped to the activity and already holds the selected game, which drives the
 * header text, the adapter's access flag and the filtering of picks. Each time the fragment
 * resumes, premium picks are fetched in the background, stored in the view model, and then
 * narrowed to this game on the UI thread. Clicking buy requires a logged-in user and starts a
 * purchase through the billing manager; a verified purchase then grants access in the view model.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Android.BillingClient.Api;
using VelriDor.Android.Billing;
using VelriDor.Android.Classes.UI.GameDetail;
using VelriDor.Android.Classes.UI.ExpertPicks;
using Java.Lang;
using Android.Content;
using Android.Util;
using AndroidX.AppCompat.App;
using AndroidX.Lifecycle;
using AndroidX.Navigation;
using JallaTra.Core.Data;

namespace VelriDor.Android.Classes.UI.Premium
{
    public class SingleGamePicksSalesFragment : Fragment, BillingManager.IHasFreeTrialListener, IObserver, View.IOnClickListener, BillingManager.IProductPurchasedListener
    {

        private GameDetailViewModel viewModel;
        private BillingManager billingManager;
        private TextView matchupTeams;
        private TextView gameTime;
        private RecyclerView picksRecyclerView;
        private TextView buyButton;
        private ExpertPicksAdapter adapter;

        private SkuDetails singleGameSkuDetails;

        public override void OnCreate(Bundle savedInstanceState ) 
        {
            base.OnCreate( savedInstanceState );
            // Obtained from the activity's ViewModelProvider so this fragment shares the same
            // GameDetailViewModel instance as other fragments in the activity.
            viewModel = new ViewModelProvider( RequireActivity() ).Get( Class.FromType( typeof( GameDetailViewModel ) ) ) as GameDetailViewModel;

            var mainActivity = Activity as MainActivity;
            // When the host is not MainActivity, billingManager stays null and no billing
            // listeners are registered.
            if (mainActivity == null) return;
            // Reuses the activity's billing manager when one exists; otherwise it creates a new
            // one bound to this activity.
            billingManager = mainActivity.billingManager ?? new BillingManager( Activity as AppCompatActivity );
            billingManager.SetFreeTrialListener(this);
            billingManager.SetProductPurchasedListener( this );
        }

        public override View OnCreateView( LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState )
        {
            return inflater.Inflate(Resource.Layout.payview_single_pick, container, false );
        }

        public override void OnViewCreated( View view, Bundle savedInstanceState ) 
        {
            base.OnViewCreated( view, savedInstanceState );
            matchupTeams = view.FindViewById<TextView>(Resource.Id.matchup_teams );
            gameTime = view.FindViewById<TextView>(Resource.Id.game_time );
            picksRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.picks_recycler );
            buyButton = view.FindViewById<TextView>(Resource.Id.buy_button );

            var game = viewModel.game.saoGame;
            var date = Utils.UnixTimeStampToDateTime(game.date);
            // Month without padding and day with padding, plus a 12-hour time, for example "3/05
            // 7:30 PM".
            gameTime.Text = $"{date:M/dd} {date:h:mm tt}";
            matchupTeams.Text = $"{game.away.hashtag} @ {game.home.hashtag}";

            // The product check result decides whether the adapter is built with access to the
            // picks.
            var hasAccess = DataManager.Manager.hasProductWithId(1000);
            adapter = new ExpertPicksAdapter(Activity, game, null, hasAccess, false, null, true );
            picksRecyclerView.SetAdapter(adapter);
            picksRecyclerView.SetLayoutManager( new LinearLayoutManager( Activity ) );
            picksRecyclerView.AddItemDecoration( new DividerItemDecoration( Activity, LinearLayoutManager.Vertical ) );
        }

        public override void OnResume()
        {
            base.OnResume();
            // The click listener is attached here and removed in OnPause, so purchase clicks are
            // handled only while the fragment is resumed.
            buyButton.SetOnClickListener( this );
            Task.Run(async () =>
            {
                await viewModel.FetchPremiumPick().ContinueWith(t =>
                {
                    Log.Debug(Class.SimpleName, "setting expert picks");
                    // Stores the complete fetched list in the view model; only the adapter
                    // receives the filtered subset.
                    viewModel.SetExpertPicks(t.Result);
                    Activity.RunOnUiThread(() =>
                    {
                        // Keeps picks whose market event id equals the current game's id. Null
                        // picks produce a null event id and are dropped unless the game id is also
                        // null.
                        var boosts = t.Result.Where(arg => arg?.market.event_id == viewModel.game?.saoGame?.id).ToList();
                        adapter.SetPicks(boosts);
                    });
                });
            });
        }

        public override void OnPause()
        {
            base.OnPause();
            buyButton.SetOnClickListener( null );
        }

        private async void FindSingleGameProduct()
        {
            // Looks only at the first returned entry and stores it when its SKU contains the
            // single-game consumable identifier.
            var skus = await billingManager.QueryPurchasedInAppProducts();
            if (skus.Count <= 0) return;
            if (skus[0].Sku.Contains( "sao.singlegamepicks.consumable" ) )
            {
                singleGameSkuDetails = skus[0];
            }
        }

        private void ShowAlertWithMessage()
        {
            Activity.RunOnUiThread(() => {
                // Declared before the builder so the cancel handler's closure can dismiss the
                // dialog once Show assigns it.
                AlertDialog alert = null;
                var dialog =  new AlertDialog.Builder( Activity );
                dialog.SetTitle( "Alert" );
                dialog.SetMessage( "You must be logged in to make purchases." );
                dialog.SetCancelable( true );

                dialog.SetPositiveButton( "Ok", delegate( object sender, DialogClickEventArgs e ) 
                {
                    // OK takes the user to the settings screen, where they can log in.
                    Navigation.FindNavController( Activity, Resource.Id.nav_host_fragment ).Navigate( Resource.Id.settingsFragment );
                } );
                dialog.SetNegativeButton( "cancel", delegate( object sender, DialogClickEventArgs e ) 
                {
                    alert?.Dismiss();
                } );
                alert = dialog.Show();
            });
        }

        /// <summary>
        /// No action is taken on free-trial results.
        /// </summary>
        public void hasFreeTrial( bool doesIt, int numberOfDays )
        {
        }

        public void OnChanged( Java.Lang.Object p0 )
        {
        }

        /// <summary>
        /// Purchasing requires a logged-in user; otherwise the login alert is shown and no purchase
        /// starts.
        /// </summary>
        public void OnClick( View v )
        {
            if ( DataManager.Manager.thisUser == null )
            {
                ShowAlertWithMessage();
                return;
            }

            var pickDate = viewModel.sport.Hashtag.ToLower();
            // Passes the lowercased sport hashtag and the game id as a string to identify which
            // single-game access to buy.
            billingManager.PurchaseSingleGameAccess( pickDate, viewModel.GetSAOGame().id.ToString() );
        }

        /// <summary>
        /// Unsuccessful verifications are ignored; only a verified purchase updates access in the
        /// shared view model.
        /// </summary>
        public void ItemPurchaseVerified( bool successful )
        {
            if ( !successful ) return;
            viewModel.SetAccess();
        }
    }
}
