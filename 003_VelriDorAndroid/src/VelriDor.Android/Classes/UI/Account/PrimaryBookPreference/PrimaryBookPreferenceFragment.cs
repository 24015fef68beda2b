/*
 * Hosts the primary-book picker, in one of two layouts. Without a navigation listener it shows its
 * own toolbar with an up arrow. With a listener it shows the navigation frame, the top image, and
 * back and skip links that forward to that listener. In both cases it fills
 * DataManager.Manager.allBooksList if that list is empty. It then attaches a
 * PrimaryBookPreferenceAdapter with a vertical LinearLayoutManager.
 */
using System;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.AppBar;
using Java.Lang;
using JallaTra.Core.Data;
using VelriDor.Android.Classes.UI.Account.StatePreference;
using EventHandler = System.EventHandler;

namespace VelriDor.Android.Classes.UI.Account.PrimaryBookPreference;

public class PrimaryBookPreferenceFragment : Fragment
{
    private IUserSettingsNavigationListener listener;

    private RecyclerView recyclerView;

    private TextView back;

    private TextView skip;

    private FrameLayout navFrame;
    private ImageView tabs;



    /// <summary>
    /// Android recreates fragments through a parameterless constructor, and that leaves listener
    /// null, which selects the standalone toolbar layout.
    /// </summary>
    public PrimaryBookPreferenceFragment()
    {
    }

    public PrimaryBookPreferenceFragment(IUserSettingsNavigationListener listener)
    {
        this.listener = listener;
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        return inflater.Inflate(Resource.Layout.fragment_add_primary_book, container, false);
    }

    public override async void OnViewCreated(View view, Bundle savedInstanceState)
    {
        base.OnViewCreated(view, savedInstanceState);
        navFrame = view.FindViewById<FrameLayout>(Resource.Id.navFrame);
        tabs = view.FindViewById<ImageView>(Resource.Id.sao_top);
        var appBarLayout = view.FindViewById<AppBarLayout>(Resource.Id.my_stats_appbar);
        var toolbar = view.FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
        if (listener == null)
        {
            appBarLayout.Visibility = ViewStates.Visible;
            navFrame.Visibility = ViewStates.Gone;
            tabs.Visibility = ViewStates.Gone;
            if (Activity is AppCompatActivity activity)
            {
                activity.SetSupportActionBar(toolbar);
                activity.SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                activity.SupportActionBar.SetDisplayShowTitleEnabled(false);
            }
            else
            {
                // If the host is not an AppCompatActivity, setup stops here: the list gets no
                // adapter and the links get no handlers.
                return;
            }
        }
        else
        {
            appBarLayout.Visibility = ViewStates.Gone;
            navFrame.Visibility = ViewStates.Visible;
            tabs.Visibility = ViewStates.Visible;
        }


        recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerView);
        back = view.FindViewById<TextView>(Resource.Id.back);
        skip = view.FindViewById<TextView>(Resource.Id.skipbutton);

        back.Click += (sender, args) =>
        {
            listener.OnBackClicked();
        };

        skip.Click += (sender, args) =>
        {
            listener.OnSkipClicked();
        };

        // Books are fetched only while the shared list is empty; later visits reuse the cached
        // list.
        if (DataManager.Manager.allBooksList.Count <= 0)
        {
            // The fetch runs on a worker thread so the UI thread is not blocked; setup continues
            // once it finishes.
            await Task.Run(() =>
            {
                getBooks();
            });
        }

        // The adapter is built after the load because its constructor and ItemCount both read
        // allBooksList directly.
        var adapter = new PrimaryBookPreferenceAdapter(Activity);
        var layoutManager = new LinearLayoutManager(Activity);

        recyclerView.SetAdapter(adapter);
        recyclerView.SetLayoutManager(layoutManager);
    }

    /// <summary>
    /// Blocks its calling worker thread on the fetch. A response without data leaves allBooksList
    /// unchanged, so the list can stay empty.
    /// </summary>
    private void getBooks()
    {
        var books = Task.Run(() => DataManager.Manager.getSAOBooks()).Result;
        if (books?.data != null)
        {
            DataManager.Manager.allBooksList = books.data;
        }
    }
}
