/*
 * Hosts the golf leaderboard screen and wires it to a GolfViewModel. Once views exist the fragment
 * starts GetGames on a background thread, and it observes golfProps only while resumed. Each list
 * it receives goes to the adapter together with the view model's books and tournament name.
 * Tapping the prop label opens a sheet listing every category in allGolfProps; choosing one asks
 * the view model to show that category and updates the label. Tapping a golfer row reaches
 * OnShowCard through the adapter's listener interface and opens GolfPropBottomSheet.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Google.Android.Material.BottomSheet;
using Orientation = Android.Widget.Orientation;
using JallaTra.Core.Data;
using View = Android.Views.View;
using Android.Graphics;

namespace VelriDor.Android.Classes.UI.Games
{
    public class GolfScoresFragment : Fragment, IObserver, GolfScoresAdapter.IShowGolfOddsListener, View.IOnClickListener
    {
        private GolfViewModel viewModel;
        private ISport mSport;
        private RecyclerView recyclerView;
        private GolfScoresAdapter adapter;
        private TextView propType;
        private TextView tournament;

        public static GolfScoresFragment NewInstance(ISport sport)
        {
            var frag = new GolfScoresFragment { mSport = sport };
            return frag;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            HasOptionsMenu = true;
            // ViewModelProvider returns the same view model when the fragment is recreated. The
            // sport is pushed into it when NewInstance supplied one, and read back from it when
            // the fragment was recreated without one.
            viewModel = new ViewModelProvider(this).Get(Java.Lang.Class.FromType(typeof(GolfViewModel))) as GolfViewModel;
            if (viewModel == null)
            {
                return;
            }
            if (mSport != null)
            {
                viewModel.sport = mSport;
            }
            else
            {
                mSport = viewModel.sport;
            }
            viewModel.SetSortType();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_nba_scores, container, false);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recycler_view);
            propType = view.FindViewById<TextView>(Resource.Id.propType);
            tournament = view.FindViewById<TextView>(Resource.Id.tournament);
            adapter = new GolfScoresAdapter(Activity, mSport, this);
            recyclerView?.SetLayoutManager(new LinearLayoutManager(Activity));
            recyclerView?.AddItemDecoration(new DividerItemDecoration(Activity, (int)Orientation.Vertical));
            recyclerView?.SetAdapter(adapter);
            // GetGames runs off the UI thread, and its results reach the screen only through the
            // golfProps observer registered in OnResume.
            Task.Run(viewModel.GetGames);
        }

        /// <summary>
        /// With no argument the label uses the first key of allGolfProps in enumeration order,
        /// which requires at least one entry. For example, keys "A" then "B" give "Prop: A".
        /// </summary>
        private void SetPropType(string propCategory = null)
        {
            if (propCategory == null)
            {
                propCategory = viewModel.allGolfProps.ToList()[0].Key;
            }
            propType.Text = "Prop: " + propCategory;
        }

        public override void OnResume()
        {
            base.OnResume();


            // Registering in OnResume and removing in OnPause keeps the two calls paired. Resuming
            // again therefore never stacks a second observer, and no updates arrive while the
            // fragment is paused.
            viewModel.golfProps.Observe(this, this);
            propType.SetOnClickListener(this);
        }

        public override void OnPause()
        {
            base.OnPause();
            viewModel.golfProps.RemoveObserver(this);
            propType.SetOnClickListener(null);
        }

        public void OnChanged(Java.Lang.Object p0)
        {
            // Values of any other type are ignored.
            if (p0 is JavaList<SAOGolfOddsObject> arrayList)
            {
                // Only an empty label gets the default category, so a category the user picked
                // earlier is not replaced when new data arrives.
                if (string.IsNullOrEmpty(propType.Text))
                {
                    SetPropType();
                }

                adapter.SetGolfProps(arrayList.ToList(), viewModel.golfBooks);
                tournament.Text = viewModel?.tournamentName ?? "";
            }

        }


        public void OnShowCard(SAOGolfOddsObject saoGolfOdds, Dictionary<string, SAOBookObject> golfBooks)

        {
            GolfPropBottomSheet.NewInstance(saoGolfOdds, golfBooks).Show(ChildFragmentManager, "ODDS_BOTTOM_SHEET");
        }

        private void ShowPropSelectBottomSheet()
        {
            var fragBottomDialog = new BottomSheetDialog(Activity);
            fragBottomDialog.SetContentView(Resource.Layout.fragment_bottomsheet_layout);

            var propsHolder = fragBottomDialog.FindViewById<LinearLayout>(Resource.Id.propsHolder);


            // With no categories the method returns before Show, so the dialog built above is
            // never displayed.
            if (viewModel.allGolfProps == null)
            {
                return;
            }
            var golfProps = viewModel.allGolfProps.ToList();

            foreach (var property in golfProps)
            {
                var lp = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                var txtView = new TextView(Activity) { Gravity = GravityFlags.Center };
                txtView.SetTextColor(Color.ParseColor("#E9802B"));
                txtView.Text = property.Key;
                txtView.SetPadding(0, 50, 0, 50);
                // Each handler captures its own loop variable, so tapping a row applies that row's
                // key, then closes the sheet and relabels.
                txtView.Click += (sender, args) =>
                {
                    viewModel.ShowGolfProps(property.Key);
                    fragBottomDialog.Dismiss();
                    SetPropType(property.Key);
                };
                propsHolder?.AddView(txtView);
                txtView.LayoutParameters = lp;

            }


            fragBottomDialog.Show();
        }

        public void OnClick(View v)
        {
            ShowPropSelectBottomSheet();
        }
    }
}
