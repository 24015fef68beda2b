/*
 * Counts how often this screen is created and reports the count to OneSignal, then acts as a
 * router. Each time it resumes, it navigates subscribers to the sport picker and everyone else to
 * the buy-premium screen. The NavController is found in OnViewCreated, so routing relies on that
 * step having run before OnResume.
 */
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;

using Android.Graphics;
using Android.Gms.Tasks;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Navigation;
using AndroidX.Core.Content;

using AndroidX.Fragment.App;
using Microsoft.Maui.Storage;
using OneSignalSDK.DotNet;
using JallaTra.Core.Data;

namespace VelriDor.Android.Classes.UI.Premium
{
    public class PremiumAccessFragment : Fragment
    {
        /// <summary>
        /// Preferences key under which the running count of created instances is kept.
        /// </summary>
        private const string PICKS_TAG = "PICKS";

        NavController navController;
        
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            //update picks shown
            var picks = Microsoft.Maui.Storage.Preferences.Default.Get<int>(PICKS_TAG, 0);
            // The count starts from 0 when nothing is stored, so the first creation saves 1. The
            // same value is then sent to OneSignal as the string tag picks.
            picks++;
            Microsoft.Maui.Storage.Preferences.Set(PICKS_TAG, picks);

            OneSignal.Default.SendTag("picks", $"{picks}");
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_premium_access, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            
            if (Activity != null) navController = Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment);
        }

        public override void OnResume()
        {
            base.OnResume();
            SetUI();
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        void SetUI()
        {
            // A user counts as subscribed when DataManager reports product 1000, or when a locally
            // stored subscription matches the monthly or six-month id. This is the same test
            // BuyPremiumFragment runs in OnResume.
            if (DataManager.Manager.hasProductWithId(1000) || Utils.CheckLocalSubscriptions("com.velridor.premium.core.monthly") ||
                Utils.CheckLocalSubscriptions("velridor.premium.6monthrecurring"))
            {
                navController.Navigate(Resource.Id.action_premiumOfferingsFragment_to_sportPickerTabFragment);
            }
            else
            {
                navController.Navigate(Resource.Id.action_premiumAccessFragment_to_buyPremiumFragment);
            }
            
        }


    }
}
