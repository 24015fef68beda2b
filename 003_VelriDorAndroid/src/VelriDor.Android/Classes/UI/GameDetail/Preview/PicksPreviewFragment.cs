/*
 * Shows the expert picks for the current game in a horizontal list, with a buy button and a
 * shortcut link. OnCreate gets the activity-scoped view model and, only under MainActivity, wires
 * a BillingManager to this fragment's trial and purchase callbacks. OnViewCreated builds the views
 * and hides the buy button when product 1000 is already held. While the fragment is resumed it
 * observes expertPicksForEvent and refills the adapter on each change. Clicks are routed by the
 * view's tag either to a monthly subscription purchase or to a tab switch.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;
using VelriDor.Android.Billing;
using VelriDor.Android.Classes.UI.Home.Widgets;
using Object = Java.Lang.Object;

namespace VelriDor.Android.Classes.UI.GameDetail.Preview
{
    public class PicksPreviewFragment : Fragment, 
        BillingManager.IHasFreeTrialListener, 
        BillingManager.IProductPurchasedListener, 
        IObserver, 
        View.IOnClickListener
    {
        private IShortcutClickListener? shortcutListener;
        
        private GameDetailViewModel viewModel;
        
        private BillingManager billingManager;
        
        private RecyclerView recyclerView;
        private TopPicksHomeAdapter adapter;
        private TextView buyButton;
        private TextView shortcut;

        public PicksPreviewFragment()
        {
        }

        /// <summary>
        /// Used when the host passes its listener directly. When Android recreates the fragment
        /// through the parameterless constructor, this field is null and OnClick falls back to the
        /// grandparent fragment.
        /// </summary>
        public PicksPreviewFragment(IShortcutClickListener shortcutListener)
        {
            this.shortcutListener = shortcutListener;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            viewModel = (GameDetailViewModel)
                new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel)))!;

            var activity = Activity as MainActivity;
            if (activity == null)
            {
                return;
            }
            
            // Reuses the activity's billing manager when it has one, and otherwise creates one
            // bound to the same activity. Under any activity other than MainActivity,
            // billingManager stays null and a BUY click does nothing.
            billingManager =
                activity.billingManager ?? 
                new BillingManager(Activity as AppCompatActivity);

            billingManager.SetFreeTrialListener(this);
            billingManager.SetProductPurchasedListener(this);
            billingManager.SetupBillingClient();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_picks_preview, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerview);
            buyButton = view.FindViewById<TextView>(Resource.Id.buy_button);

            shortcut = view.FindViewById<TextView>(Resource.Id.shortcut);
            shortcut.SetOnClickListener(this);

            if (DataManager.Manager.hasProductWithId(1000))
            {
                buyButton.Visibility = ViewStates.Gone;
            }
            else
            {
                buyButton.SetOnClickListener(this);
                buyButton.Visibility = ViewStates.Visible;
            }
            
            adapter = new TopPicksHomeAdapter(Activity);

            var layoutManager = new LinearLayoutManager(Activity, LinearLayoutManager.Horizontal, false);

            recyclerView.SetAdapter(adapter);
            recyclerView.SetLayoutManager(layoutManager);
        }

        public override void OnResume()
        {
            base.OnResume();
            
            // The picks are only refreshed from the view model between resume and pause.
            viewModel.expertPicksForEvent.Observe(this, this);
        }

        public override void OnPause()
        {
            base.OnPause();
            
            viewModel.expertPicksForEvent.RemoveObserver(this);

            buyButton.SetOnClickListener(null);
        }

        public void hasFreeTrial(bool doesIt, int numberOfDays)
        {
            
        }

        public void ItemPurchaseVerified(bool successful)
        {
           
        }

        public void OnChanged(Object? p0)
        {
            // Ignores the payload and reloads the full pick list from the view model.
            adapter.SetPicks(viewModel.GetExpertPicks());
        }

        public void OnClick(View? v)
        {
            // Dispatch goes by the view's Tag; a view tagged with anything other than BUY or SHIFT
            // is ignored.
            var tag = v.Tag.ToString();
            if (tag == "BUY")
            {
                billingManager?.MakePurchase(billingManager.monthlySubscriptionId);
            }else if (tag == "SHIFT")
            {
                // The target tab is 3, or 4 when the preferred sport id is 2, 3 or 4.
                int position = 3;
                if (DataManager.Manager.PreferredSport.Id == 2 || DataManager.Manager.PreferredSport.Id == 3 || DataManager.Manager.PreferredSport.Id == 4)
                {
                    position = 4;
                }
                
                // A listener passed to the constructor wins; otherwise the grandparent fragment is
                // used if it implements IShortcutClickListener. With neither, the click only logs
                // the event.
                EventLogger.Logger.logEvent("picks_shortcut_clicked");
                (shortcutListener ?? ParentFragment?.ParentFragment as IShortcutClickListener)?.ShiftToTab(position);
            }
        }
    }
}
