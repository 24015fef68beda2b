/*
 * Back and skip callbacks; AccountLoginFragment calls OnSkipClicked after a successful login.
 */
namespace VelriDor.Android.Classes.UI.Account
{
    public interface IUserSettingsNavigationListener
    {
        void OnBackClicked();
        void OnSkipClicked();
    }
}
