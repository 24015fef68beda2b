/*
 * Asks the server to send a password-reset email. A click reads the email field and checks its
 * format with EmailAddressAttribute. An invalid address shows an error dialog and stops there. A
 * valid one is posted as a form field through RestSharp off the UI thread. Success and failure
 * dialogs are shown through RunOnUiThread, and pressing Ok on the "Sent" dialog clears the field
 * and navigates back.
 */
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using System.Threading.Tasks;
using JallaTra.Core.Networking;
using Console = System.Console;
using String = System.String;

namespace VelriDor.Android
{
    public class PasswordResetFragment : Fragment, View.IOnClickListener
    {
        private EditText emailField;
        private AppCompatButton send;
        private ProgressBar progressBar;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(SharedParlayIQ.Resource.Layout.fragment_password_reset, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // The progress bar belongs to the activity layout, the same one LoginFragment uses,
            // not to this fragment's view.
            progressBar = Activity.FindViewById<ProgressBar>(SharedParlayIQ.Resource.Id.progressbar);
            emailField = view.FindViewById<EditText>(SharedParlayIQ.Resource.Id.email);
            send = view.FindViewById<AppCompatButton>(SharedParlayIQ.Resource.Id.send);
        }

        public override void OnResume()
        {
            base.OnResume();
            // The button is wired only while resumed and unwired in OnPause, matching
            // LoginFragment's listener lifecycle.
            send.SetOnClickListener(this);
        }

        public override void OnPause()
        {
            base.OnPause();
            send.SetOnClickListener(null);
        }

        private async Task RequestPasswordReset(String email)
        {
            try
            {
                var client = new RestClient(ServerAddress.Map("https://www.velridor.com/forgot-password"));
                RestRequest request = new RestRequest();
                request.Method = Method.Post;
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                // With the form-urlencoded header on a POST, the email travels as a form field in
                // the request body.
                request.AddParameter("email", email);

                RestResponse response = await client.ExecuteAsync(request);
                // Only the response content is logged; the status code is not inspected, so any
                // reply that arrives without an exception leads to the "Sent" dialog.
                Console.WriteLine(response.Content);
                Activity.RunOnUiThread(() =>
                {
                    AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
                    builder.SetTitle("Sent");
                    builder.SetMessage("Check your email");
                    builder.SetCancelable(true);
                    // Ok empties the field and triggers back navigation, which returns to the
                    // login screen when it was reached from LoginFragment's back-stack
                    // transaction.
                    builder.SetPositiveButton("Ok", delegate {
                        emailField.Text = "";
                        Activity.OnBackPressed();
                    });
                    builder.Show();
                });
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e.Message);
                // Activity may be null if the fragment has been detached by now, in which case no
                // error dialog is shown. The dialog text is the full exception string.
                Activity?.RunOnUiThread(() =>
                {
                    AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
                    builder.SetTitle("Error");
                    builder.SetMessage(e.ToString());
                    builder.SetCancelable(true);
                    builder.SetPositiveButton("Ok", delegate {});
                    builder.Show();
                });
            }
        }
        
        public bool IsValidEmail(System.String source)
        {
            // Validity comes only from the attribute's built-in format rules; no lookup is made to
            // check that the address exists.
            EmailAddressAttribute emailAddressAttribute = new EmailAddressAttribute();
            return emailAddressAttribute.IsValid(source);
        }

        public void OnClick(View v)
        {
            // The text is read here on the UI thread, before any background work, and passed into
            // the task by value.
            var email = emailField.Text;
            if (!IsValidEmail(email))
            {
                Activity.RunOnUiThread(() =>
                {
                        progressBar.Visibility = ViewStates.Gone;
                        AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
                        builder.SetTitle("Error");
                        builder.SetMessage("Invalid email format. Please check it and try again.");
                        builder.SetCancelable(true);
                        builder.SetPositiveButton("Ok", delegate {});
                        builder.Show();
                });
                return;
            }

            // Starts the request on a thread-pool thread so OnClick returns at once; the request
            // code handles its own UI updates.
            Task.Run(() =>
            {
                RequestPasswordReset(email);
            });
        }
    }
}
