/*
 * Callback run when a Continue button is pressed.
 */
namespace VelriDor.Android.Classes.UI.Onboarding
{
    public interface IContinueButtonListener
    {
        void IOnContinueClicked();
    }
}
