/*
 * Drives a sign-up screen: it binds the email, password and link views, and on the register tap
 * runs registration on a background task while the activity's shared progress bar is shown.
 * Registration checks the email format, posts a JSON payload wrapped with a resource key, and on
 * success stores the returned user, saves the credentials, logs in and posts default user
 * settings. Each return path of registration hides the progress bar itself, while the success
 * dialog is shown by the click handler. Dismissing that dialog hands control to the settings
 * navigation listener. OnAttach must run before the register tap, since it supplies the progress
 * bar.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using AndroidX.Core.Content.Res;
using AndroidX.Core.Graphics.Drawable;
using AndroidX.Fragment.App;
using Google.Android.Material.FloatingActionButton;
using Google.Android.Material.Snackbar;
using Newtonsoft.Json;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using JallaTra.Core.Networking;
using Console = System.Console;
using EventHandler = System.EventHandler;

namespace VelriDor.Android.Classes.UI.Account.Registration;

public class AccountRegistrationFragment : Fragment, IDialogInterfaceOnDismissListener
{
    private ILoginClickListener listener;
    private IUserSettingsNavigationListener userSettingsNavigationListener;

    private ProgressBar progressBar;

    private EditText email;

    private EditText password;

    private TextView termsAndConditions;

    private TextView login;
    private TextView skip;

    private TextView termsButton;

    private TextView registerButton;

    public AccountRegistrationFragment(ILoginClickListener listener, IUserSettingsNavigationListener userSettingsNavigationListener)
    {
        this.userSettingsNavigationListener = userSettingsNavigationListener;
        this.listener = listener;
    }

    public override void OnAttach(Context context)
    {
        base.OnAttach(context);
        // The progress bar is looked up in the host activity's layout, not the fragment's, so it
        // is available before OnCreateView runs, and the register flow depends on it being
        // non-null.
        progressBar = Activity.FindViewById<ProgressBar>(Resource.Id.progressbar);
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        return inflater.Inflate(Resource.Layout.fragment_register_account, container, false);
    }

    public override void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);

        email = view.FindViewById<EditText>(Resource.Id.email);
        password = view.FindViewById<EditText>(Resource.Id.pw);
        termsAndConditions = view.FindViewById<TextView>(Resource.Id.tandc);
        login = view.FindViewById<TextView>(Resource.Id.login);
        skip = view.FindViewById<TextView>(Resource.Id.skipbutton);
        registerButton = view.FindViewById<TextView>(Resource.Id.register);
        // This uses the same id as termsAndConditions, so both fields refer to one view: the
        // underlined text is also the link that opens the terms.
        termsButton = view.FindViewById<TextView>(Resource.Id.tandc);
        // SetLoginText colors and underlines only the last six characters, which here are "Log
        // in".
        login.SetText(SetLoginText("Already have an account? Log in"), TextView.BufferType.Spannable);
        termsAndConditions.SetText(SetFullUnderLine(termsAndConditions.Text), TextView.BufferType.Spannable);

        registerButton.Click += (sender, e) =>
        {
            progressBar.Visibility = ViewStates.Visible;
            // The work runs off the UI thread so that blocking on Result does not freeze the UI.
            // Every UI change inside goes back through RunOnUiThread.
            Task.Run(() =>
            {
                // The email text is passed as both username and email. Only success is handled
                // here, because on false, register has already hidden the progress bar and shown
                // any error dialog.
                if (register(email.Text, email.Text, password.Text).Result == true)
                {
                    Activity.RunOnUiThread(() =>
                    {
                        AlertDialog alertDialog = null;
                        AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
                        builder.SetTitle("Registration successful!");
                        builder.SetPositiveButton("Ok", (senderAlert, args) =>
                        {
                            // alertDialog is assigned only when Show returns, so the captured
                            // variable is null-checked. By the time Ok is tapped, it is set.
                            alertDialog?.Dismiss();
                        });
                        alertDialog = builder.Show();

                        // Dismissing this dialog, by Ok or by cancelling, calls OnDismiss, which
                        // moves on to user settings.
                        alertDialog.SetOnDismissListener(this);
                    });
                }
            });
        };
        email.EditorAction += (sender, args) =>
        {
            var inputMethodManager = InputMethodManager.FromContext(Activity);
            // The event defaults to unhandled so the keyboard keeps its normal behaviour. Done
            // with text moves focus to the password field, while Done on an empty field hides the
            // keyboard and consumes the event.
            args.Handled = false;
            if (args.ActionId == ImeAction.Done)
            {
                if (!string.IsNullOrEmpty(email.Text))
                {
                    password.RequestFocus();
                }
                else
                {
                    args.Handled = true;
                    inputMethodManager.HideSoftInputFromWindow(email.WindowToken, 0);
                }
            }
        };

        termsButton.Click += (sender, e) =>
        {
            showTerms();
        };

        login.Click += (sender, args) =>
        {
            listener.navigateToLoginPage();
        };
    }

    public override void OnResume()
    {
        base.OnResume();
    }

    public SpannableString SetLoginText(string first)
    {
        var s = new SpannableString(first);
        // The span covers the last six characters. For the 31-character login text that is indices
        // 25 to 31, "Log in". A string shorter than six gives a negative start, which SetSpan
        // rejects.
        s.SetSpan(new ForegroundColorSpan(Color.ParseColor("#0D47DD")), first.Length - 6, first.Length,
        SpanTypes.ExclusiveExclusive);
        s.SetSpan(new UnderlineSpan(), first.Length - 6, first.Length,
        SpanTypes.ExclusiveExclusive);

        return s;
    }

    public SpannableString SetFullUnderLine(string first)
    {
        var s = new SpannableString(first);
        s.SetSpan(new UnderlineSpan(), 0, first.Length,
        SpanTypes.ExclusiveExclusive);

        return s;
    }

    public async Task<bool> register(string username, string email, string password)
    {
        // An invalid email fails before any network call is made.
        if (IsValidEmail(email) == false)
        {
            Activity.RunOnUiThread(() =>
            {
                var textbuilder = new AlertDialog.Builder(Activity);
                textbuilder.SetTitle("Error");
                textbuilder.SetMessage("Invalid email format. Please check it and try again.");
                textbuilder.SetCancelable(true);
                textbuilder.SetPositiveButton("Ok", (c, e) =>
                {
                    return;
                });
                textbuilder.Show();
            });
            Activity.RunOnUiThread(() =>
            {
                progressBar.Visibility = ViewStates.Gone;
            });
            return false;
        }

        var url = ServerAddress.Map("https://api.sportsapp.example/users");

        var key = Activity.GetString(Resource.String.account_key);
        // The server username is built from the current Unix time in seconds, not from the
        // username argument, so two sign-ups in the same second get the same name. password_repeat
        // is filled from the same password.
        var post_data = new Payload
        {
            username = $"sao_app_user_{DateTimeOffset.UtcNow.ToUnixTimeSeconds()}",
            email = email,
            password = password,
            password_repeat = password,
            source_id = 9,
            groups = { add = "1" }
        };

        // The payload and the account_key resource string are sent together as one JSON object.
        var bigObject = new BigPayload
        {
            payload = post_data,
            key = key
        };

        var sendObject = JsonConvert.SerializeObject(bigObject, Utils.DefaultSerializerSettings);

        using (var httpClient = new HttpClient())
        {
            HttpContent content = new StringContent(sendObject, Encoding.UTF8, "application/json");

            try
            {
                var response = await httpClient.PostAsync(url, content);
                var result = await response.Content.ReadAsStringAsync();
                Console.WriteLine("result = " + result);
                // Failure is detected by the substring "error" anywhere in the body, whatever the
                // HTTP status. The dialog shows the reason phrase and status code rather than the
                // body.
                if (result.Contains("error"))
                {
                    Activity.RunOnUiThread(() =>
                    {
                        progressBar.Visibility = ViewStates.Gone;
                        var textbuilder = new AlertDialog.Builder(Activity);
                        textbuilder.SetTitle("Error");
                        textbuilder.SetMessage($"{response.ReasonPhrase}: {response.StatusCode}");
                        textbuilder.SetCancelable(true);
                        textbuilder.SetPositiveButton("Ok", (c, e) =>
                        {
                            return;
                        });
                        textbuilder.Show();
                    });
                    EventLogger.Logger.logEvent("sign_up_failed", null, null);
                    return false;
                }
                else
                {
                    EventLogger.Logger.logEvent("sign_up", null, null);
                    var user = JsonConvert.DeserializeObject<UserObject>(result, Utils.DefaultSerializerSettings);
                    DataManager.Manager.thisUser = user;

                    // This stores the username argument, which the click handler fills with the
                    // email text.
                    Microsoft.Maui.Storage.Preferences.Set("USERNAME", username);
                    await Microsoft.Maui.Storage.SecureStorage.SetAsync("PASSWORD", password);


                    // this.email is the EditText field, because the parameter named email hides
                    // it.
                    var isLogged = await Utils.Login(this.email.Text, password);
                    if (isLogged == true)
                    {
                        if (user != null)
                        {
                            // Settings are posted only after a successful login and a non-null
                            // deserialized user, with newsletter and offers off and no name. The
                            // call runs synchronously on this background thread.
                            UpdateUserSettings(false, false, (int)user.data.results.id, null);
                        }
                        EventLogger.Logger.logEvent("registration_login_successful", null, null);
                    }
                    else
                    {
                        EventLogger.Logger.logEvent("registration_login_failed", null, null);
                    }
                    Activity.RunOnUiThread(() =>
                    {
                        progressBar.Visibility = ViewStates.Gone;
                    });
                    // The method returns true once the sign-up POST is accepted, even when the
                    // follow-up login failed.
                    return true;
                }
            }
            catch (Exception e)
            {
                // Any exception from the post, parsing, storage or login ends here and is reported
                // to the caller as false.
                EventLogger.Logger.logEvent("registration_exception", null, null);
                if (e is WebException resp && resp.Response != null)
                {
                    using (StreamReader streamReader = new StreamReader(resp.Response.GetResponseStream()))
                    {
                        string res = streamReader.ReadToEnd();
                        var message = e.Message;
                    }
                }
                Activity.RunOnUiThread(() =>
                    {
                        progressBar.Visibility = ViewStates.Gone;
                    });
                return false;
            }
        }

    }

    public void UpdateUserSettings(bool newsletter, bool offers, int user_id, string name)
    {
        // The URL is the mapped base, then the user id, then the key query. For example, user id
        // 42 gives ".../users/42" followed by "?key=".
        var request = (HttpWebRequest)WebRequest.Create(ServerAddress.Map("https://api.sportsapp.example/users/") + user_id + "?key=YOUR_API_KEY");

        request.ContentType = "application/json";
        request.Method = "POST";

        var meta = new UserMetaData();
        meta.User = new UserMetaDataUser();
        meta.User.email_subs = new List<string>();
        meta.User.sports = new List<string>();

        // email_subs gets "Newsletter" and then "Offers" as the flags allow, while sports is
        // always sent as an empty list.
        if (newsletter)
        {
            meta.User.email_subs.Add("Newsletter");
        }
        if (offers)
        {
            meta.User.email_subs.Add("Offers");
        }

        var user = meta.User;
        var inner = JsonConvert.SerializeObject(new { user }, Utils.DefaultSerializerSettings);
        // Replace is case-sensitive and acts on every occurrence of "user" in the JSON text. It
        // renames the wrapper key to "User", but any other key or value containing "user" changes
        // too.
        inner = inner.Replace("user", "User");
        // The body must be written and the stream closed before GetResponse sends the request.
        using (var streamWriter = new StreamWriter(request.GetRequestStream()))
        {
            // meta carries the inner JSON as a string value, so the body holds escaped JSON inside
            // a JSON string rather than a nested object.
            var son = new { name, meta = inner };
            var bigMeta = JsonConvert.SerializeObject(son, Utils.DefaultSerializerSettings);
            streamWriter.Write(bigMeta);
            streamWriter.Flush();
            streamWriter.Close();
        }

        // Exceptions from the request are caught and dropped, so register's result never depends
        // on this update.
        try
        {
            WebResponse httpResponse = request.GetResponse();
            using (var streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                string result = streamReader.ReadToEnd();
                var ret = result.Contains("error");
            }
        }
        catch (Exception e)
        {
        }
    }

    private bool validateUsername(string login)
    {
        // The anchored pattern with * accepts only ASCII letters, digits and underscores, and it
        // also accepts an empty string.
        Regex regex = new Regex(@"^[a-zA-Z0-9_]*$");
        if (regex.IsMatch(login))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool IsValidEmail(string source)
    {
        return new EmailAddressAttribute().IsValid(source);
    }

    public void showTerms()
    {
        string url = "https://www.sportsapp.example/pages/terms-of-service";
        StartWebViewActivity(url);
    }


    public void StartWebViewActivity(string url) 
    {
        // An ACTION_VIEW intent lets whichever app handles the URL open it, so nothing is shown
        // inside this app.
        Intent launchBrowser = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(url));
        StartActivity(launchBrowser);
    }

    public void OnDismiss(IDialogInterface? dialog)
    {
        // Only the registration success dialog registers this listener, so this runs only after a
        // successful sign-up.
        userSettingsNavigationListener?.OnSkipClicked();
    }
}
