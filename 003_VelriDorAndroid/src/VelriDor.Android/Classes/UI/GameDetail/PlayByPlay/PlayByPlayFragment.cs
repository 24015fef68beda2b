/*
 * Shows a game's play-by-play as a ViewPager2 with one page per key of a plays dictionary, and
 * renders individual play rows. PlayByPlayFragment takes the activity-scoped GameDetailViewModel
 * and observes its playsDictionary. On each change, and on every resume, it rebuilds the pager
 * adapter and the tab mediator, labelling tabs with ordinals. On pause it detaches the mediator
 * and clears the adapter, so each resume starts from a new one. PlaysAdapter feeds SAOPlay rows to
 * PlayItemView, which picks which views and text to show from DataManager's preferred sport Id.
 * PlayByPlayViewModel only holds two MutableLiveData fields that start with no value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Android.Material.Tabs;
using AndroidX.ViewPager2.Adapter;
using AndroidX.ViewPager2.Widget;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using Bumptech.Glide;
using JallaTra.Core.Data;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.GameDetail.PlayByPlay
{
    public class PlayByPlayFragment : Fragment, IObserver, Google.Android.Material.Tabs.TabLayoutMediator.ITabConfigurationStrategy
    {
        /// <summary>
        /// Obtained through ViewModelProvider(RequireActivity()), so fragments of the same activity
        /// share this instance.
        /// </summary>
        private GameDetailViewModel viewModel;
        private TextView homeTeam;
        private TextView awayTeam;
        private ViewPager2 viewPager;
        private PlayByPlayFragmentAdapter fragmentAdapter;
        private TabLayout tabLayout;
        /// <summary>
        /// A new mediator is created by every SetupViewPager call and detached in OnPause.
        /// </summary>
        private TabLayoutMediator tabMediator;

        public static PlayByPlayFragment NewInstance()
        {
            PlayByPlayFragment frag = new PlayByPlayFragment();
            return frag;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_plays, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Only looks up views here. The pager is built later, in OnResume or OnChanged, once
            // plays are available.
            homeTeam = view.FindViewById<TextView>(Resource.Id.plays_fragment_home_team);
            awayTeam = view.FindViewById<TextView>(Resource.Id.plays_fragment_away_team);
            viewPager = view.FindViewById<ViewPager2>(Resource.Id.plays_view_pager);
            tabLayout = view.FindViewById<Google.Android.Material.Tabs.TabLayout>(Resource.Id.plays_periods_tabs);
        }

        /// <summary>
        /// Observer callback for playsDictionary. Values of any other type are ignored. The Java
        /// dictionary is copied into a .NET Dictionary, and the whole pager is rebuilt on every
        /// change.
        /// </summary>
        public void OnChanged(Java.Lang.Object p0)
        {
            if (p0 is global::Android.Runtime.JavaDictionary<int, List<SAOPlay>> playsDictionary)
            {
                EventLogger.Logger.logEvent("play_by_play_fragment_adapter_updated", null, null);
                var normalized = playsDictionary.ToDictionary(
                    arg => arg.Key,
                    arg => arg.Value
                );

                SetupViewPager(normalized);
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // Uses this fragment as lifecycle owner, so updates arrive only while it is at least
            // started. Registering the same observer with the same owner on a later resume does
            // not add a second registration.
            viewModel?.playsDictionary.Observe(this, this);
            // The current value is applied directly because OnPause cleared the pager adapter. The
            // pager therefore has to be rebuilt on every resume, even when the data has not
            // changed.
            if (viewModel?.playsDictionary?.Value != null)
            {
                var normalized = (viewModel?.playsDictionary?.Value as global::Android.Runtime.JavaDictionary<int, List<SAOPlay>>)?.ToDictionary(
                    arg => arg.Key,
                    arg => arg.Value
                );

                if (normalized != null)
                {
                    SetupViewPager(normalized);
                }
            }
            // Team labels fall back to empty text while the game or its teams are not loaded.
            awayTeam.Text = viewModel?.game?.saoGame?.away?.hashtag ?? "";
            homeTeam.Text = viewModel?.game?.saoGame?.home?.hashtag ?? "";
        }

        public override void OnPause()
        {
            base.OnPause();
            // The pager stays without an adapter while paused. SetupViewPager creates a fresh
            // adapter and mediator on the next resume or data change.
            tabMediator?.Detach();
            viewPager.Adapter = null;
        }

        private void SetupViewPager(Dictionary<int, List<SAOPlay>> plays)
        {
            // Tab mode is reset to fixed on every call because the same TabLayout is reused; only
            // sport Id 2 switches it to scrollable.
            tabLayout.TabMode = TabLayout.ModeFixed;
            if (DataManager.Manager.PreferredSport.Id == 2L)
            {
                tabLayout.TabMode = TabLayout.ModeScrollable;
            }
            fragmentAdapter = new PlayByPlayFragmentAdapter(this);
            viewPager.Adapter = fragmentAdapter;
            // The two true arguments turn on auto refresh, so tabs follow adapter notifications,
            // and smooth scrolling on tab clicks. Tab text comes from OnConfigureTab. The mediator
            // is attached before the plays are set, so the NotifyDataSetChanged below makes it
            // create one tab per key.
            tabMediator = new TabLayoutMediator(tabLayout, viewPager, true, true, this);
            tabMediator.Attach();
            // The adapter gets its own copy of the dictionary rather than the caller's instance.
            fragmentAdapter.plays = plays.ToDictionary(
                 arg => arg.Key,
                 arg => arg.Value
             );
            fragmentAdapter.NotifyDataSetChanged();
            // For a game whose state is "live" in any letter case and that has more than one page,
            // the last tab is selected. With three keys, that is tab index 2.
            if (viewModel.game.saoGame.state?.ToLower() == "live" && plays.Count > 1)
            {
                tabLayout.SelectTab(tabLayout.GetTabAt(plays.Count - 1));
            }
        }

        public void OnConfigureTab(TabLayout.Tab tab, int position)
        {
            // Positions are 0-based, so the first tab gets Utils.GetOrdinal(1).
            tab.SetText(Utils.GetOrdinal(position + 1));
        }
    }

    /// <summary>
    /// The page count comes only from the dictionary's key count. Each page is a
    /// PlayByPlayChildFragment created with its 1-based position, not with the key or the plays
    /// themselves.
    /// </summary>
    public class PlayByPlayFragmentAdapter : FragmentStateAdapter
    {
        public Dictionary<int, List<SAOPlay>> plays;

        public PlayByPlayFragmentAdapter(Fragment fragment) : base(fragment)
        {

        }

        /// <summary>
        /// Zero while plays is null, so the pager shows no pages until SetupViewPager assigns the
        /// dictionary.
        /// </summary>
        public override int ItemCount => plays?.Keys.Count ?? 0;

        public override Fragment CreateFragment(int position)
        {
            PlayByPlayChildFragment frag = PlayByPlayChildFragment.NewInstance(position + 1);
            return frag;
        }
    }

    public class PlayByPlayViewModel : ViewModel
    {
        public MutableLiveData plays = new MutableLiveData();
        public MutableLiveData oddsGame = new MutableLiveData();
        public PlayByPlayViewModel()
        {

        }
    }

    /// <summary>
    /// One play row. BindView sets visibility, text, background and typeface by sport Id, and every
    /// change must be re-set on each bind because rows are recycled.
    /// </summary>
    public class PlayItemView : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder
    {
        private TextView summary;
        private TextView details;
        private TextView time;
        private ImageView logo;
        private TextView awayScore;
        private TextView homeScore;

        public PlayItemView(View itemView) : base(itemView)
        {
            summary = itemView.FindViewById<TextView>(Resource.Id.play_summary);
            details = itemView.FindViewById<TextView>(Resource.Id.play_details);
            logo = itemView.FindViewById<ImageView>(Resource.Id.team_logo);
            time = itemView.FindViewById<TextView>(Resource.Id.time_left);
            awayScore = itemView.FindViewById<TextView>(Resource.Id.away_score);
            homeScore = itemView.FindViewById<TextView>(Resource.Id.home_score);
        }
       public void BindView(SAOPlay currentPlay, SAOGame game)
{
    // The sport is read at bind time from the current preference, not from the play.
    var currentSport = DataManager.Manager.PreferredSport.Id;
            
            // A sport Id with no case here leaves the row exactly as its previous binding left it.
            switch (currentSport)
{
    case 1:
    case 7:
        {

            // For sport Ids 1 and 7, a play without a down is skipped. For example, down 3,
            // distance 7, territory T and yardline 25 give the summary "3rd & 7 at T 25".
            if (currentPlay?.status?.down == null) return;
            summary.Visibility = ViewStates.Visible;
            details.Visibility = ViewStates.Visible;
            summary.Text = getDown(currentPlay.status.down.Value) + " & " + currentPlay.status.distance + " at " + currentPlay.status.territory + " " + currentPlay.status.yardline;
            details.Text = "(" + currentPlay.status.state + ") " + currentPlay.description;
            break;
        }

    case 2:
        {
            // For sport Id 2, every path below sets the background, so a recycled row never keeps
            // another row's color.
            time.Visibility = ViewStates.Gone;
            logo.Visibility = ViewStates.Gone;
            awayScore.Visibility = ViewStates.Visible;
            homeScore.Visibility = ViewStates.Visible;
            details.Text = currentPlay.description;

            //set scores and background colors based on if play is pitcher or not
            if (AdapterPosition == 0 && IsPitcher(currentPlay))
            {
                // A pitcher play at adapter position 0 shows the two team hashtags in the score
                // columns. At any other position a pitcher play hides both score columns.
                ItemView.SetBackgroundResource(Resource.Color.start_pitcher_play_background);
                awayScore.Text = game?.away?.hashtag ?? "";
                homeScore.Text = game?.home?.hashtag ?? "";
            }
            else if (IsPitcher(currentPlay))
            {
                awayScore.Visibility = ViewStates.Gone;
                homeScore.Visibility = ViewStates.Gone;
                ItemView.SetBackgroundResource(Resource.Color.start_pitcher_play_background);
            }
            else
            {
                // Non-pitcher rows are white and show the play's score. A null score prints as
                // empty text.
                ItemView.SetBackgroundResource(global::Android.Resource.Color.White);
                awayScore.Text = $"{currentPlay.score?.away}";
                homeScore.Text = $"{currentPlay.score?.home}";
            }
            SetScoringPlayTypeface(currentPlay, game);
            break;
        }

    case 3:
    case 4:
    case 8:
        {
        // Sport Ids 3, 4 and 8 show all columns and load the team logo with Glide. A play with no
        // team passes an empty string to GameUtils.getLogoUri.
        time.Visibility = ViewStates.Visible;
        logo.Visibility = ViewStates.Visible;
        awayScore.Visibility = ViewStates.Visible;
        homeScore.Visibility = ViewStates.Visible;

        // Get team logo for each play
        var logoUri = GameUtils.getLogoUri(currentPlay?.team ?? "");
        Glide.With(logo.Context).Load(logoUri).Into(logo);

        time.Text = currentPlay.status.time;
        details.Text = currentPlay.description;
        awayScore.Text = $"{currentPlay.score?.away}";
        homeScore.Text = $"{currentPlay.score?.home}";
        SetScoringPlayTypeface(currentPlay, game);
        break;
        }
}
        }

        private void SetScoringPlayTypeface(SAOPlay play, SAOGame game)
        {
            //default
            awayScore.SetTypeface(null, global::Android.Graphics.TypefaceStyle.Normal);
            homeScore.SetTypeface(null, global::Android.Graphics.TypefaceStyle.Normal);
            details.SetTypeface(null, global::Android.Graphics.TypefaceStyle.Normal);

            // For sport Id 2, a play with no possession value keeps normal text even if it scored.
            if (DataManager.Manager.PreferredSport.Id == 2L)
            {
                if (play?.possession == null) return;
            }

            //no game to test against
            if (game == null)
            {
                // With no game, the scoring side cannot be matched, so only the details text is
                // bolded.
                if (!DidPlayResultInScoreChange(play))
                {
                    return;
                }

                details.SetTypeface(null, global::Android.Graphics.TypefaceStyle.Bold);
                return;
            }

            // The play's team is matched against the away hashtag, then the home hashtag. A team
            // that matches neither keeps all text normal.
            if (play.team?.Equals(game.away?.hashtag) == true)
            {
                if (DidPlayResultInScoreChange(play))
                {
                    awayScore.SetTypeface(null, global::Android.Graphics.TypefaceStyle.Bold);
                    details.SetTypeface(null, global::Android.Graphics.TypefaceStyle.Bold);
                }
            }
            else if (play.team?.Equals(game.home?.hashtag) == true)
            {
                if (DidPlayResultInScoreChange(play))
                {
                    homeScore.SetTypeface(null, global::Android.Graphics.TypefaceStyle.Bold);
                    details.SetTypeface(null, global::Android.Graphics.TypefaceStyle.Bold);
                }
            }
        }

        private static bool DidPlayResultInScoreChange(SAOPlay play)
        {
            // A play counts as scoring when any of runs, points or goals is above zero. For
            // example, runs 0, points 0 and goals 1 returns true.
            if (play == null) return false;

            if (play.runs > 0 ||
                play.points > 0 ||
                play.goals > 0)
            {
                return true;
            }
            return false;
        }

        private string getDown(long down)
        {
            // Any value outside 1–4 also shows "1st".
            switch (down)
            {
                case 1:
                    return "1st";
                case 2:
                    return "2nd";
                case 3:
                    return "3rd";
                case 4:
                    return "4th";
                default:
                    return "1st";
            }
        }

        public static bool IsPitcher(SAOPlay play)
        {
            // Pitcher rows are recognised only by a description that starts with the exact,
            // case-sensitive text "Pitcher:".
            return play?.description?.StartsWith("Pitcher:") == true;
        }
    }

    /// <summary>
    /// Feeds PlayItemView rows from a list of SAOPlay, in the reverse of the order given to
    /// SetPlays. oddsGame is passed to every bind so scoring plays can be matched to a team.
    /// </summary>
    public class PlaysAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter
    {
        private global::Android.App.Activity activity;
        private List<SAOPlay> plays = new List<SAOPlay>();
        public SAOGame oddsGame { get; set; }

        public PlaysAdapter(global::Android.App.Activity activity)
        {
            this.activity = activity;
        }

        public PlaysAdapter(global::Android.App.Activity activity, List<SAOPlay> saoPlays)
        {
            this.activity = activity;
            plays = saoPlays;
        }

        public void SetPlays(List<SAOPlay> freshPlays)
        {
            // Reverse works in place, so the caller's list is reordered and is then kept as the
            // adapter's list. For [p1,p2,p3], the rows show p3, p2, p1.
            freshPlays.Reverse();

            // diff plays and notify when only something changes
            var diffCallback = new PlaysDiffUtil(plays, freshPlays);
            // The diff is computed against the old list before it is replaced, and dispatched
            // afterwards, so rebinding reads the new list.
            var diffResult = AndroidX.RecyclerView.Widget.DiffUtil.CalculateDiff(diffCallback);
            plays = freshPlays;
            diffResult.DispatchUpdatesTo(this);
        }

        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            if (holder is not PlayItemView playItemView) return;

            SAOPlay currentPlay = plays[position];
            playItemView.BindView(currentPlay, oddsGame);
        }

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = LayoutInflater.From(activity)?.Inflate(Resource.Layout.play_item_view, parent, false);
            return new PlayItemView(view);
        }

        public override int ItemCount => plays?.Count ?? 0;

        /// <summary>
        /// Both checks use Equals, and a null list counts as size 0, so the first SetPlays on an
        /// empty adapter reports every play as inserted.
        /// </summary>
        public class PlaysDiffUtil : AndroidX.RecyclerView.Widget.DiffUtil.Callback
        {
            private List<SAOPlay> stalePlays;
            private List<SAOPlay> freshPlays;
            public PlaysDiffUtil(List<SAOPlay> stalePlays, List<SAOPlay> freshPlays)
            {
                this.stalePlays = stalePlays;
                this.freshPlays = freshPlays;
            }

            public override bool AreContentsTheSame(int oldItemPosition, int newItemPosition)
            {
                return stalePlays[oldItemPosition].Equals(freshPlays[newItemPosition]);
            }

            public override bool AreItemsTheSame(int oldItemPosition, int newItemPosition)
            {
                return stalePlays[oldItemPosition].Equals(freshPlays[newItemPosition]);
            }

            public override int NewListSize => freshPlays?.Count ?? 0;

            public override int OldListSize => stalePlays?.Count ?? 0;
        }
    }
}
