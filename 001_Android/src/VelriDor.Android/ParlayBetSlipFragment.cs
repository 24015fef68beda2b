/*
 * Shows the parlay bet slip kept in an activity-scoped ParlayViewModel, so this fragment sees the
 * same selected markets as the other parlay screens. It observes the view model's betSlipData only
 * between OnResume and OnPause, and on each change it rereads the selected markets to refresh the
 * list, the leg count and the summary texts. Clicks are routed through one OnClick by view Tag,
 * either clearing the bets, opening an add-to-betslip URL built from the legs, or sharing a
 * screenshot of the slip with a link built by getFanduelMarkets.
 */
using System;
using System.IO;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Views;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.BottomSheet;
using JallaTra.Core.Models;
using Rect = Android.Graphics.Rect;
using Android.Util;
using Android.Widget;
using Android.App;
using static VelriDor.Android.EventLogger;
using Xamarin.Essentials;

namespace VelriDor.Android
{
    public class ParlayBetSlipFragment : AndroidX.Fragment.App.Fragment, IObserver, ParlayMarketsFragment.IParlayOddsSelected, global::Android.Views.View.IOnClickListener
    {
        /// <summary>
        /// Query parameter appended last to the export URL, after the per-leg parameters and their
        /// trailing "&amp;".
        /// </summary>
        private readonly string shareBet = "shareBetId=10014_-443033149";
        private ParlayViewModel viewModel;
        private RecyclerView recyclerView;
        private ParlaySuggestionsAdapter adapter;
        private TextView simulationSummary;
        private TextView estimatedValue;
        private TextView propCount;
        private LinearLayout enterBetButton;
        private TextView clear;
        private TextView shareButton;
        private ConstraintLayout bottomSheet;
        /// <summary>
        /// Not read anywhere in this class.
        /// </summary>
        static readonly string[] storagePermissions = { global::Android.Manifest.Permission.WriteExternalStorage, global::Android.Manifest.Permission.ReadExternalStorage };

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Scoping the provider to RequireActivity returns the activity's single
            // ParlayViewModel instance, so selections made in sibling fragments appear here.
            viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(ParlayViewModel))) as ParlayViewModel;
        }

        public override global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            return inflater.Inflate(SharedParlayIQ.Resource.Layout.fragment_parlay_bet_slip, container, false);
        }

        public override void OnViewCreated(global::Android.Views.View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            recyclerView = view.FindViewById<RecyclerView>(SharedParlayIQ.Resource.Id.recycler);
            simulationSummary = view.FindViewById<TextView>(SharedParlayIQ.Resource.Id.simulation_summary);
            estimatedValue = view.FindViewById<TextView>(SharedParlayIQ.Resource.Id.estimated_value);
            propCount = view.FindViewById<TextView>(SharedParlayIQ.Resource.Id.prop_count);
            enterBetButton = view.FindViewById<LinearLayout>(SharedParlayIQ.Resource.Id.enter_bet_button);
            shareButton = view.FindViewById<TextView>(SharedParlayIQ.Resource.Id.share);
            clear = view.FindViewById<TextView>(SharedParlayIQ.Resource.Id.clear);
            bottomSheet = view.FindViewById<ConstraintLayout>(SharedParlayIQ.Resource.Id.bottom_sheet);

            clear.SetOnClickListener(this);
            enterBetButton.SetOnClickListener(this);
            shareButton.SetOnClickListener(this);

            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));
            adapter = new ParlaySuggestionsAdapter(Activity, this, null, true, true);
            recyclerView.SetAdapter(adapter);
            // The same selected list is passed as both of the first two arguments, and the list is
            // drawn once here, before any change notification arrives.
            adapter.SetData(viewModel.selectedParlayMarkets, viewModel.selectedParlayMarkets, null);
        }

        public override void OnResume()
        {
            base.OnResume();

            // Registering in OnResume and removing in OnPause keeps updates to resumed time;
            // Observe with this fragment as owner also ties the registration to its lifecycle.
            viewModel!.betSlipData.Observe(this, this);
            // Share is shown only when at least one leg is selected; a null list or a list of zero
            // legs hides it.
            SetupCTAButtons();
        }

        private void SetupCTAButtons()
        {
            if (viewModel?.selectedParlayMarkets != null && viewModel?.selectedParlayMarkets?.Count > 0)
            {
                shareButton.Visibility = ViewStates.Visible;
            }
            else
            {
                shareButton.Visibility = ViewStates.Gone;
            }
            enterBetButton.Visibility = Preferences.Get(Keys.IS_USER_IN_LEGAL_STATE, false) ? ViewStates.Gone : ViewStates.Gone;
        }

        public override void OnPause()
        {
            base.OnPause();
            viewModel.betSlipData.RemoveObserver(this);
        }

        /// <summary>
        /// p0 is ignored; every refresh rereads viewModel.selectedParlayMarkets, so any betSlipData
        /// change redraws the whole slip.
        /// </summary>
        public void OnChanged(Java.Lang.Object p0)
        {
            adapter.SetData(viewModel.selectedParlayMarkets, viewModel.selectedParlayMarkets, null);

            propCount.Text = viewModel.selectedParlayMarkets.Count.ToString();

            // Must run before the two SetText calls below, which read betSlipPercent and
            // betSlipImplied after this call fills them.
            viewModel.setupBetslipText(null, null);

            simulationSummary.SetText(viewModel.betSlipPercent, TextView.BufferType.Spannable);
            estimatedValue.SetText(viewModel.betSlipImplied, TextView.BufferType.Spannable);

            // Recomputed here so the share button appears or disappears as legs are added or
            // removed while the screen is open.
            SetupCTAButtons();
        }

        /// <summary>
        /// Does nothing for a null or empty selection; otherwise opens the URL in an external app
        /// via ActionView, with NewTask added to the intent.
        /// </summary>
        private void exportBetslip()
        {
            if (viewModel.selectedParlayMarkets != null && viewModel.selectedParlayMarkets.Count > 0)
            {
                var url =
                    @"https://account.sportsbook.fanduel.com/sportsbook/addToBetslip?";
                for (var i = 0; i < viewModel.selectedParlayMarkets.Count; i++)
                {
                    var item = viewModel.selectedParlayMarkets[i];

                    var selectionID = "";

                    // Each leg's side picks which id in odds.meta to send; a side other than these
                    // four leaves selectionID empty, so the pair is still emitted with an empty
                    // selectionId.
                    if (item.side.Equals("over"))
                    {
                        selectionID = item.odds.meta.over;
                    }
                    else if (item.side.Equals("under"))
                    {
                        selectionID = item.odds.meta.under;
                    }
                    else if (item.side.Equals("away"))
                    {
                        selectionID = item.odds.meta.away;
                    }
                    else if (item.side.Equals("home"))
                    {
                        selectionID = item.odds.meta.home;
                    }

                    // Indexes come from the loop counter, so two legs give
                    // "marketId[0]=42.A&selectionId[0]=S0&marketId[1]=42.B&selectionId[1]=S1&",
                    // each ending in "&" so the next parameter can follow directly.
                    var urlPiece = $"marketId[{i}]=42.{item.odds.meta.xid}&" + $"selectionId[{i}]={selectionID}&";

                    url += urlPiece;
                }

                url += shareBet;

                var intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(url));
                intent.AddFlags(ActivityFlags.NewTask);
                StartActivity(intent);
            }
        }

        private void ShareBetSlip()
        {
            var url = "https://www.velridor.com/nfl/parlay?quickslip=true&";
            // A null result means no legs are selected, which takes the toast branch instead of
            // sharing.
            var markets = getFanduelMarkets();

            if (markets != null)
            {
                var hash = "shareBetId=10019_-443033149";
                url = url + markets + hash;

                Log.Debug(Class.SimpleName, "Betslip share URL: " + url);

                // Captures the fragment's current root view, so the image shows the slip exactly
                // as displayed at the moment of the click.
                var screenshot = TakeScreenshot(View);
                var uri = GetScreenShotUri(screenshot);

                var shareString = "I built this parlay with #ParlayIQ and bet it on #FanDuel. Check it out! " + url;
                var shareIntent = new Intent(Intent.ActionSend);

                // The image stream and the text with the link are attached only when the package
                // name resolves; otherwise the send intent goes out with neither.
                if (Context?.ApplicationContext?.PackageName != null)
                {
                    shareIntent.SetDataAndType(uri, "image/jpeg");
                    shareIntent.PutExtra(Intent.ExtraStream, uri);
                    shareIntent.PutExtra(Intent.ExtraText, shareString);
                }


                StartActivity(shareIntent);
            }
            else
            {
                Toast.MakeText(Activity, "You must add at least 1 bet to your betslip before sharing", ToastLength.Short)?.Show();
            }
        }

        /// <summary>
        /// Writes the bitmap to cache/images/image.png, replacing the previous share image because
        /// FileMode.Create truncates it, then returns a content URI for that file.
        /// </summary>
        private global::Android.Net.Uri GetScreenShotUri(Bitmap screenshot)
        {
            try
            {
                var cachePath = new Java.IO.File(Context.CacheDir, "images");
                // Mkdirs creates the images folder on first use and has no effect once it exists.
                cachePath.Mkdirs();
                using (var stream = new FileStream($"{cachePath}/image.png", FileMode.Create))
                {
                    screenshot.Compress(Bitmap.CompressFormat.Png, 100, stream);
                }
            }
            catch (Java.IO.IOException e)
            {
                e.PrintStackTrace();
            }

            var imagePath = new Java.IO.File(new Java.IO.File(Context.CacheDir, "images"), "image.png");
            // The authority is the package name plus ".provider", so it must match a FileProvider
            // declared in the manifest, or GetUriForFile throws.
            return FileProvider.GetUriForFile(Context, $"{Activity.PackageName}.provider", imagePath);
        }

        private Bitmap TakeScreenshot(global::Android.Views.View view)
        {
            // The view must already be laid out; a zero width or height makes CreateBitmap throw.
            var bitmap = Bitmap.CreateBitmap(view.Width, view.Height, Bitmap.Config.Argb8888);
            var canvas = new Canvas(bitmap);
            // Draw renders the view tree into the bitmap off screen, using its current state.
            view.Draw(canvas);
            return bitmap;
        }

        private string getFanduelMarkets()
        {
            // Starting from null works because C# string concatenation treats null as empty, so
            // the first append yields just the first piece.
            string markets = null;
            if (viewModel.selectedParlayMarkets != null && viewModel.selectedParlayMarkets.Count > 0)
            {
                for (var i = 0; i < viewModel.selectedParlayMarkets.Count; i++)
                {
                    var item = viewModel.selectedParlayMarkets[i];

                    var selectionID = "";

                    if (item.side.Equals("over"))
                    {
                        selectionID = item.odds.meta.over;
                    }
                    else if (item.side.Equals("under"))
                    {
                        selectionID = item.odds.meta.under;
                    }
                    else if (item.side.Equals("away"))
                    {
                        selectionID = item.odds.meta.away;
                    }
                    else if (item.side.Equals("home"))
                    {
                        selectionID = item.odds.meta.home;
                    }

                    // Builds the same per-leg pieces as exportBetslip, so both URLs list legs in
                    // the same order and format.
                    var urlPiece = $"marketId[{i}]=42" + $".{item.odds.meta.xid}&" + $"selectionId[{i}]={selectionID}&";

                    markets += urlPiece;
                }

                return markets;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Forwards selection changes to the shared view model, which then updates betSlipData and
        /// triggers OnChanged.
        /// </summary>
        public void PropsSelected(SAOParlayMarket zenvovioParlayMarket)
        {
            viewModel.PropSelected(zenvovioParlayMarket);
        }

        public void RemovePropToParlayBet()
        {
        }

        public void OnClick(global::Android.Views.View v)
        {
            // Dispatch is on the clicked view's Tag text, not its id; a null view, a null tag or
            // an unmatched tag does nothing.
            switch (v?.Tag?.ToString())
            {
                case "clear":
                    viewModel.ClearBets();
                    break;
                case "export":
                    Logger.logEvent("ExportClicked");
                    exportBetslip();
                    break;
                case "share":
                    // The event name embeds the current preferred sport's hashtag, read from
                    // DataManager when the click happens.
                    Logger.logEvent($"ShareBetClick/{DataManager.Manager.PreferredSport.Hashtag}");
                    ShareBetSlip();
                    break;
            }
        }

        private class BetSlipSheetCallBack : BottomSheetBehavior.BottomSheetCallback
        {
            private readonly Activity activity;

            public BetSlipSheetCallBack(Activity activity)
            {
                this.activity = activity;
            }

            public override void OnSlide(global::Android.Views.View bottomSheet, float newState)
            {
            }

            public override void OnStateChanged(global::Android.Views.View view, int state)
            {
            }
        }
    }
}
