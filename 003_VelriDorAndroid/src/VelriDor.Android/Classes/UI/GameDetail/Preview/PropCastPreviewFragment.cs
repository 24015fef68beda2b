/*
 * Shows a compact player-prop carousel for the first category key of the PropCast data in the
 * activity-scoped view model. OnViewCreated sets up a sticky-header list adapter with the
 * preferred sport and the current game, then observes playerPropsDictionary. Each PropCast value
 * updates the title, computes the full prop list and its categories on a background task, and
 * hands at most three categories to the adapter. The shortcut link asks the host to switch to tab
 * 5.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;
using VelriDor.Android.Billing;
using VelriDor.Android.Classes.UI.GameDetail.Props.PlayerProps;
using VelriDor.Android.Classes.UI.Home.Widgets;
using VelriDor.Android.Classes.UI.StickyHeader;
using static Android.Content.Res.Resources;
using Object = Java.Lang.Object;

namespace VelriDor.Android.Classes.UI.GameDetail.Preview
{
    public class PropcastPreviewFragment : Fragment, IObserver, View.IOnClickListener
    {
        private GameDetailViewModel viewModel;
        
        private RecyclerView recyclerView;
        private PlayerPropsAdapter adapter;
        private TextView title;
        private IShortcutClickListener shortcutListener;
        private TextView shortcut;

        public PropcastPreviewFragment()
        {
        }

        public PropcastPreviewFragment(IShortcutClickListener shortcutListener)
        {
            this.shortcutListener = shortcutListener;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            viewModel = (GameDetailViewModel)
                new ViewModelProvider(RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel)))!;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_propcast_preview, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerview);
            title = view.FindViewById<TextView>(Resource.Id.title);

            shortcut = view.FindViewById<TextView>(Resource.Id.shortcut);
            shortcut.SetOnClickListener(this);

            // The adapter starts with the sport hashtag and the current game but no props;
            // OnChanged supplies its odds and categories later.
            adapter = new PlayerPropsAdapter(Activity, null)
            {
                sport = DataManager.Manager.PreferredSport.Hashtag,
                game = viewModel?.GetSaoGame()
            };
            
            // Both decorations are added only when the list view is found; HeaderItemDecoration is
            // built on the same adapter.
            if (recyclerView != null)
            {
                recyclerView.SetAdapter(adapter);
                recyclerView.SetLayoutManager(new LinearLayoutManager(recyclerView.Context));
                recyclerView.AddItemDecoration(new HeaderItemDecoration(adapter));
                recyclerView.AddItemDecoration(new DividerItemDecoration(Activity, DividerItemDecoration.Vertical));
            }

            viewModel?.playerPropsDictionary.Observe(this, this);
        }

        /// <summary>
        /// Declared async void so the LiveData callback returns at the await while the props are
        /// computed; the adapter updates below run only after that task finishes.
        /// </summary>
        public async void OnChanged(Object p0)
        {
            if (p0 is PropCast.PropCastModel)
            {
                var odds = p0 as PropCast.PropCastModel;
                if (odds is not null)
                {
                    var categorizedProps = odds.props;
                    var keys = categorizedProps?.Keys?.ToList();
                    if (keys != null && keys.Count > 0)
                    {
                        // Only the first key in the props dictionary is used, for both the title
                        // and the list: with key X the title reads "PropCast for X". A null or
                        // empty dictionary leaves the card unchanged.
                        var firstKey = keys[0];
                        title.Text = $"PropCast for {firstKey}";
                        
                        List<SAOOdds>? currentCategorizedProps = categorizedProps[firstKey];
                        if (currentCategorizedProps != null && currentCategorizedProps.Count > 0)
                        {
                            global::Android.Util.Log.Debug(Class.SimpleName, "player_props_updated");
                            EventLogger.Logger.logEvent("player_props_updated");
                            List<SAOOdds> odds1 = new List<SAOOdds>();
                            List<PlayerPropCategories> cats = new List<PlayerPropCategories>();
                            // GetAllPlayerProps and GetCategorizedPlayerProps run on a thread-pool
                            // task, off the callback thread. Their results are written to the
                            // captured locals and read after the await.
                            await Task.Run((() =>
                            {
                                odds1 = viewModel?.GetAllPlayerProps();
                                cats = viewModel.GetCategorizedPlayerProps(currentCategorizedProps);
                            }));
                            adapter.odds = odds1;
                            //pass a list max of 3 to the carousel
                            if (cats.Count > 3)
                            {
                                cats = cats.GetRange(0, 3);
                            }
                            adapter?.SetProps(cats);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Logs the click and asks for tab 5, falling back to the grandparent fragment when no
        /// listener was passed; with neither, nothing switches.
        /// </summary>
        public void OnClick(View v)
        {
            EventLogger.Logger.logEvent("prop_cast_shortcut_clicked");
            (shortcutListener ?? ParentFragment?.ParentFragment as IShortcutClickListener)?.ShiftToTab(5);
        }
    }
}
