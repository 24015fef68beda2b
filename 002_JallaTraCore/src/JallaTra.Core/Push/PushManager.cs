/*
 * Keeps one process-wide push manager whose state, the device token and the topic subscriptions,
 * is loaded from a JSON file at construction and rewritten on each change. OnRegistered has to
 * supply a device before SubscribeToTopic can succeed. Every read and change of state happens
 * under stateLock, and Write runs inside that lock so saves cannot interleave. The messaging
 * service call is made after the lock is released.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Firebase.Messaging;
using JallaTra.Core.Data;
using Newtonsoft.Json;

namespace JallaTra.Core.Push
{
    /// <summary>
    /// The device's push registration and topic subscriptions. The device is known once the messaging service hands the
    /// app its token (OnRegistered); a subscription is made with the messaging service and kept in the app's data folder.
    /// </summary>
    public class PushManager
    {
        static PushManager manager;
        static readonly object managerLock = new object();

        /// <summary>
        /// Created lazily on the first get under managerLock. The setter replaces the instance, and
        /// later gets return that replacement.
        /// </summary>
        public static PushManager Manager
        {
            get
            {
                lock (managerLock)
                {
                    return manager ??= new PushManager();
                }
            }
            set
            {
                lock (managerLock)
                {
                    manager = value;
                }
            }
        }

        /// <summary>
        /// State is the serialized shape of push.json. It is private, so only this class reads or
        /// writes the file.
        /// </summary>
        class State
        {
            public PushDevice Device { get; set; }
            public List<PushSubscription> Subscriptions { get; set; } = new List<PushSubscription>();
        }

        readonly object stateLock = new object();
        readonly State state;

        public PushManager()
        {
            // A missing, unreadable or malformed file yields a fresh empty state. A file whose
            // Subscriptions is null is patched on the next line, so RemoveAll and FirstOrDefault
            // never meet a null list.
            state = Read() ?? new State();
            state.Subscriptions ??= new List<PushSubscription>();
        }

        static string StateFile
        {
            get
            {
                var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "push");
                return Path.Combine(folder, "push.json");
            }
        }

        static State Read()
        {
            try
            {
                // Only I/O, JSON and permission errors are swallowed; any other exception escapes
                // to the constructor.
                return File.Exists(StateFile) ? JsonConvert.DeserializeObject<State>(File.ReadAllText(StateFile), Utils.DefaultSerializerSettings) : null;
            }
            catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
            {
                return null;
            }
        }

        void Write()
        {
            // SpecialFolderOption.Create guarantees only the app-data folder, so the push
            // subfolder is created here before writing. Both callers hold stateLock at this point.
            Directory.CreateDirectory(Path.GetDirectoryName(StateFile));
            File.WriteAllText(StateFile, JsonConvert.SerializeObject(state, Formatting.None, Utils.DefaultSerializerSettings));
        }

        /// <summary>This device, or null until the messaging service has given it a token.</summary>
        public PushDevice getPushDevice()
        {
            lock (stateLock)
            {
                return state.Device;
            }
        }

        /// <summary>Records the token the messaging service gave this device.</summary>
        public void OnRegistered(Context context, string token)
        {
            if (string.IsNullOrEmpty(token))
            {
                return;
            }
            lock (stateLock)
            {
                // A repeated token returns early, so the file and RegisteredAt are not rewritten
                // when the same token is reported again.
                if (state.Device?.Token == token)
                {
                    return;
                }
                state.Device = new PushDevice { Token = token, Platform = "android", RegisteredAt = DateTime.UtcNow };
                Write();
            }
        }

        public PushSubscription GetSubscriptionForTopic(PushTopic topic)
        {
            // A null topic or identifier returns null instead of matching stored subscriptions
            // whose Topic is null.
            if (topic?.Identifier == null)
            {
                return null;
            }
            lock (stateLock)
            {
                return state.Subscriptions.FirstOrDefault(arg => arg.Topic == topic.Identifier);
            }
        }

        /// <summary>Subscribes the registered device to a topic; false when no device is registered.</summary>
        public Task<bool> SubscribeToTopic(string identifier, string userId, Dictionary<string, string> tags = null)
        {
            // Runs on a thread-pool thread, which keeps the file write and the messaging call off
            // the caller's thread. An empty identifier or a missing device returns false without
            // touching the file.
            return Task.Run(() =>
            {
                if (string.IsNullOrEmpty(identifier))
                {
                    return false;
                }
                lock (stateLock)
                {
                    if (state.Device == null)
                    {
                        return false;
                    }
                    // Removing before adding keeps one entry per topic, so resubscribing replaces
                    // the user id, tags and time.
                    state.Subscriptions.RemoveAll(arg => arg.Topic == identifier);
                    state.Subscriptions.Add(new PushSubscription { Topic = identifier, UserId = userId, Tags = tags, SubscribedAt = DateTime.UtcNow });
                    Write();
                }
                // True is returned once the local record is saved; the outcome of this messaging
                // call is not checked.
                FirebaseMessaging.Instance.SubscribeToTopic(identifier);
                return true;
            });
        }
    }
}
