/*
 * Shows a subscription checkbox for each premium sport in DataManager, checked according to the
 * device's current push tags. The tags are fetched asynchronously, the topic list is built in the
 * continuation, and the RecyclerView is set up on the UI thread once both are ready.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;
using JallaTra.Core.Data;
using OneSignalSDK.DotNet;
using OneSignalSDK.DotNet.Core;
using JallaTra.Core.Push;

namespace VelriDor.Android.Classes.UI.NotificationSettings {
    public class SportNotificationSettingsFragment : AndroidX.Fragment.App.Fragment {
        RecyclerView recyclerView;

        public override global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            return inflater.Inflate(Resource.Layout.fragment_notification_settings_sports, container, false);
        }

        public override void OnViewCreated(global::Android.Views.View view, Bundle savedInstanceState) {
            base.OnViewCreated(view, savedInstanceState);
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.notification_sport_settings_recyclerview);
            try {
                OneSignal.Default.GetTags().ContinueWith(task => {
                    List<FavoritesPushTopic> topics = new List<FavoritesPushTopic>();
                    var tags = task.Result;
                    foreach (var sport in DataManager.Manager.SAOPremiumSports) {
                        // The topic id comes from the lowercased hashtag. Hashtag "ABC" gives id
                        // "action_abc_picks" and title "ABC Picks". That id is the tag key the row
                        // checkbox reads and writes.
                        FavoritesPushTopic topic = new FavoritesPushTopic("action_" + sport.Hashtag.ToLower() + "_picks", sport.Hashtag + " Picks");
                        topics.Add(topic);
                    }
                    // The continuation may run off the UI thread, so every view work is posted
                    // back to it.
                    Activity.RunOnUiThread(() => {
                        SportNotificationSubscriptionAdapter adapter = new SportNotificationSubscriptionAdapter(Activity, topics, tags);
                        LinearLayoutManager mgr = new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false);
                        recyclerView.AddItemDecoration(new DividerItemDecoration(Activity, DividerItemDecoration.Vertical));
                        recyclerView.SetLayoutManager(mgr);
                        recyclerView.SetAdapter(adapter);
                    });
                });
            } catch (Exception e) {
                //Do nothing
            }
        }

        public override void OnResume() {
            base.OnResume();
        }
    }
}
