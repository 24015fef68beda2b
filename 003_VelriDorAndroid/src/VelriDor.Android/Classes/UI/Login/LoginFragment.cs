/*
 * Runs a login form: it checks that both fields are filled, then posts the trimmed credentials as
 * JSON to a mapped auth endpoint on a background thread while the activity's shared progress bar
 * is shown. Views are looked up in OnViewCreated, click listeners are attached in OnResume and
 * cleared in OnPause, and OnClick dispatches on each view's Tag. On the LOGIN path, AttemptLogin
 * awaits the blocking login call and then pops this fragment on success or shows a toast on
 * failure. A successful login stores the parsed user in DataManager and saves the username and
 * password to local storage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.Navigation;
using Google.Android.Material.BottomNavigation;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using RestSharp;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using JallaTra.Core.Networking;

namespace VelriDor.Android.Classes.UI.Login
{
    public class LoginFragment : AndroidX.Fragment.App.Fragment,
        global::Android.Views.View.IOnClickListener
    {
        EditText userName;
        EditText password;
        AppCompatButton loginBtn;
        TextView register;

        TextView forgotPassword;

        ProgressBar progressBar;
        BottomNavigationView bottomNavigationView;
        MainViewModel mainViewModel;
        NavController navController;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The provider is keyed on the activity, so the MainViewModel instance is shared with
            // other fragments of the same activity rather than owned by this fragment.
            mainViewModel =
                new ViewModelProvider(this.RequireActivity()).Get(Java.Lang.Class.FromType(typeof(MainViewModel)))
                    as MainViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_login, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            if (Activity != null)
            {
                // The controller comes from the activity's nav host and is used by the REGISTER
                // and FORGOT cases; it stays null if no activity is attached here.
                navController = Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment);
            }

            userName = view.FindViewById<EditText>(Resource.Id.username);
            password = view.FindViewById<EditText>(Resource.Id.password);
            loginBtn = view.FindViewById<AppCompatButton>(Resource.Id.login);
            register = view.FindViewById<TextView>(Resource.Id.register);
            forgotPassword = view.FindViewById<TextView>(Resource.Id.forgot_password);
            // The progress bar and bottom navigation live in the activity layout, not in this
            // fragment's view, so they are looked up through Activity.
            progressBar = Activity.FindViewById<ProgressBar>(Resource.Id.progressbar);


            bottomNavigationView = Activity.FindViewById<BottomNavigationView>(Resource.Id.nav_view);
        }

        public override void OnResume()
        {
            base.OnResume();
            // The bottom navigation is hidden each time the login screen resumes; nothing in this
            // class makes it visible again.
            bottomNavigationView.Visibility = ViewStates.Gone;

            EventLogger.Logger.setCurrentScreen(Activity, "login_fragment");
            // The listeners set here are cleared in OnPause, so clicks reach OnClick only while
            // the fragment is resumed.
            loginBtn.SetOnClickListener(this);
            register.SetOnClickListener(this);
            forgotPassword.SetOnClickListener(this);
        }

        public override void OnPause()
        {
            base.OnPause();
            loginBtn.SetOnClickListener(null);
            register.SetOnClickListener(null);
            forgotPassword.SetOnClickListener(null);
        }

        private void HideKeyboard()
        {
            var inputManager = (InputMethodManager)Activity.GetSystemService(global::Android.Content.Context.InputMethodService);

            // check if no view has focus:
            var v = Activity.CurrentFocus;
            // With no focused view there is no window token to pass, so there is no keyboard to
            // hide.
            if (v == null)
                return;

            inputManager?.HideSoftInputFromWindow(v.WindowToken, 0);
        }

        public async void OnClick(View v)
        {
            // The switch keys on the clicked view's Tag text. A null view, a null tag or an
            // unknown tag falls to the default case and does nothing.
            switch (v?.Tag?.ToString())
            {
                case "LOGIN":
                    // The empty check runs on the untrimmed text, so a password of "  " passes
                    // here and is sent as "" after Trim in AttemptLogin.
                    if (string.IsNullOrEmpty(userName?.Text) || string.IsNullOrEmpty(password?.Text))
                    {
                        var toast = Toast.MakeText(Activity, "Please enter all fields to login.", ToastLength.Short);
                        toast?.Show();
                        break;
                    }

                    await AttemptLogin();
                    break;
                case "REGISTER":
                    navController.Navigate(Resource.Id.registerFragment);
                    break;
                case "FORGOT":
                    navController.Navigate(Resource.Id.passwordResetFragment);
                    break;
                default:
                    break;
            }
        }
        private async Task AttemptLogin()
        {
            Activity.RunOnUiThread(() => 
            {
                HideKeyboard();
                // Make the Progress Bar Visible
                progressBar.BringToFront();
                progressBar.Visibility = ViewStates.Visible;
            });

            // login does synchronous network I/O, so it runs on a thread-pool thread, and this
            // method resumes with its bool once it finishes.
            var didLogin =
                await Task.Run(() => login(userName?.Text?.Trim(), password?.Text?.Trim()));
            if (didLogin)
            {
                EventLogger.Logger.logEvent("login", null, null);

                Activity.RunOnUiThread(() =>
                {
                    progressBar.Visibility = ViewStates.Gone;
                });

                // On success the login screen is removed from the parent fragment manager's back
                // stack, which reveals whatever screen was below it.
                ParentFragmentManager.PopBackStack();
            }
            else
            {
                Activity.RunOnUiThread(() =>
                {
                    progressBar.Visibility = ViewStates.Gone;

                    var toast = Toast.MakeText(Activity, "Login Failed", ToastLength.Short);
                    toast?.Show();
                });
            }
        }

        /// <summary>
        /// Returns true only when a response body is read that does not contain "error" and it
        /// deserializes without a JsonException. WebException, JsonException and Java exceptions
        /// are turned into false.
        /// </summary>
        public bool login(string username, string password)
        {
            var req = (HttpWebRequest)WebRequest.Create(ServerAddress.Map("https://api.fantasy-data.example/auth-external?key=YOUR_API_KEY"));
            req.ContentType = "application/json";
            req.Method = "POST";

            try
            {
            using (var streamWriter = new StreamWriter(req.GetRequestStream()))
            {
                // The body is an anonymous object with username and password members, serialized
                // with the shared serializer settings.
                var json = JsonConvert.SerializeObject(new { username = username, password = password }, Utils.DefaultSerializerSettings);

                streamWriter.Write(json);
                streamWriter.Flush();
                streamWriter.Close();
            }

            // GetLeftPart(UriPartial.Path) drops the query string, so the debug log shows only the
            // scheme, host and path.
            global::Android.Util.Log.Debug(this.Class.SimpleName, "req = " + req.RequestUri?.GetLeftPart(UriPartial.Path));

                // A non-success HTTP status makes GetResponse throw WebException, which the first
                // catch below turns into false.
                var httpResponse = (HttpWebResponse)req.GetResponse();
                using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
                {
                    var result = streamReader.ReadToEnd();
                    // Failure is a plain substring test on the raw body. Any body that contains
                    // "error" anywhere is rejected, and the whole body is logged as the "result"
                    // parameter.
                    if (result.Contains("error"))
                    {
                        var paramNames = new List<string>();
                        var paramValues = new List<string>();
                        paramNames.Add("result");
                        paramValues.Add(result);
                        EventLogger.Logger.logEvent("login_fail", paramNames, paramValues);
                        return false;
                    }
                    else
                    {
                        // A body that cannot be parsed as a UserObject throws JsonException and
                        // leads to false.
                        var userObject = JsonConvert.DeserializeObject<UserObject>(result, Utils.DefaultSerializerSettings);

                        DataManager.Manager.thisUser = userObject;
                        Preferences.Set("USERNAME", username);
                        SecureStorage.SetAsync("PASSWORD", password);

                        // The crash-reporting user ID and the subscriber tag are set only when a
                        // user object was stored.
                        if (DataManager.Manager?.thisUser != null)
                        {
                            // Set Firebase Crashlytics User ID
                            Firebase.Crashlytics.FirebaseCrashlytics.Instance.SetUserId(
                                DataManager.Manager?.thisUser?.data?.results?.id.ToString());

                            // The "subscriber" tag is "1" when hasProductWithId(1000, null) is
                            // true and "0" otherwise.
                            if (DataManager.Manager.hasProductWithId(1000, null))
                                OneSignalSDK.DotNet.OneSignal.Default.SendTag("subscriber", "1");
                            else
                                OneSignalSDK.DotNet.OneSignal.Default.SendTag("subscriber", "0");
                        }

                        return true;
                    }
                }
            }
            catch (WebException ex)
            {
                var errorResponse = ex.Response;
                // HTTP and connection failures count as a failed login without logging an event.
                return false;
            }
            catch (JsonException)
            {
                return false;
            }
            catch (Java.Lang.Exception e)
            {
                // Java-side exceptions are logged as a login_fail event, with their message under
                // the "exception" parameter.
                var paramNames = new List<string>();
                var paramValues = new List<string>();
                paramNames.Add("exception");
                paramValues.Add(e.Message);
                EventLogger.Logger.logEvent("login_fail", paramNames, paramValues);
                return false;
            }
        }
    }
}
