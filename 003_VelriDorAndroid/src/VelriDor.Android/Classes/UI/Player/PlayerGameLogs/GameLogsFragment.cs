/*
 * Lists a player's game logs as one-line text rows. OnCreate takes the PlayerProfileViewModel
 * owned by the parent fragment, and OnViewCreated attaches the adapter. While the fragment is
 * resumed, any change to the view model's odds or team data reloads the whole gameLogs list;
 * OnPause drops both observers.
 */
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace VelriDor.Android.Classes.UI.Player.PlayerGameLogs
{
    public class GameLogsFragment : Fragment, IObserver
    {
        private PlayerProfileViewModel viewModel;
        private RecyclerView recycler;
        private readonly GameLogsAdapter adapter = new GameLogsAdapter();

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Scoped to ParentFragment, so this fragment shares the parent's instance; the as-cast
            // leaves viewModel null on a type mismatch, which each later use tolerates.
            viewModel = new ViewModelProvider(ParentFragment).Get(Java.Lang.Class.FromType(typeof(PlayerProfileViewModel))) as PlayerProfileViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) =>
            inflater.Inflate(Resource.Layout.fragment_list, container, false);

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            recycler = view.FindViewById<RecyclerView>(Resource.Id.baseRecycler);
            recycler.SetLayoutManager(new LinearLayoutManager(Activity));
            recycler.SetAdapter(adapter);
        }

        public override void OnResume()
        {
            base.OnResume();
            viewModel?.oddsData.Observe(this, this);
            viewModel?.teamData.Observe(this, this);
            // Fills the rows on resume even if neither observed value changes.
            adapter.SetLogs(viewModel?.gameLogs);
        }

        public override void OnPause()
        {
            base.OnPause();
            viewModel?.oddsData.RemoveObserver(this);
            viewModel?.teamData.RemoveObserver(this);
        }

        /// <summary>
        /// The delivered value is ignored; the full list is read again from the view model.
        /// </summary>
        public void OnChanged(Java.Lang.Object p0) => adapter.SetLogs(viewModel?.gameLogs);

        private class GameLogsAdapter : RecyclerView.Adapter
        {
            private List<Gamelog> logs = new List<Gamelog>();

            public void SetLogs(List<Gamelog> fresh)
            {
                // Copies the list, so later edits to the view model's list reach the rows only on
                // the next SetLogs; null gives an empty list.
                logs = fresh?.ToList() ?? new List<Gamelog>();
                NotifyDataSetChanged();
            }

            public override int ItemCount => logs.Count;

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType) =>
                new LogViewHolder(new TextView(parent.Context));

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var log = logs[position];
                var game = log._id;
                // A home game on 10/3 against ABC with result W 21-14 reads "10/3 vs ABC W 21-14",
                // and an away game uses @. Trim drops the trailing space of an empty result.
                var line = game == null ? "" : $"{game.date:M/d} {(game.home ? "vs" : "@")} {game.opponent} {game.result}".Trim();
                // Stats pts 12 and reb 5 give "PTS 12 · REB 5", in the collection's order; with no
                // stats the row is the game line alone.
                var stats = log.stats == null ? "" : string.Join(" · ", log.stats.Select(s => $"{s.Key.ToUpper()} {s.Value}"));
                ((TextView)holder.ItemView).Text = string.IsNullOrEmpty(stats) ? line : line + " · " + stats;
            }
        }

        private class LogViewHolder : RecyclerView.ViewHolder
        {
            public LogViewHolder(View itemView) : base(itemView) { }
        }
    }
}
