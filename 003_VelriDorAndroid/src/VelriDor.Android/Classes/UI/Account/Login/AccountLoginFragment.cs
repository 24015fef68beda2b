/*
 * Shows a login form and signs the user in: OnCreateView inflates the layout, and OnViewCreated
 * finds the fields, hides the forgot-password link and wires both buttons. A login click trims
 * both fields and stops with a toast if either is empty. Otherwise it awaits Utils.Login, and on
 * success it logs a "login" event and passes control to the settings listener's OnSkipClicked. The
 * register link calls the login listener directly. Both listeners come from the two-argument
 * constructor. The parameterless one leaves them null, and because every call on them is
 * null-conditional, those clicks then do nothing.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace VelriDor.Android.Classes.UI.Account.Login
{
    public class AccountLoginFragment : Fragment
    {
        private readonly ILoginClickListener listener;
        private readonly IUserSettingsNavigationListener userSettingsNavigationListener;
        private EditText userName, password;
        private AppCompatButton loginButton;
        private TextView register, forgotPassword;

        public AccountLoginFragment() { }

        public AccountLoginFragment(ILoginClickListener listener, IUserSettingsNavigationListener userSettingsNavigationListener)
        {
            this.listener = listener;
            this.userSettingsNavigationListener = userSettingsNavigationListener;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) =>
            inflater.Inflate(Resource.Layout.fragment_login, container, false);

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            userName = view.FindViewById<EditText>(Resource.Id.username);
            password = view.FindViewById<EditText>(Resource.Id.password);
            loginButton = view.FindViewById<AppCompatButton>(Resource.Id.login);
            register = view.FindViewById<TextView>(Resource.Id.register);
            forgotPassword = view.FindViewById<TextView>(Resource.Id.forgot_password);
            forgotPassword.Visibility = ViewStates.Gone;
            register.Click += (sender, args) => listener?.navigateToRegistrationPage();
            loginButton.Click += async (sender, args) =>
            {
                var name = userName.Text?.Trim();
                var pw = password.Text?.Trim();
                if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(pw))
                {
                    Toast.MakeText(Activity, "Please enter all fields to login.", ToastLength.Short)?.Show();
                    return;
                }
                // The button stays disabled until Login returns, so a second tap cannot start a
                // second login while one is still running.
                loginButton.Enabled = false;
                var didLogin = await Utils.Login(name, pw);
                loginButton.Enabled = true;
                if (!didLogin)
                {
                    Toast.MakeText(Activity, "Login Failed", ToastLength.Short)?.Show();
                    return;
                }
                EventLogger.Logger.logEvent("login", null, null);
                userSettingsNavigationListener?.OnSkipClicked();
            };
        }
    }
}
