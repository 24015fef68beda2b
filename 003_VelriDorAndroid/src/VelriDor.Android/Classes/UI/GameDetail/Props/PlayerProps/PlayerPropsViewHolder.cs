/*
 * Binds one row of a RecyclerView list to either a player prop or a team prop and handles taps on
 * that row. The constructor caches every child view once. The Bind methods then fill the player or
 * team header, the status line, the over/under buttons or the final line and result, and, once
 * play has started, two progress bars that UpdatePropProgress sizes. BindView stores the bound
 * item in a field that OnClick reads later, so a row must be bound before it is tapped. OnClick
 * uses the tapped view's Tag to open a player sheet, open the subscription screen, or toggle the
 * prop in the per-sport favorites held by DataManager.Manager.myGamesData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Navigation;
using Bumptech.Glide;
using Google.Android.Material.Snackbar;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using OneSignalSDK.DotNet;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using JallaTra.Core.Networking;
using VelriDor.Android.Classes.UI.Games;

namespace VelriDor.Android.Classes.UI.GameDetail.Props.PlayerProps;

public class PlayerPropsViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder,
    View.IOnClickListener
{
    private ImageView playerImage = null;
    private TextView playerName = null;
    private TextView teamHashTag = null;
    private TextView gameStatus = null;
    private TextView projection = null;
    private TextView projectionDifference = null;
    private TextView currentTotal = null;
    private TextView closingTotal = null;
    private FrameLayout progressView = null;
    private ImageView propProgressBar = null;
    private ImageView gameProgressBar = null;
    private ImageView upsellIcon = null;
    private ImageView favoriteStar = null;
    private TextView overProp = null;
    private TextView overPropValue = null;
    private TextView underProp = null;
    private TextView underPropValue = null;
    private TextView closingLabel = null;
    private TextView result = null;
    private ImageView underBackground = null;
    private ImageView overBackground = null;
    private ImageView winningCheck = null;
    private AndroidX.ConstraintLayout.Widget.ConstraintLayout currentTotalParent = null;
    /// <summary>
    /// Not filled in by this class; OnClick serializes whatever list is here into the
    /// PLAYER_PROPS_DATA bundle entry.
    /// </summary>
    public List<SAOOdds> props = new List<SAOOdds>();
    private IOnStarClickedListener starClickListener;
    /// <summary>
    /// Key into the saved-favorites dictionary, always used lowercased. BindPlayer derives it from
    /// the odds id when it is empty and keeps the result.
    /// </summary>
    public string sport;
    public string propId;
    /// <summary>
    /// Last item passed to BindView; OnClick reads it to get the prop and game.
    /// </summary>
    private PlayerPropCategories item;
    /// <summary>
    /// Used only to find a view to anchor the "added to favorites" Snackbar.
    /// </summary>
    private global::Android.App.Activity activity;

    /// <summary>
    /// Looks up all child views once per holder, so later binds only change text, visibility and
    /// layout. The star listener is optional and may stay null.
    /// </summary>
    public PlayerPropsViewHolder(global::Android.App.Activity activity, View itemView, string sport, IOnStarClickedListener listener = null) : base(itemView)
    {
        starClickListener = listener;
        this.activity = activity;
        this.sport = sport;
        favoriteStar = itemView.FindViewById<ImageView>(Resource.Id.favoriteStar);
        overProp = itemView.FindViewById<TextView>(Resource.Id.button_over_prop);
        overPropValue = itemView.FindViewById<TextView>(Resource.Id.button_over_text);
        underProp = itemView.FindViewById<TextView>(Resource.Id.button_under_prop);
        underPropValue = itemView.FindViewById<TextView>(Resource.Id.button_under_text);
        playerImage = itemView.FindViewById<ImageView>(Resource.Id.playerImage);
        playerName = itemView.FindViewById<TextView>(Resource.Id.textViewPlayerName);
        teamHashTag = itemView.FindViewById<TextView>(Resource.Id.textViewTeamHashTag);
        gameStatus = itemView.FindViewById<TextView>(Resource.Id.statsTextView);
        projection = itemView.FindViewById<TextView>(Resource.Id.projectionTextView);
        currentTotal = itemView.FindViewById<TextView>(Resource.Id.currentTotal);
        closingTotal = itemView.FindViewById<TextView>(Resource.Id.textViewPropOver);
        progressView = itemView.FindViewById<FrameLayout>(Resource.Id.progressView);
        gameProgressBar = itemView.FindViewById<ImageView>(Resource.Id.barImage);
        propProgressBar = itemView.FindViewById<ImageView>(Resource.Id.overImage);
        upsellIcon = itemView.FindViewById<ImageView>(Resource.Id.upsellIcon);
        projectionDifference = itemView.FindViewById<TextView>(Resource.Id.projectionDiffTextView);
        currentTotalParent = itemView.FindViewById<AndroidX.ConstraintLayout.Widget.ConstraintLayout>(Resource.Id.currenttotalParent);
        result = itemView.FindViewById<TextView>(Resource.Id.resultTextView);
        closingLabel = itemView.FindViewById<TextView>(Resource.Id.textViewPropClosingTotal);
        underBackground = itemView.FindViewById<ImageView>(Resource.Id.textViewPropUnderback);
        overBackground = itemView.FindViewById<ImageView>(Resource.Id.textViewPropOverBackground);
        winningCheck = itemView.FindViewById<ImageView>(Resource.Id.winningCheck);
    }

    /// <summary>
    /// Keeps the item for OnClick, then fills the row only when the odds carry a player. The star
    /// click listener is attached on every bind, whatever the item holds.
    /// </summary>
    public void BindView(PlayerPropItem item)
    {
        this.item = item;
        if (item.saoOdds.player != null)
        {
            BindPlayer(item);

        }

        favoriteStar.SetOnClickListener(this);
    }

    /// <summary>
    /// Fills the same row layout for a team prop, showing the team mascot and logo in place of the
    /// player. It starts with all progress views hidden, and UpdateTeamPropProgress shows them
    /// again only when the game or prop is past pregame.
    /// </summary>
    public void BindTeam(TeamPropItem propItem)
    {
        TeamPropItem teamPropItem = propItem;
        SAOOdds prop = propItem.saoOdds;
        SAOGame game = propItem.game;
        progressView.Visibility = ViewStates.Gone;
        currentTotal.Visibility = ViewStates.Gone;
        closingTotal.Visibility = ViewStates.Gone;

        favoriteStar.Visibility = ViewStates.Visible;
        gameStatus.Visibility = ViewStates.Gone;

        this.propId = prop.id;
        playerName.Text = prop.team.mascot;
        teamHashTag.Text = prop.team.hashtag;
        teamHashTag.Gravity = GravityFlags.Bottom;

        Glide.With(playerImage.Context).Load(prop.team.logo).Placeholder(Resource.Drawable.empty_circle)
            .Into(playerImage);

        if (prop.game != null)
        {
            gameStatus.Text = prop.description;
        }

        if (prop.under != null)
        {
            underProp.Text = (prop.under > 0 ? "+" : "") + prop.under;
        }
        else
        {
            underProp.Text = "N/A";
        }

        overProp.Text = (prop.over > 0 ? "+" : "") + prop.over;
        // The buttons show the line with a side prefix: a value of 2.5 gives "u2.5" and "o2.5".
        // The price text shown under them comes from the item.
        underPropValue.Text = teamPropItem.underValue;
        overPropValue.Text = teamPropItem.overValue;
        underProp.Text = "u" + prop.value;
        overProp.Text = "o" + prop.value;
        projection.Text = prop.current.ToString();
        closingTotal.Text = prop.value.ToString();

        // Both branches center the current total in the projection view and hide the difference.
        // The non-pregame branch also forces the projection view visible.
        if ((prop.state != null && prop.state.ToLower().Equals("pregame")) ||
            (game?.state != null && game.state.ToLower().Equals("pregame")))
        {
            projection.Text = prop.current.ToString();
            projection.Gravity = GravityFlags.Center;
            projectionDifference.Visibility = ViewStates.Gone;
        }
        else
        {
            projection.Visibility = ViewStates.Visible;
            projectionDifference.Visibility = ViewStates.Gone;
            projection.Text = prop.current.ToString();
            projection.Gravity = GravityFlags.Center;
        }

        // An attached game's state takes priority over the prop's own state. With neither, the
        // progress views stay hidden from the start of the method.
        if (game != null)
        {
            if (game.state != null && !game.state.ToLower().Equals("pregame"))
            {
                UpdateTeamPropProgress(propItem);
            }
            else
            {
                progressView.Visibility = ViewStates.Gone;
                currentTotal.Visibility = ViewStates.Gone;
                closingTotal.Visibility = ViewStates.Gone;
            }

            gameStatus.Text = prop.description;
        }
        else
        {
            if (prop.state != null)
            {
                if (!prop.state.ToLower().Equals("pregame"))
                {
                    UpdateTeamPropProgress(propItem);
                }
                else
                {
                    progressView.Visibility = ViewStates.Gone;
                    currentTotal.Visibility = ViewStates.Gone;
                    closingTotal.Visibility = ViewStates.Gone;
                }

                gameStatus.Text = prop?.description;
            }
        }
    }

    /// <summary>
    /// Hides the same three progress views that the binders hide for pregame rows.
    /// </summary>
    public void ResetProgressView()
    {
        global::Android.Util.Log.Debug(Class.SimpleName, "ResetProgressView");
        closingTotal.Visibility = ViewStates.Gone;
        currentTotal.Visibility = ViewStates.Gone;
        progressView.Visibility = ViewStates.Gone;
    }

    /// <summary>
    /// Fills a player prop row. It builds the status line from game or prop data, shows either the
    /// over/under buttons (pregame) or the line and result (after start), then draws progress and
    /// sets the star from the saved favorites.
    /// </summary>
    private void BindPlayer(PlayerPropItem item)
    {
        favoriteStar.Visibility = ViewStates.Visible;
        winningCheck.Visibility = ViewStates.Gone;
        SAOOdds prop = item.saoOdds;

        this.propId = prop.id;
        playerName.Text = item.playerDisplayName;
        // Saving the derived sport in the field means the favorites lookup below and later star
        // taps use the same key.
        if (string.IsNullOrEmpty(sport))
        {
            sport = Utils.GetSportFromOddsId(prop.id);
        }

        string url = PlayerUtils.GetPlayerImageURL(sport.ToLower(), prop.player?.xml_id);
        Glide.With(ItemView.Context).Load(url).Placeholder(Resource.Drawable.empty_circle).CircleCrop()
            .Into(playerImage);
        // OnClick handles the headshot tap through the view's Tag.
        playerImage.SetOnClickListener(this);
        // String concatenation turns null parts into empty text, so a missing hashtag or stat
        // still leaves the " · " separator.
        teamHashTag.Text = prop?.player?.team?.hashtag + " · " + prop?.stat?.ToUpper();

        // The game's Unix timestamp wins over the prop's own date. If neither exists, gameDate
        // stays empty.
        DateTime? dateTime = null;
        if (item?.game != null)
        {
            dateTime = Utils.UnixTimeStampToDateTime((double)item?.game?.date);
        }
        else if (prop?.date != null)
        {
            dateTime = Utils.UnixTimeStampToDateTime((double)prop.date);
        }

        var gameDate = "";
        if (dateTime != null)
        {
            // Format gives an abbreviated weekday, month without a leading zero, two-digit day,
            // and 12-hour time with an AM/PM designator.
            gameDate = dateTime?.ToString("ddd M/dd h:mm tt");
        }

        // Prefers the prop's own game text; otherwise builds "away @ home" from the two team
        // hashtags when both exist.
        string gameDescription = "";
        if (prop?.game != null)
        {
            gameDescription = prop?.game;
        }
        else if (item != null)
        {
            if (item.game?.away?.hashtag != null && item != null && item.game?.home?.hashtag != null)
            {
                gameDescription = item?.game?.away?.hashtag + " @ " + item?.game?.home?.hashtag;
            }
        }

        // Default text is the raw prop.game string. The state checks below replace it when a game
        // or prop state is known.
        gameStatus.Text = prop.game;
        // Pregame gives "date · matchup", postgame adds " · STATUS", and any other state gives
        // "LIVE matchup · STATUS". Game state is checked before prop state.
        if (item?.game != null)
        {
            if (item?.game?.state != null && item.game.state.ToLower().Equals("pregame"))
            {
                gameStatus.Text = $"{gameDate} · {gameDescription}";
            }
            else
            {
                if (item?.game?.state != null && item.game.state.ToLower().Equals("postgame"))
                {
                    gameStatus.Text = $"{gameDate} · {gameDescription} · {item?.game.status.state.ToUpper()}";
                }
                else
                {
                    gameStatus.Text = $"LIVE {gameDescription} · {item?.game?.status?.state.ToUpper()}";
                }
            }
        }
        else
        {
            if (prop?.state != null)
            {
                if (prop.state.ToLower().Equals("pregame"))
                {
                    gameStatus.Text = $"{gameDate} · {gameDescription}";
                }
                else if (prop.state.ToLower().Equals("postgame"))
                {
                    gameStatus.Text = $"{gameDate} · {gameDescription} · {prop.status.ToUpper()}";
                }
                else
                {
                    gameStatus.Text = $"LIVE {gameDescription} · {prop?.status.ToUpper()}";
                }
            }
        }

        underPropValue.Text = item.underValue;
        overPropValue.Text = item.overValue;
        underProp.Text = "u" + prop.value;
        overProp.Text = "o" + prop.value;
        closingTotal.Text = prop.value.ToString();

        // Before the game, the two tappable over/under buttons show. Afterwards they are hidden
        // and the row shows the line (closingLabel) next to the current stat (result). Backgrounds
        // become Invisible rather than Gone, so they keep their layout space.
        if ((prop.state != null && prop.state.ToLower().Equals("pregame")) ||
            (item.game?.state != null && item.game.state.ToLower().Equals("pregame")))
        {
            //Pre Game
            underBackground.Visibility = ViewStates.Visible;
            underProp.Visibility = ViewStates.Visible;
            underPropValue.Visibility = ViewStates.Visible;
            overBackground.Visibility = ViewStates.Visible;
            overProp.Visibility = ViewStates.Visible;
            overPropValue.Visibility = ViewStates.Visible;
            closingLabel.Visibility = ViewStates.Gone;
            result.Visibility = ViewStates.Gone;
        }
        else
        {
            projection.Visibility = ViewStates.Gone;
            projectionDifference.Visibility = ViewStates.Gone;
            underBackground.Visibility = ViewStates.Invisible;
            underProp.Visibility = ViewStates.Gone;
            underPropValue.Visibility = ViewStates.Gone;
            overBackground.Visibility = ViewStates.Invisible;
            overProp.Visibility = ViewStates.Gone;
            overPropValue.Visibility = ViewStates.Gone;
            closingLabel.Text = prop.value.ToString();
            result.Text = prop.current.ToString();
            closingLabel.Visibility = ViewStates.Visible;
            result.Visibility = ViewStates.Visible;
        }

        // Same priority as the status line: the game's state decides when a game is attached,
        // otherwise the prop's state.
        if (item.game != null)
        {
            if (item.game.state != null && !item.game.state.ToLower().Equals("pregame"))
            {
                UpdatePlayerPropProgress(item);
            }
            else
            {
                progressView.Visibility = ViewStates.Gone;
                currentTotal.Visibility = ViewStates.Gone;
                closingTotal.Visibility = ViewStates.Gone;
            }
        }
        else
        {
            if (prop.state != null)
            {
                if (!prop.state.ToLower().Equals("pregame"))
                {
                    UpdatePlayerPropProgress(item);
                }
                else
                {
                    progressView.Visibility = ViewStates.Gone;
                    currentTotal.Visibility = ViewStates.Gone;
                }
            }
        }

        // TryGetValue sets the out variable to null when the sport has no entry, so the null check
        // swaps in an empty list.
        List<SAOSavedProp> props = new List<SAOSavedProp>();
        DataManager.Manager.myGamesData.props.TryGetValue(this.sport.ToLower(), out props);
        if (props == null)
        {
            props = new List<SAOSavedProp>();
        }

        // The star is active when any saved entry's propid matches this prop's id.
        var activeProp = props.ToList().Where((arg => arg.propid.Equals(prop.id)));
        bool isFavoriteGame = false;
        if (activeProp.Count() > 0)
        {
            isFavoriteGame = true;
        }
        else
        {
            isFavoriteGame = false;
        }

        SetStarIcon(isFavoriteGame);
    }

    /// <summary>
    /// Shows the upsell icon in place of the projection. A tap on it reaches OnClick's PREMIUM_CTA
    /// branch.
    /// </summary>
    public void BindCTA()
    {
        upsellIcon.SetOnClickListener(this);
        upsellIcon.Visibility = ViewStates.Visible;
        projection.Visibility = ViewStates.Gone;
        projectionDifference.Visibility = ViewStates.Gone;
    }

    /// <summary>
    /// Shows the projection and its gap to the line. With projection 27.4 and value 25.5, diff is
    /// 1.9 and shows as "1.90".
    /// </summary>
    public void BindPremiumContent(SAOOdds prop)
    {
        upsellIcon.Visibility = ViewStates.Gone;
        projection.Visibility = ViewStates.Visible;
        projectionDifference.Visibility = ViewStates.Visible;
        projection.Text = prop.projection.ToString();
        // If either operand is null the nullable subtraction gives null, and SetDifference then
        // leaves the previous text unchanged.
        var diff = prop.projection - prop.value;
        SetDifference(diff);
    }

    /// <summary>
    /// Formats to two decimals and colors green for zero or above, red below zero. For example,
    /// -3.5 shows as "-3.50" in red.
    /// </summary>
    private void SetDifference(double? diff)
    {
        if (diff == null)
        {
            return;
        }

        string tmp = $"{diff:0.00}";
        projectionDifference.Text = tmp;
        projectionDifference.SetTextColor(Utils.GetColor(Resource.Color.saoLightGreen));
        if (diff < 0)
        {
            projectionDifference.SetTextColor(Utils.GetColor(Resource.Color.saoDarkRed));
        }
    }

    /// <summary>
    /// Both wrappers pass the item's odds and game to the shared progress drawing.
    /// </summary>
    private void UpdateTeamPropProgress(TeamPropItem teamPropItem)
    {
        UpdatePropProgress(teamPropItem.saoOdds, teamPropItem.game);
    }

    private void UpdatePlayerPropProgress(PlayerPropItem playerPropItem)
    {
        UpdatePropProgress(playerPropItem.saoOdds, playerPropItem.game);
    }

    /// <summary>
    /// Draws two horizontal bars inside progressView. The game bar shows how far the game has run,
    /// the prop bar shows current/value of the line, and the current total label is slid along the
    /// track to match.
    /// </summary>
    private void UpdatePropProgress(SAOOdds prop, SAOGame game)
    {
        progressView.Visibility = ViewStates.Visible;
        // Reaching the line shows both bars, the check mark and the current total, and hides the
        // closing total. The comparison below may show the closing total again.
        if (prop.current >= prop.value)
        {
            propProgressBar.Visibility = ViewStates.Visible;
            gameProgressBar.Visibility = ViewStates.Visible;
            closingTotal.Visibility = ViewStates.Gone;
            winningCheck.Visibility = ViewStates.Visible;
            currentTotal.Visibility = ViewStates.Visible;
        }

        double gameProgress = 0;
        // Uses the game's progress once it is past pregame; otherwise the prop's own progress
        // field.
        if (game?.state != null && !game.state.Equals(("pregame")))
        {
            gameProgress = game.progress;
        }
        else
        {
            gameProgress = prop.progress;
        }

        // seconds is the prop bar width and second2 the game bar width, both in dp out of 280.
        // Progress of 0 or below leaves both at 0.
        int seconds = 0;
        int second2 = 0;
        int maxProgressBarWidth = 280;
        int heightInDp = (int)Utils.ConvertDpToPx(progressView.Context, 6f);
        if (gameProgress > 0.0 && gameProgress < 1.0)
        {
            // For example, gameProgress 0.5 gives 140 dp. With current 10 and value 20, the prop
            // bar is also 140 dp.
            second2 = (int)(gameProgress * maxProgressBarWidth);

            if (prop.current != null)
            {
                seconds = (int)(((double)prop.current / prop.value) * (double)maxProgressBarWidth);
            }
        }
        else if (gameProgress >= 1.0)
        {
            // The game bar is capped at full width, but the prop bar is not. With current 30 and
            // value 20 it comes out at 420 dp.
            second2 = maxProgressBarWidth;

            if (prop.current != null)
            {
                seconds = (int)(((double)prop.current / prop.value) * (double)maxProgressBarWidth);
            }
        }


        // Bar widths are converted from dp to pixels here. Both bars share the 6 dp height and are
        // centered vertically.
        FrameLayout.LayoutParams layoutParams2 =
            new FrameLayout.LayoutParams((int)Utils.ConvertDpToPx(progressView.Context, seconds), heightInDp);
        FrameLayout.LayoutParams layoutParams3 =
            new FrameLayout.LayoutParams((int)Utils.ConvertDpToPx(progressView.Context, second2), heightInDp);
        // The parent's current constraints are cloned so that only the label's horizontal bias is
        // changed when the set is applied.
        var constraintSet = new AndroidX.ConstraintLayout.Widget.ConstraintSet();
        constraintSet.Clone(currentTotalParent);
        int heightInDp2 = (int)Utils.ConvertDpToPx(progressView.Context, 16f);


        var layoutParams =
            new AndroidX.ConstraintLayout.Widget.ConstraintLayout.LayoutParams
                ((int)Utils.ConvertDpToPx(progressView.Context, 26.0f), heightInDp2);

        // Bias is the label's position along the track. With current 10 and value 20 it is 0.5
        // (halfway). A zero or missing value keeps it at the start.
        float bias = 0f;
        if (prop.current > 0 && prop.value > 0)
        {
            bias = (float)((double)prop.current / prop.value);
        }

        // Anything past the line pins the label just beyond the end instead of using the raw
        // ratio, such as 1.5.
        if (prop.current > prop.value)
        {
            bias = 1.001f;
        }

        constraintSet.SetHorizontalBias(currentTotal.Id, bias);
        layoutParams2.Gravity = GravityFlags.CenterVertical;
        layoutParams3.Gravity = GravityFlags.CenterVertical;
        propProgressBar.LayoutParameters = layoutParams2;
        gameProgressBar.LayoutParameters = layoutParams3;
        currentTotal.LayoutParameters = layoutParams;
        constraintSet.ApplyTo(currentTotalParent);
        currentTotal.Visibility = ViewStates.Visible;
        currentTotal.Text = prop.current.ToString();

        // A prop bar shorter than the game bar means the stat is behind the game clock. For
        // example, game at half (140 dp) with 5 of 20 (70 dp) takes this branch, which shows the
        // closing total, drops the check and uses the first drawable pair.
        if (seconds < second2)
        {
            closingTotal.Visibility = ViewStates.Visible;
            winningCheck.Visibility = ViewStates.Gone;

            gameProgressBar.SetBackgroundResource(Resource.Drawable.rectangular_button_background);
            propProgressBar.SetBackgroundResource(Resource.Drawable.opening_rectangle);
        }
        else
        {
            gameProgressBar.SetBackgroundResource(Resource.Drawable.points_progress_bar);
            propProgressBar.SetBackgroundResource(Resource.Drawable.points_progress_bar_over);
        }

        // Draws the label's container above the bars.
        currentTotalParent.BringToFront();
        currentTotal.Visibility = ViewStates.Visible;
    }

    public void SetStarIcon(bool isFavoriteGame)
    {
        if (isFavoriteGame)
        {
            favoriteStar.SetImageResource(Resource.Drawable.star_icon_active);
        }
        else
        {
            favoriteStar.SetImageResource(Resource.Drawable.star_icon_inactive);
        }
    }

    /// <summary>
    /// Dispatches on the tapped view's Tag string. For the headshot and star branches, this.item
    /// must already be bound by BindView.
    /// </summary>
    public void OnClick(View v)
    {
        NavController navController = Navigation.FindNavController(ItemView);
        SAOOdds prop = null;
        SAOGame game = null;
        if (v?.Tag?.ToString() == "PLAYER_HEADSHOT")
        {
            Bundle bundle = new Bundle();

            // Both item kinds expose saoOdds and game. Any other item type leaves prop and game
            // null, so only the props list goes into the bundle.
            switch (this.item.GetItemType())
            {
                case PlayerPropCategories.PLAYERPROPITEM:
                {
                    PlayerPropItem item = this.item as PlayerPropItem;
                    prop = item.saoOdds;
                    game = item.game;
                    break;
                }
                case PlayerPropCategories.TEAMPROPITEM:
                {
                    TeamPropItem item = this.item as TeamPropItem;
                    prop = item.saoOdds;
                    game = item.game;
                    break;
                }
            }

            if (prop != null)
            {
                // Prop, props list and game travel to the bottom sheet as JSON strings under fixed
                // keys.
                string propJson = JsonConvert.SerializeObject(prop);
                bundle.PutString("PLAYER_DATA", propJson);
            }

            string playerPropJson = JsonConvert.SerializeObject(this.props);
            bundle.PutString("PLAYER_PROPS_DATA", playerPropJson);

            if (game != null)
            {
                string gameJson = JsonConvert.SerializeObject(game);
                bundle.PutString("GAME_DATA", gameJson);
            }


            navController.Navigate(Resource.Id.PlayerBottomSheetFragment, bundle);
        }
        else if (v?.Tag?.ToString() == "PREMIUM_CTA")
        {
            navController.Navigate(Resource.Id.SubscriptionActivity);
        }
        else if (v?.Tag?.ToString() == "FAVORITE_STAR")
        {
            switch (this.item.GetItemType())
            {
                case PlayerPropCategories.PLAYERPROPITEM:
                {
                    PlayerPropItem item = this.item as PlayerPropItem;
                    prop = item.saoOdds;
                    game = item.game;
                    break;
                }
                case PlayerPropCategories.TEAMPROPITEM:
                {
                    TeamPropItem item = this.item as TeamPropItem;
                    prop = item.saoOdds;
                    game = item.game;
                    break;
                }
            }

            // Toggles this prop in the saved favorites for the current sport.
            var mProp = prop;

            // The saved record keeps only the prop id and, when present, its date.
            var resultProp = new SAOSavedProp();
            resultProp.propid = mProp.id;
            if (mProp.date != null)
            {
                resultProp.date = (long)mProp.date;
            }

            List<SAOSavedProp> props = new List<SAOSavedProp>();

            DataManager.Manager.myGamesData.props.TryGetValue(this.sport.ToLower(), out props);
            if (props == null)
            {
                props = new List<SAOSavedProp>();
            }

            var activeProp = props.ToList().Where((arg => arg.propid.Equals(mProp.id)));
            bool isFavoriteGame = false;
            // Removes the first matching entry when one is found. Otherwise it adds the new record
            // and shows a confirmation.
            if (activeProp.Count() > 0)
            {
                props.Remove(activeProp.ToList()[0]);
                isFavoriteGame = false;
                // Push tag name is "prop_" plus the id with dots turned into underscores, so an id
                // "a.b.c" gives "prop_a_b_c". Adding a favorite sends the same tag with "1".
                OneSignal.Default.DeleteTag("prop_" + prop?.id.Replace(".", "_"));
            }
            else
            {
                // The Snackbar needs a view to anchor on. It tries the activity's content view,
                // then looks it up through the window's decor view, and skips the message if
                // neither is found.
                var viewMessage = activity.FindViewById(global::Android.Resource.Id.Content);
                if (viewMessage is null)
                    viewMessage = activity.Window.DecorView.FindViewById(global::Android.Resource.Id.Content);
                if (viewMessage is not null)
                    Snackbar.Make(viewMessage, "Prop Added to Favorites", Snackbar.LengthShort).Show();

                props.Add(resultProp);
                isFavoriteGame = true;
                OneSignal.Default.SendTag("prop_" + prop?.id.Replace(".", "_"), "1");
            }

            // Writing the list back is needed when the sport had no entry, because the list
            // created above is not in the dictionary yet.
            DataManager.Manager.myGamesData.props[this.sport.ToLower()] = props;
            // Saved on a background task that is not awaited, so the tap returns before the data
            // reaches storage.
            Task.Run(() => DataManager.Manager.writeMyGamesData());

            SetStarIcon(isFavoriteGame);

            if (starClickListener != null)
            {
                starClickListener.OnStarClicked(0, null);
            }

            List<string> parameters = new List<string>();
            List<string> values = new List<string>();

            // The preference defaults to true and is set to false on the first tap, so only that
            // first toggle carries the IS_FIRST_FAVORITE flag.
            if (Preferences.Get(Keys.IS_FIRST_FAVORITE, true))
            {
                parameters.Add("IS_FIRST_FAVORITE");
                values.Add("true");
                Preferences.Set(Keys.IS_FIRST_FAVORITE, false);
            }

            // Expects the id to have at least two dot-separated parts. extracted[1] is logged as
            // EVENT and throws if the id has no dot.
            string[] extracted = prop.id.Split(".");
            parameters.Add("LEAGUE");
            values.Add(sport);
            parameters.Add("EVENT");
            values.Add(extracted[1]);
            parameters.Add("PROPTYPE");
            values.Add(prop.stat);
            parameters.Add("PROP_ID");
            values.Add(prop.id);
            parameters.Add("TEAM");
            values.Add(prop.side);
            parameters.Add("PLAYER_NAME");
            values.Add(prop.player?.last_name);

            // parameters and values are parallel lists matched by index. The event is logged
            // whether the tap added or removed the favorite.
            EventLogger.Logger.logEvent("PROP_FAVORITED", parameters, values);
        }
    }
}
