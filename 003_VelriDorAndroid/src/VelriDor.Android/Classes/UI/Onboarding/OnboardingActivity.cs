using Android.App;
using Android.OS;
using AndroidX.AppCompat.App;
using VelriDor.Android.Classes.UI.Account;

namespace VelriDor.Android.Classes.UI.Onboarding
{
    /// <summary>The first-launch onboarding that MainActivity shows to a user who owns nothing: the account pages, until their last Continue.</summary>
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme")]
    public class OnboardingActivity : AppCompatActivity, IContinueButtonListener
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_onboarding);
            SupportFragmentManager.BeginTransaction().Replace(Resource.Id.onboarding_container, new AccountPreferenceFragment(this)).Commit();
        }

        public void IOnContinueClicked() => Finish();
    }
}
