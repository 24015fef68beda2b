/*
 * Picks the TV or phone start screen by UI mode, starts it and closes.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using AndroidX.AppCompat.App;
using VelriDor.Android.TV.SportSelector;

namespace VelriDor.Android.Classes.UI.Splash
{
    /// <summary>The launcher: the TV app on a television, the phone app otherwise.</summary>
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var uiModeManager = GetSystemService(UiModeService) as UiModeManager;
            // Without a UiModeManager the device counts as not a television, and MainActivity
            // opens.
            var next = uiModeManager?.CurrentModeType == UiMode.TypeTelevision ? typeof(SportsBrowseActivity) : typeof(MainActivity);
            StartActivity(new Intent(this, next));
            // Finishing at once keeps the splash from staying under the next screen.
            Finish();
        }
    }
}
