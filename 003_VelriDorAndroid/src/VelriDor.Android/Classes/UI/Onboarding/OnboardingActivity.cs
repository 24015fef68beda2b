using Android.App;
using Android.OS;
using Android.Widget;
using AndroidX.AppCompat.App;

namespace VelriDor.Android.Classes.UI.Onboarding
{
    /// <summary>The first-launch welcome that MainActivity shows to a user who owns nothing.</summary>
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme")]
    public class OnboardingActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_onboarding);
            FindViewById<Button>(Resource.Id.onboarding_continue).Click += delegate { Finish(); };
        }
    }
}
