/*
 * Shows a login form inside the hosting activity and sends the entered credentials to an
 * authentication endpoint. Click listeners are attached in OnResume and removed in OnPause, and
 * OnClick routes each click by the view's Tag string. A login click hides the keyboard and shows
 * the activity's progress bar, then runs the blocking HTTP POST in login on a thread-pool thread.
 * On success the parsed user is stored in DataManager, the credentials are saved and the fragment
 * pops itself off the back stack; on failure a toast appears. The forgot-password and register
 * clicks swap in other fragments that Back can return from.
 */
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using SharedParlayIQ;
using Newtonsoft.Json;
using System.Net;
using JallaTra.Core.Models;
using Xamarin.Essentials;
using Java.Lang;
using System.Net.Http;
using System.Collections.Generic;
using System.Threading.Tasks;
using JallaTra.Core.Networking;

namespace VelriDor.Android
{
    public class LoginFragment : Fragment, View.IOnClickListener
    {
        /// <summary>
        /// View references looked up in OnViewCreated; they stay null until then, so OnResume must
        /// run after view creation.
        /// </summary>
        EditText userName;
        EditText password;
        AppCompatButton loginBtn;
        TextView register;
        TextView forgotPassword;
        private ProgressBar progressBar;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(SharedParlayIQ.Resource.Layout.fragment_login, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            userName = view.FindViewById<EditText>(SharedParlayIQ.Resource.Id.username);
            password = view.FindViewById<EditText>(SharedParlayIQ.Resource.Id.password);
            loginBtn = view.FindViewById<AppCompatButton>(SharedParlayIQ.Resource.Id.loginButton);
            register = view.FindViewById<TextView>(SharedParlayIQ.Resource.Id.register);
            forgotPassword = view.FindViewById<TextView>(SharedParlayIQ.Resource.Id.forgot_password);
            // Looked up on the activity rather than this fragment's view, so the progress bar
            // lives in the activity layout and is shared with other fragments such as
            // PasswordResetFragment.
            progressBar = Activity.FindViewById<ProgressBar>(SharedParlayIQ.Resource.Id.progressbar);
        }

        public override void OnResume()
        {
            base.OnResume();
            EventLogger.Logger.setCurrentScreen(Activity, "login_fragment");
            // Listeners are attached only while the fragment is resumed and cleared in OnPause, so
            // clicks made while it is paused are not handled.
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

        void HideKeyboard()
        {
            // Needs a focused view's window token; with nothing focused, or no input manager
            // available, the keyboard is left as it is.
            var inputMethodManager = Activity.GetSystemService(global::Android.Content.Context.InputMethodService) as global::Android.Views.InputMethods.InputMethodManager;
            var view = Activity.CurrentFocus;
            if (view != null)
            {
                inputMethodManager?.HideSoftInputFromWindow(view.WindowToken, global::Android.Views.InputMethods.HideSoftInputFlags.None);
            }
        }

        /// <summary>
        /// async void because the Android listener interface returns void; the login await keeps
        /// its failure handling inside AttemptLogin and login.
        /// </summary>
        public async void OnClick(View v)
        {
            // Dispatches on the view's Tag text, not its id; a view with a null Tag or any other
            // value falls through and does nothing.
            switch (v?.Tag?.ToString())
            {
                case "LOGIN":
                    await AttemptLogin();
                    break;
                case "FORGOT":
                    // Adding the transaction to the back stack lets Back, or
                    // PasswordResetFragment's OnBackPressed call, return to this login screen.
                    ParentFragmentManager.BeginTransaction().Replace(SharedParlayIQ.Resource.Id.content_frame, new PasswordResetFragment()).AddToBackStack(null).Commit();
                    break;
                case "REGISTER":
                    ParentFragmentManager.BeginTransaction().Replace(SharedParlayIQ.Resource.Id.content_frame, new RegisterFragment()).AddToBackStack(null).Commit();
                    break;
            }
        }

        /// <summary>
        /// login blocks on network I/O, so it is run through Task.Run, and every view change is
        /// marshalled back with RunOnUiThread.
        /// </summary>
        private async Task AttemptLogin()
        {
            Activity.RunOnUiThread(() =>
            {
                HideKeyboard();
                progressBar.BringToFront();
                progressBar.Visibility = ViewStates.Visible;
            });
            // Both fields are trimmed, so " bob " is sent as "bob"; a null Text is passed on as
            // null.
            if (await Task.Run(() => login(userName?.Text?.Trim(), password?.Text?.Trim())))
            {
                EventLogger.Logger.logEvent("login", null, null);
                Activity.RunOnUiThread(() =>
                {
                    progressBar.Visibility = ViewStates.Gone;
                });
                // Removes this fragment from the parent's back stack, returning to the screen that
                // was shown before login.
                ParentFragmentManager.PopBackStack();
            }
            else
            {
                Activity.RunOnUiThread(() =>
                {
                    progressBar.Visibility = ViewStates.Gone;
                    Toast.MakeText(Activity, "Login Failed", ToastLength.Short)?.Show();

                });
            }
        }

        /// <summary>
        /// Returns true only when the response body lacks "error" and has been parsed into a
        /// UserObject. Any exception from writing the request, reading the response or parsing is
        /// caught and reported as false.
        /// </summary>
        public bool login(string username, string password)
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(ServerAddress.Map("https://api-p.jallatra.com/auth-external?key=YOUR_API_KEY"));
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Method = "POST";
            try
            {
            // The body has to be written and the stream closed before GetResponse sends the
            // request and waits for the reply.
            using (System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(httpWebRequest.GetRequestStream()))
            {
                var data = JsonConvert.SerializeObject(new { username, password }, Utils.DefaultSerializerSettings);
                streamWriter.Write(data);
                streamWriter.Flush();
                streamWriter.Close();
            }

                using (System.IO.StreamReader streamReader = new System.IO.StreamReader(httpWebRequest.GetResponse().GetResponseStream()))
                {
                    string result = streamReader.ReadToEnd();
                    // A plain substring test on the raw body: a reply containing "error" anywhere,
                    // whether as a key or inside a value, is treated as a failed login.
                    if (result.Contains("error"))
                    {
                        var evevntKeys = new List<string>();
                        var eventValues = new List<string>();
                        evevntKeys.Add("result");
                        eventValues.Add(result);
                        EventLogger.Logger.logEvent("login_fail", evevntKeys, eventValues);
                        return false;
                    }
                    // The parsed user goes into the shared DataManager.Manager.thisUser, where
                    // other screens can read it.
                    UserObject thisUser = JsonConvert.DeserializeObject<UserObject>(result, Utils.DefaultSerializerSettings);
                    DataManager.Manager.thisUser = thisUser;
                    // Credentials are saved only after a successful parse: the username in
                    // Preferences and the password in SecureStorage.
                    Preferences.Set("USERNAME", username);
                    SecureStorage.SetAsync("PASSWORD", password);
                    return true;
                }
            }
            catch (System.Exception e)
            {
                // Uses the same "login_fail" event name as the error-reply path, but keys the
                // exception message as "exception" instead of "result".
                var evevntKeys = new List<string>();
                var eventValues = new List<string>();
                evevntKeys.Add("exception");
                eventValues.Add(e.Message);
                EventLogger.Logger.logEvent("login_fail", evevntKeys, eventValues);
                return false;
            }
        }
    }
}
