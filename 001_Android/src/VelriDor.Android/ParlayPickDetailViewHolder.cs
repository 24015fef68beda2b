/*
 * Binds one premium pick into a recycler row. The constructor looks up every child view once, and
 * BindView fills them from the pick plus the activity and game passed at construction. BindView
 * first resets the odds buttons and the compare holder. It then shows or hides the expert, units,
 * analysis, video, marketing and upsell views according to which pick fields are empty, and
 * finishes with SetGameInfo, SetPickIcon and ShowMatchupButton. The holder is also the click
 * listener for the export-bet button, which opens the pick_url set during binding.
 */
using Android.App;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.Core.Text;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using JallaTra.Core.Models;
using Xamarin.Jetbrains.Annotations;
using SharedParlayIQ;

namespace VelriDor.Android
{
	public class ParlayPickDetailViewHolder: RecyclerView.ViewHolder, View.IOnClickListener
	{

		/// <summary>
		/// Used as the Glide context for image loads and to start the view intent in OnClick.
		/// </summary>
		Activity activity;
		/// <summary>
		/// Many branches test this game for null and then skip the views that depend on it.
		/// </summary>
		SAOGame game;

		private readonly ImageView expertProfile;
		private readonly TextView expertName;
		private readonly TextView expertUsername;
		private readonly TextView date;
		private readonly TextView pickTitle;
		private readonly TextView units;
		private readonly TextView analysis;
		private readonly TextView gameInfo;
		private readonly TextView marketing;
		private readonly ImageView upsellImage;

		private readonly ImageView pickIcon;
		private readonly TextView pickIconLabel;

		// game odds compare views

		private readonly FrameLayout oddsCompareHolder;
		private readonly TextView betType;
		private readonly ImageView awayLogo;
		private readonly TextView awayHashtag;
		private readonly TextView awayMascot;
		private readonly TextView time;
		private readonly ImageView homeLogo;
		private readonly TextView homeHashtag;
		private readonly TextView homeMascot;
		private readonly TextView player;
		private readonly TextView gameSummary;
		private readonly TextView bet;
		private readonly TextView betTop;
		private readonly TextView betBottom;

		private readonly RecyclerView pickOddsRecycler;
		public TextView showOddsButton;
		public TextView matchupButton;
		View analysisBottomBorder;

		WebView webView;
		LinearLayout exportBetButton;
		/// <summary>
		/// Derived from the analysis in BindView and reset to null when a pick has no analysis, so
		/// a reused row does not keep the previous pick's link.
		/// </summary>
		string pick_url;

		/// <summary>
		/// Each FindViewById runs once here, so the row layout must contain all these ids. A
		/// missing id leaves its field null, and binding throws the first time that field is used.
		/// </summary>
		public ParlayPickDetailViewHolder(Activity activity, SAOGame game, View itemView): base(itemView)
		{
			this.activity = activity;
			this.game = game;
			exportBetButton = itemView.FindViewById<LinearLayout>(Resource.Id.enter_bet_button);
			expertProfile = itemView.FindViewById<ImageView>(Resource.Id.expert_profile_image);
			expertName = itemView.FindViewById<TextView>(Resource.Id.expert_name);
			expertUsername = itemView.FindViewById<TextView>(Resource.Id.expert_username);
			date = itemView.FindViewById<TextView>(Resource.Id.date);
			pickTitle = itemView.FindViewById<TextView>(Resource.Id.pick_title);
			units = itemView.FindViewById<TextView>(Resource.Id.units);
			analysis = itemView.FindViewById<TextView>(Resource.Id.analysis);
			gameInfo = itemView.FindViewById<TextView>(Resource.Id.game_info);
			marketing = itemView.FindViewById<TextView>(Resource.Id.marketing);
			upsellImage = itemView.FindViewById<ImageView>(Resource.Id.upsell_image);

			pickIcon = itemView.FindViewById<ImageView>(Resource.Id.pick_icon);
			pickIconLabel = itemView.FindViewById<TextView>(Resource.Id.picks_label);

			oddsCompareHolder = itemView.FindViewById<FrameLayout>(Resource.Id.odds_compare_holder);
			betType = itemView.FindViewById<TextView>(Resource.Id.bet_type);
			awayLogo = itemView.FindViewById<ImageView>(Resource.Id.away_logo);
			awayHashtag = itemView.FindViewById<TextView>(Resource.Id.away_hashtag);
			awayMascot = itemView.FindViewById<TextView>(Resource.Id.away_mascot);
			time = itemView.FindViewById<TextView>(Resource.Id.time);
			homeLogo = itemView.FindViewById<ImageView>(Resource.Id.home_logo);
			homeHashtag = itemView.FindViewById<TextView>(Resource.Id.home_hashtag);
			homeMascot = itemView.FindViewById<TextView>(Resource.Id.home_mascot);
			player = itemView.FindViewById<TextView>(Resource.Id.player);
			gameSummary = itemView.FindViewById<TextView>(Resource.Id.game);
			bet = itemView.FindViewById<TextView>(Resource.Id.bet);
			betTop = itemView.FindViewById<TextView>(Resource.Id.bet_top);
			betBottom = itemView.FindViewById<TextView>(Resource.Id.bet_bottom);
			pickOddsRecycler = itemView.FindViewById<RecyclerView>(Resource.Id.pick_odds_compare_recycler);
			matchupButton = itemView.FindViewById<TextView>(Resource.Id.matchup);
			showOddsButton = itemView.FindViewById<TextView>(Resource.Id.show_odds);
			analysisBottomBorder = itemView.FindViewById<View>(Resource.Id.analysis_bottom_border);
			webView = itemView.FindViewById<WebView>(Resource.Id.webview);
		}

		public void BindView(SAOPremiumPick pick)
		{
			// Rows are recycled, so binding starts by hiding the odds buttons and the compare
			// holder. ShowMatchupButton at the end turns the matchup button back on when a game
			// exists.
			HideOddsButtons();
			oddsCompareHolder.Visibility = ViewStates.Gone;

			// Only a non-null avatar URL is loaded, cropped to a circle.
			if (pick?.user?.avatar != null)
			{
				var avatarUrl = pick?.user?.avatar;
				Glide.With(activity).Load(avatarUrl).CircleCrop().Into(expertProfile);
			}
			
			// Unlike the avatar check, these lines assume that pick, pick.user, title and date are
			// all non-null.
			expertName.Text = pick.user.name;
			// The title may hold HTML. Legacy-mode FromHtml parses it, and ToString keeps only the
			// plain characters, without styling.
			pickTitle.Text = HtmlCompat.FromHtml(pick.title, HtmlCompat.FromHtmlModeLegacy)?.ToString();
			date.Text = pick.date.ToUpper();
			
			if (string.IsNullOrEmpty(pick.user.slug))
			{
				expertUsername.Visibility = ViewStates.Gone;
			}
			else
			{
				expertUsername.Visibility = ViewStates.Visible;
				expertUsername.Text = pick.user.slug;
			}

			if (string.IsNullOrEmpty(pick.weight))
			{
				units.Visibility = ViewStates.Gone;
				global::Android.Util.Log.Debug(Class.SimpleName, game?.sport +" units hidden");
			}
			else
			{
				units.Visibility = ViewStates.Visible;
				// Every 'u' is removed, not just a trailing one, so a weight of '2.5u' shows as
				// 'Units: 2.5'.
				units.Text = "Units: " + pick.weight.Replace("u", "");
				global::Android.Util.Log.Debug(Class.SimpleName, game?.sport +" units visible");
			}
			
			// With no analysis, the video, the analysis and the export button are all hidden and
			// the link is cleared, because the link is only derived from the analysis.
			if (string.IsNullOrEmpty(pick.analysis))
			{
				analysis.Visibility = ViewStates.Gone;
				webView.Visibility = ViewStates.Gone;
				exportBetButton.Visibility = ViewStates.Gone;
				exportBetButton.SetOnClickListener(null);
				pick_url = null;
				global::Android.Util.Log.Debug(Class.SimpleName, game?.sport +" analysis gone");
			}
			else
			{
				// The video field is checked on its own. getYoutube returns null for an empty or
				// non-http(s) value, and that hides the web view.
				var url = getYoutube(pick.video);
				if (url != null)
				{
					webView.Visibility = ViewStates.Visible;
					WebSettings settings = webView.Settings;
					settings.JavaScriptCanOpenWindowsAutomatically = true;
					settings.JavaScriptEnabled = true;
					settings.PluginsEnabled = true;
					settings.BuiltInZoomControls = true;
					settings.SetPluginState(WebSettings.PluginState.On);
					// The iframe markup from getYoutube is loaded as an inline HTML document, not
					// navigated to; the embedded player relies on the JavaScript settings above.
					webView.LoadData(url, "text/html", "utf-8");
					
				}
				else
				{
					webView.Visibility = ViewStates.Gone;
				}
				analysis.Visibility = ViewStates.Visible;
				// DataManager.Manager.getPickData derives the link from the analysis text. The
				// export button is shown and wired only when that link contains the domain tested
				// below, and OnClick repeats the same test.
				pick_url = DataManager.Manager.getPickData(pick.analysis);

				if (pick_url != null && pick_url.ToLower().Contains("fanduel.com"))
				{
					exportBetButton.Visibility = ViewStates.Visible;
					exportBetButton.SetOnClickListener(this);
				} else
				{
					exportBetButton.Visibility = ViewStates.Gone;
					exportBetButton.SetOnClickListener(null);
				}
				 // The analysis passes through Utils.StripUnicodeCharactersFromString and then
				 // gets the same HTML-to-plain-text conversion as the title.
				 analysis.Text = HtmlCompat.FromHtml(Utils.StripUnicodeCharactersFromString(pick.analysis), HtmlCompat.FromHtmlModeLegacy)?.ToString();
				global::Android.Util.Log.Debug(Class.SimpleName, game?.sport +" analysis visible");
			}
			
			if (string.IsNullOrEmpty(pick.marketing))
			{
				marketing.Visibility = ViewStates.Gone;
				global::Android.Util.Log.Debug(Class.SimpleName, game?.sport +" marketing gone");
			}
			else
			{
				marketing.Visibility = ViewStates.Visible;
				marketing.Text = pick.marketing;
				global::Android.Util.Log.Debug(Class.SimpleName, game?.sport +" marketing visible");
			}
			
			// SetGameInfo writes the header only when a game and both team names exist; otherwise
			// it leaves gameInfo untouched.
			SetGameInfo(game);
			
			// Ownership is checked against product id 1000 with a key of the preferred sport's
			// lowercased hashtag, a slash and the game id. For example, hashtag 'ABC' and game id
			// 123 give 'abc/123', and a null game leaves the key ending in '/'.
			if (DataManager.Manager.hasProductWithId(1000, DataManager.Manager.PreferredSport.Hashtag.ToLower() + "/" + game?.id))
			{
				upsellImage.Visibility = ViewStates.Gone;
				global::Android.Util.Log.Debug(Class.SimpleName, game?.sport +" upsell gone");
			}
			else
			{
				// Without the product, the upsell shows one of two roadblock drawables, chosen by
				// DataManager.Manager.hasFreeTrial.
				upsellImage.SetBackgroundResource(DataManager.Manager.hasFreeTrial
					? global::SharedParlayIQ.Resource.Drawable.small_roadblock_trial
					: global::SharedParlayIQ.Resource.Drawable.small_roadblock);
				upsellImage.Visibility = ViewStates.Visible;
				global::Android.Util.Log.Debug(Class.SimpleName, game?.sport +" upsell visible");
			}
			upsellImage.Click += (sender, args) =>
			{
			};
			
			SetPickIcon(pick);
			ShowMatchupButton();
		}

		/// <summary>
		/// The patterns are greedy, and '.' does not cross '\n'. The div pass runs before '\r\n'
		/// pairs become '&lt;br&gt;', so it acts within single lines. The span and iframe passes
		/// run after the pairs are joined, so they can match across what were separate lines,
		/// removing everything from the first opening tag to the last closing one.
		/// </summary>
		private string FormatPickAnalysis(string html) {
			Regex r = new Regex(@"<div.*/div>", RegexOptions.IgnoreCase);
			
			MatchCollection matches = r.Matches(html);
			
			Console.WriteLine("{0} matches found in:\n   {1}",
				matches.Count, html);
			
			html = r.Replace(html, "");
			
			Regex r1 = new Regex(@"\r\n", RegexOptions.IgnoreCase);
			html = r1.Replace(html, "<br>");
			
			Regex r2 = new Regex(@"<span.*</span>", RegexOptions.IgnoreCase);
			html = r2.Replace(html, "");

			Regex r3 = new Regex(@"<p>", RegexOptions.IgnoreCase);
			html = r3.Replace(html, "");
			
			Regex r4 = new Regex(@"</p>", RegexOptions.IgnoreCase);
			html = r4.Replace(html, "");
			
			Regex r5 = new Regex(@"<iframe.*</iframe>", RegexOptions.IgnoreCase);
			html = r5.Replace(html, "");
			
			return html;
		}

		/// <summary>
		/// Returns an iframe snippet, not a URL. Null, empty, relative or non-http(s) input gives
		/// null. Otherwise the URL is HTML-encoded into the single-quoted src, so a quote in it is
		/// written as an entity instead of ending the attribute.
		/// </summary>
		public string getYoutube(string url)
		{
			if (url == null || url.Equals(""))
			{
				return null;
			}
			if (!global::System.Uri.TryCreate(url, global::System.UriKind.Absolute, out var videoUri)
				|| (videoUri.Scheme != global::System.Uri.UriSchemeHttp && videoUri.Scheme != global::System.Uri.UriSchemeHttps))
			{
				return null;
			}
			var encodedUrl = global::System.Net.WebUtility.HtmlEncode(url);
			return "<iframe style='width:100%; height: 315px' src='"+ encodedUrl + "' title=\"Video Pick of the Day\" frameborder='0' allow='accelerometer; autoplay; clipboard-write; encrypted-media; gyroscope; picture-in-picture' allowfullscreen></iframe>";
		}
		
		/// <summary>
		/// A free pick gets the free icon and label, unless its type is 'none' in any case, which
		/// hides both. A paid pick is looked up in DataManager.Manager.SAOPickTypes by exact,
		/// case-sensitive name. The first match supplies the label and the name of the drawable to
		/// show.
		/// </summary>
		private void SetPickIcon(SAOPremiumPick pick)
		{
			if (pick.free != null && pick.free.Value)
			{
				pickIconLabel.Text = "Free";
				pickIcon.Visibility = ViewStates.Visible;
				pickIconLabel.Visibility = ViewStates.Visible;
				pickIcon.SetImageResource(global::SharedParlayIQ.Resource.Drawable.icon_free);
				global::Android.Util.Log.Debug(Class.SimpleName, game?.sport +" pick icon visible");
				if (pick.type != null && pick.type.ToLower().Equals("none"))
				{
					pickIcon.Visibility = ViewStates.Gone;
					pickIconLabel.Visibility = ViewStates.Gone;
					global::Android.Util.Log.Debug(Class.SimpleName, game?.sport +" pick icon hidden");
				}
			}
			else
			{
				var pickTypeMatches = DataManager.Manager.SAOPickTypes.Where(arg => arg.name.Equals(pick.type)).ToList();
				if (pickTypeMatches.Count > 0)
				{
					pickIconLabel.Text = pickTypeMatches[0].name;
					pickIcon.Visibility = ViewStates.Visible;
					pickIconLabel.Visibility = ViewStates.Visible;
					if (ItemView.Resources == null)
					{
						return;
					}
					// The drawable is resolved by name at runtime: an icon value of 'star' looks
					// up 'icon_star'. GetIdentifier returns 0 when no drawable has that name.
					var resourceId = ItemView.Resources.GetIdentifier("icon_" + pickTypeMatches[0].icon, "drawable", ItemView.Context?.PackageName);
					pickIcon.SetImageResource(resourceId);
					global::Android.Util.Log.Debug(Class.SimpleName, game?.sport +" pick icon visible");
				}
				else
				{
					pickIcon.Visibility = ViewStates.Gone;
					pickIconLabel.Visibility = ViewStates.Gone;
					global::Android.Util.Log.Debug(Class.SimpleName, game?.sport +" pick icon hidden");
				}
			}
		}
		
		/// <summary>
		/// Team names are mascots, except for preferred sport ids 7 and 8, which use cities. For
		/// example, away 'Hawks' and home 'Bulls' for a game converted by
		/// Utils.UnixTimeStampToDateTime to 3 March at 7:30 PM gives 'HAWKS @ BULLS - 3/03 7:30
		/// PM', because 'M' leaves the month unpadded.
		/// </summary>
		private void SetGameInfo(SAOGame game)
		{
			string away = game?.away?.mascot ?? "";
			string home = game?.home?.mascot ?? "";
			global::Android.Util.Log.Info(Class.SimpleName, "away: " + away);
			global::Android.Util.Log.Info(Class.SimpleName, "home: " + home);
			// PreferredSport is read before the null-game check, so it must be set even when there
			// is no game.
			if (DataManager.Manager.PreferredSport.Id == 7 || DataManager.Manager.PreferredSport.Id == 8)
			{
				away = game?.away?.city ?? "";
				home = game?.home?.city ?? "";
			}
			if (game == null)
			{
				return;
			}
			var time = Utils.UnixTimeStampToDateTime(game.date);
			if (away.Equals("") || home.Equals(""))
			{
				return;
			}
			
			gameInfo.Text = (away + " @ " + home + " - " + time.ToString("M/dd h:mm tt")).ToUpper();
			gameInfo.Visibility = ViewStates.Visible;
			global::Android.Util.Log.Debug(Class.SimpleName, game?.sport +" game info visible");
		}
		
		private void HideOddsButtons()
		{
			matchupButton.Visibility = ViewStates.Gone;
			showOddsButton.Visibility = ViewStates.Gone;
			analysisBottomBorder.Visibility = ViewStates.Gone;
			global::Android.Util.Log.Debug(Class.SimpleName, game?.sport +" odds buttons hidden");
		}
		
		/// <summary>
		/// Shows the team rows of the compare holder and hides the two bet lines. Visibility is set
		/// before the null check, so the holder appears even without a game. With a game, it fills
		/// hashtags, mascots and logos, plus a time in 'MM/dd h:mm tt' form with a zero-padded
		/// month. It then selects the current moneyline, spread or total odds by the pick's type,
		/// and an empty SAOOdds for any other type.
		/// </summary>
		private void BindGameOddsCompareData(SAOOddsCompareExpertPick oddsCompareData)
		{
			oddsCompareHolder.Visibility = ViewStates.Visible;
			awayHashtag.Visibility = ViewStates.Visible;
			awayLogo.Visibility = ViewStates.Visible;
			awayMascot.Visibility = ViewStates.Visible;
			homeHashtag.Visibility = ViewStates.Visible;
			homeLogo.Visibility = ViewStates.Visible;
			homeMascot.Visibility = ViewStates.Visible;
			time.Visibility = ViewStates.Visible;
			betTop.Visibility = ViewStates.Gone;
			betBottom.Visibility = ViewStates.Gone;
			global::Android.Util.Log.Debug(Class.SimpleName, game?.sport +" game odds binded");

			if (game == null)
			{
				return;
			}
			
			awayHashtag.Text = game.away.hashtag;
			awayMascot.Text = game.away.mascot;
			Glide.With(activity).Load(game.away.logo).Into(awayLogo);
			
			homeHashtag.Text = game.home.hashtag;
			homeMascot.Text = game.home.mascot;
			Glide.With(activity).Load(game.home.logo).Into(homeLogo);

			var gameTime = Utils.UnixTimeStampToDateTime(game.date);
			
			this.time.Text = gameTime.ToString("MM/dd h:mm tt");

			SAOOdds odds;
			// The type is lowercased before matching, so 'Spread' and 'SPREAD' both select the
			// spread odds; a null type throws here.
			switch (oddsCompareData.type.ToLower())
			{
				case "moneyline":
					odds = game?.odds?.current?.moneyline;
					break;
				case "spread":
					odds = game?.odds?.current?.spread;
					break;
				case "total":
					odds = game?.odds?.current?.total;
					break;
				default:
					odds = new SAOOdds();
					break;
			}
		}
		
		/// <summary>
		/// Switches the holder to prop mode: the team, time, player, summary and single bet views
		/// are hidden, and the two-line bet is shown. A prop matches when its stat equals the
		/// pick's type and 'first last' equals the pick's player, both compared case-insensitively.
		/// Only the first match reaches setBet; with no match, the bet lines keep their previous
		/// text.
		/// </summary>
		private void BindPlayerPropData(SAOOddsCompareExpertPick oddsCompareData)
		{
			oddsCompareHolder.Visibility = ViewStates.Visible;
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
			
			global::Android.Util.Log.Debug(Class.SimpleName, game?.sport +" player odds bound");

			var propOdds = game?.odds?.player_props?.Where(arg => arg.stat.ToLower().Equals(oddsCompareData.type.ToLower()) && (arg.player.first_name + " " + arg.player.last_name).ToLower().Equals(oddsCompareData.player.ToLower())).ToList();
			if (propOdds != null && propOdds.Count > 0)
			{
				setBet(propOdds[0]);
			}
		}
		
		/// <summary>
		/// The top line shows the projection and the bottom line shows projection minus value to
		/// two decimals, red when negative and green otherwise. For example, projection 24.5 with
		/// value 22 gives '2.50' in green, and with value 26 gives '-1.50' in red.
		/// </summary>
		private void setBet(SAOOdds odds)
		{
			var projection = odds.projection;
			var diff = odds.projection - odds.value;
			
			betBottom.SetTextColor(diff < 0 ? Color.ParseColor("#F04444") : Color.ParseColor("#00BD6E"));
			betTop.Text = projection.ToString();
			betBottom.Text = $"{diff:0.00}";
			global::Android.Util.Log.Debug(Class.SimpleName, game?.sport +" bet set");
		}

		/// <summary>
		/// Runs last in BindView. When a game exists, it reverses the HideOddsButtons reset for the
		/// matchup button and the border only, so the odds button stays hidden.
		/// </summary>
		private void ShowMatchupButton()
		{
			if (game == null)
			{
				matchupButton.Visibility = ViewStates.Gone;
				global::Android.Util.Log.Debug(Class.SimpleName, game?.sport +" matchup button hidden");
			}
			else
			{
				analysisBottomBorder.Visibility = ViewStates.Visible;
				matchupButton.Visibility = ViewStates.Visible;
				global::Android.Util.Log.Debug(Class.SimpleName, game?.sport +" matchup button shown");
			}
		}
		
		/// <summary>
		/// Re-checks pick_url at click time, so a row whose link was cleared does nothing. The
		/// intent asks the system to open the link in whichever app handles it, with NewTask added.
		/// </summary>
		public void OnClick(View v)
		{
			if (pick_url != null && pick_url.ToLower().Contains("fanduel.com"))
			{
				var intent = new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(pick_url));
				intent.AddFlags(ActivityFlags.NewTask);
				this.activity.StartActivity(intent);
			}
		}
	}
}
