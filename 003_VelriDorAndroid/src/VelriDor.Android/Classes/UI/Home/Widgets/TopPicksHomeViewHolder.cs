/*
 * Shows one premium pick card with the expert's avatar and name, the pick title and the matchup.
 * The title is visible only to premium users, and everyone else sees a blur overlay. BindView
 * stores the pick so that OnClick can later open a bottom sheet for it or send the user to the
 * store.
 */
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Navigation;
using AndroidX.RecyclerView.Widget;
using AndroidX.Core.Text;
using Bumptech.Glide;
using Java.Lang;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using Spannable = Android.Text.ISpannable;

namespace VelriDor.Android.Classes.UI.Home.Widgets;

public class TopPicksHomeViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
{
    private readonly MainActivity activity;
    private ImageView expertProfile;
    private TextView expertName;
    private TextView pickTitle;
    private TextView gameInfo;
    private FrameLayout blur;
    private SAOPremiumPick pick;
    /// <summary>
    /// Resolved once in the constructor from the nav host. It stays null when no activity was
    /// given.
    /// </summary>
    readonly NavController navController;
    
    public TopPicksHomeViewHolder(MainActivity activity, View itemView) : base(itemView)
    {
        this.activity = activity;
        expertProfile = itemView.FindViewById<ImageView>(Resource.Id.profile);
        expertName = itemView.FindViewById<TextView>(Resource.Id.name);
        pickTitle = itemView.FindViewById<TextView>(Resource.Id.pickTitle);
        gameInfo = itemView.FindViewById<TextView>(Resource.Id.matchup);
        blur = itemView.FindViewById<FrameLayout>(Resource.Id.blur_container);
        if (activity != null)
        {
            navController = Navigation.FindNavController(activity, Resource.Id.nav_host_fragment);
        }
    }

    public void BindView(SAOPremiumPick pick)
    {
        this.pick = pick;
        if (pick != null)
        {
            // The avatar is loaded, circle-cropped, only when the pick has one. Otherwise the
            // image view keeps whatever it last displayed.
            if (pick.user?.avatar != null)
            {
                string url = pick?.user?.avatar;
                Glide.With(activity).Load(url).CircleCrop().Into(expertProfile);
            }
        }
        expertName.Text = pick?.user?.name;
        // The title may contain HTML, which legacy-mode parsing turns into plain text. A null
        // title becomes an empty string.
        pickTitle.Text = HtmlCompat.FromHtml(pick?.title ?? "", HtmlCompat.FromHtmlModeLegacy)?.ToString();
        // String concatenation turns missing mascots into empty text, so a missing home team gives
        // something like "Xs @ ".
        gameInfo.Text = pick?.market?.meta?.@event?.away?.mascot + " @ " + pick?.market?.meta?.@event?.home?.mascot;
        // Uses the same premium test as the fragment's buy button. Premium users see the title,
        // and everyone else sees only the blur container.
        if (DataManager.Manager.hasProductWithId(1000, null)
            || Utils.CheckLocalSubscriptions("com.velridor.premium.core.monthly")
            || Utils.CheckLocalSubscriptions("velridor.premium.6monthrecurring"))
        {
            blur.Visibility = ViewStates.Gone;
            pickTitle.Visibility = ViewStates.Visible;
        }
        else
        {
            blur.Visibility = ViewStates.Visible;
            pickTitle.Visibility = ViewStates.Gone;
        }
        // The listener is reattached on each bind. OnClick acts on the pick stored above, so it
        // always uses the most recent binding.
        ItemView.SetOnClickListener(this);
    }
    private void SetGameInfo(SAOGame game)
    {
        // Team names default to mascots. When the preferred sport id is 7 or 8, city names are
        // used instead.
        string away = game?.away?.mascot ?? "";
        string home = game?.home?.mascot ?? "";
        Log.Info(Class.SimpleName, "away: " + away);
        Log.Info(Class.SimpleName, "home: " + home);
        if (DataManager.Manager.PreferredSport.Id == 7 ||
            DataManager.Manager.PreferredSport.Id == 8)
        {
            away = game?.away?.city ?? "";
            home = game?.home?.city ?? "";
        }

        var time = Utils.UnixTimeStampToDateTime(game.date);

        // If either team name is empty, gameInfo is left unchanged.
        if (away.Equals("") || home.Equals(""))
        {
            return;
        }

        // For example, away "a" and home "b" at 7:30 PM on March 5 render as "A @ B - 3/05 7:30
        // PM", since the whole string is upper-cased.
        gameInfo.Text = $"{away} @ {home} - {time.ToString("M/dd h:mm tt")}".ToUpper();
        gameInfo.Visibility = ViewStates.Visible;
        Log.Debug(Class.SimpleName, $"{game?.sport} game info visible");
    }
    
    public void OnClick(View v)
    {
        // Opening the pick requires product id 1000 or the local monthly subscription.
        if(DataManager.Manager.hasProductWithId(1000, null)
            || Utils.CheckLocalSubscriptions("com.velridor.premium.core.monthly"))
        {
            // Shows the bound pick in a bottom sheet tagged "PICK_BOTTOM_SHEET".
            TopPickHomeBottomSheet.NewInstance(pick).Show(activity.SupportFragmentManager, "PICK_BOTTOM_SHEET");
        }
        else
        {
            // Users without premium are routed to the store screen instead.
            navController.Navigate(Resource.Id.picks_to_store_fragment);
        }
    }
}
