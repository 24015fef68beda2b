/*
 * Shows one sport's teams in a two-column grid and filters them on search. The list comes from a
 * TeamPreferenceViewModel scoped to this fragment. OnViewCreated loads it in the background and
 * fills the adapter, and later sorted or filtered lists posted to displayTeams arrive through
 * OnChanged. Search text reaches this page through OnSearchQuery.
 */
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Data;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Account.TeamPreferences
{
    public class TeamPreferenceFragment : Fragment, IObserver, ISearchListener
    {
        private ITeamSelectedListener teamSelectedListener;
        private ISport sport;
        private RecyclerView recycler;
        private TeamPreferenceViewModel viewModel;
        private TeamPreferenceAdapter adapter;

        /// <summary>
        /// The sport and listener are assigned straight to fields, not stored in fragment
        /// arguments.
        /// </summary>
        public static TeamPreferenceFragment NewInstance(ISport sport, ITeamSelectedListener teamSelectedListener)
            => new TeamPreferenceFragment { sport = sport, teamSelectedListener = teamSelectedListener };

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            viewModel = new ViewModelProvider(this).Get(Java.Lang.Class.FromType(typeof(TeamPreferenceViewModel))) as TeamPreferenceViewModel;
        }

        public override View? OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_account_team_preference, container, false);
        }

        public override async void OnViewCreated(View view, Bundle? savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            recycler = view.FindViewById<RecyclerView>(Resource.Id.team_preference_list);

            // GetData blocks until its data call returns, so it runs on a thread pool task. The
            // rest of this method continues after that task completes and reads the list GetData
            // stored.
            await Task.Run(() => { viewModel.GetData(sport.Hashtag.ToLower()); });
            
            var teams = viewModel.teams;
            
            adapter = new TeamPreferenceAdapter(Activity, sport.Hashtag.ToLower(), teamSelectedListener);
            var layoutManager = new GridLayoutManager(Activity, 2);
            recycler.SetAdapter(adapter);
            recycler.SetLayoutManager(layoutManager);
            // The first fill uses viewModel.teams in its stored order. A city-sorted list posted
            // by GetData replaces it only if that list reaches OnChanged after the adapter exists.
            adapter.SetData(teams);
            
        }

        public override void OnResume()
        {
            base.OnResume();
            viewModel.displayTeams.Observe(this, this);
        }

        public void OnChanged(Java.Lang.Object value)
        {
            // Values that arrive before OnViewCreated has created the adapter are ignored.
            if (value is TeamPreferenceViewModel.DisplayTeams teams)
                if(adapter != null)
                    adapter.SetData(teams.displayTeams);
        }

        public void OnSearchQuery(string query)
        {
            // Lowercases the query because FilterTeams compares it against lowercased team fields;
            // the result comes back through displayTeams and OnChanged.
            viewModel.FilterTeams(query.ToLower());
        }
    }
}
