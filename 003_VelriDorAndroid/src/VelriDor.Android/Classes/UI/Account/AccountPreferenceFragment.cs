/*
 * Hosts the account onboarding steps as ViewPager2 pages and drives a shared continue button
 * beneath them. AccountPreferenceViewPager supplies the pages. Pages that receive this fragment as
 * their listener report skip and back presses to the navigation methods here, which move the pager
 * forward or back. Moving past the last page tells the IContinueButtonListener from the
 * constructor to continue. PageChangeCallback reports each scroll, and PageChanged then hides the
 * continue button while the login or registration page is showing, since that page has its own
 * skip control.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Telephony;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.AppBar;
using JallaTra.Core.Data;
using VelriDor.Android.Classes.UI.Account.PrimaryBookPreference;
using VelriDor.Android.Classes.UI.Account.Registration;
using VelriDor.Android.Classes.UI.Account.SecondaryBookPreference;
using VelriDor.Android.Classes.UI.Account.StatePreference;
using VelriDor.Android.Classes.UI.Account.TeamPreferences;
using VelriDor.Android.Classes.UI.Onboarding;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace VelriDor.Android.Classes.UI.Account
{
    public class AccountPreferenceFragment : Fragment, IUserSettingsNavigationListener, View.IOnClickListener, IPageChangeListener
    {
        private IContinueButtonListener continueButtonListener;
        private ViewPager2 viewPager;
        private TextView continueButton;
        private AccountPreferenceViewPager adapter;

        public AccountPreferenceFragment(IContinueButtonListener continueButtonListener) => this.continueButtonListener = continueButtonListener;

        public override View? OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_account_parent, container, false);
        }

        public override void OnViewCreated(View view, Bundle? savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            continueButton = view.FindViewById<TextView>(Resource.Id.continue_button);
            continueButton.SetOnClickListener(this);
            viewPager = view.FindViewById<ViewPager2>(Resource.Id.view_pager);
            adapter = new AccountPreferenceViewPager(this, this);
            // Retains up to four pages on each side of the current one, so with at most five pages
            // none are destroyed while paging.
            viewPager.OffscreenPageLimit = 4;
            viewPager.Adapter = adapter;
            viewPager.RegisterOnPageChangeCallback(new PageChangeCallback(this));
           
            // On first creation the decision is made by position, whereas OnResume and PageChanged
            // decide by page type.
            if(viewPager.CurrentItem == 0)
                continueButton.Visibility = ViewStates.Gone;
            else
                continueButton.Visibility = ViewStates.Visible;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Re-attached here because OnPause detaches it, so clicks are ignored while the
            // fragment is paused.
            continueButton.SetOnClickListener(this);
            if(adapter.GetFragment(viewPager.CurrentItem) is LoginRegistrationParentFragment)
                continueButton.Visibility = ViewStates.Gone;
            else
                continueButton.Visibility = ViewStates.Visible;
        }

        public override void OnPause()
        {
            base.OnPause();
            continueButton.SetOnClickListener(null);
        }

        /// <summary>
        /// Page 0 is checked before the last page. Example with four pages: from 0 the pager moves
        /// to 1 and hides the button; from 3 it calls IOnContinueClicked; from 1 or 2 it moves
        /// forward and shows the button.
        /// </summary>
        public void OnSkipClicked()
        {
            if(viewPager.CurrentItem == 0)
            {
                viewPager.SetCurrentItem(viewPager.CurrentItem + 1, true);
                continueButton.Visibility = ViewStates.Gone;
            }
            else if(viewPager.CurrentItem == adapter.ItemCount - 1)
            {
                continueButtonListener.IOnContinueClicked();
            }
            else
            {
                viewPager.SetCurrentItem(viewPager.CurrentItem + 1, true);
                continueButton.Visibility = ViewStates.Visible;
            }
        }

        public void OnBackClicked()
        {
            // CurrentItem already holds the requested page here, so the visibility test uses the
            // target page.
            viewPager.SetCurrentItem(viewPager.CurrentItem - 1, true);
            if (viewPager.CurrentItem == 0)
                continueButton.Visibility = ViewStates.Gone;
            else
                continueButton.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Click handler of the continue button: on the last page it hands off to
        /// continueButtonListener, and elsewhere it moves one page forward.
        /// </summary>
        public void OnClick(View v)
        {
            if (viewPager.CurrentItem == adapter.ItemCount - 1)
            {
                continueButtonListener.IOnContinueClicked();
            }
            else
            {
                viewPager.SetCurrentItem(viewPager.CurrentItem + 1, true);
            }
        }

        public void PageChanged()
        {
            if (adapter.GetFragment(viewPager.CurrentItem) is LoginRegistrationParentFragment)
            {
                continueButton.Visibility = ViewStates.Gone;
            }
            else
            {
                continueButton.Visibility = ViewStates.Visible;
            }
        }
    }

    /// <summary>
    /// Relays scroll callbacks to an IPageChangeListener without passing position data.
    /// </summary>
    public class PageChangeCallback : ViewPager2.OnPageChangeCallback
    {
        private IPageChangeListener pageChangeListener;

        public PageChangeCallback(IPageChangeListener pageChangeListener)
        {
            this.pageChangeListener = pageChangeListener;
        }

        public override void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            base.OnPageScrolled(position, positionOffset, positionOffsetPixels);
            // ViewPager2 raises OnPageScrolled repeatedly during a swipe, so PageChanged runs many
            // times per page change.
            pageChangeListener.PageChanged();
        }
    }
}
