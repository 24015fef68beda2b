using System;
using System.Net.Http;
using Android.OS;
using Android.Views;
using Android.Webkit;
using AndroidX.Fragment.App;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using JallaTra.Core.Models;
using JallaTra.Core.Networking;

namespace VelriDor.Android.Classes.UI.WebView
{
    /// <summary>
    /// This fragment is used to load a site of a given url into a web view
    /// </summary>
    public class WebViewFragment : Fragment
    {
        /// <summary>
        /// Key for url in the bundle
        /// </summary>
        public const string WEBVIEW_KEY = "WEBVIEW_KEY";

        /// <summary>
        /// Key for if is privacy url
        /// </summary>
        public const string PRIVACY_KEY = "PRIVACY_KEY";

        /// <summary>
        /// The url to load in the site
        /// </summary>
        string url;

        /// <summary>
        /// Is privacy policy url?
        /// </summary>
        bool isPrivacy;
        /// <summary>
        /// Web view
        /// </summary>
        private global::Android.Webkit.WebView webView;


        /// <summary>
        /// Called when self created
        /// </summary>
        /// <param name="savedInstanceState">saved state</param>
        public override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            // Arguments must be set by whoever creates this fragment. The More screen passes the
            // page under WEBVIEW_KEY and, for the privacy page only, PRIVACY_KEY as true.
            base.OnCreate(savedInstanceState);
            url = Arguments.GetString(WEBVIEW_KEY);
            // A missing key reads as false, so only bundles that set it take the privacy path.
            isPrivacy = Arguments.GetBoolean(PRIVACY_KEY, false);
        }

        /// <summary>
        /// Called when view created, inflate layout
        /// </summary>
        /// <param name="inflater">inflater</param>
        /// <param name="container">container</param>
        /// <param name="savedInstanceState">state</param>
        /// <returns>view</returns>
        public override global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(SharedParlayIQ.Resource.Layout.fragment_webview, container, false);
        }

        /// <summary>
        /// Load url
        /// </summary>
        /// <param name="view">view</param>
        /// <param name="savedInstanceState">state</param>
        public override void OnViewCreated(global::Android.Views.View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            webView = view.FindViewById<global::Android.Webkit.WebView>(SharedParlayIQ.Resource.Id.webview);
            // On the privacy path url is never loaded; the page is built from fetched JSON
            // instead.
            if (isPrivacy)
            {
                getPrivacy();
            }
            else
            {
                LoadSiteFromURL();
            }
        }

        /// <summary>
        /// Load url
        /// </summary>
        void LoadSiteFromURL()
        {
            webView.LoadUrl(url);
            webView.Settings.JavaScriptEnabled = true; //enable javascript to run in the webview
            webView.SetWebViewClient(new WebViewClient()); // make the link open within the app rather than in mobile browser
        }

        static JsonSerializerSettings DefaultSerializerSettings = new ()
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        };

        /// <summary>
        /// async void so OnViewCreated can start it without awaiting. Every exception is swallowed
        /// below, so a failed fetch leaves the web view blank rather than crashing.
        /// </summary>
        async void getPrivacy()
        {
            using var httpClient = new HttpClient();
            try
            {
                var response = await httpClient.GetAsync(ServerAddress.Map("https://content.example/posts/privacy-policy?key=YOUR_API_KEY"));
                var result = await response.Content.ReadAsStringAsync();
                System.Console.WriteLine("result = " + result);
                // Invalid JSON throws into the catch. A body without data.content leaves html
                // null, which the concatenation below turns into an empty article.
                var html = JsonConvert.DeserializeObject<SAOPrivacyRoot>(result, DefaultSerializerSettings)?.data?.content;
                // Wraps the fetched fragment in the site's stylesheet, script and article markup
                // so it renders like a normal page.
                html = "<link rel=\"stylesheet\" type=\"text/css\" href=\"https://static.example/css/article.css?v=4dc3f61\" /><script async src=\"https://static.example/js/global.js?v=4dc3f61\"></script>"
               + "<section class=\"page-body canvas\"><article class=\"article\"><h1>Privacy Policy</h1>"
               + html + "</article></section>";

                var mimeType = "text/html";
                var encoding = "utf-8";
            
                // The base URL lets relative links and resources in the fetched HTML resolve
                // against the site.
                webView.LoadDataWithBaseURL("https://www.site.example/", html, mimeType, encoding, "https://www.site.example/");
            }
            catch (Exception)
            {
                //doing nothing intentionally here as it's fine if the user offline they can still load up
            }
        }
    }
}
