/*
 * Binds one checkbox row per push topic and passes the whole tag dictionary to each row, so the
 * row can tell whether its topic is subscribed.
 */
using System.Collections.Generic;

using Android;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using OneSignalSDK.DotNet.Core;
using JallaTra.Core.Models;
using JallaTra.Core.Data;
using JallaTra.Core.Push;

namespace VelriDor.Android.Classes.UI.NotificationSettings {
    public class SportNotificationSubscriptionAdapter : RecyclerView.Adapter {
        Activity activity;
        private List<Sport> sportSubscriptions = DataManager.Manager.SAOPremiumSports;
        private List<FavoritesPushTopic> favoritesPushTopics = new List<FavoritesPushTopic>();
        private Dictionary<string, object> tags = new Dictionary<string, object>();

        public SportNotificationSubscriptionAdapter(Activity activity, List<FavoritesPushTopic> favoritesPushTopics, Dictionary<string, object> dictionary) {
            this.activity = activity;
            this.tags = dictionary;
            this.favoritesPushTopics = favoritesPushTopics;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position) {
            if (!(holder is SportNotificationSubscriptionViewHolder subHolder)) {
                return;
            }
            // Holders of any other type are left unbound. Each row gets the topic at its position
            // plus every tag.
            subHolder.BindView(favoritesPushTopics[position], tags);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType) {
            return new SportNotificationSubscriptionViewHolder(LayoutInflater.From(activity)?.Inflate(Resource.Layout.list_item_sport_subscriptions, parent, false));
        }

        /// <summary>
        /// A null topic list yields zero rows instead of an exception.
        /// </summary>
        public override int ItemCount => favoritesPushTopics?.Count ?? 0;
    }
}
