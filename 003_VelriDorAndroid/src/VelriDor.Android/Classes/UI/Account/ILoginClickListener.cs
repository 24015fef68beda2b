/*
 * Callbacks that open login or registration; AccountLoginFragment calls the registration one.
 */
namespace VelriDor.Android.Classes.UI.Account
{
    public interface ILoginClickListener
    {
        void navigateToLoginPage();
        void navigateToRegistrationPage();
    }
}
