/*
 * Runs the home screen's top-picks section: a horizontal list of premium picks plus a buy button
 * for users without premium. It shares the parent fragment's HomeViewModel, so picks loaded
 * elsewhere arrive through the picksData observer into the adapter. The lifecycle order matters:
 * OnCreate sets up the view model and billing, OnViewCreated finds views and builds the adapter,
 * OnResume refreshes the button and attaches the observer and click listeners, and OnPause
 * detaches the navigation listeners. Purchase callbacks refresh the button and rows on the UI
 * thread.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.Navigation;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Data;
using VelriDor.Android.Billing;
using VelriDor.Android.Classes.UI.Home.Models;
using HomeViewModel = VelriDor.Android.Classes.UI.Home.HomeViewModel;
using AppCompatActivity = AndroidX.AppCompat.App.AppCompatActivity;
using Java.Lang;
using static VelriDor.Android.Classes.UI.Home.Models.HomeViewItems;

namespace VelriDor.Android.Classes.UI.Home.Widgets;

public class TopPicksHomeFragment : Fragment, IObserver, View.IOnClickListener, BillingManager.IProductPurchasedListener, BillingManager.IHasFreeTrialListener
{
    /// <summary>
    /// This field initialiser only keeps the field non-null until OnCreate replaces it with the
    /// instance scoped to the parent fragment.
    /// </summary>
    private HomeViewModel viewModel = new HomeViewModel();
    private RecyclerView recyclerView;
    private TopPicksHomeAdapter adapter;
    private ImageView oddsIcon;
    private TextView navText;
    private ImageView arrow;
    private TextView buyButton;
    private BillingManager billingManager;
    private NavController navController;

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        // Scoping to the parent fragment gives this widget the same view model instance as its
        // parent, so both see the same picks data.
        viewModel = new ViewModelProvider(RequireParentFragment()).Get(Java.Lang.Class.FromType(typeof(HomeViewModel))) as HomeViewModel;

        var mainActivity = Activity as MainActivity;

        // Outside a MainActivity, billing setup is skipped and billingManager stays null.
        if (mainActivity == null)
        {
            return;
        }
        // Uses the activity's billing manager when it has one, otherwise creates one. Both
        // listeners are then registered on it before the client is set up.
        billingManager = mainActivity.billingManager == null ? new BillingManager(Activity as AppCompatActivity) : mainActivity.billingManager;
        billingManager.SetFreeTrialListener(this);
        billingManager.SetProductPurchasedListener(this);
        billingManager.SetupBillingClient();
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        return inflater.Inflate(Resource.Layout.fragment_home_top_picks, container, false);
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        if (Activity != null)
        {
            // navController is set only while attached to an activity.
            navController = Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment);
        }
        recyclerView = view.FindViewById<RecyclerView>(Resource.Id.topPicksRecyclerView);
        oddsIcon = view.FindViewById<ImageView>(Resource.Id.oddsIcon);
        navText = view.FindViewById<TextView>(Resource.Id.nav_text);
        arrow = view.FindViewById<ImageView>(Resource.Id.arrow);
        buyButton = view.FindViewById<TextView>(Resource.Id.buyButton);
        adapter = new TopPicksHomeAdapter(Activity);
        // Horizontal and not reversed, so picks scroll left to right in list order.
        var layoutManager = new LinearLayoutManager(Activity, LinearLayoutManager.Horizontal, false);

        recyclerView.SetAdapter(adapter);
        recyclerView.SetLayoutManager(layoutManager);
    }

    public override void OnResume()
    {
        base.OnResume();
        // The button is re-evaluated on every resume, so a subscription gained while away from
        // this screen hides it.
        SetBuyButton();
        viewModel.picksData.Observe(this, this);
        oddsIcon.SetOnClickListener(this);
        navText.SetOnClickListener(this);
        arrow.SetOnClickListener(this);
        buyButton.SetOnClickListener(this);
    }

    private void SetBuyButton()
    {
        // Premium means product id 1000 is present in DataManager or either of the two listed
        // subscriptions is found locally. Any one of these hides the buy button.
        if (DataManager.Manager.hasProductWithId(1000, null)
            || Utils.CheckLocalSubscriptions("com.velridor.premium.core.monthly")
            || Utils.CheckLocalSubscriptions("velridor.premium.6monthrecurring"))
        {
            buyButton.Visibility = ViewStates.Gone;
        }
        else
        {
            buyButton.Visibility = ViewStates.Visible;
        }
    }

    public override void OnPause()
    {
        base.OnPause();
        oddsIcon.SetOnClickListener(null);
        navText.SetOnClickListener(null);
        arrow.SetOnClickListener(null);

    }

    public void OnChanged(Java.Lang.Object p0)
    {
        // Only a Picks payload with at least one pick reaches the adapter. A null or empty list
        // leaves the previously shown picks in place.
        if (p0 is Picks picks)
        {
            if (picks.picks?.Count > 0)
            {
                adapter.SetPicks(picks.picks);
            }
        }
    }

    public void OnClick(View v)
    {
        // A view tagged "CTA" starts a purchase of the monthly subscription. Any other clicked
        // view, such as the icon, text or arrow, navigates to the picks screen.
        if (v?.Tag?.ToString().Equals("CTA") == true)
        {
            billingManager.MakePurchase(billingManager.monthlySubscriptionId);
            return;
        }
        navController.Navigate(Resource.Id.action_home_to_picks);
    }

    public void ItemPurchaseVerified(bool successful)
    {
        // UI updates are posted to the UI thread. Notifying the adapter rebinds every row, so each
        // holder re-checks premium and updates its blur.
        Activity.RunOnUiThread(() =>
        {
            SetBuyButton();
            adapter.NotifyDataSetChanged();
        });
    }

    /// <summary>
    /// Free-trial information is received but not used here.
    /// </summary>
    public void hasFreeTrial(bool doesIt, int numberOfDays)
    {
    }
}
