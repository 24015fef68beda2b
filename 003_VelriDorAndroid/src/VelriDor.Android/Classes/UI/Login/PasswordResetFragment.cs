/*
 * Sends a password-reset request for an entered email address. OnClick checks the address with the
 * data-annotation email validator: an invalid address gets an error dialog, and a valid one starts
 * RequestPasswordReset on a thread-pool task. That method posts the address as a form field to a
 * mapped endpoint, then shows a "Sent" dialog whose OK button clears the field and goes back. Any
 * exception during the request is shown in an error dialog with its full text. The send button
 * listens only between OnResume and OnPause.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Core.View;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.Navigation;
using RestSharp;
using JallaTra.Core.Networking;

namespace VelriDor.Android.Classes.UI.Login
{
    public class PasswordResetFragment : AndroidX.Fragment.App.Fragment, global::Android.Views.View.IOnClickListener
    {
        EditText emailField;
        AppCompatButton send;
        ProgressBar progressBar;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_password_reset, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // The progress bar belongs to the activity layout; in this class it is only ever set
            // to Gone.
            progressBar = Activity.FindViewById<ProgressBar>(Resource.Id.progressbar);
            emailField = view.FindViewById<EditText>(Resource.Id.email);
            send = view.FindViewById<AppCompatButton>(Resource.Id.send);
        }

        public override void OnResume()
        {
            base.OnResume();
            send.SetOnClickListener(this);
        }

        public override void OnPause()
        {
            base.OnPause();
            send.SetOnClickListener(null);
        }

        /// <summary>
        /// The "Sent" dialog follows any response that comes back from ExecuteAsync; the error
        /// dialogs below are reached only through exceptions.
        /// </summary>
        async Task RequestPasswordReset(string email)
        {
            try
            {
                var client = new RestClient(ServerAddress.Map("https://www.betting-portal.example/forgot-password"));
                var request = new RestRequest { Method = Method.Post };
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddParameter("email", email);
                var response = await client.ExecuteAsync(request);
                Console.WriteLine(response.Content);

                // This runs after a thread-pool hop, so dialog work is marshalled to the UI
                // thread. If the fragment is no longer attached, Activity is null and the dialog
                // is skipped.
                Activity?.RunOnUiThread(() =>
                {
                    var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity);
                    alertDialog.SetTitle("Sent");
                    alertDialog.SetMessage("Check your email");
                    alertDialog.SetCancelable(true);

                    alertDialog.SetPositiveButton("Ok", delegate (object? sender, DialogClickEventArgs? e)
                    {
                        emailField.Text = "";
                        // Confirming clears the entered address and triggers a back press, which
                        // leaves this screen.
                        Activity?.OnBackPressed();
                    });
                    alertDialog.Show();
                });
            }
            catch (NullReferenceException e)
            {
                // Handled the same way as the general catch below: the message goes to the console
                // and the full exception text goes into an error dialog.
                Console.WriteLine(e.Message);

                Activity?.RunOnUiThread(() =>
                {
                    var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity);
                    alertDialog.SetTitle("Error");
                    alertDialog.SetMessage(e.ToString());
                    alertDialog.SetCancelable(true);

                    alertDialog.SetPositiveButton("Ok", delegate (object? sender, DialogClickEventArgs? args)
                    {
                    });
                    alertDialog.Show();
                });
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);

                Activity?.RunOnUiThread(() =>
                {
                    var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity);
                    alertDialog.SetTitle("Error");
                    alertDialog.SetMessage(e.ToString());
                    alertDialog.SetCancelable(true);

                    alertDialog.SetPositiveButton("Ok", delegate (object? sender, DialogClickEventArgs? args)
                    {
                    });
                    alertDialog.Show();
                });
            }
        }

        public bool IsValidEmail(string source)
        {
            // EmailAddressAttribute treats null as valid. For a string, it requires exactly one
            // '@' that is neither first nor last, so "a@b" passes and "@b" fails.
            return new EmailAddressAttribute().IsValid(source);
        }

        public void OnClick(View v)
        {
            var email = emailField.Text;
            if (!IsValidEmail(email))
            {
                // The invalid-address path hides the progress bar and shows an error dialog, and
                // no request is sent.
                Activity.RunOnUiThread(() =>
                {
                    progressBar.Visibility = ViewStates.Gone;

                    var alertDialog = new AndroidX.AppCompat.App.AlertDialog.Builder(Activity);
                    alertDialog.SetTitle("Error");
                    alertDialog.SetMessage("Invalid email format. Please check it and try again.");
                    alertDialog.SetCancelable(true);

                    alertDialog.SetPositiveButton("Ok", delegate (object? sender, DialogClickEventArgs? e)
                        {
                        });
                    alertDialog.Show();
                });
                return;
            }
            // The reset request is started inside Task.Run and is not awaited, so OnClick returns
            // at once and the result dialogs appear later through RunOnUiThread.
            Task.Run(() => { RequestPasswordReset(email); });
        }
    }
}
