/*
 * Hosts the pick pages in a ViewPager2 with one dot tab per page. On each resume it loads all data
 * through the shared ParlayViewModel on a worker thread while the activity's progress bar shows,
 * then sets the page adapter and attaches a fresh tab mediator. On pause the mediator is detached
 * and the adapter removed, so the next resume builds the pages again from the newly loaded data.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.View;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Tabs;

namespace VelriDor.Android
{
    public class ParlayIQHomeFragment : Fragment, TabLayoutMediator.ITabConfigurationStrategy
    {
        private ParlayIQHomeViewPager pagerAdapter;
        private ViewPager2 viewPager;
        private TabLayoutMediator tabMediator;
        
        private TabLayout tabLayout;

        private ParlayViewModel viewModel;
        private ProgressBar progressBar;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Scoped to the activity, so the child pages get this same view model instance.
            viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(ParlayViewModel))) as ParlayViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_parlay_iq_home, container, false);
        }
        
        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Built here but set on the ViewPager2 only in OnResume, after the data has loaded.
            pagerAdapter = new ParlayIQHomeViewPager(this);
            progressBar = Activity.FindViewById<ProgressBar>(Resource.Id.progressbar);
            viewPager = view.FindViewById<ViewPager2>(Resource.Id.view_pager);
            tabLayout = view.FindViewById<TabLayout>(Resource.Id.tab_layout);
            viewPager.RequestFocus();
        }

        public override async void OnResume()
        {
            base.OnResume();
            EventLogger.Logger.setCurrentScreen(Activity, "parlayiq/" + DataManager.Manager?.PreferredSport?.Hashtag);
            progressBar.Visibility = ViewStates.Visible;

            // The await returns to the UI thread, so the views below are touched there; the pages
            // are created only after loading is done.
            await Task.Run(() =>
            {
                viewModel.getAllData();
            });
            
            progressBar.Visibility = ViewStates.Gone;
            
            viewPager.Adapter = pagerAdapter;
            // A new mediator is made on each resume because OnPause detaches the previous one.
            tabMediator = new TabLayoutMediator(tabLayout, viewPager, true, true, this);

            // TabLayoutMediator.Attach needs the ViewPager2 to have an adapter, so it is called
            // only once one is set.
            if (viewPager.Adapter != null)
            {
                tabMediator.Attach();
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            tabMediator?.Detach();

            if (viewPager != null)
            {
                // Removing the adapter lets the next resume set it again and rebuild the pages.
                viewPager.Adapter = null;
            }
        }

        public void OnConfigureTab(TabLayout.Tab tab, int position)
        {
            // Every tab gets the same bullet, so the tabs work only as page dots.
            tab.SetText("●");
        }

    }
}
