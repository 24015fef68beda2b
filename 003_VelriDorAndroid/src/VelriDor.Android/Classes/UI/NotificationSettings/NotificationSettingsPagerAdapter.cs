/*
 * Backs a one-page pager: every position returns a new SportNotificationSettingsFragment and the
 * title "Premium Alerts".
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using VelriDor.Android;

namespace VelriDor.Android.Classes.UI.NotificationSettings {
    using Fragment = AndroidX.Fragment.App.Fragment;

    public class NotificationSettingsPagerAdapter : FragmentPagerAdapter {
        public NotificationSettingsPagerAdapter(FragmentManager fm) : base(fm) { }

        public override int Count {
            get {
                return 1;
            }
        }

        public override Fragment GetItem(int position) {
            return new SportNotificationSettingsFragment();
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position) {
            return new Java.Lang.String("Premium Alerts");
        }
    }
}
