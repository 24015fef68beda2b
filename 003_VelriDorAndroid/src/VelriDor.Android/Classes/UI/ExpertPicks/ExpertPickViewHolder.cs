/*
 * Binds one expert pick into a RecyclerView row. BindView fills the expert header, analysis,
 * optional embedded video, upsell, pick-type icon, rating stars and favorite star from an
 * SAOPremiumPick and an optional SAOGame. BindOddsCompareData later fills the odds comparison
 * section, either for a game line or for a player prop. The game set by BindView is kept in a
 * field and read by the odds binding, so BindView must run first for game data to appear there.
 * Odds for each sportsbook are lined up in the dictionary's order into a PickOddsObject and handed
 * to a horizontal PickOddsCompareAdapter. Taps on the favorite star toggle a saved prop or game
 * line in DataManager.Manager.myGamesData, persist it on a background task and log analytics;
 * other taps can open the pick's export link.
 */
using AndroidX.RecyclerView.Widget;
using JallaTra.Core.Models;
using Android.Views;
using System.Collections.Generic;
using Android.App;
using System;
using Android.Widget;
using Android.Util;
using Bumptech.Glide;
using Android.Webkit;
using System.Text.RegularExpressions;
using AndroidX.Navigation;
using Google.Android.Material.Snackbar;
using System.Threading.Tasks;
using OneSignalSDK.DotNet;
using Newtonsoft.Json;
using AndroidX.Core.Text;
using Android.Content;
using VelriDor.Android.Classes.UI.Games;
using Android.Text;
using Android.Text.Style;
using System.Linq;
using Color = Android.Graphics.Color;
using JallaTra.Core.Data;

namespace VelriDor.Android.Classes.UI.ExpertPicks
{
    /// <summary>
    /// The holder is its own View.IOnClickListener, so one OnClick serves both the favorite star
    /// and the export button; OnClick tells them apart by the tapped view's Tag.
    /// </summary>
    public class ExpertPickViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder, View.IOnClickListener
    {
        /// <summary>
        /// Notified after every favorite toggle with the fixed arguments (0, null); when it is null
        /// no notification is sent.
        /// </summary>
        private IOnStarClickedListener onStarClickedListener;
        /// <summary>
        /// Replaced with a new adapter each time the odds recycler is set up.
        /// </summary>
        private PickOddsCompareAdapter pickOddsAdapter;

        readonly Activity activity;
        /// <summary>
        /// Set by BindView from its saoGame argument, which may be null, and read later by the odds
        /// binding and the favorite lookup. Log lines in BindView that run before the assignment
        /// read the previously bound game.
        /// </summary>
        SAOGame game;
        /// <summary>
        /// Sportsbook entries keyed by book id. Set by BindOddsCompareData and read by setupOdds,
        /// setupSites and setupColors, whose lists all follow this dictionary's enumeration order.
        /// </summary>
        Dictionary<string, SAOBookObject> saoBookObjects;

        readonly ImageView expertProfile;
        readonly TextView expertName;
        readonly TextView expertUsername;
        readonly TextView date;
        readonly TextView pickTitle;
        readonly TextView units;
        readonly TextView analysis;
        readonly TextView gameInfo;
        readonly TextView marketing;
        readonly ImageView upsellImage;
        readonly ImageView pickIcon;
        readonly TextView pickIconLabel;
        readonly FrameLayout oddsCompareHolder;

        readonly TextView betType;
        readonly ImageView awayLogo;
        readonly TextView awayHashtag;
        readonly TextView awayMascot;
        readonly TextView time;
        readonly ImageView homeLogo;
        readonly TextView homeHashtag;
        readonly TextView homeMascot;

        readonly TextView player;
        readonly TextView gameSummary;
        readonly TextView bet;
        readonly TextView betTop;
        readonly TextView betBottom;

        TextView ratingStars;
        
        readonly RecyclerView pickOddsRecycler;
        public TextView showOddsButton, matchupButton;
        View analysisBottomBorder;
        global::Android.Webkit.WebView webView;
        LinearLayout exportBetButton;
        /// <summary>
        /// Link derived from the analysis during BindView and read again in OnClick when the export
        /// button is tapped.
        /// </summary>
        String pick_url;
        /// <summary>
        /// Fixed at construction; when true the upsell image is hidden for every pick bound to this
        /// holder.
        /// </summary>
        bool hasProduct;
        ImageView favoriteStar;
        /// <summary>
        /// The pick last passed to BindView; OnClick builds the saved favorite from it.
        /// </summary>
        SAOPremiumPick pick;

        /// <summary>
        /// Looks up every child view once, so rebinding a recycled row does no further view
        /// searches. The upsell click handler is attached here rather than in BindView, so it is
        /// added exactly once per holder.
        /// </summary>
        public ExpertPickViewHolder(Activity activity, View itemView, bool hasProduct, IOnStarClickedListener onStarClickedListener) : base(itemView)
        {
            this.onStarClickedListener = onStarClickedListener;
            this.activity = activity;
            this.hasProduct = hasProduct;

            exportBetButton = itemView.FindViewById<LinearLayout>(Resource.Id.exportBetButton);

            expertProfile = itemView.FindViewById<ImageView>(Resource.Id.expert_profile);
            expertName = itemView.FindViewById<TextView>(Resource.Id.expert_name);
            expertUsername = itemView.FindViewById<TextView>(Resource.Id.expert_username);
            date = itemView.FindViewById<TextView>(Resource.Id.date);
            pickTitle = itemView.FindViewById<TextView>(Resource.Id.pickTitle);
            units = itemView.FindViewById<TextView>(Resource.Id.units);
            analysis = itemView.FindViewById<TextView>(Resource.Id.analysis);
            gameInfo = itemView.FindViewById<TextView>(Resource.Id.game_info);
            marketing = itemView.FindViewById<TextView>(Resource.Id.marketing);
            upsellImage = itemView.FindViewById<ImageView>(Resource.Id.upsell_image);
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

            matchupButton = itemView.FindViewById<TextView>(Resource.Id.matchup_button);
            showOddsButton = itemView.FindViewById<TextView>(Resource.Id.showOddsButton);

            analysisBottomBorder = itemView.FindViewById<View>(Resource.Id.analysisBottomBorder);
            webView = itemView.FindViewById<global::Android.Webkit.WebView>(Resource.Id.embedWebView);

            ratingStars = itemView.FindViewById<TextView>(Resource.Id.ratingStars);

            favoriteStar = itemView.FindViewById<ImageView>(Resource.Id.favorite_star);

            // Opens the premium destination through the navigation controller found from this
            // row's view.
            upsellImage.Click += delegate { ItemView.FindNavController().Navigate(Resource.Id.premiumFragment); };
        }

        /// <summary>
        /// Resets and fills every part of the row that depends on the pick. Because rows are
        /// recycled, most optional fields are set to Visible or Gone explicitly rather than left as
        /// they are. pick is dereferenced directly after the first null-conditional check, so it
        /// must not be null. isMatchUp hides the game info line; saoGame, when given, fills that
        /// line and enables the matchup button.
        /// </summary>
        public void BindView(SAOPremiumPick pick, SAOGame saoGame = null, bool isMatchUp = false)
        {

            // Starts with both odds buttons and the analysis border hidden; ShowMatchupButton
            // further down may show some of them again.
            HideOddsButtons();
            this.pick = pick;
            favoriteStar.SetOnClickListener(this);
            // The odds comparison section stays hidden until BindOddsCompareData is called for
            // this row.
            oddsCompareHolder.Visibility = ViewStates.Gone;

            // Without an avatar, the image from whichever pick this row showed before is left in
            // place.
            if (pick?.user?.avatar != null) 
            {
                var avatarUrl = pick?.user?.avatar;
                Glide.With(activity).Load(avatarUrl).CircleCrop().Into(expertProfile);
            }
            expertName.Text = pick.user?.name;
            if (!String.IsNullOrEmpty(pick.title)) 
            {
                // The title may contain HTML markup or entities; going through HtmlCompat and back
                // to a string leaves plain text, e.g. "Over &amp; Out" becomes "Over & Out".
                pickTitle.Text = HtmlCompat.FromHtml(pick.title, HtmlCompat.FromHtmlModeLegacy)?.ToString();
            }
            date.Text = pick.date.ToUpper();
            if (isMatchUp == true)
            {
                gameInfo.Visibility = ViewStates.Gone;
            } 
            else
            {
                gameInfo.Visibility = ViewStates.Visible;
            }
            if (String.IsNullOrEmpty(pick.user?.slug))
            {
                expertUsername.Visibility = ViewStates.Gone;
            }
            else
            {
                expertUsername.Visibility = ViewStates.Visible;
                expertUsername.Text = pick.user.slug;
            }

            if (String.IsNullOrEmpty(pick.weight))
            {
                units.Visibility = ViewStates.Gone;
                Log.Debug(Class.SimpleName, game?.sport + " units hidden");
            }
            else
            {
                units.Visibility = ViewStates.Visible;
                // Every lowercase u is removed, so a weight of "2.5u" shows as "Units: 2.5".
                units.Text = "Units: " + pick.weight.Replace("u", "");
                Log.Debug(Class.SimpleName, game?.sport + " units visible");
            }

            if (String.IsNullOrEmpty(pick.analysis))
            {
                analysis.Visibility = ViewStates.Gone;
                Log.Debug(Class.SimpleName, game?.sport + " analysis gone");
            }
            else
            {
                // The video is only considered when there is analysis text; with no analysis, the
                // web view's visibility is left as it was.
                var videoUrl = getYoutube(pick.video);
                
                if(videoUrl != null)
                {
                    webView.Visibility = ViewStates.Visible;
                    var webSettings = webView.Settings;
                    // These settings are applied to the web view itself and remain in effect for
                    // later binds of this holder.
                    webSettings.JavaScriptCanOpenWindowsAutomatically = true;
                    webSettings.JavaScriptEnabled = true;
                    webSettings.PluginsEnabled = true;
                    webSettings.BuiltInZoomControls = true;
                    webSettings.SetPluginState(WebSettings.PluginState.On);
                    // LoadData takes the iframe markup built by getYoutube as the whole document.
                    webView.LoadData(videoUrl, "text/html", "utf-8");
                }
                else
                {
                    webView.Visibility = ViewStates.Gone;
                }
                analysis.Visibility = ViewStates.Visible;
                // Stored in a field so OnClick can open the same link later.
                pick_url = DataManager.Manager.getPickData(pick.analysis);

                // The export button is only registered as a click target when the link's lowercase
                // form contains a particular host name; in both branches the button itself is set
                // Gone.
                if (pick_url != null && pick_url.ToLower().Contains("fanduel.com"))
                {
                    exportBetButton.Visibility = ViewStates.Gone;
                    analysisBottomBorder.Visibility = ViewStates.Gone;
                    exportBetButton.SetOnClickListener(this);
                } 
                else 
                {
                    exportBetButton.Visibility = ViewStates.Gone;
                    exportBetButton.SetOnClickListener(null);
                }
                // Characters are stripped by Utils.StripUnicodeCharactersFromString before HTML
                // conversion, and ToString keeps only plain text, so links and formatting in the
                // analysis do not reach the view.
                var picksText = HtmlCompat.FromHtml(Utils.StripUnicodeCharactersFromString(pick.analysis), HtmlCompat.FromHtmlModeLegacy)?.ToString();
                analysis.Text = picksText;
                Log.Debug(Class.SimpleName, game?.sport + " analysis visible");

            }

            if (String.IsNullOrEmpty(pick.marketing))
            {
                marketing.Visibility = ViewStates.Gone;
                Log.Debug(Class.SimpleName, game?.sport + " marketing gone");

            }
            else
            {
                marketing.Visibility = ViewStates.Visible;
                marketing.Text = pick.marketing;
                Log.Debug(Class.SimpleName, game?.sport + " marketing visible");
            }

            // From here on the field refers to the newly bound game; ShowMatchupButton and the
            // favorite lookups below depend on this assignment happening first.
            game = saoGame;
            if (saoGame != null)
            {
                SetGameInfo(saoGame);
            }

            if (hasProduct)
            {
                upsellImage.Visibility = ViewStates.Gone;
                Log.Debug(Class.SimpleName, game?.sport + " upsell gone");

            }
            else
            {
                // The background shows the trial artwork when DataManager.Manager.hasFreeTrial is
                // set, otherwise the in-app purchase artwork.
                upsellImage.SetBackgroundResource(DataManager.Manager.hasFreeTrial ? Resource.Drawable.empty_state_upsell_trial : Resource.Drawable.empty_state_upsell_iap);
                upsellImage.Visibility = ViewStates.Visible;
                Log.Debug(Class.SimpleName, game?.sport + " upsell visible");

            }

            SetPickIcon(pick);
            ShowMatchupButton();

            if (String.IsNullOrEmpty(pick.rating))
            {
                ratingStars.Visibility = ViewStates.Gone;
            }
            else
            {
                ratingStars.Visibility = ViewStates.Visible;
                // The rating string is parsed as a double and rounded with .NET's default banker's
                // rounding, so "3.6" gives 4 stars but "2.5" gives 2.
                SetRating(Convert.ToInt16(Math.Round(Convert.ToDouble(pick.rating))));
            }
                
            // The lowercased market sport is used as the key into both saved-favorite maps below.
            var gameId = pick.market.sport.ToLower();

            //if pick is a favorite game line or prop pick, set the star to be full
            List<SAOSavedProp> propsData = new List<SAOSavedProp>();
            // A missing key leaves propsData null, because TryGetValue sets the out value to its
            // default; hence the replacement with an empty list.
            DataManager.Manager.myGamesData.props.TryGetValue(gameId, out propsData);
            if (propsData == null)
            {
                propsData = new List<SAOSavedProp>();
            }

            // A prop counts as favorited when any saved entry has the same propid as the pick's
            // market id.
            var savedProps = propsData.Where(arg => arg.propid.Equals(pick.market.id)).ToList();
            bool isFavoritedProp = false;
            if (savedProps.Count > 0)
            {
                isFavoritedProp = true;
            }
            else
            {
                isFavoritedProp = false;
            }

            // The fallback to the bound game's sport only affects the games lookup; the props
            // lookup above has already used the original key.
            if (string.IsNullOrEmpty(gameId))
            {
                gameId = game?.sport;
            }

            var gamesData = new List<SAOSavedGame>();
            DataManager.Manager.myGamesData.games.TryGetValue(gameId, out gamesData);
            if (gamesData == null)
            {
                gamesData = new List<SAOSavedGame>();
            }
            // With no bound game nothing matches, so the game-line star shows as empty.
            var savedGames = gamesData.Where(arg => game != null && arg.gameid == game.id).ToList();
            bool isFavoritedGameLine = false;
            if (savedGames.Count > 0)
            {
                isFavoritedGameLine = true;
            }
            else
            {
                isFavoritedGameLine = false;
            }

            // Picks without a player id are treated as game lines and show the saved-game status;
            // picks with one show the saved-prop status.
            if (string.IsNullOrEmpty(this.pick.market.player_id))
            {
                SetStarIcon(isFavoritedGameLine);
            }
            else
            {
                SetStarIcon(isFavoritedProp);
            }
        }

        /// <summary>
        /// Colors the first rating characters of a fixed five-star string gold and leaves the rest
        /// in the view's own text color; e.g. rating 3 colors indices 0 to 2. The span end has to
        /// lie between 0 and 5, the string's length.
        /// </summary>
        private void SetRating(int rating)
        {
            SpannableString spannableString = new SpannableString("★★★★★");
            spannableString.SetSpan(new ForegroundColorSpan(Color.ParseColor("#FAC215")), 0, rating, SpanTypes.ExclusiveExclusive);
            ratingStars.SetText(spannableString, TextView.BufferType.Spannable);
        }

        private String FormatPickAnalysis(string html)
        {
            Regex divRegex = new Regex("<div.*/div>", RegexOptions.IgnoreCase);
            MatchCollection divMatches = divRegex.Matches(html);
            System.Console.WriteLine("{0} matches found in:\n   {1}", divMatches.Count, html);
            html = divRegex.Replace(html, "");

            Regex brRegex = new Regex("\r\n", RegexOptions.IgnoreCase);
            html = brRegex.Replace(html, "<br>");

            Regex spanRegex = new Regex("<span.*</span>", RegexOptions.IgnoreCase);
            html = spanRegex.Replace(html, "");

            Regex pbRegex = new Regex("<p>", RegexOptions.IgnoreCase);
            html = pbRegex.Replace(html, "");
            Regex peRegex = new Regex("</p>", RegexOptions.IgnoreCase);
            html = peRegex.Replace(html, "");

            Regex iframeRegex = new Regex("<iframe.*</iframe>", RegexOptions.IgnoreCase);
            html = iframeRegex.Replace(html, "");

            return html;
        }

        /// <summary>
        /// Returns null for a null or empty URL; otherwise returns an HTML iframe whose src is the
        /// attribute-encoded URL, so BindView can decide the web view's visibility from the null
        /// result alone.
        /// </summary>
        public string getYoutube(string url) 
        {
            if(url == null || url.Equals(""))
            {
                return null;
            }

           return "<iframe style='width:100%; height: 315px' src='"+EncodeAttribute(url)+"' title=\"Video Pick of the Day\" frameborder='0' allow='accelerometer; autoplay; clipboard-write; encrypted-media; gyroscope; picture-in-picture' allowfullscreen></iframe>";
        }

        /// <summary>
        /// Escapes the five characters that could end or break a quoted HTML attribute. The
        /// ampersand must be replaced first, or the entities produced by the later replacements
        /// would themselves be turned into forms like "&amp;amp;lt;". Example: a=1&amp;b='x'
        /// becomes a=1&amp;amp;b=&amp;apos;x&amp;apos;.
        /// </summary>
        private static string EncodeAttribute(string value)
        {
            return value.Replace("&", "&amp;")
                        .Replace("<", "&lt;")
                        .Replace(">", "&gt;")
                        .Replace("\"", "&quot;")
                        .Replace("'", "&apos;");
        }

        /// <summary>
        /// Free picks get a fixed label and drawable, and are hidden only when their type is "none"
        /// in any letter case. Other picks look up their type by exact name in
        /// DataManager.Manager.SAOPickTypes, and the icon is hidden when no type matches. The
        /// branches that set an icon leave the icon's visibility unchanged.
        /// </summary>
        private void SetPickIcon(SAOPremiumPick pick)
        {
            if (pick.free == true)
            {
                pickIconLabel.Text = "Free";
                pickIcon.SetImageResource(Resource.Drawable.icon_see_many_sportsbooks);
                Log.Debug(Class.SimpleName, game?.sport + " pick icon visible");

                if (pick.type != null && pick.type.ToLower().Equals("none"))
                {
                    pickIcon.Visibility = ViewStates.Gone;
                    pickIconLabel.Visibility = ViewStates.Gone;
                    Log.Debug(Class.SimpleName, game?.sport + " pick icon hidden");

                }

            }
            else
            {
                var pickTypes = DataManager.Manager.SAOPickTypes.Where(arg =>arg.name.Equals(pick.type)).ToList();

                if (pickTypes.Count > 0)
                {
                   pickIconLabel.Text = pickTypes[0].name;
                   // Stops before the lookup when the row has no resources, which leaves the new
                   // label alongside the old icon image.
                   if (ItemView.Resources == null) return;
                   // Resolves the drawable by name at run time, e.g. an icon value of "lock" looks
                   // up drawable icon_lock; GetIdentifier returns 0 when no such resource exists.
                   int pickIconResourceId = ItemView.Resources.GetIdentifier("icon_" + pickTypes[0].icon, "drawable", ItemView.Context?.PackageName);
                   pickIcon.SetImageResource(pickIconResourceId);
                   Log.Debug(Class.SimpleName, game?.sport + " pick icon visible");

               }
                else
                {
                    pickIcon.Visibility = ViewStates.Gone;
                    pickIconLabel.Visibility = ViewStates.Gone;
                    Log.Debug(Class.SimpleName, game?.sport + " pick icon hidden");

                }
            }
        }

        /// <summary>
        /// Builds the uppercase "AWAY @ HOME - date" line. Team mascots are used unless the
        /// preferred sport id is 7 or 8, in which case cities are used. If either name ends up
        /// empty the text is not updated, so a recycled row keeps whatever text it had.
        /// </summary>
        private void SetGameInfo(SAOGame game)
        {

            var away = game?.away?.mascot ?? "";
            var home = game?.home?.mascot ?? "";
            Log.Info(Class.SimpleName, "away: " + away);
            Log.Info(Class.SimpleName, "home: " + home);
            if (DataManager.Manager.PreferredSport.Id == 7 || DataManager.Manager.PreferredSport.Id == 8) 
            {
                away = game?.away?.city ?? "";
                home = game?.home?.city ?? "";
            }

            // game.date is a Unix timestamp converted by Utils.UnixTimeStampToDateTime. game is
            // dereferenced here without a check, and BindView only calls this method with a
            // non-null game.
            var gameDateTime = Utils.UnixTimeStampToDateTime(game.date);

            if (away.Equals("") || home.Equals("")) return;
            // Example: away "Hawks", home "Bulls" and a game at 7:30 PM on 3 March give "HAWKS @
            // BULLS - 3/03 7:30 PM".
            gameInfo.Text = (away + " @ " + home + " - " +gameDateTime.ToString("M/dd h:mm tt")).ToUpper();
            Log.Debug(Class.SimpleName, game?.sport + " game info visible");

        }

        /// <summary>
        /// Fills the odds comparison section and must follow BindView, since the game and prop odds
        /// come from the game field set there. The book dictionary is stored first because every
        /// odds list built below reads it. player_prop chooses between the player-prop path and the
        /// game-line path.
        /// </summary>
        public void BindOddsCompareData(SAOOddsCompareExpertPick oddsCompareData, Dictionary<string, SAOBookObject> saoBookObjects)
        {
            this.saoBookObjects = saoBookObjects;

            betType.Text = oddsCompareData.type.ToUpper();

            if(oddsCompareData.player_prop)
            {
                BindPlayerPropData(oddsCompareData);
                return;
            }

            BindGameOddsCompareData(oddsCompareData);
            

        }

        /// <summary>
        /// Runs at the start of every bind to clear buttons that an earlier pick left visible in
        /// this recycled row.
        /// </summary>
        private void HideOddsButtons()
        {
            matchupButton.Visibility = ViewStates.Gone;
            showOddsButton.Visibility = ViewStates.Gone;
            analysisBottomBorder.Visibility = ViewStates.Gone;
            Log.Debug(Class.SimpleName, game?.sport + " odds buttons hidden");

        }

        /// <summary>
        /// Shows the team layout and hides the prop projection lines. Visibility is set before the
        /// null-game check, so with no game the team section is shown with whatever text and logos
        /// it already held.
        /// </summary>
        private void BindGameOddsCompareData(SAOOddsCompareExpertPick oddsCompareData)
        {
            matchupButton.Visibility = ViewStates.Gone;
            oddsCompareHolder.Visibility = ViewStates.Visible;
            analysisBottomBorder.Visibility = ViewStates.Gone;


            awayHashtag.Visibility = ViewStates.Visible;
            awayLogo.Visibility = ViewStates.Visible;
            awayMascot.Visibility = ViewStates.Visible;
            homeHashtag.Visibility = ViewStates.Visible;
            homeLogo.Visibility = ViewStates.Visible;
            homeMascot.Visibility = ViewStates.Visible;
            time.Visibility = ViewStates.Visible;
            betTop.Visibility = ViewStates.Gone;
            betBottom.Visibility = ViewStates.Gone;
            Log.Debug(Class.SimpleName, game?.sport + " game odds binded");

            if (game == null) return;


            awayHashtag.Text = game.away.hashtag;
            awayMascot.Text = game.away.mascot;
            Glide.With(activity).Load(game.away.logo).Into(awayLogo);
            
            homeHashtag.Text = game.home.hashtag;
            homeMascot.Text = game.home.mascot;
            Glide.With(activity).Load(game.home.logo).Into(homeLogo);

            var gameDateTime = Utils.UnixTimeStampToDateTime(game.date);
            time.Text = gameDateTime.ToString("MM/dd h:mm tt");

            // Chooses the current market that matches the bet type, ignoring case; e.g. "Spread"
            // selects odds.current.spread. An unknown type gets an empty SAOOdds, and a break
            // anywhere in the game's odds chain yields null.
            var odds = oddsCompareData.type.ToLower() switch
            {
                "moneyline" => game?.odds?.current?.moneyline,
                "spread" => game?.odds?.current?.spread,
                "total" => game?.odds?.current?.total,
                _ => new SAOOdds(),
            };
            // Passes the lowercased type so that it matches the case labels in setupOdds.
            SetupOddsRecyclerData(odds, oddsCompareData.type.ToLower());
        }

        /// <summary>
        /// Hides the team layout and shows the two projection lines in its place. Only the first
        /// player prop whose stat and full player name both match, ignoring case, is used; with no
        /// match the odds recycler is not rebuilt.
        /// </summary>
        private void BindPlayerPropData(SAOOddsCompareExpertPick oddsCompareData)
        {
            oddsCompareHolder.Visibility = ViewStates.Visible;
            analysisBottomBorder.Visibility = ViewStates.Gone;


            matchupButton.Visibility = ViewStates.Gone;
            awayHashtag.Visibility = ViewStates.Gone;
            awayLogo.Visibility = ViewStates.Gone;
            awayMascot.Visibility = ViewStates.Gone;
            homeHashtag.Visibility = ViewStates.Gone;
            homeLogo.Visibility = ViewStates.Gone;
            homeMascot.Visibility = ViewStates.Gone;
            time.Visibility = ViewStates.Gone;

            player.Visibility = ViewStates.Gone;
            gameSummary.Visibility = ViewStates.Gone;
            bet.Visibility = ViewStates.Gone;

            betTop.Visibility = ViewStates.Visible;
            betBottom.Visibility = ViewStates.Visible;
            Log.Debug(Class.SimpleName, game?.sport + " player odds bound");

            // The name is built as first_name, one space, then last_name, so
            // oddsCompareData.player needs that exact spacing; e.g. first "First" and last "Last"
            // match "first last".
            var odds = game?.odds?.player_props?.Where(arg => arg.stat.ToLower().Equals(oddsCompareData.type.ToLower()) && (arg.player.first_name+" "+arg.player.last_name).ToLower().Equals(oddsCompareData.player.ToLower())).ToList();
            if(odds != null && odds.Count > 0)
            {
                setBet(odds[0]);
                // No type argument is given here, so the default "total" drives the per-book
                // comparison lookup for props.
                SetupOddsRecyclerData(odds[0]);
            }
        }

        
        /// <summary>
        /// Shows the projection on top, and projection minus the line value below with two
        /// decimals: red when negative, green otherwise, zero included. E.g. a projection of 24.5
        /// against a value of 22 shows 24.5 and a green 2.50; against 26 it shows a red -1.50.
        /// </summary>
        private void setBet(SAOOdds odds)
        {
            var projected = odds.projection;
            var difference = odds.projection - odds.value;

            betBottom.SetTextColor(difference < 0 ? Color.ParseColor("#F04444") : Color.ParseColor("#00BD6E"));
            betTop.Text = projected.ToString();
            betBottom.Text = $"{difference:0.00}";
            Log.Debug(Class.SimpleName, game?.sport + " bet set");
        }

        /// <summary>
        /// Bundles the chosen odds with per-book odds, icons and colors. All three are built from
        /// saoBookObjects in the same enumeration order, so index i in each list describes the same
        /// book.
        /// </summary>
        private void SetupOddsRecyclerData(SAOOdds odds, string type = "total")
        {
            var pickOddsObject = new PickOddsObject();
            pickOddsObject.odds = odds;
            pickOddsObject.betType = type;
            pickOddsObject.bookOdds = setupOdds(odds, type);
            pickOddsObject.sites = setupSites();
            pickOddsObject.color = setupColors();

            SetupBooksRecycler(pickOddsObject);
            Log.Debug(Class.SimpleName, game?.sport + " books recycler set");

        }

        private List<string> setupSites()
        {
            // One icon per book, in the same dictionary order that setupColors and setupOdds use.
            return saoBookObjects.ToList().Select(book => book.Value.icon).ToList(); 
        }

        private List<string> setupColors()
        {
            return saoBookObjects.ToList().Select(book => book.Value.color).ToList();
        }

        /// <summary>
        /// Returns null when there is no book dictionary. Otherwise, for each book in dictionary
        /// order, it adds that book's entry from odds.comparison, or null when the entry is
        /// missing, keeping the list index-aligned with sites and colors. A type other than spread,
        /// total or moneyline adds nothing and gives an empty list.
        /// </summary>
        private List<SAOOdds> setupOdds(SAOOdds odds, string type = "total")
        {
            if (saoBookObjects == null) return null;
            Log.Debug(Class.SimpleName, game?.sport + " odds set");

            List<SAOOdds> bookOdds = new List<SAOOdds>();
            foreach (var book in saoBookObjects.ToList())
            {
                // When odds or its comparison map is null, TryGetValue is never called and this
                // null is what gets added for the book.
                SAOOdds bookOdd = null;
                switch (type)
                {
                    case "spread":
                        odds?.comparison?.TryGetValue(book.Key, out bookOdd);
                        bookOdds.Add(bookOdd);
                        break;
                    case "total":
                        odds?.comparison?.TryGetValue(book.Key, out bookOdd);
                        bookOdds.Add(bookOdd);
                        break;
                    case "moneyline":
                        odds?.comparison?.TryGetValue(book.Key, out bookOdd);
                        bookOdds.Add(bookOdd);
                        break;
                }
            }
            return bookOdds;
        }

        /// <summary>
        /// Builds a fresh adapter and horizontal layout manager on every call, replacing whatever
        /// the recycler showed for the previous pick.
        /// </summary>
        private void SetupBooksRecycler(PickOddsObject pickOddsObject)
        {
           pickOddsRecycler.Visibility = ViewStates.Visible;
            // The adapter receives the books in the same order that was used to build the odds,
            // site and color lists.
            pickOddsAdapter = new PickOddsCompareAdapter(activity, pickOddsObject, saoBookObjects?.Values.ToList());
            LinearLayoutManager layoutManager = new LinearLayoutManager(activity, LinearLayoutManager.Horizontal, false);
            pickOddsRecycler.SetLayoutManager(layoutManager);
            pickOddsRecycler.SetAdapter(pickOddsAdapter);

        }

        /// <summary>
        /// Public so the list owner can reveal the show-odds button and its border; the reset at
        /// the start of BindView hides them again on the next bind.
        /// </summary>
        public void ShowOddsButtons()
        {
            analysisBottomBorder.Visibility = ViewStates.Visible;
            showOddsButton.Visibility = ViewStates.Visible;
            Log.Debug(Class.SimpleName, game?.sport + " odds button visible");

        }

        /// <summary>
        /// The matchup button and analysis border appear only when a game is bound, so BindView has
        /// to assign the game field before calling this.
        /// </summary>
        private void ShowMatchupButton()
        {
            if(game == null)
            {
                matchupButton.Visibility = ViewStates.Gone;
                Log.Debug(Class.SimpleName, game?.sport + " matchup button hidden");

            }
            else
            {
                analysisBottomBorder.Visibility = ViewStates.Visible;
                matchupButton.Visibility = ViewStates.Visible;
                Log.Debug(Class.SimpleName, game?.sport + " matchup button shown");

            }

        }

        /// <summary>
        /// Only swaps the drawable; the saved state itself lives in
        /// DataManager.Manager.myGamesData.
        /// </summary>
        public void SetStarIcon(bool isFavoriteGame)
        {
            if (isFavoriteGame)
            {
                favoriteStar.SetImageResource(Resource.Drawable.favorite_star_selected);
            }
            else
            {
                favoriteStar.SetImageResource(Resource.Drawable.empty_favorite_star);
            }
        }

        /// <summary>
        /// A view tagged "FAVORITE" toggles the bound pick as a favorite. A market whose
        /// meta.player is set is saved as a prop keyed by the market id; any other market is saved
        /// as a game line keyed by the event id. Both record the event date. Any other view opens
        /// pick_url in an external viewer, but only when the link contains the same host name that
        /// BindView checks.
        /// </summary>
        public void OnClick(View v)
        {
            if (v?.Tag?.ToString().Equals("FAVORITE") == true)
            {
                var selectedProp = pick;
                if (selectedProp.market.meta.player != null)
                {
                    SAOSavedProp propToBeSaved = new SAOSavedProp();
                    var propGameDate = selectedProp.market.meta.@event.date;
                    propToBeSaved.date = selectedProp.market.meta.@event.date;
                    propToBeSaved.propid = selectedProp.market.id;
                    SaveProp(selectedProp, propToBeSaved);
                }
                else
                {
                    SAOSavedGame gameLineToBeSaved = new SAOSavedGame();
                    var gameLineGameDate = selectedProp.market.meta.@event.date;
                    gameLineToBeSaved.date = selectedProp.market.meta.@event.date;
                    gameLineToBeSaved.gameid = selectedProp.market.meta.@event.id;
                    SaveGameLine(selectedProp, gameLineToBeSaved);
                }
                

            }
            else
            {
                if(pick_url != null && pick_url.ToLower().Contains("fanduel.com"))
                {
                    EventLogger.Logger.logEvent("premium_pick_export_clicked", null, null);
                    var uri = global::Android.Net.Uri.Parse(pick_url);
                    var intent = new Intent(Intent.ActionView, uri);
                    // The NewTask flag is added so the viewer is started in its own task.
                    intent.AddFlags(ActivityFlags.NewTask);
                    activity.StartActivity(intent);
                }
            }
            
        }
        /// <summary>
        /// Toggles a saved prop. An existing entry with the same propid is removed and its push tag
        /// deleted; otherwise the new entry is added, a snackbar confirms it and the tag is sent.
        /// The tag replaces dots in the market id with underscores, e.g. "a.b.c" becomes
        /// prop_a_b_c. The updated list is written back under the sport derived from the market id
        /// and persisted on a background task.
        /// </summary>
        private void SaveProp(SAOPremiumPick prop, SAOSavedProp propToBeSaved)
        {
            // Get all props saved for the current sport
            var propsData = new List<SAOSavedProp>();
            DataManager.Manager.myGamesData.props.TryGetValue(Utils.GetSportFromOddsId(prop.market.id).ToLower(), out propsData);
            if (propsData == null) 
            {
                propsData = new List<SAOSavedProp>();
            }

            var savedProps = propsData.Where(arg => arg.propid.Equals(prop.market.id)).ToList();

            bool isFavorited = false;

            if (savedProps.Count > 0) 
            {
                // Only the first matching entry is removed, so if two saved entries share a
                // propid, one of them stays saved.
                propsData.Remove(savedProps[0]);
                isFavorited = false;
                OneSignal.Default.DeleteTag("prop_" + prop?.market.id.Replace(".", "_"));
            } 
            else 
            {
                    // Get the content view
                var contentView = activity.FindViewById(global::Android.Resource.Id.Content) ?? activity.Window.DecorView.FindViewById(global::Android.Resource.Id.Content);

                    // Make snackbar
                if (contentView != null) Snackbar.Make(contentView, "Prop Added to Favorites", Snackbar.LengthShort).Show();

                propsData.Add(propToBeSaved);
                isFavorited = true;
                OneSignal.Default.SendTag("prop_" + prop?.market.id.Replace(".", "_"), "1");

            }

            // The list is stored even when it started out empty, so the sport key exists after
            // every toggle.
            DataManager.Manager.myGamesData.props[Utils.GetSportFromOddsId(prop.market.id).ToLower().ToLower()] = propsData;
            // Persistence runs on a thread-pool task that is not awaited; the in-memory map is
            // already updated for the next bind.
            Task.Run(() => DataManager.Manager.writeMyGamesData());

            if (onStarClickedListener != null)
            {
                // The listener gets the same arguments whether the prop was added or removed.
                onStarClickedListener.OnStarClicked(0, null);
            }

            //Reset the star icons
            SetStarIcon(isFavorited);

            // dict and values are parallel lists: the key at each index pairs with the value at
            // the same index in the logged event.
            var dict = new List<string>();
            var values = new List<string>();

            // The preference defaults to true and is set to false here, so IS_FIRST_FAVORITE is
            // attached only to the first favorite event logged while the preference is unset.
            if (Microsoft.Maui.Storage.Preferences.Get(Keys.IS_FIRST_FAVORITE, true))
            {
                dict.Add("IS_FIRST_FAVORITE");
                values.Add("true");
                Microsoft.Maui.Storage.Preferences.Set(Keys.IS_FIRST_FAVORITE, false);
            }

            dict.Add("LEAGUE");
            values.Add(prop.market.sport);
            dict.Add("EVENT");
            values.Add(prop.market.event_id.ToString());
            dict.Add("PROPTYPE");
            values.Add(prop.market.stat);
            dict.Add("PROP_ID");
            values.Add(prop.market.id.ToString());
            dict.Add("TEAM");
            values.Add(prop.side);
            // The event is logged for removals as well as additions.
            EventLogger.Logger.logEvent("PROP_FAVORITED", dict, values);
            
        }

        /// <summary>
        /// Same toggle as SaveProp, applied to game lines. Saved entries are matched by the
        /// market's event_id, and no push tags are sent. The snackbar text and analytics event are
        /// the same as for props.
        /// </summary>
        private void SaveGameLine(SAOPremiumPick prop, SAOSavedGame gameLineToBeSaved)
        {
            // Get all gameLines saved for the current sport
            var gamesData = new List<SAOSavedGame>();
            DataManager.Manager.myGamesData.games.TryGetValue(Utils.GetSportFromOddsId(prop.market.id).ToLower(), out gamesData);
            if (gamesData == null)
            {
                gamesData = new List<SAOSavedGame>();
            }

            var savedGames = gamesData.Where(arg => arg.gameid.Equals(prop.market.event_id)).ToList();
            // Already saved? Then we want to remove it otherwise add it
            bool isFavorited = false;

            if (savedGames.Count > 0)
            {
                gamesData.Remove(savedGames[0]);
                isFavorited = false;
            }
            else
            {
                // Get the content view
                var contentView = activity.FindViewById(global::Android.Resource.Id.Content) ?? activity.Window.DecorView.FindViewById(global::Android.Resource.Id.Content);

                // Make snackbar
                if (contentView != null) Snackbar.Make(contentView, "Prop Added to Favorites", Snackbar.LengthShort).Show();

                gamesData.Add(gameLineToBeSaved);
                isFavorited = true;

            }
            DataManager.Manager.myGamesData.games[Utils.GetSportFromOddsId(prop.market.id).ToLower().ToLower()] = gamesData;
            Task.Run(() => DataManager.Manager.writeMyGamesData());

            if (onStarClickedListener != null)
            {
                onStarClickedListener.OnStarClicked(0, null);
            }

            //Reset the star icons
            SetStarIcon(isFavorited);
            var dict = new List<string>();
            var values = new List<string>();

            if (Microsoft.Maui.Storage.Preferences.Get(Keys.IS_FIRST_FAVORITE, true))
            {
                dict.Add("IS_FIRST_FAVORITE");
                values.Add("true");
                Microsoft.Maui.Storage.Preferences.Set(Keys.IS_FIRST_FAVORITE, false);
            }

            dict.Add("LEAGUE");
            values.Add(prop.market.sport);
            dict.Add("EVENT");
            values.Add(prop.market.event_id.ToString());
            dict.Add("PROPTYPE");
            values.Add(prop.market.stat);
            dict.Add("PROP_ID");
            values.Add(prop.market.id.ToString());
            dict.Add("TEAM");
            values.Add(prop.side);
            EventLogger.Logger.logEvent("PROP_FAVORITED", dict, values);

        }

        /// <summary>
        /// Data handed to PickOddsCompareAdapter. color, sites and bookOdds are filled per book in
        /// the same order, and bookOdds may be null or contain null entries.
        /// </summary>
        public class PickOddsObject
        {
            public SAOOdds odds;
            public string betType;
            public List<string> color = new List<string>();
            public List<string> sites = new List<string>();
            public List<SAOOdds> bookOdds = new List<SAOOdds>();
        }
    }
}
