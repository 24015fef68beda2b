/*
 * Shows a sales teaser for the user's preferred sport and starts the monthly subscription purchase
 * through BillingManager when the call-to-action is tapped. The billing manager is built when the
 * fragment attaches, with this fragment registered as both its free-trial and purchase listener.
 * The views are looked up once the layout is inflated. The tap handler is attached only between
 * OnResume and OnPause.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Java.Lang;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using VelriDor.Android.Billing;
using SharedParlayIQ;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace VelriDor.Android {
    public class ParlayPicksPurchaseFragment : Fragment, View.IOnClickListener, BillingManager.IHasFreeTrialListener, BillingManager.IProductPurchasedListener {
        private ImageView teaserPick;
        private TextView cta;
        
        private BillingManager billingManager;

        public override void OnAttach(Context context) {
            base.OnAttach(context);

            // In-App Purchase Monthly Subscription
            this.billingManager = new BillingManager(this.Activity as AppCompatActivity);
            this.billingManager.SetFreeTrialListener(this);
            this.billingManager.SetProductPurchasedListener(this);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            return inflater.Inflate(Resource.Layout.fragment_parlay_purchase, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState) {
            base.OnViewCreated(view, savedInstanceState);
            teaserPick = view.FindViewById<ImageView>(Resource.Id.teaser_pick);
            cta = view.FindViewById<TextView>(Resource.Id.teaser_text);
        }

        public override void OnResume() {
            base.OnResume();
            // The listener is set here and cleared in OnPause, so a tap can start a purchase only
            // while the fragment is resumed.
            cta.SetOnClickListener(this);
            // Ids 1, 2 and 3 each pick their own sales drawable. Any other id leaves whatever
            // image the layout or an earlier resume put there.
            switch (DataManager.Manager.PreferredSport.Id) {
                case 1:
                    teaserPick.SetImageResource(Resource.Drawable.piq_sales_nfl);
                    break;
                case 2:
                    teaserPick.SetImageResource(Resource.Drawable.piq_sales_mlb);
                    break;
                case 3:
                    teaserPick.SetImageResource(Resource.Drawable.piq_sales_nba);
                    break;
            }
        }

        public override void OnPause() {
            base.OnPause();
            cta.SetOnClickListener(null);
        }

        public void OnClick(View v) {
            // Every tap asks for the monthly subscription product. The outcome comes back through
            // the listener methods below.
            billingManager.MakePurchase(billingManager.monthlySubscriptionId);
        }

        public void hasFreeTrial(bool doesIt, int numberOfDays) {
        }

        public void ItemPurchaseVerified(bool successful) {
        }
    }
}
