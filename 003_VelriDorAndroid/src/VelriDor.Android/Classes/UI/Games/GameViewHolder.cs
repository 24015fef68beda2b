/*
 * Holds and fills one game row of a RecyclerView. The constructor looks each child view up once by
 * resource id. The caller then sets mGame, and optionally mSport, and calls BindGame, which writes
 * team names, ranks and logos and wires the favorite star. A star tap runs OnClick, which toggles
 * the game in DataManager.Manager.myGamesData, the saved-games map that IsFavorite also reads,
 * keyed by the lowercased sport. OnClick then saves the map in the background and tells the
 * listener that BindGame stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Games
{
    public class GameViewHolder : RecyclerView.ViewHolder, View.IOnClickListener
    {
        protected readonly Activity activity;
        protected readonly bool hasPremium;
        /// <summary>
        /// Replaced on every BindGame call, even when mGame is null; OnClick reads it, and null
        /// means no callback.
        /// </summary>
        private IOnStarClickedListener starListener;
        /// <summary>
        /// Must be set before BindGame; BindGame and OnClick both do nothing while it is null.
        /// </summary>
        public SAOGame mGame;
        /// <summary>
        /// Fallback sport for the saved-games key when the game carries no sport of its own.
        /// </summary>
        public ISport mSport;

        /// <summary>
        /// Any of these views is null when the inflated layout lacks its id, because FindViewById
        /// then returns null; BindGame checks each one it uses.
        /// </summary>
        public ImageView mHomeLogo, mAwayLogo, favoriteStar, homePossessionIndicator, awayPossessionIndicator,
            homeSpreadWinner, awaySpreadWinner, homeMlWinner, awayMlWinner, overWinner, underWinner;
        public TextView mHomeCity, mAwayCity, mHomeTeam, mAwayTeam, mHomeScore, mAwayScore, mGameTime, channel, latestUpdate,
            picksLabel, freePicksLabel, liveOddsLabel, closingTotal, currentTotal,
            homeSpreadProp, awaySpreadProp, homeSpreadValue, awaySpreadValue, homeMlProp, awayMlProp, homeMlValue, awayMlValue,
            overProp, underProp, overValue, underValue, homeClosingLine, awayClosingLine, homeClosingValue, awayClosingValue;
        public View progressView, propProgressBar, gameProgressBar, liveOddsBorder, redZoneIndicator, homeClosingLineBg, awayClosingLineBg;

        public GameViewHolder(View itemView, Activity activity, bool hasPremium) : base(itemView)
        {
            this.activity = activity;
            this.hasPremium = hasPremium;
            T F<T>(int id) where T : View => itemView.FindViewById<T>(id);
            mHomeLogo = F<ImageView>(Resource.Id.game_home_logo); mAwayLogo = F<ImageView>(Resource.Id.game_away_logo);
            favoriteStar = F<ImageView>(Resource.Id.game_favorite_star);
            homePossessionIndicator = F<ImageView>(Resource.Id.game_home_possession); awayPossessionIndicator = F<ImageView>(Resource.Id.game_away_possession);
            homeSpreadWinner = F<ImageView>(Resource.Id.game_home_spread_winner); awaySpreadWinner = F<ImageView>(Resource.Id.game_away_spread_winner);
            homeMlWinner = F<ImageView>(Resource.Id.game_home_ml_winner); awayMlWinner = F<ImageView>(Resource.Id.game_away_ml_winner);
            overWinner = F<ImageView>(Resource.Id.game_over_winner); underWinner = F<ImageView>(Resource.Id.game_under_winner);
            mHomeCity = F<TextView>(Resource.Id.game_home_city); mAwayCity = F<TextView>(Resource.Id.game_away_city);
            mHomeTeam = F<TextView>(Resource.Id.game_home_team); mAwayTeam = F<TextView>(Resource.Id.game_away_team);
            mHomeScore = F<TextView>(Resource.Id.game_home_score); mAwayScore = F<TextView>(Resource.Id.game_away_score);
            mGameTime = F<TextView>(Resource.Id.game_time); channel = F<TextView>(Resource.Id.game_channel);
            latestUpdate = F<TextView>(Resource.Id.game_latest_update);
            picksLabel = F<TextView>(Resource.Id.game_picks_label); freePicksLabel = F<TextView>(Resource.Id.game_free_picks_label);
            liveOddsLabel = F<TextView>(Resource.Id.game_live_odds_label);
            closingTotal = F<TextView>(Resource.Id.game_closing_total); currentTotal = F<TextView>(Resource.Id.game_current_total);
            homeSpreadProp = F<TextView>(Resource.Id.game_home_spread_prop); awaySpreadProp = F<TextView>(Resource.Id.game_away_spread_prop);
            homeSpreadValue = F<TextView>(Resource.Id.game_home_spread_value); awaySpreadValue = F<TextView>(Resource.Id.game_away_spread_value);
            homeMlProp = F<TextView>(Resource.Id.game_home_ml_prop); awayMlProp = F<TextView>(Resource.Id.game_away_ml_prop);
            homeMlValue = F<TextView>(Resource.Id.game_home_ml_value); awayMlValue = F<TextView>(Resource.Id.game_away_ml_value);
            overProp = F<TextView>(Resource.Id.game_over_prop); underProp = F<TextView>(Resource.Id.game_under_prop);
            overValue = F<TextView>(Resource.Id.game_over_value); underValue = F<TextView>(Resource.Id.game_under_value);
            homeClosingLine = F<TextView>(Resource.Id.game_home_closing_line); awayClosingLine = F<TextView>(Resource.Id.game_away_closing_line);
            homeClosingValue = F<TextView>(Resource.Id.game_home_closing_value); awayClosingValue = F<TextView>(Resource.Id.game_away_closing_value);
            progressView = F<View>(Resource.Id.game_progress_view);
            propProgressBar = F<View>(Resource.Id.game_prop_progress_bar); gameProgressBar = F<View>(Resource.Id.game_progress_bar);
            liveOddsBorder = F<View>(Resource.Id.game_live_odds_border); redZoneIndicator = F<View>(Resource.Id.game_red_zone);
            homeClosingLineBg = F<View>(Resource.Id.game_home_closing_line_bg); awayClosingLineBg = F<View>(Resource.Id.game_away_closing_line_bg);
        }

        public void BindGame(IOnStarClickedListener starListener)
        {
            // Stored before the null check, so a later star tap reports to the newest listener.
            this.starListener = starListener;
            var game = mGame;
            if (game == null) return;
            if (mHomeCity != null) mHomeCity.Text = game.home?.hashtag;
            if (mAwayCity != null) mAwayCity.Text = game.away?.hashtag;
            if (mHomeTeam != null) mHomeTeam.Text = Ranked(game.home);
            if (mAwayTeam != null) mAwayTeam.Text = Ranked(game.away);
            if (mHomeLogo != null && game.home?.logo != null) Glide.With(mHomeLogo.Context).Load(game.home.logo).Into(mHomeLogo);
            if (mAwayLogo != null && game.away?.logo != null) Glide.With(mAwayLogo.Context).Load(game.away.logo).Into(mAwayLogo);
            // Without a star view the row neither shows nor changes favorite state.
            if (favoriteStar == null) return;
            SetStarIcon(IsFavorite(game));
            // The holder handles the click itself, so OnClick works on whatever game is bound at
            // tap time.
            favoriteStar.SetOnClickListener(this);
        }

        public void AddPadding(bool addPadding)
        {
            // 16 dp converted to pixels for this context, or 0; the other three sides keep their
            // current padding.
            var bottom = addPadding ? (int)Utils.ConvertDpToPx(ItemView.Context, 16) : 0;
            ItemView.SetPadding(ItemView.PaddingLeft, ItemView.PaddingTop, ItemView.PaddingRight, bottom);
        }

        /// <summary>
        /// The favorite is taken from the spread odds only; a null set or a null spread gives null.
        /// </summary>
        public string getFavorite(SAOSet odds) => getFavorite(odds?.spread);

        public string getFavorite(SAOOdds odds) => odds == null ? null : DataManager.Manager.getFavorite(odds);

        public DateTime UnixTimeStampToDateTime(long unixTimeStamp) => Utils.UnixTimeStampToDateTime(unixTimeStamp);

        /// <summary>
        /// Key order is the game's own sport, then mSport's hashtag, then the preferred sport's.
        /// The result is lowercased, so NFL gives nfl, and it is null when all three are missing.
        /// </summary>
        private string SportKey(SAOGame game) => (game.sport ?? mSport?.Hashtag ?? DataManager.Manager.PreferredSport?.Hashtag)?.ToLower();

        /// <summary>
        /// Rank 5 with mascot Tigers gives "5 Tigers"; no rank gives "Tigers"; no team gives an
        /// empty string.
        /// </summary>
        private static string Ranked(SAOTeam team) => team == null ? "" : (team.rank.HasValue ? team.rank + " " : "") + team.mascot;

        /// <summary>
        /// A missing key becomes the empty string, the same key OnClick writes under, so a game
        /// starred without any sport is still found; the result is true only when that list holds
        /// this game's id.
        /// </summary>
        private bool IsFavorite(SAOGame game)
        {
            var games = DataManager.Manager.myGamesData?.games;
            return games != null && games.TryGetValue(SportKey(game) ?? "", out var saved) && saved?.Any(arg => arg.gameid == game.id) == true;
        }

        private void SetStarIcon(bool isFavorite) =>
            favoriteStar.SetImageResource(isFavorite ? Resource.Drawable.star_icon_active : Resource.Drawable.star_icon_inactive);

        /// <summary>
        /// Toggles the favorite: an entry with this id is removed, otherwise one with the id and
        /// date is added. The star then shows the new state, so when existing is null the game was
        /// just added and the star turns active.
        /// </summary>
        public void OnClick(View v)
        {
            var game = mGame;
            var data = DataManager.Manager.myGamesData;
            if (game == null || data == null) return;
            var key = SportKey(game) ?? "";
            // A missing or null list under the key is replaced by a new list stored in the map, so
            // the add below always has a target.
            if (!data.games.TryGetValue(key, out var saved) || saved == null) saved = data.games[key] = new List<SAOSavedGame>();
            var existing = saved.FirstOrDefault(arg => arg.gameid == game.id);
            if (existing != null) saved.Remove(existing);
            else saved.Add(new SAOSavedGame { gameid = game.id, date = game.date });
            SetStarIcon(existing == null);
            // The save runs on a thread-pool task that is not awaited, so the tap returns before
            // the write ends; the in-memory map already holds the change.
            Task.Run(() => DataManager.Manager.writeMyGamesData());
            starListener?.OnStarClicked(AbsoluteAdapterPosition, game);
        }
    }
}
