/*
 * Shows and edits the signed-in user's account page: name, email, two email-subscription
 * checkboxes and a checklist of premium sports. On resume it fills the controls from the user
 * record cached in DataManager, parsing its metadata JSON into checkbox states and per-sport
 * Preferences flags, which the checklist rows then read and edit. On pause it rebuilds the choices
 * from the controls and those flags, posts them to the server on a background task, and the
 * server's reply replaces the cached user record that the next resume reads.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Firebase.Crashlytics;
using Java.Lang;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using JallaTra.Core.Models;
using System.Net;
using System.Threading.Tasks;
using JallaTra.Core.Networking;

namespace VelriDor.Android.Classes.UI.MyAccount
{
    public class MyAccountFragment : Fragment
    {
        private EditText fullNameField;
        private EditText emailField;
        private CheckBox SAONewsLetter;
        private CheckBox sportBookOffers;
        private RecyclerView recyclerView;
        SportChecklistAdapter sportChecklistAdapter = new SportChecklistAdapter();
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_my_account, container,false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            fullNameField = view.FindViewById<EditText>(Resource.Id.full_name_field);
            emailField = view.FindViewById<EditText>(Resource.Id.email_account_field);
            SAONewsLetter = view.FindViewById<CheckBox>(Resource.Id.SAO_NewsLetter);
            sportBookOffers = view.FindViewById<CheckBox>(Resource.Id.sport_book_offers);
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.sport_checklist_recyclerview);
        }

        public override void OnResume()
        {
            base.OnResume();

            EventLogger.Logger.setCurrentScreen(Activity,"/preferences");

            // The handlers are attached before CheckUserMetaData sets the boxes, so a state loaded
            // from the server is also written to these Preferences keys whenever it differs from
            // the box's current state.
            sportBookOffers.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs args) => {
                Preferences.Set("PARTNERS_OFFER", args.IsChecked);
            };

            SAONewsLetter.CheckedChange += (object sender, CompoundButton.CheckedChangeEventArgs args) =>
            {
                Preferences.Set("SAO_NEWSLETTER", args.IsChecked);
            };

            // Runs before the adapter is set, so SyncSportsWithSite has already written the
            // per-sport flags that the rows read when they bind.
            CheckUserMetaData();

            var layout = new LinearLayoutManager(Activity);
            recyclerView.SetLayoutManager(layout);
            recyclerView.SetAdapter(sportChecklistAdapter);
        }

        /// <summary>
        /// Missing links in the DataManager chain give empty text and leave the checkboxes and
        /// sport flags as they were. The metadata is a JSON string of its own and is parsed
        /// separately; an ArgumentNullException here is reported to Crashlytics instead of
        /// escaping.
        /// </summary>
        void CheckUserMetaData()
        {
            try
            {
                fullNameField.Text = (DataManager.Manager?.thisUser?.data?.results?.name)?.ToString() ?? "";
                emailField.Text = (DataManager.Manager?.thisUser?.data?.results?.email)?.ToString() ?? "";

                if (DataManager.Manager?.thisUser?.data?.results?.metadata != null)
                {
                    var userMetaData = JsonConvert.DeserializeObject<UserMetaData>(DataManager.Manager.thisUser.data.results.metadata);

                    // Each box is checked only if its tag is in email_subs: for example,
                    // ["Offers"] unchecks the newsletter box and checks the offers box. With no
                    // email_subs list, both boxes keep their current state.
                    if (userMetaData?.User?.email_subs != null)
                    {
                        if (userMetaData.User.email_subs.Contains("Newsletter"))
                        {
                            SAONewsLetter.Checked = true;
                        }
                        else
                        {
                            SAONewsLetter.Checked = false;
                        }

                        if (userMetaData?.User?.email_subs != null && userMetaData.User.email_subs.Contains("Offers"))
                        {
                            sportBookOffers.Checked = true;
                        }
                        else
                        {
                            sportBookOffers.Checked = false;
                        }
                    }

                    if (userMetaData?.User?.sports != null)
                    {
                        SyncSportsWithSite(userMetaData?.User?.sports);
                    }
                }
            }
            catch (ArgumentNullException e)
            {
                FirebaseCrashlytics.Instance.RecordException(new Throwable("CheckUserMetaData: " + e.Message));
            }
        }
        
        /// <summary>
        /// The network call runs on a thread-pool task so the pause is not held up, while the name
        /// is also stored locally. The cast of the cached id expects a signed-in user to be cached.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            Task.Run(() => {
                UpdateUserSettings(SAONewsLetter.Checked, sportBookOffers.Checked, (int)DataManager.Manager.thisUser.data.results.id, fullNameField.Text);
            });

            Preferences.Set("FULL_NAME_KEY", fullNameField.Text);
        }

        /// <summary>
        /// Every premium sport gets its INTERESTED_IN_PREFIX_ flag set to whether its hashtag is in
        /// the list, so a sport missing from the list is switched off. Hashtags that match no
        /// premium sport are ignored.
        /// </summary>
        public void SyncSportsWithSite(List<string> subscribedSports)
        {
            foreach(var sport in DataManager.Manager.SAOPremiumSports)
            {
                if (subscribedSports.Contains(sport.Hashtag)){
                    Preferences.Set("INTERESTED_IN_PREFIX_"+sport.Hashtag, true);
                }else
                {
                    Preferences.Set("INTERESTED_IN_PREFIX_" + sport.Hashtag, false);
                }
            }
        }

        /// <summary>
        /// Inverse of SyncSportsWithSite: collects, in premium-list order, the hashtags whose flag
        /// is true; an absent flag counts as false.
        /// </summary>
        private List<string> GetSubscribedSports()
        {
            var subbedSports = new List<string>();
            foreach (var sport in DataManager.Manager.SAOPremiumSports)
            {
                bool isFavorited = Preferences.Get("INTERESTED_IN_PREFIX_" + sport.Hashtag, false);
                if (isFavorited)
                {
                    subbedSports.Add(sport.Hashtag);
                }
            }

            return subbedSports;
        }

        /// <summary>
        /// Sends the request and blocks until the reply arrives; the only caller here runs it on a
        /// background task. The body has a name field and a metadata field whose value is itself a
        /// JSON string: for newsletter true and offers false, email_subs is ["Newsletter"], and
        /// sports comes from GetSubscribedSports.
        /// </summary>
        public void UpdateUserSettings(bool newsletter, bool offers,int user_id,string name)
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(ServerAddress.Map("https://api.sportsdata.example/users/")+user_id+"?key=YOUR_API_KEY");
            httpWebRequest.ContentType = "application/json";
            httpWebRequest.Method = "POST";

            var meta = new UserMetaData();
            meta.User = new UserMetaDataUser();
            meta.User.email_subs = new List<string>();
            meta.User.sports = GetSubscribedSports();

            if (newsletter)
            {
                meta.User.email_subs.Add("Newsletter");
            }

            if (offers)
            {
                meta.User.email_subs.Add("Offers");
            }

            var metaJson = JsonConvert.SerializeObject(new { User = meta.User }, Utils.DefaultSerializerSettings);
            // Rewrites each lowercase "user" in the serialized text as "User", so the key is sent
            // as User whatever casing the serializer settings produced.
            metaJson = metaJson.Replace("user","User");

            using (var streamWriter = new System.IO.StreamWriter(httpWebRequest.GetRequestStream()))
            {
                var json = JsonConvert.SerializeObject(new { name = name, metadata = metaJson }, Utils.DefaultSerializerSettings);
                streamWriter.Write(json);
                streamWriter.Flush();
                streamWriter.Close();

            }

            try
            {
                // On success, the reply parsed as a full user object replaces the cached user; on
                // any failure, the cached user stays as it was.
                using(var streamReader = new System.IO.StreamReader(((HttpWebResponse)httpWebRequest.GetResponse()).GetResponseStream()))
                {
                    DataManager.Manager.thisUser = JsonConvert.DeserializeObject<UserObject>(streamReader.ReadToEnd(), Utils.DefaultSerializerSettings);
                }
            }
            catch (System.Exception)
            {
            }
        }
    }

    /// <summary>
    /// Row count and row contents both come from DataManager's premium sport list at binding time;
    /// with no manager or no list, there are no rows.
    /// </summary>
    public class SportChecklistAdapter:AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as SportsCheckListViewHolder;
            if (viewHolder == null) return;

            var sport = DataManager.Manager?.SAOPremiumSports?[position];
            
            viewHolder.BindView(sport);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            return new SportsCheckListViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.sports_checklist_item,parent,false));
        }

        public override int ItemCount => DataManager.Manager?.SAOPremiumSports?.Count ?? 0;

    }

    public class SportsCheckListViewHolder : RecyclerView.ViewHolder
    {
        private CheckBox checkBox;
        private EventHandler<CompoundButton.CheckedChangeEventArgs> checkedChangeHandler;

        public SportsCheckListViewHolder(View itemView) : base(itemView)
        {
            checkBox = itemView.FindViewById<CheckBox>(Resource.Id.sportsChecklistItemCheckbox);
        }

        /// <summary>
        /// Recycled holders are rebound to other sports, so the previous handler is removed first;
        /// otherwise toggling the row would also write the flag of the sport it showed before. The
        /// new handler is attached before Checked is set, so restoring the saved state only writes
        /// back the value just read.
        /// </summary>
        public void BindView(ISport sport)
        {
            checkBox.Text = sport.Hashtag;
            if (checkedChangeHandler != null)
                checkBox.CheckedChange -= checkedChangeHandler;
            checkedChangeHandler = (object sender, CompoundButton.CheckedChangeEventArgs args) =>
            {
                Preferences.Set("INTERESTED_IN_PREFIX_" + sport.Hashtag, args.IsChecked);
            };
            checkBox.CheckedChange += checkedChangeHandler;

            var isChecked = Preferences.Get("INTERESTED_IN_PREFIX_"+sport.Hashtag, false);
            checkBox.Checked = isChecked;
        }
    }
}
