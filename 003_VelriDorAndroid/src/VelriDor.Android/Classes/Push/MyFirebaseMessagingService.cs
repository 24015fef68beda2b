using Android.Content;

namespace VelriDor.Android.Classes.Push
{
    public class MyFirebaseMessagingService
    {
        /// <summary>
        /// The intent that opens MainActivity at a push's or a link's destination: "app://matchup?sport=nfl&amp;matchup=1002&amp;event=push_open"
        /// gives DESTINATION_KEY "matchup", SPORT_HASHTAG_KEY "nfl", MATCH_UP_ID_KEY "1002" and PUSH_EVENT_KEY "push_open".
        /// </summary>
        public static Intent CreateDefaultIntent(Context context, string dataString)
        {
            var intent = new Intent(context, typeof(MainActivity));
            var uri = new System.Uri(dataString);
            intent.PutExtra("DESTINATION_KEY", (uri.Host + uri.AbsolutePath).Trim('/'));
            var query = System.Web.HttpUtility.ParseQueryString(uri.Query);
            intent.PutExtra("SPORT_HASHTAG_KEY", query["sport"]);
            intent.PutExtra("MATCH_UP_ID_KEY", query["matchup"]);
            intent.PutExtra("PUSH_EVENT_KEY", query["event"]);
            return intent;
        }
    }
}
