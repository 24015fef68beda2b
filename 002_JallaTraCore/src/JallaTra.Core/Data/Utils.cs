/*
 * Static helpers for the app's Android, network and JSON work. A single HttpClient and a single
 * set of serializer settings serve Login, GetServerJson and DeserializeData, and these turn
 * network, timeout and JSON failures into false or default instead of throwing. Login writes
 * DataManager's thisUser, which GetUserId later reads. getBooksDictionary reads DataManager's
 * allBooksList, so the books must be loaded before it is called.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.BillingClient.Api;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Net;
using Android.Util;
using JallaTra.Core.Models;
using JallaTra.Core.Networking;
using Newtonsoft.Json;

namespace JallaTra.Core.Data
{
    public static class Utils
    {
        /// <summary>
        /// Nulls are left out when serializing, and JSON fields with no matching member are ignored
        /// when reading.
        /// </summary>
        public static readonly JsonSerializerSettings DefaultSerializerSettings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            MissingMemberHandling = MissingMemberHandling.Ignore,
        };

        /// <summary>
        /// One client is reused for every call, and any request that takes longer than 30 seconds
        /// is cancelled as a TaskCanceledException.
        /// </summary>
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        public const string LoginAddress = "https://api.sportsapp.example/auth-external";

        /// <summary>A server time (seconds since 1970) in the phone's time zone.</summary>
        public static DateTime UnixTimeStampToDateTime(double unixTimeStamp)
        {
            // Seconds are scaled to milliseconds and truncated, so 1.5 becomes 1500 ms and
            // anything below a millisecond is dropped.
            return DateTimeOffset.FromUnixTimeMilliseconds((long)(unixTimeStamp * 1000)).LocalDateTime;
        }

        /// <summary>A colour resource of the app's theme.</summary>
        public static Color GetColor(int resId)
        {
            return (Application.Context?.Resources ?? Resources.System).GetColor(resId);
        }

        public static float ConvertDpToPx(Context context, float dp)
        {
            // Scales by the display density: 16 dp at density 2 gives 32 px.
            return TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, (context?.Resources ?? Resources.System).DisplayMetrics);
        }

        /// <summary>Whether the phone has a connected network, as its connectivity service reports.</summary>
        public static bool IsNetworkOnline(Context context)
        {
            var connectivity = context?.GetSystemService(Context.ConnectivityService) as ConnectivityManager;
            // Any missing link (context, service, active network) gives false.
            return connectivity?.ActiveNetworkInfo?.IsConnected == true;
        }

        /// <summary>The signed-in user's id ("" when signed out).</summary>
        public static string GetUserId(Context context)
        {
            // Formatted with the invariant culture, and any null along the chain gives "".
            return DataManager.Manager.thisUser?.data?.results?.id.ToString(CultureInfo.InvariantCulture) ?? "";
        }

        /// <summary>The league of an odds or market id: "nba.1234.points" is "nba".</summary>
        public static string GetSportFromOddsId(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return "";
            }
            // Cuts at the first '.', '/' or ':', so "nba/1234" gives "nba". An id with no
            // separator is returned whole, and one that starts with a separator gives "".
            var end = id.IndexOfAny(new[] { '.', '/', ':' });
            return end < 0 ? id : id.Substring(0, end);
        }

        /// <summary>Text with typographic characters made plain ASCII and any other non-ASCII character dropped.</summary>
        public static string StripUnicodeCharactersFromString(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                // A null text gives "" and an empty text stays "".
                return text ?? "";
            }
            var builder = new StringBuilder(text.Length);
            foreach (var c in text)
            {
                switch (c)
                {
                    case '\u2018': case '\u2019': case '\u2032': builder.Append('\''); break;
                    case '\u201C': case '\u201D': case '\u2033': builder.Append('"'); break;
                    case '\u2013': case '\u2014': case '\u2212': builder.Append('-'); break;
                    case '\u2026': builder.Append("..."); break;
                    case '\u00A0': case '\u2009': case '\u200A': case '\u202F': builder.Append(' '); break;
                    default:
                        // Any other ASCII character is kept and everything else is dropped, so
                        // "café" becomes "caf".
                        if (c < 128)
                        {
                            builder.Append(c);
                        }
                        break;
                }
            }
            return builder.ToString();
        }

        public static string GetOrdinal(int number)
        {
            // Zero and negative numbers get no suffix.
            if (number <= 0)
            {
                return number.ToString(CultureInfo.InvariantCulture);
            }
            var lastTwo = number % 100;
            // 11 to 13 always take "th", so 112 gives lastTwo 12 and "112th", while 22 gives
            // "22nd".
            var suffix = lastTwo >= 11 && lastTwo <= 13 ? "th" : (number % 10) switch { 1 => "st", 2 => "nd", 3 => "rd", _ => "th" };
            return number.ToString(CultureInfo.InvariantCulture) + suffix;
        }

        /// <summary>Signs in: on success the user is DataManager's thisUser.</summary>
        public static async Task<bool> Login(string username, string password)
        {
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
            {
                return false;
            }
            try
            {
                var body = JsonConvert.SerializeObject(new { username, password }, DefaultSerializerSettings);
                using var content = new StringContent(body, Encoding.UTF8, "application/json");
                using var response = await http.PostAsync(ServerAddress.Map(LoginAddress), content).ConfigureAwait(false);
                var result = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                // A body that contains "error" anywhere counts as a failure even when the status
                // is a success.
                if (!response.IsSuccessStatusCode || result.Contains("error"))
                {
                    return false;
                }
                var user = JsonConvert.DeserializeObject<UserObject>(result, DefaultSerializerSettings);
                // A reply with no results leaves thisUser unchanged.
                if (user?.data?.results == null)
                {
                    return false;
                }
                DataManager.Manager.thisUser = user;
                return true;
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is JsonException)
            {
                // Network errors, timeouts and bad JSON end as false, and any other exception
                // still reaches the caller.
                return false;
            }
        }

        /// <summary>The servers' sportsbooks keyed as the odds comparisons key them (the book's name in lower case).</summary>
        public static Dictionary<string, SAOBookObject> getBooksDictionary()
        {
            var books = new Dictionary<string, SAOBookObject>();
            // allBooksList must already be loaded, which is what GetEventData ensures.
            foreach (var book in DataManager.Manager.allBooksList.Where(arg => arg?.name != null))
            {
                // Names that differ only in case share one key, and the later book wins.
                books[book.name.ToLowerInvariant()] = book;
            }
            return books;
        }

        /// <summary>GETs a server address (mapped by ServerAddress) and reads its JSON; default when the server cannot be reached or answers an error.</summary>
        internal static async Task<T> GetServerJson<T>(string address)
        {
            try
            {
                using var response = await http.GetAsync(ServerAddress.Map(address)).ConfigureAwait(false);
                // A non-success status returns default without reading the body.
                if (!response.IsSuccessStatusCode)
                {
                    return default;
                }
                // A body that is not valid JSON also ends as default through DeserializeData.
                return DeserializeData<T>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
            {
                return default;
            }
        }

        public static T DeserializeData<T>(string data)
        {
            // An empty body or malformed JSON gives default, which is null for references and 0
            // for numbers.
            if (string.IsNullOrEmpty(data))
            {
                return default;
            }
            try
            {
                return JsonConvert.DeserializeObject<T>(data, DefaultSerializerSettings);
            }
            catch (JsonException)
            {
                return default;
            }
        }

        /// <summary>Whether Play Billing reports a purchased subscription <paramref name="sku"/> on this phone.</summary>
        public static bool CheckLocalSubscriptions(string sku)
        {
            if (string.IsNullOrEmpty(sku))
            {
                return false;
            }
            var client = BillingClient.NewBuilder(Application.Context).Build();
            var purchases = client.QueryPurchases(BillingClient.SkuType.Subs)?.PurchasesList;
            // Only purchases in the Purchased state count, and a missing purchase list gives
            // false.
            return purchases?.Any(arg => arg.PurchaseState == PurchaseState.Purchased && arg.Skus.Contains(sku)) == true;
        }
    }
}
