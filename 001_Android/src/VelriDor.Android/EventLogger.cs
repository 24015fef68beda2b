/*
 * Records analytics events to both Firebase Analytics and App Center, tagging each one with the
 * preferred sport, a logged-in flag and a premium flag read from DataManager. Callers reach a
 * lazily created shared instance through Logger and pass parallel key and value lists. Those lists
 * go into the Firebase bundle and then, with a SPORT entry appended, into the App Center property
 * dictionary. LogFavorite builds the lists for a favorited game, and while a first-favorite
 * preference is still set it also sends two OneSignal tags. The class also reports screen views
 * and checks a user id against a comma-separated tester list kept in Preferences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Firebase.Analytics;
using Android.Util;
using JallaTra.Core.Data;
using Microsoft.AppCenter.Analytics;
using JallaTra.Core.Models;
using JallaTra.Core.Push;
using Microsoft.Maui.Storage;
using OneSignalSDK.DotNet;
using VelriDor.Android;

namespace VelriDor.Android
{
    public class EventLogger
    {
        public const string SPORT_KEY = "sport";
        public const string LOGGED_IN_KEY = "logged_in";
        public const string PREMIUM_KEY = "is_premium_user";

        /// <summary>
        /// Backing field for Logger, created on first access; the public constructor still allows
        /// separate instances.
        /// </summary>
        static EventLogger Instance;
        
        public EventLogger() { }

        public static EventLogger Logger
        {
            get
            {
                if (Instance == null)
                    Instance = new EventLogger();
                return Instance;
            }
        }

        public virtual void logEvent(string event_name, List<string> keys = null, List<string> values = null)
        {
            Bundle bundle = new Bundle();

            // These three context values are attached to every event; hasProductWithId supplies
            // the premium flag.
            string sport = DataManager.Manager.PreferredSport.Hashtag;
            var logged_in = DataManager.Manager.thisUser != null;
            var premium = DataManager.Manager.hasProductWithId(1000);

            bundle.PutString(SPORT_KEY, sport);
            bundle.PutBoolean(LOGGED_IN_KEY, logged_in);
            bundle.PutBoolean(PREMIUM_KEY, premium);

            // keys[i] pairs with values[i] by index, and a pair is written only when values is
            // non-null.
            if (keys != null)
                for (int i = 0; i < keys.Count; i++)
                {
                    if (values != null)
                        bundle.PutString(keys[i], values[i]);
                }

            FirebaseAnalytics.GetInstance(Application.Context).LogEvent(event_name, bundle);
            Log.Debug("Event Logger", event_name + " logged in Firebase");

            var properties = new Dictionary<string,string>();
            if (keys == null)
                keys = new List<string>();
            if (values == null)
                values = new List<string>();

            // Appends SPORT to the lists, which are the caller's own lists when the caller passed
            // any. Zip pairs items by index and stops at the shorter list. ToDictionary throws if
            // a key repeats, for example when a caller key is already SPORT.
            keys.Add("SPORT");
            values.Add(sport);

            if (keys != null && values != null)
                properties = keys.Zip(values, (k, v) => new { Key = k, Value = v })
                             .ToDictionary(x => x.Key, x => x.Value);

            Analytics.TrackEvent(event_name, properties);
        }

        public virtual void setCurrentScreen(Activity activity, string screen_name)
        {
            var firebaseAnalytics = FirebaseAnalytics.GetInstance(activity);
            firebaseAnalytics?.SetCurrentScreen(activity, screen_name, null);
            // App Center receives screen views as a ScreenView event with the screen name under
            // Name.
            Analytics.TrackEvent("ScreenView", new Dictionary<string, string> {{ "Name", screen_name } });
        }

        public const string INTERNAL_TESTERS_KEY = "INTERNAL_TESTER_IDS";

        /// <summary>
        /// The stored value is a comma-separated id list. Entries are trimmed and blanks dropped,
        /// so " a, b ," yields a and b, and matching is exact. A null or empty id returns false.
        /// </summary>
        public virtual bool isInternalTester(string userId) =>
            !string.IsNullOrEmpty(userId) && Preferences.Get(INTERNAL_TESTERS_KEY, "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Contains(userId);

        static public void LogFavorite(ISport sport, SAOGame game, bool isAutoFavorite = false)
        {
            var keys = new List<string>();
            var values = new List<string>();
            // IS_FIRST_FAVORITE defaults to true, so the first favorite on a device takes this
            // branch and then sets it false, which means the two tags are sent once.
            var hasSetTopics = Preferences.Get(Keys.IS_FIRST_FAVORITE, true);
            if (hasSetTopics)
            {
                var gameStart = new FavoritesPushTopic("action_game_start", "Game Start");
                var gameEnd = new FavoritesPushTopic("action_game_end", "Game End");
                OneSignal.Default.SendTag(gameStart.id, "1");
                OneSignal.Default.SendTag(gameEnd.id, "1");
                keys.Add("IS_FIRST_FAVORITE");
                values.Add("true");
                Preferences.Set(Keys.IS_FIRST_FAVORITE, false);
            }

            {
                // Every favorite logs EVENT_FAVORITED with the auto flag, the lower-cased league
                // hashtag when sport is given, and the game id.
                keys.Add("IS_AUTO_FAVORITE");
                values.Add(isAutoFavorite.ToString());

                if (sport != null)
                {
                    keys.Add("LEAGUE");
                    values.Add(sport.Hashtag.ToLower());
                }
                keys.Add("EVENT");
                values.Add(game.id.ToString());
                Logger.logEvent("EVENT_FAVORITED", keys, values);
            }
        }
    }
}
