/*
 * A Leanback-themed activity that shows the sport selector layout and reports its screen name on
 * every resume. On Amazon devices it passes key presses to the hosted SportsBrowseFragment.
 */
using Android.App;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using VelriDor.Android;
using VelriDor.Android.TV.SportSelector;
using Object = Java.Lang.Object;

namespace VelriDor.Android.TV.SportSelector
{

    [Activity(Theme = "@style/Theme.Leanback", Label = "@string/app_name", Name = "com.velridor.mobile.SportsBrowseActivity")]
    public class SportsBrowseActivity : FragmentActivity
    {
        protected override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.tv_sport_select_activity);
        }

        protected override void OnResume()
        {
            base.OnResume();
            EventLogger.Logger.setCurrentScreen(this, "TVSportSelect");
        }

        public override bool OnKeyDown(Keycode keyCode, KeyEvent? e)
        {
            // The key is forwarded, to the first fragment in the manager, only when the
            // manufacturer string equals "Amazon" exactly. Base handling runs afterwards in every
            // case.
            if (Build.Manufacturer != null && Build.Manufacturer.Equals("Amazon"))
            {
                ((SportsBrowseFragment)SupportFragmentManager.Fragments[0])?.KeyDown(keyCode, e);
            }

            return base.OnKeyDown(keyCode, e);
        }
    }
}
