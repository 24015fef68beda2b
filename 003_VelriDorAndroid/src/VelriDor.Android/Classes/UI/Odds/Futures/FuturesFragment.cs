/*
 * Shows futures odds for one sport and lets the user switch between futures categories. The sport
 * is passed through NewInstance and handed to a FuturesViewModel in OnCreate. OnViewCreated sets
 * up the list and runs the view model's GetData on a worker thread while the activity's progress
 * bar is shown. Results arrive through the view model's live data, which is observed only between
 * OnResume and OnPause, and OnChanged gives the selected category's odds to the adapter. Tapping
 * the category label opens a sheet of category keys, and picking one calls FilterFutures, which
 * posts to the same live data.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Threading.Tasks;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.BottomSheet;
using JallaTra.Core.Models;
using AndroidX.Fragment.App;
using JallaTra.Core.Data;
using Android.App;


namespace VelriDor.Android.Classes.UI.Odds.Futures {
    public class FuturesFragment : AndroidX.Fragment.App.Fragment, IObserver, FuturesAdapter.IShowFuturesOddsListener, View.IOnClickListener {
        private FuturesViewModel viewModel = null!;
        private ISport? mSport = null;
        private RecyclerView? recyclerView = null!;
        private FuturesAdapter? adapter = null!;
        private TextView? propType = null!;
        private TextView? tournament = null!;
        private TextView? playerLabel = null!;

        private ProgressBar? progressBar = null!;

        /// <summary>
        /// The sport is kept in a field, not in the fragment's arguments; when it is null, GetData
        /// returns without loading anything.
        /// </summary>
        public static FuturesFragment NewInstance(ISport sport) {
            return new FuturesFragment {mSport = sport};
        }

        public override void OnCreate(Bundle? savedInstanceState) {
            base.OnCreate(savedInstanceState);
            HasOptionsMenu = true;
            // The provider is scoped to this fragment, so the same view model survives
            // configuration changes; its sport is overwritten on each OnCreate.
            viewModel = new ViewModelProvider(this).Get(Java.Lang.Class.FromType(typeof(FuturesViewModel))) as FuturesViewModel;
            if (viewModel!= null){
                viewModel.sport = this.mSport;
            }
            
        }
        
        public override View OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)  {
            return inflater.Inflate(Resource.Layout.fragment_futures, container!, false)!;;
        }
        
        public override async void OnViewCreated(View view, Bundle? savedInstanceState) {
            base.OnViewCreated(view, savedInstanceState);
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.rvOdds)!;
            propType = view.FindViewById<TextView>(Resource.Id.propType)!;
            tournament = view.FindViewById<TextView>(Resource.Id.tournamentName)!;
            playerLabel = view.FindViewById<TextView>(Resource.Id.playerTag)!;

            // The progress bar is looked up in the activity's view hierarchy, not this fragment's
            // layout, so it may be null and each use checks for that.
            progressBar = Activity!.FindViewById<ProgressBar>(Resource.Id.progressbar);
            adapter = new FuturesAdapter(Activity!, this) {
            };
            recyclerView?.SetLayoutManager(new LinearLayoutManager(Activity));
            
            recyclerView?.AddItemDecoration(new DividerItemDecoration(Activity!, DividerItemDecoration.Vertical));
            recyclerView?.SetAdapter(adapter);

            if (viewModel == null) return;

            if (progressBar != null) {
                progressBar.Visibility = ViewStates.Visible;
            }

            // GetData blocks on its own tasks, so it runs on a worker thread. The await resumes on
            // the UI thread to hide the bar, and the data itself comes back through live data, not
            // through this call.
            await Task.Run(delegate {
                viewModel?.GetData();
            });
            if (progressBar != null) {
                progressBar.Visibility = ViewStates.Gone;
            }
        }

        public override void OnResume() {
            base.OnResume();
            // Observing only while resumed limits redraws to the visible screen; live data hands
            // its latest value to an observer when it is added, so coming back redraws from the
            // last posted wrapper.
            viewModel?.futuresLiveData.Observe(this, this);
            propType.SetOnClickListener(this);
        }

        public override void OnPause() {
            base.OnPause();
            viewModel?.futuresLiveData.RemoveObserver(this);
            propType.SetOnClickListener(null);
        }

        /// <summary>
        /// A value of 0 marks a moneyline outcome and anything else a total, the same rule the
        /// compare adapter and view holder use: value 0 gives "moneyline", value 2.5 gives "total".
        /// </summary>
        public void OnShowCard(SAOOdds saoGolfOdds, List<SAOBookObject> golfBooks, SAOGame game) {
            string type = "total";
            if (saoGolfOdds.value == 0) {
                type = "moneyline";
            }

            FuturesBottomSheetFragment.NewInstance(saoGolfOdds, golfBooks, type).Show(ChildFragmentManager, "ODDS_BOTTOM_SHEET");
        }
        public void ShowPropCategoriesSheet() {
            // Each call builds a fresh dialog, with a gray divider one pixel high placed above
            // each category row.
            var sheetDialog = new BottomSheetDialog(Activity!);
            sheetDialog.SetContentView(Resource.Layout.sportsbooks_bottom_sheet);
            var propsList = sheetDialog?.FindViewById<LinearLayout>(Resource.Id.sheetLinearLayout);
            var props = viewModel?.GetFutureCategories();

            foreach (var propType in props) {
                var viewParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 1);
                var grayView = new View(Activity!) {
                    LayoutParameters = viewParams
                };
                grayView.SetBackgroundColor(Color.Gray);
                propsList?.AddView(grayView);

                var btnParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent) {
                    Gravity = GravityFlags.Center
                };
                var btnView = new TextView(Activity!) {
                    Text = propType.ToUpper(), LayoutParameters = btnParams, Gravity = GravityFlags.Center
                };
                btnView.SetTextSize(ComplexUnitType.Sp, 16f);
                btnView.SetTextColor(Color.Black);
                var dp = Utils.ConvertDpToPx(Activity!, 16f);
                btnView.SetPadding(0, (int)dp, 0, (int)dp);
                // The lambda captures the loop's category string, which shadows the field, so
                // this.propType is the label. The label first shows the raw key; FilterFutures
                // then posts a wrapper, and OnChanged rewrites the label as "Bet Type: " plus the
                // key in upper case.
                btnView.Click += delegate(object? sender, EventArgs args) {
                    this.propType.Text = propType;
                    viewModel?.FilterFutures(propType);
                    sheetDialog.Dismiss();
                };
                propsList?.AddView(btnView);
            }
            sheetDialog?.Show();
        }
        
        /// <summary>
        /// Only FuturesWrapper values are handled, and nothing is drawn until the view model has
        /// selected a category.
        /// </summary>
        public void OnChanged(Java.Lang.Object? p0) {
            var wrapper = p0 as FuturesWrapper;
            if (wrapper != null) {
                if (viewModel?.selectedFuturesCategory == null) {
                    return;
                }

                if (propType != null) {
                    propType.Text = "Bet Type: " + viewModel?.selectedFuturesCategory?.ToUpper();
                }
                
                var futuresOdds = wrapper.futures[viewModel.selectedFuturesCategory];
                if (futuresOdds != null) {
                    adapter?.SetFutures(futuresOdds, wrapper.books);
                    // The column header follows the first entry: no player means team futures and
                    // shows "TEAM", otherwise it shows "PLAYER".
                    if (futuresOdds[0]?.player == null) {
                        if (playerLabel != null) {
                            playerLabel.Text = "TEAM";
                        }
                    }
                    else {
                        if (playerLabel != null ) {
                            playerLabel.Text = "PLAYER";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the category label registers this listener, so any click opens the category sheet.
        /// </summary>
        public void OnClick(View? v) {
            ShowPropCategoriesSheet();
        }
    }
}
