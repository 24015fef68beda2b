/*
 * Binds one push-topic row. The label shows the topic title, and the checkbox shows whether the
 * device's tag for the topic id reads "1". Checking the box sends that tag with value "1", and
 * unchecking deletes it through OneSignal.
 */
using System;
using System.Collections.Generic;

using Android;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using OneSignalSDK.DotNet;
using OneSignalSDK.DotNet.Core;
using JallaTra.Core.Models;
using JallaTra.Core.Push;

namespace VelriDor.Android.Classes.UI.NotificationSettings {
    public class SportNotificationSubscriptionViewHolder : RecyclerView.ViewHolder {
        private CheckBox subscribedCheckBox;
        private TextView sportLabel;
        /// <summary>
        /// Keeps the handler added by the last bind so it can be removed next time. Without that, a
        /// recycled holder would also send or delete tags for topics it showed earlier.
        /// </summary>
        private EventHandler<CompoundButton.CheckedChangeEventArgs> checkedChangeHandler;

        public SportNotificationSubscriptionViewHolder(View itemView) : base(itemView) {
            subscribedCheckBox = itemView.FindViewById<CheckBox>(Resource.Id.notification_sport_checkbox);
            sportLabel = itemView.FindViewById<TextView>(Resource.Id.notification_sport_sports_text_view);
        }

        public void BindView(FavoritesPushTopic favoritesPushTopic, Dictionary<string, object> mytags) {
            sportLabel.Text = favoritesPushTopic?.title ?? "";
            // Counts as subscribed only when tags exist, the topic exists and the tag's string
            // form is exactly "1". A numeric 1 prints as "1" and counts; "true" does not.
            bool subscribed = mytags != null && favoritesPushTopic != null && mytags.ContainsKey(favoritesPushTopic.id) && mytags[favoritesPushTopic.id].ToString().Equals("1");
            global::Android.Util.Log.Debug(Class.SimpleName, $"{favoritesPushTopic.title} push topic ID: {favoritesPushTopic.id}\nsubscribed: {subscribed}");
            if (subscribedCheckBox != null) {
                // The old handler comes off before Checked is set, so restoring the saved state
                // does not itself send or delete a tag.
                if (checkedChangeHandler != null) {
                    subscribedCheckBox.CheckedChange -= checkedChangeHandler;
                }
                subscribedCheckBox.Checked = subscribed;
                // The new handler captures the topic from this bind, so it always acts on the
                // topic currently on screen.
                checkedChangeHandler = (sender, args) => {
                    if (sender is CheckBox checkbox && checkbox.Checked) {
                        if (favoritesPushTopic != null) {
                            OneSignal.Default.SendTag(favoritesPushTopic.id, "1");
                        }
                    } else {
                        if (favoritesPushTopic != null) {
                            OneSignal.Default.DeleteTag(favoritesPushTopic.id);
                        }
                    }
                };
                subscribedCheckBox.CheckedChange += checkedChangeHandler;
            }
        }
    }
}
