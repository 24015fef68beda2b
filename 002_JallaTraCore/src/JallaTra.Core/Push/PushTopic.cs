namespace JallaTra.Core.Push
{
    /// <summary>A push topic the app subscribes the device to ("alerts-sao-picks-nfl").</summary>
    public class PushTopic
    {
        public string Identifier { get; set; }
        public string Title { get; set; }

        public PushTopic()
        {
        }

        public PushTopic(string identifier, string title)
        {
            Identifier = identifier;
            Title = title;
        }
    }

    /// <summary>A notification the user switches on in settings; its id is the tag sent to the push service ("action_nfl_picks").</summary>
    public class FavoritesPushTopic
    {
        public string id { get; set; }
        public string title { get; set; }

        public FavoritesPushTopic()
        {
        }

        public FavoritesPushTopic(string id, string title)
        {
            this.id = id;
            this.title = title;
        }
    }

    /// <summary>This device as the push service knows it.</summary>
    public class PushDevice
    {
        public string Token { get; set; }
        public string Platform { get; set; }
        public System.DateTime RegisteredAt { get; set; }
    }

    /// <summary>The device's subscription to one topic.</summary>
    public class PushSubscription
    {
        public string Topic { get; set; }
        public string UserId { get; set; }
        public System.Collections.Generic.Dictionary<string, string> Tags { get; set; }
        public System.DateTime SubscribedAt { get; set; }
    }
}
