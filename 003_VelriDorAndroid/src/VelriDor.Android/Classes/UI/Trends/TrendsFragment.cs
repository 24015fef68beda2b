/*
 * Shows the featured trends for the game held by the shared GameDetailViewModel, and a buy button
 * when that game's trends are not unlocked. OnAttach takes the billing manager from MainActivity,
 * OnCreate gets the view model, and OnViewCreated wires the recycler to a TrendsAdapter keyed by
 * the game id. Each OnResume loads the matchups data, then fills the list and sets the button
 * state. A button click starts a purchase of the monthly subscription.
 */
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using VelriDor.Android.Billing;
using Class = Java.Lang.Class;

namespace VelriDor.Android.Classes.UI.Trends;

public class TrendsFragment : Fragment, View.IOnClickListener
{
    private GameDetail.GameDetailViewModel viewModel;
    private BillingManager billingManager;
    private TrendsAdapter adapter;
    private RecyclerView recycler;
    private TextView buyButton;
    
    public override void OnAttach(Context context)
    {
        base.OnAttach(context);
        if (context is MainActivity mainActivity)
        {
            // The activity's billing manager is reused when present; otherwise one is created for
            // this activity. A host that is not MainActivity leaves the field unset.
            billingManager = mainActivity.billingManager ?? new BillingManager(mainActivity);
        }
    }

    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);

        viewModel = new ViewModelProvider(RequireActivity()).Get(Class.FromType(typeof(GameDetail.GameDetailViewModel))) as GameDetail.GameDetailViewModel;
    }
    
    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) 
        => inflater.Inflate(Resource.Layout.fragment_game_detail_trends, container, false);

    public override void OnViewCreated(View view, Bundle? savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        
        buyButton = view.FindViewById<TextView>(Resource.Id.buyButton);
        recycler = view.FindViewById<RecyclerView>(Resource.Id.trendsRecyclerView);
        // The game id given here must match the one used for the unlock key in OnResume, so the
        // adapter and the button agree on which rows are locked.
        adapter = new TrendsAdapter(Activity, viewModel.game.saoGame.id);
        recycler.SetAdapter(adapter);
        recycler.SetLayoutManager(new LinearLayoutManager(Activity));
        recycler.AddItemDecoration(new DividerItemDecoration(Activity, DividerItemDecoration.Vertical));
    }

    public override async void OnResume()
    {
        base.OnResume();
        // async void lets this lifecycle callback await the load; the list and button updates
        // below run only after it finishes.
        var rootObject = await viewModel.GetMatchupsRootObject();
        // If the response has no trends list at any level of this chain, neither the list nor the
        // button is touched.
        if (rootObject?.data?.featured?.trends != null)
        {
            adapter.SetData(rootObject.data.featured.trends);
            // This is the same unlock key that TrendsAdapter builds: lowercase sport hashtag, a
            // slash, then the game id. Owning it hides the button; otherwise the button is shown
            // and wired to OnClick.
            if (DataManager.Manager.hasProductWithId(1000, DataManager.Manager.PreferredSport.Hashtag.ToLower() + "/" + viewModel.game.saoGame.id))
            {
                buyButton.Visibility = ViewStates.Gone;
            }
            else
            {
                buyButton.Visibility = ViewStates.Visible;
                buyButton.SetOnClickListener(this);
            }
        }
    }

    public void OnClick(View v)
    {
        billingManager.MakePurchase(billingManager.monthlySubscriptionId);
    }
}
