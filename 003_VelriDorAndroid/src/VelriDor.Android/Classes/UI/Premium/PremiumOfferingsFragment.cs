/*
 * Presents two premium offerings and navigates to the matching screen when one is tapped. The
 * NavController is taken from the activity's nav host when the view is created. Click listeners
 * exist only between OnResume and OnPause, so taps are handled only while the fragment is resumed.
 */
using AndroidX.Fragment.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Navigation;

namespace VelriDor.Android.Classes.UI.Premium
{
    public class PremiumOfferingsFragment: Fragment, View.IOnClickListener
    {
        private TextView premiumPicksButton;
        private TextView parlayIQButton;
        
        NavController navController;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_premium_offerings, container, false);

            return view;
        }
        
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            premiumPicksButton = view.FindViewById<TextView>(Resource.Id.premiumExpertPicksButton);
            parlayIQButton = view.FindViewById<TextView>(Resource.Id.parlayIQButton);
            
            // The NavController comes from the activity's nav_host_fragment. It stays null if the
            // fragment has no Activity at this point.
            if (Activity != null) navController = Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment);
        }

        public override void OnResume()
        {
            base.OnResume();
            
            // The listeners are attached here rather than in OnViewCreated, so that OnPause can
            // detach them.
            premiumPicksButton.SetOnClickListener(this);
            parlayIQButton.SetOnClickListener(this);
        }

        public override void OnPause()
        {
            base.OnPause();
            // Clearing the listeners stops this fragment from handling taps while it is not in
            // front.
            premiumPicksButton.SetOnClickListener(null);
            parlayIQButton.SetOnClickListener(null);
        }

        public void OnClick(View v)
        {
            // Routes by the clicked view's Tag string. EXPERT_PICKS goes to the sport picker and
            // PARLAY_IQ to the insight view. Any other tag, or a missing one, does nothing.
            var tag = v?.Tag?.ToString();

            switch (tag)
            {
                case "EXPERT_PICKS":
                    navController.Navigate(Resource.Id.action_premiumOfferingsFragment_to_sportPickerTabFragment);
                    break;
                case "PARLAY_IQ":
                    navController.Navigate(Resource.Id.action_premiumOfferingsFragment_to_insightViewFragment);
                    break;
                default:
                    break;
            }
        }
    }
}
