/*
 * Shows a PropCast preview on the home screen: the first prop category in the shared
 * HomeViewModel's propcast data, titled with its name and cut to at most four prop groups. The
 * adapter, dividers and views are set up once in OnViewCreated. The LiveData observer and the
 * click listeners are active only between OnResume and OnPause. Each non-empty update sets the
 * title and passes the grouped props to the adapter, and a tap opens the props tab.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using RecyclerView = AndroidX.RecyclerView.Widget.RecyclerView;
using VelriDor.Android.Classes.UI.GameDetail.Props.PlayerProps;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using AndroidX.Navigation;
using AndroidX.RecyclerView.Widget;
using DataManager = JallaTra.Core.Data.DataManager;
using static VelriDor.Android.Classes.UI.Home.Models.HomeViewItems;
using JallaTra.Core.Models;
using PlayerPropsAdapter = VelriDor.Android.Classes.UI.GameDetail.Props.PlayerProps.PlayerPropsAdapter;

namespace VelriDor.Android.Classes.UI.Home.Widgets
{
    public class PropcastHomeFragment : Fragment, IObserver, View.IOnClickListener
    {
        private TextView title;
        private TextView propActualLabel;
        private RecyclerView propsRecycler;
        private PlayerPropsAdapter adapter;
        private ImageView oddsIcon;
        private TextView navText;
        private ImageView arrow;
        private NavController navController;
        private HomeViewModel viewModel = new HomeViewModel();

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.viewModel = new ViewModelProvider(RequireParentFragment()).Get(Java.Lang.Class.FromType(typeof(HomeViewModel))) as HomeViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.propcast_home_fragment, container, attachToRoot: false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            propsRecycler = view.FindViewById<RecyclerView>(Resource.Id.prop_recycler);
            title = view.FindViewById<TextView>(Resource.Id.title_text);

            // The sport hashtag is read only here, when the view is created; later updates replace
            // only the adapter's props.
            adapter = new PlayerPropsAdapter(Activity, null) { sport = DataManager.Manager.PreferredSport.Hashtag };
            var layoutManager = new LinearLayoutManager(Activity);

            propsRecycler.SetAdapter(adapter);
            propsRecycler.SetLayoutManager(layoutManager);
            propsRecycler.AddItemDecoration(new DividerItemDecoration(Activity, (int)Orientation.Vertical));

            oddsIcon = view.FindViewById<ImageView>(Resource.Id.odds_icon);
            navText = view.FindViewById<TextView>(Resource.Id.nav_text);
            arrow = view.FindViewById<ImageView>(Resource.Id.arrow);

            if (Activity != null)
                navController = Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment);
        }

        public override void OnResume()
        {
            base.OnResume();

            viewModel.propcastData.Observe(this, this);

            oddsIcon.SetOnClickListener(this);
            navText.SetOnClickListener(this);
            arrow.SetOnClickListener(this);
        }

        public override void OnPause()
        {
            base.OnPause();

            viewModel.propcastData.RemoveObserver(this);

            oddsIcon.SetOnClickListener(null);
            navText.SetOnClickListener(null);
            arrow.SetOnClickListener(null);
        }

        public void OnChanged(Java.Lang.Object p0)
        {
            // The update must have props, its data, and a non-empty data.props; anything else
            // leaves the current rows and title unchanged.
            if (p0 is Propcasts propcasts && propcasts.props is { data.props: { Count: > 0 } })
            {
                // Only the first entry in the collection's enumeration order is shown: its key is
                // the category name and its value is the raw list of props.
                var firstPropCategory = propcasts.props.data.props.First();
                HandlePropcastData(firstPropCategory);
            }
        }

        private void HandlePropcastData(KeyValuePair<string, List<SAOOdds>> firstPropCategory)
        {
            var category = firstPropCategory.Key;
            var propList = firstPropCategory.Value;

            SetTitle(category);
            SetPropsData(propList);
        }

        private void SetPropsData(List<SAOOdds> props)
        {
            // The cap of four applies to groups, and only when more than four raw props arrive;
            // Math.Min handles grouping that returns fewer than four. For example, 10 props in 6
            // groups show the first 4, 7 props in 2 groups show both, and 3 props show every group
            // returned.
            if (props.Count > 4)
            {
                var categorizedProps = viewModel.GetCategorizedPlayerProps(props);
                var propGroups = categorizedProps.GetRange(0, global::System.Math.Min(4, categorizedProps.Count));
                adapter.SetProps(propGroups);
            }
            else
            {
                var propGroups = viewModel.GetCategorizedPlayerProps(props);
                adapter.SetProps(propGroups);
            }
        }

        private void SetTitle(string key)
        {
            // Fixed en-US rules keep the title the same on every device locale. For example,
            // "player points" becomes "PropCast for Player Points", while words in all capitals
            // stay as they are.
            var info = new CultureInfo("en-US", false).TextInfo;
            title.Text = $"PropCast for {info.ToTitleCase(key)}";
        }

        public void OnClick(View v)
        {
            // The icon, the text and the arrow share this handler, and the view that was clicked
            // is not checked.
            navController.Navigate(Resource.Id.action_suggestionsHomeFragment_to_propsTabFragment);
        }
    }
}
