/*
 * Shows one premium pick in a bottom sheet dialog. NewInstance stores the pick, OnViewCreated
 * looks up every view and then calls BindView, which fills in the expert, the text blocks, an
 * optional video, the upsell banner, the pick icon and the matchup button. BindView keeps a passed
 * game in the `game` field, but OnViewCreated passes none, so `game` is null until BindView is
 * called again with a game. BindOddsCompareData is called separately; it stores the book
 * dictionary and then switches to either the team layout or the player-prop layout. Both layouts
 * read `game` and build per-book lists whose order follows the dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Text;
using AndroidX.Navigation;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using Google.Android.Material.BottomSheet;

            using JallaTra.Core.Data;
using JallaTra.Core.Models;

using VelriDor.Android.Classes.UI.ExpertPicks;

using static VelriDor.Android.Classes.UI.ExpertPicks.ExpertPickViewHolder;

using Animation = Android.Views.Animations.Animation;

namespace VelriDor.Android.Classes.UI.Home.Widgets;
using Android = global::Android;
public class TopPickHomeBottomSheet : BottomSheetDialogFragment
{

    /// <summary>
    /// Set only when BindView gets a non-null game; while null, the matchup button stays hidden,
    /// team odds are not filled and log lines show an empty sport.
    /// </summary>
    SAOGame game;
    /// <summary>
    /// The order in which the books are enumerated fixes the order of the icon, colour and odds
    /// lists built from it, so entry i of each list is the same book.
    /// </summary>
    Dictionary<string, SAOBookObject> saoBookObjects;

    ImageView expertProfile;
    TextView expertName, expertUsername, date, pickTitle, units, analysis, gameInfo, marketing;
    ImageView upsellImage;

    ImageView pickIcon;
    TextView pickIconLabel;

    FrameLayout oddsCompareHolder;
    //moneyline, spread, total
    TextView betType, awayHashtag, awayMascot, time, homeHashtag, homeMascot;
    TextView player, gameSummary;
    ImageView awayLogo, homeLogo;
    TextView bet, betTop, betBottom;
    RecyclerView pickOddsRecycler;
    PickOddsCompareAdapter pickOddsAdapter;
    
    public TextView showOddsButton, matchupButton;
    View analysisBottomBorder;
    global::Android.Webkit.WebView webView;

    /// <summary>
    /// Bundles the bet type and its odds with the per-book lists; the lists start empty rather than
    /// null.
    /// </summary>
    public class PickOddsObject
    {
        public List<string> color = new List<string>();
        public List<string> sites = new List<string>();
        public List<SAOOdds> bookOdds = new List<SAOOdds>();
        public string betType;
        public SAOOdds odds;
    }

    //Slip Export
    LinearLayout exportBetButton;
    /// <summary>
    /// Holds what getPickData returns for the analysis text; it is only tested for the
    /// "fanduel.com" substring.
    /// </summary>
    string pick_url;
    //End Slip Export

    public static TopPickHomeBottomSheet NewInstance(SAOPremiumPick pick)
    {
        // The pick is kept in a field, not in an arguments Bundle, so a fragment the system
        // recreates has a null pick and OnViewCreated dismisses it.
        TopPickHomeBottomSheet frag = new TopPickHomeBottomSheet();
        frag.pick = pick;
        return frag;
    }

    SAOPremiumPick pick;
    SAOGame saoGame;
    /// <summary>
    /// Looked up only when Activity is non-null; the upsell click handler uses it.
    /// </summary>
    NavController navController;
    public override void OnCreate(Bundle savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
    }

    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
        // attachToRoot is false because the dialog attaches the returned view itself.
        return inflater.Inflate(Resource.Layout.expert_pick_home_widget, container, false);
    }

    public override void OnViewCreated(View itemView, Bundle savedInstanceState)
    {
        base.OnViewCreated(itemView, savedInstanceState);

        if (Activity != null)
        {
            navController = AndroidX.Navigation.Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment);
        };

        // All views are looked up before the null check so that BindView, which uses them, always
        // finds them set.
        exportBetButton = itemView.FindViewById<LinearLayout>(Resource.Id.exportBetButton);

        expertProfile = itemView.FindViewById<ImageView>(Resource.Id.expertProfile);
        expertName = itemView.FindViewById<TextView>(Resource.Id.expertName);
        expertUsername = itemView.FindViewById<TextView>(Resource.Id.expertUsername);
        date = itemView.FindViewById<TextView>(Resource.Id.date);
        pickTitle = itemView.FindViewById<TextView>(Resource.Id.pickTitle);
        units = itemView.FindViewById<TextView>(Resource.Id.units);

        analysis = itemView.FindViewById<TextView>(Resource.Id.analysis);
        gameInfo = itemView.FindViewById<TextView>(Resource.Id.gameInfo);
        marketing = itemView.FindViewById<TextView>(Resource.Id.marketing);

        upsellImage = itemView.FindViewById<ImageView>(Resource.Id.upsellImage);
        pickIcon = itemView.FindViewById<ImageView>(Resource.Id.pickIcon);
        pickIconLabel = itemView.FindViewById<TextView>(Resource.Id.pickIconLabel);

        oddsCompareHolder = itemView.FindViewById<FrameLayout>(Resource.Id.oddsCompareHolder);

        betType = itemView.FindViewById<TextView>(Resource.Id.betType);
        awayLogo = itemView.FindViewById<ImageView>(Resource.Id.awayLogo);
        awayHashtag = itemView.FindViewById<TextView>(Resource.Id.awayHashtag);
        awayMascot = itemView.FindViewById<TextView>(Resource.Id.awayMascot);
        time = itemView.FindViewById<TextView>(Resource.Id.time);
        homeLogo = itemView.FindViewById<ImageView>(Resource.Id.homeLogo);
        homeHashtag = itemView.FindViewById<TextView>(Resource.Id.homeHashtag);
        homeMascot = itemView.FindViewById<TextView>(Resource.Id.homeMascot);
        player = itemView.FindViewById<TextView>(Resource.Id.player);
        gameSummary = itemView.FindViewById<TextView>(Resource.Id.gameSummary);
        bet = itemView.FindViewById<TextView>(Resource.Id.bet);
        betTop = itemView.FindViewById<TextView>(Resource.Id.betTop);
        betBottom = itemView.FindViewById<TextView>(Resource.Id.betBottom);
        pickOddsRecycler = itemView.FindViewById<RecyclerView>(Resource.Id.pickOddsRecycler);

        matchupButton = itemView.FindViewById<TextView>(Resource.Id.matchupButton);
        showOddsButton = itemView.FindViewById<TextView>(Resource.Id.showOddsButton);

        analysisBottomBorder = itemView.FindViewById<View>(Resource.Id.analysisBottomBorder);
        webView = itemView.FindViewById<global::Android.Webkit.WebView>(Resource.Id.webView);

        // DismissAllowingStateLoss still works after the instance state has been saved, when a
        // plain Dismiss would throw.
        if (pick == null)
        {
            DismissAllowingStateLoss();
            return;
        }

        // No game is passed here, so game info, the matchup button and team odds wait for a later
        // BindView call that supplies one.
        BindView(pick);
    }

    /// <summary>
    /// The parameter saoGame hides the field of the same name; a non-null value is stored in
    /// `game`, and a null leaves the previous `game` unchanged.
    /// </summary>
    public void BindView(SAOPremiumPick pick, SAOGame saoGame = null)
    {
        // Hides the odds and matchup controls first, so only the later calls (ShowMatchupButton,
        // the odds binders) can show them again.
        HideOddsButtons();
        oddsCompareHolder.Visibility = Android.Views.ViewStates.Gone;

        if (pick != null)
        {
            if (pick.user?.avatar != null)
            {
                var url = pick?.user?.avatar;
                Glide.With(this).Load(url).CircleCrop().Into(expertProfile);
            }
        }

        expertName.Text = pick.user?.name;
        // FromHtml followed by ToString leaves plain text: tags are dropped and entities decoded,
        // so "A &amp; B" becomes "A & B".
        pickTitle.Text = HtmlCompat.FromHtml(pick.title, HtmlCompat.FromHtmlModeLegacy).ToString();
        date.Text = pick.date.ToUpper();

        if (string.IsNullOrEmpty(pick.user?.slug))
        {
            expertUsername.Visibility = Android.Views.ViewStates.Gone;
        }
        else
        {
            expertUsername.Visibility = Android.Views.ViewStates.Visible;
            expertUsername.Text = pick.user.slug;
        }

        if (string.IsNullOrEmpty(pick.weight))
        {
            units.Visibility = Android.Views.ViewStates.Gone;
            Log.Debug(Class.SimpleName, $"{game?.sport} units hidden");
        }
        else
        {
            units.Visibility = Android.Views.ViewStates.Visible;
            // Every lowercase "u" is removed, so a weight of "2.5u" shows as "Units: 2.5".
            units.Text = $"Units: {pick.weight.Replace("u", "")}";
            Log.Debug(Class.SimpleName, $"{game?.sport} units visible");
        }

        if (string.IsNullOrEmpty(pick.analysis))
        {
            analysis.Visibility = Android.Views.ViewStates.Gone;
            Log.Debug(Class.SimpleName, $"{game?.sport} analysis gone");
        }
        else
        {
            // A video is considered only when there is analysis text; getYoutube returns null for
            // a missing or non-http(s) URL, which hides the web view.
            string videoScript = getYoutube(pick.video);

            if (videoScript != null) {
                // JavaScript is enabled because the embedded player runs inside an iframe; the
                // iframe markup is loaded straight from the string as HTML.
                webView.Visibility = Android.Views.ViewStates.Visible;
                WebSettings webSettings = webView.Settings;
                webSettings.JavaScriptCanOpenWindowsAutomatically = true;
                webSettings.JavaScriptEnabled = true;
                webSettings.PluginsEnabled = true;
                webSettings.BuiltInZoomControls = true;
                webSettings.SetPluginState(WebSettings.PluginState.On);
                webView.LoadData(videoScript, "text/html", "utf-8");
            } else {
                webView.Visibility = Android.Views.ViewStates.Gone;
            }

            analysis.Visibility = Android.Views.ViewStates.Visible;
            pick_url = DataManager.Manager.getPickData(pick.analysis);
            // In both branches the export button ends up hidden. A URL containing "fanduel.com"
            // also hides the analysis border; otherwise the button's click listener is cleared.
            if (pick_url != null && pick_url.ToLower().Contains("fanduel.com")) {
              exportBetButton.Visibility = Android.Views.ViewStates.Gone;
              analysisBottomBorder.Visibility = Android.Views.ViewStates.Gone;
            } else {
              exportBetButton.Visibility = Android.Views.ViewStates.Gone;
              exportBetButton.SetOnClickListener(null);
            }
            // Unicode characters are stripped first, then the HTML is decoded to plain text in the
            // same way as the title.
            var analysisText = HtmlCompat.FromHtml(Utils.StripUnicodeCharactersFromString(pick.analysis), HtmlCompat.FromHtmlModeLegacy).ToString();
            analysis.Text = analysisText;
            Log.Debug(Class.SimpleName, $"{game?.sport} analysis visible");
        }

        if (string.IsNullOrEmpty(pick.marketing))
        {
            marketing.Visibility = Android.Views.ViewStates.Gone;
            Log.Debug(Class.SimpleName, $"{game?.sport} marketing gone");
        }
        else
        {
            marketing.Visibility = Android.Views.ViewStates.Visible;
            marketing.Text = pick.marketing;
            Log.Debug(Class.SimpleName, $"{game?.sport} marketing visible");
        }

        if (saoGame != null)
        {
            game = saoGame;
            SetGameInfo(saoGame);
        }

        // The product key is the preferred sport's hashtag in lower case, then "/", then the game
        // id, e.g. "abc/42"; when `game` is null the key ends in "/". Owning the product hides the
        // upsell.
        if (DataManager.Manager.hasProductWithId(1000, DataManager.Manager.PreferredSport.Hashtag.ToLower() + "/" + game?.id))
        {
            upsellImage.Visibility = Android.Views.ViewStates.Gone;
            Log.Debug(Class.SimpleName, $"{game?.sport} upsell gone");
        }
        else
        {
            // The banner depends on whether a free trial is available.
            upsellImage.SetBackgroundResource(DataManager.Manager.hasFreeTrial ? Resource.Drawable.expert_pick_detail_free_trial_upsell_banner_v2 : Resource.Drawable.expert_pick_detail_upsell_banner_v2);
            upsellImage.Visibility = Android.Views.ViewStates.Visible;
            Log.Debug(Class.SimpleName, $"{game?.sport} upsell visible");
        }

        // Leads to the account screen through the NavController found in OnViewCreated.
        upsellImage.Click += (sender, args) =>
        {
            navController.Navigate(Resource.Id.account_home);
        };

        SetPickIcon(pick);

        ShowMatchupButton();
    }

    /// <summary>
    /// The patterns are greedy and lack Singleline, so ".*" stays on one line but runs from the
    /// first opening tag to the last closing one:
    /// "a&lt;div&gt;x&lt;/div&gt;b&lt;div&gt;y&lt;/div&gt;c" becomes "ac". Divs are removed before
    /// CRLF becomes "&lt;br&gt;". After that step the text is one line, so the span and iframe
    /// patterns can match across what were separate lines.
    /// </summary>
    private string FormatPickAnalysis(string html)
    {
        //replace the div blocks in the pick analysis with blank here
        var reproper = new Regex("<div.*/div>", RegexOptions.IgnoreCase);
        var matches = reproper.Matches(html);
        // Writes the match count and the full input HTML to the console.
        System.Console.WriteLine("{0} matches found in:\n   {1}", matches.Count, html);
        html = reproper.Replace(html, "");

        //replace /r/n with break tags 
        var rechinga = new Regex(@"\r\n", RegexOptions.IgnoreCase);
        html = rechinga.Replace(html, "<br>");

        //remove all span tags 
        var respane = new Regex("<span.*</span>", RegexOptions.IgnoreCase);
        html = respane.Replace(html, "");

        //remove opening paragraph tags
        var reppop = new Regex("<p>", RegexOptions.IgnoreCase);
        html = reppop.Replace(html, "");
        //and remove the closing ones
        var reppcl = new Regex("</p>", RegexOptions.IgnoreCase);
        html = reppcl.Replace(html, "");

        //remove Youtube iframe
        var reptube = new Regex("<iframe.*</iframe>", RegexOptions.IgnoreCase);
        html = reptube.Replace(html, "");

        return html;
      }

  public string getYoutube(string url)
  {
    // Null or empty input gives null, meaning no video.
    if (url == null || url.Equals("")) {
      return null;
    }
    if (!System.Uri.TryCreate(url.Trim(), System.UriKind.Absolute, out var videoUri)
        || (videoUri.Scheme != System.Uri.UriSchemeHttp && videoUri.Scheme != System.Uri.UriSchemeHttps)) {
      return null;
    }
    // HTML-encoding escapes quotes, ampersands and angle brackets, so the URL cannot close the
    // single-quoted src attribute early.
    var encodedUrl = System.Net.WebUtility.HtmlEncode(url.Trim());
    return "<iframe style='width:100%; height: 315px' src='" + encodedUrl + "' title=\"Video Pick of the Day\" frameborder='0' allow='accelerometer; autoplay; clipboard-write; encrypted-media; gyroscope; picture-in-picture' allowfullscreen></iframe>";
  }
    
    /// <summary>
    /// Free picks show the "Free" label and icon, and a type equal to "none" (any case) hides both.
    /// Other picks look up the type by exact, case-sensitive name: a match sets the label to that
    /// name without changing the image, and no match hides icon and label.
    /// </summary>
    void SetPickIcon(SAOPremiumPick pick)
    {
        if (pick.free == true)
        {
            pickIconLabel.Text = "Free";
            pickIcon.SetImageResource(Resource.Drawable.saofree_v2);
            Log.Debug(Class.SimpleName, $"{game?.sport} pick icon visible");

            if (pick.type != null)
            {
                if (pick.type.ToLower().Equals("none"))
                {

                    pickIcon.Visibility = Android.Views.ViewStates.Gone;
                    pickIconLabel.Visibility = Android.Views.ViewStates.Gone;
                    Log.Debug(Class.SimpleName, $"{game?.sport} pick icon hidden");
                    return;
                }
            }
        }
        else
        {
            var pickType = DataManager.Manager.SAOPickTypes.Where(arg => arg.name.Equals(pick.type)).ToList();
            if (pickType.Count > 0)
            {
                pickIconLabel.Text = pickType[0].name;
            }
            else
            {
                pickIcon.Visibility = Android.Views.ViewStates.Gone;
                pickIconLabel.Visibility = Android.Views.ViewStates.Gone;
                Log.Debug(Class.SimpleName, $"{game?.sport} pick icon hidden");
            }
        }
    }

    /// <summary>
    /// Uses the team mascots, or the city names when the preferred sport id is 7 or 8. If either
    /// name is empty it returns without touching gameInfo.
    /// </summary>
    void SetGameInfo(SAOGame game)
    {
        string away = game?.away?.mascot ?? "";
        string home = game?.home?.mascot ?? "";
        Log.Info(Class.SimpleName, "away: " + away);
        Log.Info(Class.SimpleName, "home: " + home);

        if (DataManager.Manager.PreferredSport.Id == 7 || DataManager.Manager.PreferredSport.Id == 8)
        {
            away = game?.away?.city ?? "";
            home = game?.home?.city ?? "";
        }

        // The date is converted before the empty-name check, so game itself must not be null here
        // even though the names use null-conditional access.
        var date = Utils.UnixTimeStampToDateTime(game.date);

        if (away.Equals("") || home.Equals(""))
        {
            return;
        }

        // Month without a leading zero, day with two digits: away "Foxes", home "Owls" gives e.g.
        // "FOXES @ OWLS - 9/05 7:30 PM".
        gameInfo.Text = $"{away} @ {home} - {date.ToString("M/dd h:mm tt")}".ToUpper();
        gameInfo.Visibility = Android.Views.ViewStates.Visible;
        Log.Debug(Class.SimpleName, $"{game?.sport} game info visible");
    }

    public void BindOddsCompareData(SAOOddsCompareExpertPick oddsCompareData, Dictionary<string,SAOBookObject> saoBookObjects)
    {
        // The dictionary is stored before either branch runs, because setupSites, setupColors and
        // setupOdds read it through SetupOddsRecyclerData.
        this.saoBookObjects = saoBookObjects;
        betType.Text = oddsCompareData.type.ToUpper();

        // Only a value of true selects the player-prop layout; anything else uses the team layout.
        if (oddsCompareData.player_prop == true)
        {
            BindPlayerPropData( oddsCompareData);
        }
        else
        {
            BindGameOddsCompareData( oddsCompareData);
        }
    }


    private void HideOddsButtons()
    {
        matchupButton.Visibility = Android.Views.ViewStates.Gone;
        showOddsButton.Visibility = Android.Views.ViewStates.Gone;
        analysisBottomBorder.Visibility = Android.Views.ViewStates.Gone;

        Log.Debug(Class.SimpleName, $"{game?.sport} odds buttons hidden");
    }

    /// <summary>
    /// Shows the team widgets and hides the prop-only bet lines. With no `game`, it returns after
    /// setting visibility, leaving the team texts and odds empty.
    /// </summary>
    void BindGameOddsCompareData(SAOOddsCompareExpertPick oddsCompareData)
    {
        matchupButton.Visibility = Android.Views.ViewStates.Gone;

        oddsCompareHolder.Visibility = Android.Views.ViewStates.Visible;
        analysisBottomBorder.Visibility = Android.Views.ViewStates.Gone;
        awayHashtag.Visibility = Android.Views.ViewStates.Visible;
        awayLogo.Visibility = Android.Views.ViewStates.Visible;
        awayMascot.Visibility = Android.Views.ViewStates.Visible;
        homeHashtag.Visibility = Android.Views.ViewStates.Visible;
        homeLogo.Visibility = Android.Views.ViewStates.Visible;
        homeMascot.Visibility = Android.Views.ViewStates.Visible;
        time.Visibility = Android.Views.ViewStates.Visible;

        betTop.Visibility = Android.Views.ViewStates.Gone;
        betBottom.Visibility = Android.Views.ViewStates.Gone;
        Log.Debug(Class.SimpleName, $"{game?.sport} game odds binded");

        if (game == null)
        {
            return;
        }

        awayHashtag.Text = game.away.hashtag;
        awayMascot.Text = game.away.mascot;
        Glide.With(this).Load(game.away.logo).Into(awayLogo);

        homeHashtag.Text = game.home.hashtag;
        homeMascot.Text = game.home.mascot;
        Glide.With(this).Load(game.home.logo).Into(homeLogo);

        var startDate = Utils.UnixTimeStampToDateTime(game.date);
        // Uses "MM/dd", a two-digit month, unlike the "M/dd" of the game info line.
        time.Text = startDate.ToString("MM/dd h:mm tt");

        // The type is matched case-insensitively against the game's current odds; an unknown type
        // gets an empty SAOOdds.
        var odds = oddsCompareData.type.ToLower() switch
        {
            "moneyline" => game?.odds?.current?.moneyline,
            "spread" => game?.odds?.current?.spread,
            "total" => game?.odds?.current?.total,
            _ => new SAOOdds()
        };

        // The type is passed in its original case, and setupOdds matches it case-sensitively, so
        // only lowercase types produce per-book entries there.
        SetupOddsRecyclerData(odds, oddsCompareData.type);
    }

        /// <summary>
        /// Hides the team widgets and the single bet line and shows the prop's two bet lines. The
        /// props are then read from `game`.
        /// </summary>
        void BindPlayerPropData(SAOOddsCompareExpertPick oddsCompareData)
    {
        oddsCompareHolder.Visibility = Android.Views.ViewStates.Visible;
        analysisBottomBorder.Visibility = Android.Views.ViewStates.Gone;
        matchupButton.Visibility = Android.Views.ViewStates.Gone;

        awayHashtag.Visibility = Android.Views.ViewStates.Gone;
        awayLogo.Visibility = Android.Views.ViewStates.Gone;
        awayMascot.Visibility = Android.Views.ViewStates.Gone;
        homeHashtag.Visibility = Android.Views.ViewStates.Gone;
        homeLogo.Visibility = Android.Views.ViewStates.Gone;
        homeMascot.Visibility = Android.Views.ViewStates.Gone;
        time.Visibility = Android.Views.ViewStates.Gone;

        player.Visibility = Android.Views.ViewStates.Gone;
        gameSummary.Visibility = Android.Views.ViewStates.Gone;
        bet.Visibility = Android.Views.ViewStates.Gone;
        betTop.Visibility = Android.Views.ViewStates.Visible;
        betBottom.Visibility = Android.Views.ViewStates.Visible;
        Log.Debug(Class.SimpleName, $"{game?.sport} player odds bound");

        // A prop matches when its stat equals the pick type and "first last" equals the pick's
        // player name, both compared ignoring case; only the first match is used.
        var playerProps = game?.odds?.player_props?.Where(arg => arg.stat.ToLower().Equals(oddsCompareData.type.ToLower()) && (arg.player.first_name + " " + arg.player.last_name).ToLower().Equals(oddsCompareData.player.ToLower())).ToList();
        if (playerProps == null || playerProps.Count <= 0)
        {
            return;
        }

        // No type is passed, so SetupOddsRecyclerData uses its default "total", and setupOdds
        // reads each book's comparison entry.
        setBet(playerProps[0]);
        SetupOddsRecyclerData(playerProps[0]);
    }


    /// <summary>
    /// The top line is the projection and the bottom line is projection minus value, with two
    /// decimals. The bottom line is red below zero and green at zero or above: projection 24.5 and
    /// value 26 gives "-1.50" in red.
    /// </summary>
    private void setBet(SAOOdds odds)
    {
        var localPlayerValue = odds.projection;
        var localPlayerProp = odds.projection - odds.value;

        betBottom.SetTextColor(localPlayerProp < 0 ? Color.ParseColor("#F04444") : Color.ParseColor("#00BD6E"));

        betTop.Text = localPlayerValue.ToString();
        betBottom.Text = $"{localPlayerProp:0.00}";
        Log.Debug(Class.SimpleName, $"{game?.sport} bet set");
    }

    /// <summary>
    /// Builds the object whose lists describe the same books in the same order.
    /// </summary>
    void SetupOddsRecyclerData(SAOOdds odds, string type = "total")
    {
        ExpertPickViewHolder.PickOddsObject pickOddsObject = new ExpertPickViewHolder.PickOddsObject
        {
            odds = odds,
            betType = type,
            bookOdds = setupOdds(odds, type),
            sites = setupSites(),
            color = setupColors()
        };

        //add these data to the cards
        SetupBooksRecycler(pickOddsObject);
        Log.Debug(Class.SimpleName, $"{game?.sport} books recycler set");
    }   

    List<string> setupSites()
    {
        // Icons in dictionary order, matching the colour and odds lists.
        return saoBookObjects.ToList().Select(book => book.Value.icon).ToList(); 
    }

    List<string> setupColors()
    {
        return saoBookObjects.ToList().Select(book => book.Value.color).ToList();
    }

    /// <summary>
    /// Returns null when no books are stored. For "spread", "total" or "moneyline", each book adds
    /// its comparison entry, or null when that entry is missing, so indexes stay aligned: books A
    /// and B with only B present give [null, B's odds]. Any other type gives an empty list.
    /// </summary>
    List<SAOOdds> setupOdds(SAOOdds odds, string type = "total")
    {
        if (saoBookObjects == null)
        {
            return null;
        }

        Log.Debug(Class.SimpleName, $"{game?.sport} odds set");
        var returnList = new List<SAOOdds>();
        foreach (var book in saoBookObjects.ToList())
        {
            SAOOdds localOdds = null;
            
            switch (type)
            {
                case "spread":
                    if (odds?.comparison?.TryGetValue(book.Key, out localOdds) == true)
                    {

                    }
                    returnList.Add(localOdds);
                    break;
                case "total":
                    if (odds?.comparison?.TryGetValue(book.Key, out localOdds) == true)
                    {
                        
                    }
                    returnList.Add(localOdds);
                    break;
                case "moneyline":
                    if (odds?.comparison?.TryGetValue(book.Key, out localOdds) == true)
                    {
                        
                    }
                    returnList.Add(localOdds);
                    break;
                default:
                    continue;
            }
        }
        return returnList;
    }

    void SetupBooksRecycler(ExpertPickViewHolder.PickOddsObject pickOddsObject)
    {
        // Only makes the list visible; the object built for it is not applied here.
        pickOddsRecycler.Visibility = Android.Views.ViewStates.Visible;
    }

    /// <summary>
    /// Reveals the show-odds button and the border above it; BindView hides them again on the next
    /// bind.
    /// </summary>
    public void ShowOddsButtons()
    {
        analysisBottomBorder.Visibility = Android.Views.ViewStates.Visible;
        showOddsButton.Visibility = Android.Views.ViewStates.Visible;
        Log.Debug(Class.SimpleName, $"{game?.sport} odds button visible");
    }

    /// <summary>
    /// Shown only when a game is known; the analysis border is shown together with the button.
    /// </summary>
    void ShowMatchupButton()
    {
        if (game == null)
        {
            matchupButton.Visibility = Android.Views.ViewStates.Gone;
            Log.Debug(Class.SimpleName, $"{game?.sport} matchup button hidden");
            return;
        }

        analysisBottomBorder.Visibility = Android.Views.ViewStates.Visible;
        matchupButton.Visibility = Android.Views.ViewStates.Visible;
        Log.Debug(Class.SimpleName, $"{game?.sport} matchup button shown");
    }
}
