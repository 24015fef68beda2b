/*
 * Hosts the login and registration forms as interchangeable child fragments in the account_holder
 * container, starting with registration each time its view is created. It passes itself and the
 * navigation listener to each child. Its skip control forwards to the listener's OnSkipClicked.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using VelriDor.Android.Classes.UI.Account.Login;
using VelriDor.Android.Classes.UI.Account.Registration;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace VelriDor.Android.Classes.UI.Account
{
    public class LoginRegistrationParentFragment : Fragment, ILoginClickListener
    {
        private readonly IUserSettingsNavigationListener listener;

        public LoginRegistrationParentFragment(IUserSettingsNavigationListener listener)
        {
            this.listener = listener;
        }

        private TextView skip;
        
        public override View? OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_login_register_parent, container, false);
        }

        public override void OnViewCreated(View view, Bundle? savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            skip = view.FindViewById<TextView>(Resource.Id.skip);
            skip.Click += (sender, args) => listener.OnSkipClicked();
            
            // Replace removes whatever child currently fills account_holder, so recreating the
            // view resets the container to the registration form.
            ChildFragmentManager.BeginTransaction()
                .Replace(Resource.Id.account_holder, new AccountRegistrationFragment(this, listener))
                .Commit();
        }

        /// <summary>
        /// Swaps the container to the login form; no back stack entry is added, so the previous
        /// form is not kept.
        /// </summary>
        public void navigateToLoginPage()
        {
            ChildFragmentManager.BeginTransaction()
                .Replace(Resource.Id.account_holder, new AccountLoginFragment(this, listener))
                .Commit();
        }

        public void navigateToRegistrationPage()
        {
            ChildFragmentManager.BeginTransaction()
                .Replace(Resource.Id.account_holder, new AccountRegistrationFragment(this, listener))
                .Commit();
            
        }
    }
}
