/*
 * Builds the list of account onboarding pages once and serves those same fragment instances to
 * ViewPager2, so the pager and GetFragment refer to the same objects.
 */
using System.Collections.Generic;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.ViewPager2.Adapter;
using Microsoft.Maui.Storage;
using JallaTra.Core.Data;
using VelriDor.Android.Classes.UI.Account.PrimaryBookPreference;
using VelriDor.Android.Classes.UI.Account.Registration;
using VelriDor.Android.Classes.UI.Account.SecondaryBookPreference;
using VelriDor.Android.Classes.UI.Account.StatePreference;
using VelriDor.Android.Classes.UI.Account.TeamPreferences;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace VelriDor.Android.Classes.UI.Account
{
    public class AccountPreferenceViewPager : FragmentStateAdapter
    {
        private List<Fragment> fragments = new List<Fragment>();
        private bool shouldRemoveState;
        /// <summary>
        /// Page order is login or registration only when DataManager has no current user, then
        /// state only when the STATE preference is missing or empty, then primary book, secondary
        /// book and team pages. For example, a signed-in user with a stored state gets three pages,
        /// with index 0 being the primary book page.
        /// </summary>
        public AccountPreferenceViewPager(Fragment fragment, IUserSettingsNavigationListener listener) : base(fragment)
        {
            fragments.Clear();
            if (DataManager.Manager.thisUser == null)
            {
                fragments.Add(new LoginRegistrationParentFragment(listener));
            }
            if (string.IsNullOrEmpty(Preferences.Get("STATE", "")))
            {
                fragments.Add(new StatePreferenceFragment(listener));
            }
            fragments.Add(new PrimaryBookPreferenceFragment(listener));
            fragments.Add(new SecondaryBookPreferenceFragment(listener));
            fragments.Add(new TeamPreferenceParentFragment(listener));
        }

        /// <summary>
        /// Indexes the list directly, so an out-of-range position throws instead of returning null.
        /// </summary>
        public Fragment? GetFragment(int pos) => fragments[pos];
        
        public override int ItemCount => fragments?.Count ?? 0;

        /// <summary>
        /// These constructors leave the list empty, which gives an ItemCount of 0.
        /// </summary>
        public AccountPreferenceViewPager(FragmentActivity fragmentActivity) : base(fragmentActivity)
        {
        }

        public AccountPreferenceViewPager(FragmentManager fragmentManager, Lifecycle lifecycle) : base(fragmentManager, lifecycle)
        {
        }

        public override Fragment CreateFragment(int p0)
        {
            return fragments[p0];
        }
    }
}
