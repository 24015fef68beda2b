/*
 * Runs the sign-up screen: it collects a username, email and password, checks them, and posts them
 * as JSON to the users endpoint. The register button starts the work on a thread-pool task and
 * blocks there on `register`, so the network calls never run on the UI thread. Every UI change,
 * such as the dialogs and hiding the progress bar, goes back through `RunOnUiThread`. After the
 * server accepts the account, the code stores the user and credentials, logs in, and posts default
 * settings. Only then does the click handler show the success dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using AndroidX.Navigation;
using JallaTra.Core.Networking;
using Newtonsoft.Json;
using JallaTra.Core.Models;
using JallaTra.Core;
using Android.Views.InputMethods;
using AndroidX.AppCompat.App;
using System.Text.RegularExpressions;
using JallaTra.Core.Data;
using Xamarin.Essentials;
using System.Net;
using System.IO;

namespace VelriDor.Android
{
    /// <summary>
    /// Listens for dialog dismissal so the success dialog can report back through `OnDismiss`.
    /// </summary>
    public class RegisterFragment : Fragment, IDialogInterfaceOnDismissListener
    {
        EditText password;
        EditText email;
        EditText username;
        AppCompatButton registerButton;
        TextView termsButton;
        TextView signIn;
        ProgressBar progressBar;

        NavController navController;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(SharedParlayIQ.Resource.Layout.fragment_register, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The progress bar belongs to the host activity's layout, not this fragment's view, so
            // it is looked up through `Activity`.
            progressBar = Activity.FindViewById<ProgressBar>(SharedParlayIQ.Resource.Id.progressbar);
            registerButton = view.FindViewById<AppCompatButton>(SharedParlayIQ.Resource.Id.register_button);
            password = view.FindViewById<EditText>(SharedParlayIQ.Resource.Id.register_password);
            email = view.FindViewById<EditText>(SharedParlayIQ.Resource.Id.register_email);
            username = view.FindViewById<EditText>(SharedParlayIQ.Resource.Id.register_username);
            termsButton = view.FindViewById<TextView>(SharedParlayIQ.Resource.Id.terms_link);
            signIn = view.FindViewById<TextView>(SharedParlayIQ.Resource.Id.sign_in);

            // Going back returns to whichever screen opened registration.
            signIn.Click += (object sender, EventArgs args) => Activity.OnBackPressed();

            registerButton.Click += delegate
            {
                progressBar.Visibility = ViewStates.Visible;

                // Waiting on `.Result` here blocks only the pool thread. A false result shows
                // nothing more, because `register` has already shown any error dialog and hidden
                // the progress bar.
                Task.Run(() =>
                {
                    if (register(username.Text, email.Text, password.Text).Result)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            // Declared before the builder so the Ok callback can dismiss the
                            // dialog that `Show` returns later.
                            AlertDialog alertDialog = null;
                            var builder = new AlertDialog.Builder(Activity);
                            builder.SetTitle("Registration successful!");
                            builder.SetPositiveButton("Ok", (senderAlert, args) =>
                            {
                                alertDialog?.Dismiss();
                            });

                            alertDialog = builder.Show();
                            alertDialog.SetOnDismissListener(this);
                        });
                    }
                });
            };

            email.EditorAction += (object sender, TextView.EditorActionEventArgs args) => {
                InputMethodManager inputMethodManager = InputMethodManager.FromContext(Activity);

                // With non-empty text, `Handled` stays false, so the keyboard's default Done
                // behaviour still runs after focus moves to the password field.
                args.Handled = false;

                if (args.ActionId == ImeAction.Done)
                {
                    if (!string.IsNullOrEmpty(email.Text)) password.RequestFocus();
                    else
                    {
                        // Empty text marks the action handled and closes the keyboard instead of
                        // moving on.
                        args.Handled = true;
                        inputMethodManager.HideSoftInputFromWindow(email.WindowToken, 0);
                    }
                }
            };

            termsButton.Click += delegate { showTerms(); };
        }

        public override void OnResume()
        {
            base.OnResume();

            EventLogger.Logger.setCurrentScreen(Activity, "registration_fragment");
        }

        /// <summary>
        /// Returns true only after the server accepts the account. Each failure path hides the
        /// progress bar itself and returns false. Validation errors and error responses also show a
        /// dialog; exceptions do not.
        /// </summary>
        public async Task<bool> register(string username, string email, string password)
        {
            if (!validateUsername(username))
            {
                Activity.RunOnUiThread(() =>
                {
                    progressBar.Visibility = ViewStates.Gone;
                    var builder = new AlertDialog.Builder(Activity);
                    builder.SetTitle("Error");
                    builder.SetMessage("Username can only include letters, numbers, and underscores");
                    builder.SetCancelable(true);
                    builder.SetPositiveButton("Ok", (a, c) => { });
                    builder.Show();
                });

                return false;
            }

            if (!IsValidEmail(email))
            {
                Activity.RunOnUiThread(() =>
                {
                    progressBar.Visibility = ViewStates.Gone;
                    var builder = new AlertDialog.Builder(Activity);
                    builder.SetTitle("Error");
                    builder.SetMessage("Invalid email format. Please check it and try again.");
                    builder.SetCancelable(true);
                    builder.SetPositiveButton("Ok", (a, c) => { });
                    builder.Show();
                });

                return false;
            }

            var url = ServerAddress.Map("https://api.sportsnetwork.example/users");

            var key = Activity.GetString(SharedParlayIQ.Resource.String.jallatra_api_key);

            // `groups = { add = "1" }` is a nested initializer: it sets `add` on the existing
            // `groups` object rather than creating a new one. The password is sent twice, as both
            // the password and its repeat.
            Payload data = new Payload
            {
                username = username,
                email = email,
                password = password,
                password_repeat = password,
                source_id = 9,
                groups = { add = "1" }
            };

            // Wraps the payload together with the API key read from string resources.
            BigPayload bigData = new BigPayload
            {
                payload = data,
                key = key
            };

            string jsonData = JsonConvert.SerializeObject(bigData, Utils.DefaultSerializerSettings);

            // The `using` declaration disposes the client when the method returns, after both
            // awaits finish.
            using var client = new System.Net.Http.HttpClient();
            var content = new System.Net.Http.StringContent(jsonData, System.Text.Encoding.UTF8, "application/json");

            try
            {
                var response = await client.PostAsync(url, content);
                var result = await response.Content.ReadAsStringAsync();
                System.Console.WriteLine("result = " + result);

                // Any response body containing the text "error" counts as failure, whatever the
                // status code. The dialog shows the reason phrase and status code, not the body.
                if (result.Contains("error"))
                {
                    Activity.RunOnUiThread(() =>
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        var builder = new AlertDialog.Builder(Activity);
                        builder.SetTitle("Error");
                        builder.SetMessage($"{response.ReasonPhrase}: {response.StatusCode}");
                        builder.SetCancelable(true);
                        builder.SetPositiveButton("Ok", (a, c) => { });
                        builder.Show();
                    });

                    EventLogger.Logger.logEvent("sign_up_failed");

                    return false;
                }

                EventLogger.Logger.logEvent("sign_up");

                UserObject userObj =
                    JsonConvert.DeserializeObject<UserObject>(result, Utils.DefaultSerializerSettings);
                // Stores the new user in the shared data manager before logging in.
                DataManager.Manager.thisUser = userObj;
                Preferences.Set("USERNAME", username);
                // The password goes to secure storage, while the username goes to plain
                // preferences.
                await SecureStorage.SetAsync("PASSWORD", password);

                // `this.email` is needed because the parameter `email` hides the field of the same
                // name.
                bool success = await Utils.Login(this.email.Text, password);
                if (success && userObj != null)
                {
                    // The server-assigned id from the response selects the user to update. Both
                    // subscription flags are false, so the settings go out with empty lists.
                    UpdateUserSettings(false, false, (int)userObj.data.results.id);
                }

                EventLogger.Logger.logEvent(success ? "registration_login_successful" : "registration_login_failed");

                Activity.RunOnUiThread(() =>
                {                    
                    progressBar.Visibility = ViewStates.Gone;
                });

                return true;
            }
            catch (Exception e)
            {
                EventLogger.Logger.logEvent("registration_exception");

                // Reads the error body when the exception carries an HTTP response.
                if (e is WebException webException && webException.Response != null)
                {
                    using (var reader = new StreamReader(webException.Response.GetResponseStream()))
                    {
                        string err = reader.ReadToEnd();
                        string msg = e.Message;
                    }
                }

                Activity.RunOnUiThread(() =>
                {
                    progressBar.Visibility = ViewStates.Gone;
                });

                return false;
            }
        }

        /// <summary>
        /// Sends a synchronous POST, so it must run off the UI thread, as it does when called from
        /// `register`. Exceptions while getting the response are swallowed. Exceptions while
        /// writing the request body are not.
        /// </summary>
        public void UpdateUserSettings(bool newsletter, bool offers, int user_id, string name = null)
        {
            var request = (HttpWebRequest)WebRequest.Create(ServerAddress.Map("https://api.sportsnetwork.example/users/") + user_id.ToString() + "?key=YOUR_API_KEY");
            request.ContentType = "application/json";
            request.Method = "POST";

            UserMetaData subSettings = new UserMetaData();
            subSettings.User = new UserMetaDataUser();
            subSettings.User.email_subs = new List<string>();
            subSettings.User.sports = new List<string>();

            // For example, newsletter true and offers false gives email_subs ["Newsletter"] and
            // sports [].
            if (newsletter)
                subSettings.User.email_subs.Add("Newsletter");

            if (offers)
                subSettings.User.email_subs.Add("Offers");

            string subSettingsStr =
                JsonConvert.SerializeObject(new { user = subSettings.User },
                Utils.DefaultSerializerSettings);
            
            // `Replace` changes every occurrence of the lowercase text, which turns the wrapping
            // key `user` into `User`.
            subSettingsStr = subSettingsStr.Replace("user", "User");
            
            using (var writer = new StreamWriter(request.GetRequestStream()))
            {
                // `Meta` holds the settings as a JSON string, so the outer serialization embeds
                // them as an escaped string value, not as a nested object.
                string json = JsonConvert.SerializeObject(new { Name = name, 
                    Meta = subSettingsStr }, Utils.DefaultSerializerSettings);
                
                writer.Write(json);
                writer.Flush();
                writer.Close();
            }

            try
            {
                using (var reader = new StreamReader(((HttpWebResponse)request.GetResponse()).GetResponseStream()))
                {
                    bool hasError = reader.ReadToEnd().Contains("error");
                }
            }
            catch (Exception) { return; }
        }

        /// <summary>
        /// The pattern uses `*`, so an empty string matches and passes. For example, "joe_1" passes
        /// and "joe-1" fails.
        /// </summary>
        bool validateUsername(string login)
        {
            var regexItem = new Regex("^[a-zA-Z0-9_]*$");

            if (regexItem.IsMatch(login)) return true;
            return false;
        }

        /// <summary>
        /// Delegates to the data-annotations email check rather than a pattern of its own.
        /// </summary>
        public bool IsValidEmail(string source)
        {
            return new System.ComponentModel.DataAnnotations.EmailAddressAttribute().IsValid(source);
        }

        public void showTerms()
        {
            string url = "https://www.sportsnetwork.example/pages/terms-of-service";
            StartWebViewActivity(url);
        }
        /// <summary>
        /// Opens the address with an ACTION_VIEW intent, which hands it to whatever app handles
        /// links, such as a browser.
        /// </summary>
        public void StartWebViewActivity(string url)
        {
            Intent intent = new Intent(Intent.ActionView);
            intent.SetData(global::Android.Net.Uri.Parse(url));
            StartActivity(intent);
        }

        /// <summary>
        /// Dismissing the success dialog calls here. The empty body takes no further action, so the
        /// user stays on this screen.
        /// </summary>
        public void OnDismiss(IDialogInterface dialog)
        {
        }
    }
}
