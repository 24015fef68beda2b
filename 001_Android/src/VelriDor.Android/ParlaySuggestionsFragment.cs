/*
 * Shows ranked parlay suggestions for one game. An SAOParlayIQRoot is flattened into
 * SAOParlayMarket rows, one per side of each game line, team prop and player prop, which are then
 * filtered, sorted and passed to ParlaySuggestionsAdapter with the view model's selected markets.
 * The first root the fragment receives is kept as a baseline list so later results can be ranked
 * by how far each row's percent has moved. While the fragment is resumed, each bet-slip change and
 * each sort-header tap refetches the game on a background task, rebuilds the list, and refreshes
 * the adapter and simulation label on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.CardView.Widget;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using Com.Bumptech.Glide;
using Newtonsoft.Json;
using RestSharp;
using Fragment = AndroidX.Fragment.App.Fragment;
using SAOParlayMarket = JallaTra.Core.Models.SAOParlayMarket;
using Uri = Android.Net.Uri;

namespace VelriDor.Android
{ 
    public class ParlaySuggestionsFragment : Fragment, IObserver, ParlayMarketsFragment.IParlayOddsSelected, View.IOnClickListener
    {
        /// <summary>
        /// The rows currently shown. SetupSuggestions clears this list and then replaces it with a
        /// newly sorted list on each call.
        /// </summary>
        List<JallaTra.Core.Models.SAOParlayMarket> parlayMarkets = new List<SAOParlayMarket>();
        private RecyclerView recyclerView;
        TextView? simulationLabel;
        private JallaTra.Core.Models.SAOGame game;
        private ParlayViewModel viewModel;
        private ParlaySuggestionsAdapter adapter;
        /// <summary>
        /// Baseline rows built from originalRoot. getPercentChange compares against it, and the
        /// adapter receives it when it is constructed.
        /// </summary>
        public List<JallaTra.Core.Models.SAOParlayMarket> firstList = new List<JallaTra.Core.Models.SAOParlayMarket>();
        /// <summary>
        /// originalRoot stays as the root passed to NewInstance, while root is overwritten by each
        /// fetch in getData.
        /// </summary>
        private JallaTra.Core.Models.SAOParlayIQRoot? originalRoot;
        CardView? header;
        TextView? sortPercent;
        TextView? sortEdge;
        private string sortMode;
        JallaTra.Core.Models.SAOParlayIQRoot? root;
        /// <summary>
        /// Looked up in the hosting activity's view hierarchy, not in this fragment's layout.
        /// </summary>
        private ProgressBar progressBar;

        public static ParlaySuggestionsFragment NewInstance(JallaTra.Core.Models.SAOParlayIQRoot root, JallaTra.Core.Models.SAOGame zenvovioGame)
        {
            return new ParlaySuggestionsFragment { originalRoot = root, root = root, game = zenvovioGame };
        }

        public override void OnCreate(Bundle? savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The view model is scoped to the activity, so selectedParlayMarkets and betSlipData
            // are shared with any other fragment in that activity that asks for the same type.
            viewModel = new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(ParlayViewModel))) as ParlayViewModel;
        }

        public override View? OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState)
        {
            return inflater.Inflate(SharedParlayIQ.Resource.Layout.fragment_parlay_markets, container, false);
        }



        public override void OnViewCreated(View view, Bundle? savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            header = view.FindViewById<CardView>(SharedParlayIQ.Resource.Id.header);
            recyclerView = (view.FindViewById<RecyclerView>(SharedParlayIQ.Resource.Id.recycler));
            simulationLabel = view.FindViewById<TextView>(SharedParlayIQ.Resource.Id.simulation_count);
           progressBar = Activity.FindViewById<ProgressBar>(SharedParlayIQ.Resource.Id.progressbar);
            sortEdge = view.FindViewById<TextView>(SharedParlayIQ.Resource.Id.sort_edge);
            sortPercent = view.FindViewById<TextView>(SharedParlayIQ.Resource.Id.sort_percent);


            header.Visibility = ViewStates.Visible;
            sortEdge?.SetOnClickListener(this);
            sortPercent?.SetOnClickListener(this);
            // Percent sort starts selected, which matches SetupSuggestions' default
            // sortByPercent=true in the call below.
            sortPercent.Selected = true;

            // This must run before the adapter is created, because it is the call that fills
            // firstList, which the adapter constructor receives.
            SetupSuggestions(originalRoot);
            recyclerView.SetLayoutManager(new LinearLayoutManager(Activity));

            adapter = new ParlaySuggestionsAdapter(Activity, this, firstList, false, false);
            recyclerView.SetAdapter(adapter);
            recyclerView.AddItemDecoration(new DividerItemDecoration(Activity, DividerItemDecoration.Vertical));
            adapter.SetData(parlayMarkets, viewModel.selectedParlayMarkets,game);
            SetSimulationLabel(originalRoot);
        }

        /// <summary>
        /// The label is only written when both subset and sims are present, and it otherwise keeps
        /// its previous text. The middle part reads subset/sims, for example "5000/10000".
        /// </summary>
        private void SetSimulationLabel(JallaTra.Core.Models.SAOParlayIQRoot? root)
        {
            if (root != null && root?.meta?.sims != null && root?.meta?.subset !=  null)
            {
                SpannableString? description = viewModel.SetDescription("Showing data for\n", $"{root?.meta?.subset}/{root?.meta?.sims}", " simulations");
                simulationLabel?.SetText(description, TextView.BufferType.Spannable);

            }
        }

        public override void OnResume()
        {
            base.OnResume();
            // Observing here and removing the observer in OnPause means OnChanged only runs while
            // the fragment is resumed.
            viewModel.betSlipData.Observe(this, this);

        }



        public override void OnPause()
        {
            base.OnPause();
            viewModel.betSlipData.RemoveObserver(this);
        }

        public void PropsSelected(JallaTra.Core.Models.SAOParlayMarket zenvovioParlayMarket)
        {
            viewModel.PropSelected(zenvovioParlayMarket);
        }

        public void RemovePropToParlayBet()
        {

        }
        /// <summary>
        /// The adapter is refreshed at once with the existing rows and the new selection, and the
        /// data is then refetched off the UI thread.
        /// </summary>
        public void OnChanged(Java.Lang.Object p0)
        {
            adapter.SetData(parlayMarkets, viewModel.selectedParlayMarkets,game);

            Task.Run(() => {
                getData(game);
            });

            // When something is selected, the edge header reads "+%" because the non-percent sort
            // in SetupSuggestions then ranks rows by change from the baseline instead of by EV.
            if(viewModel.selectedParlayMarkets.Count > 0)
            {
                sortEdge.Text = "+%";
            } else
            {
                sortEdge.Text = "EDGE";
            }
        }

        /// <summary>
        /// This runs on a worker thread, called through Task.Run, so every view change is posted
        /// with RunOnUiThread.
        /// </summary>
        private void getData(JallaTra.Core.Models.SAOGame game)
        {

            Activity.RunOnUiThread(() =>
            {
                progressBar.Visibility = ViewStates.Visible;
            });

            string linked = "";
            // Linked conditions are only sent when there are selections and checkForSameGame
            // accepts them for this game. Otherwise an empty string is passed.
            if (viewModel.selectedParlayMarkets != null && viewModel.selectedParlayMarkets.Count > 0 && DataManager.Manager.checkForSameGame(game, viewModel.selectedParlayMarkets))
            {
                linked = DataManager.Manager.getConditionsFromList(viewModel.selectedParlayMarkets);

                // The condition string is URL-encoded before it is handed to the fetch.
                linked = System.Text.Encodings.Web.UrlEncoder.Default.Encode(linked);
            }
            // The key has the form "sao:<lowercased sport hashtag>/<game id>", for example
            // "sao:nba/42", and it is hashed with getHash.
            string zenvovio_check = "sao:" + DataManager.Manager.PreferredSport.Hashtag.ToLower() + "/" + game.id.ToString();
            string hash = getHash(zenvovio_check);

          Task<JallaTra.Core.Models.SAOParlayIQRoot?> LocalResultTask = DataManager.Manager.getParlayIQForGame(DataManager.Manager.PreferredSport.Hashtag.ToLower(), game.id, DataManager.Manager.PreferredSite.Name.ToLower(), linked, hash);
           // Reading Result blocks this worker thread until the fetch finishes. A failure in the
           // task is thrown here wrapped in an AggregateException.
           root = LocalResultTask.Result;
            // The sort is chosen from whichever header is currently selected. OnClick sets that
            // selection before it starts this method.
            if(sortPercent.Selected)
            {
                SetupSuggestions(root); 
            } else
            {
                SetupSuggestions(root, false);
            }
            viewModel.setupBetslipText(game, root);

            // SetupSuggestions has already replaced parlayMarkets, so the posted SetData shows the
            // new rows.
            Activity.RunOnUiThread(() =>{

                SetSimulationLabel(root);
                adapter.SetData(parlayMarkets, viewModel.selectedParlayMarkets,game);
                progressBar.Visibility = ViewStates.Gone;
            });
           
        }


        /// <summary>
        /// Returns the MD5 of the string's bytes as lowercase hex. BitConverter produces pairs
        /// joined by dashes, which are stripped to leave 32 characters. Any exception yields an
        /// empty string.
        /// </summary>
        string getHash(string zenvovio_check)
        {
            try
            {
                return BitConverter
                    .ToString(System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.Default.GetBytes(zenvovio_check)))

                    //Remove any "-" from the string.
                    .Replace("-", "").ToLower();
            }

            catch (Exception) { return ""; }
        }

        /// <summary>
        /// Clears the visible rows first, so a null root leaves an empty list and leaves firstList
        /// unchanged.
        /// </summary>
        private void SetupSuggestions(JallaTra.Core.Models.SAOParlayIQRoot? root, bool sortByPercent=true)
        {
            parlayMarkets.Clear();
            List<JallaTra.Core.Models.SAOParlayMarket>? localParlayMarkets = new List<JallaTra.Core.Models.SAOParlayMarket>();

            if (root == null)
            {
                return;
            }

            // For game lines, "total" produces over and under rows, while "spread" and "moneyline"
            // produce home and away rows. Any other stat is skipped.
            if (root?.markets?.current != null)
            {
                foreach (JallaTra.Core.Models.SAOOdds? odds in root?.markets?.current)
                {
                    if (odds.stat.Equals("total"))
                    {
                        JallaTra.Core.Models.SAOParlayMarket over = new JallaTra.Core.Models.SAOParlayMarket();
                        JallaTra.Core.Models.SAOParlayMarket under = new JallaTra.Core.Models.SAOParlayMarket();
                        over.odds = odds;
                        over.type = "game_line";
                        over.side = "over";
                        // Percent is the parity times 100, truncated to a long. For example, 0.537
                        // becomes 53.7 and then 53. A missing parity gives 0.
                        over.percent = (long)(odds?.parity?.over * 100 ?? 0);
                        over.game = game;
                        localParlayMarkets.Add(over);

                        under.odds = odds;
                        under.type = "game_line";
                        under.side = "under";
                        under.percent = (long)(odds?.parity?.under * 100 ?? 0);
                        under.game = game;
                        localParlayMarkets.Add(under);

                    }
                    else if (odds.stat.Equals("spread"))
                    {
                        JallaTra.Core.Models.SAOParlayMarket home = new JallaTra.Core.Models.SAOParlayMarket();
                        JallaTra.Core.Models.SAOParlayMarket away = new JallaTra.Core.Models.SAOParlayMarket();
                        home.odds = odds;
                        home.type = "game_line";
                        home.side = "home";
                        home.percent = (long)(odds?.parity?.home * 100 ?? 0);
                        home.game = game;
                        localParlayMarkets.Add(home);

                        away.odds = odds;
                        away.type = "game_line";
                        away.side = "away";
                        away.percent = (long)(odds?.parity?.away * 100 ?? 0);
                        away.game = game;
                        localParlayMarkets.Add(away);
                    }
                    else if (odds.stat.Equals("moneyline"))
                    {
                        JallaTra.Core.Models.SAOParlayMarket home = new JallaTra.Core.Models.SAOParlayMarket();
                        JallaTra.Core.Models.SAOParlayMarket away = new JallaTra.Core.Models.SAOParlayMarket();

                        home.odds = odds;
                        home.type = "game_line";
                        home.side = "home";
                        home.percent = (long)(odds?.parity?.home * 100 ?? 0);
                        home.game = game;
                        localParlayMarkets.Add(home);

                        away.odds = odds;
                        away.type = "game_line";
                        away.side = "away";
                        away.percent = (long)(odds?.parity?.away * 100 ?? 0);
                        away.game = game;
                        localParlayMarkets.Add(away);
                    }
                   
                }
            }
           
          
            // For team props, an over row is always added, and an under row only when the odds
            // carry an under price.
            if (root?.markets?.teamProps != null)
            {
                foreach (JallaTra.Core.Models.SAOOdds odds in root?.markets?.teamProps)
                {
                    JallaTra.Core.Models.SAOParlayMarket over = new JallaTra.Core.Models.SAOParlayMarket();
                    JallaTra.Core.Models.SAOParlayMarket under = new JallaTra.Core.Models.SAOParlayMarket();

                    over.odds = odds;
                    over.type = "team_prop";
                    over.side = "over";
                    over.percent = (long)(odds?.parity?.over * 100 ?? 0);
                    over.game = game;
                    localParlayMarkets.Add(over);
                    if (odds.under != null)
                    {
                        under.odds = odds;
                        under.type = "team_prop";
                        under.side = "under";
                        under.percent = (long)(odds?.parity?.under * 100 ?? 0);
                        under.game = game;
                        localParlayMarkets.Add(under);
                    }
                }
            }
            // Player props follow the same rule as team props: over always, under only when an
            // under price exists.
            if ( root?.markets?.playerProps != null)
            {
                foreach (JallaTra.Core.Models.SAOOdds odds in root?.markets?.playerProps)
                {
                    JallaTra.Core.Models.SAOParlayMarket over = new JallaTra.Core.Models.SAOParlayMarket();
                    JallaTra.Core.Models.SAOParlayMarket under = new JallaTra.Core.Models.SAOParlayMarket();

                    over.odds = odds;
                    over.type = "player_prop";
                    over.side = "over";
                    over.percent = (long)(odds?.parity?.over * 100 ?? 0);
                    over.game = game;
                    localParlayMarkets.Add(over);
                    if (odds.under != null)
                    {
                        under.odds = odds;
                        under.type = "player_prop";
                        under.side = "under";
                        under.percent = (long)(odds?.parity?.under * 100 ?? 0);
                        under.game = game;
                        localParlayMarkets.Add(under);
                    }
                }

                
            }

            // This is a reference comparison, so only the root given to NewInstance, or a fetched
            // root that is that same object, sets the baseline.
            if(originalRoot == root)
            {
                // firstList shares this list instance, so the RemoveAll below also filters it. The
                // sorts that follow create new lists, which leaves firstList filtered but in
                // insertion order.
                firstList = localParlayMarkets;
            }
            // Rows at exactly 100 percent are dropped unless the user already has that market and
            // side selected, so selected picks stay visible.
            localParlayMarkets.RemoveAll(arg => arg.percent == 100 && !checkBet(arg));



            // There are three orders. Percent sorts descending. Change from the baseline is used
            // only when a baseline exists and something is selected. Otherwise rows are ranked by
            // getEVFloat of the row's price and percent.
            if (sortByPercent)
            {
                localParlayMarkets = localParlayMarkets.OrderByDescending(arg => arg.percent).ToList();
            } else if (firstList != null && firstList.Count > 0 && viewModel.selectedParlayMarkets.Count > 0)
            {
                //sort by change
                localParlayMarkets = localParlayMarkets.OrderByDescending(arg => getPercentChange(arg)).ToList<JallaTra.Core.Models.SAOParlayMarket>();
            }else
            {
                localParlayMarkets = localParlayMarkets.OrderByDescending(arg => DataManager.Manager.getEVFloat(getOdds(arg),arg.percent)).ToList();
            }

            parlayMarkets = localParlayMarkets;
        }

        /// <summary>
        /// The baseline row is matched by odds id and side, and the difference is returned. For
        /// example, a baseline of 48 and a current 55 give 7. With no match it returns -1, which
        /// ranks the row like one that fell by one point.
        /// </summary>
        public long getPercentChange(JallaTra.Core.Models.SAOParlayMarket prop)
        {
            var list = firstList.Where(arg => arg.odds.id == prop.odds.id && arg.side.Equals(prop.side)).ToList<JallaTra.Core.Models.SAOParlayMarket>();
            if (list != null && list.Count > 0)
            {
                return prop.percent - list[0].percent;
            }
            return -1;
        }

        /// <summary>
        /// Game lines other than totals use the home or away price. Totals and props use the over
        /// or under price, with any side other than "over" treated as under.
        /// </summary>
        public float getOdds(JallaTra.Core.Models.SAOParlayMarket prop)
        {
          
            if (prop.type.Equals("game_line") && !prop.odds.stat.Equals("total"))
            {
                if (prop.side.Equals("home"))
                {
                    return (float)(prop?.odds?.home);
                } else
                {
                    return (float)(prop?.odds?.away);
                }
            }
            else
            {
                
                if (prop.side.Equals("over"))
                {
                    return (float)(prop?.odds?.over);
                } else
                {
                    return (float)(prop?.odds?.under);
                }
            }
        }

        /// <summary>
        /// Returns true when any selected market has the same odds id and side as this row.
        /// </summary>
        public bool checkBet(JallaTra.Core.Models.SAOParlayMarket prop)
        {
            bool returnValue = false;
            var list = viewModel.selectedParlayMarkets.Where(arg => arg.odds.id.Equals(prop.odds.id) && arg.side.Equals(prop.side))
                        .ToList();
            if (list.Count == 0)
            {
                returnValue = false;
            }
            else
            {
                returnValue = true;
            }

            return returnValue;
        }



        /// <summary>
        /// Dispatch uses the view's Tag string, so the layout's tags must be exactly "SORT_PERCENT"
        /// or "SORT_EDGE". Any other tag does nothing.
        /// </summary>
        public void OnClick(View? v)
        {
            switch (v?.Tag?.ToString())
            {
                case "SORT_PERCENT":
                    // The header selection is set before the fetch starts, because getData reads
                    // sortPercent.Selected to choose the sort.
                    sortPercent.Selected = true;
                    sortEdge.Selected = false;
                    sortMode = "SORT_PERCENT";
                    Task.Run(() => {
                        getData(game);
                    });
                    break;
                case "SORT_EDGE":
                    sortPercent.Selected = false;
                    sortEdge.Selected = true;
                    sortMode = "SORT_EDGE";
                    Task.Run(() => {
                        getData(game);
                    });
                    break;
            }
        }
    }
}
