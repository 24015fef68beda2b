/*
 * Shows one futures prop as a card: the best book's logo and price, plus the team's hashtag,
 * mascot and logo, with two tinted color swatches used when the logo cannot load. BindView asks
 * DataManager for the best odds pair, choosing the moneyline or the total lookup from the prop's
 * value, then hands the pair to the matching formatter that writes the price text. The team logo
 * is loaded through Glide with this view as the request listener, so its callbacks decide whether
 * the logo or the swatches are visible. Init must have run, which every constructor does, before
 * BindView touches the cached child views.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using VelriDor.Android;
using Bumptech.Glide;
using Bumptech.Glide.Load.Engine;
using Bumptech.Glide.Request;
using Bumptech.Glide.Request.Target;
using JetBrains.Annotations;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.Home.Models;
using Color = Android.Graphics.Color;
using String = Java.Lang.String;

namespace VelriDor.Android.Classes.UI.Home.Widgets
{
    /// <summary>
    /// Acts as its own Glide request listener, so the team logo's load result toggles logo versus
    /// swatch visibility.
    /// </summary>
    public class BestFutureView : FrameLayout, IRequestListener
    {
        private TextView teamHashtag;

        private TextView teamMascot;

        private ImageView bookLogo;

        private ImageView teamLogo;

        private ImageView teamColorPrimary;

        private ImageView teamColorSecondary;

        private TextView odds;

        public BestFutureView([NotNull] Context context) : base(context)
        {
            Init(context);
        }

        public BestFutureView([NotNull] Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
        }

        public BestFutureView([NotNull] Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init(context);
        }

        public BestFutureView([NotNull] Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Init(context);
        }

        /// <summary>
        /// Every constructor routes here; inflates the card layout into this frame and caches the
        /// child views that BindView and the Glide callbacks use.
        /// </summary>
        private void Init(Context context)
        {
            Inflate(context, Resource.Layout.layout_home_best_future, this);
            odds = FindViewById<TextView>(Resource.Id.odds);
            bookLogo = FindViewById<ImageView>(Resource.Id.bet_book_logo);
            teamLogo = FindViewById<ImageView>(Resource.Id.team_logo);
            teamHashtag = FindViewById<TextView>(Resource.Id.team_hashtag);
            teamMascot = FindViewById<TextView>(Resource.Id.team_mascot);
            teamColorPrimary = FindViewById<ImageView>(Resource.Id.team_color_primary);
            teamColorSecondary = FindViewById<ImageView>(Resource.Id.team_color_secondary);
        }

        public void BindView(SAOOdds prop, List<SAOBookObject> books)
        {
            var team = prop.team;
            // The raw prop value is shown first; the moneyline formatter always replaces it, while
            // the total formatter keeps it when no best pair is found.
            odds.Text = prop.value.ToString();
            VIOddsPair oddPair = null;
            // A value of zero selects the moneyline lookup, any other value the total lookup; the
            // same test below picks the formatter, so the two stay paired.
            if (prop.value == 0)
            {
                oddPair = DataManager.Manager.getBestFuturesOdds(prop, books, "moneyline");
            }
            else
            {
                oddPair = DataManager.Manager.getBestFuturesOdds(prop, books, "total");
            }

            Glide.With(Context).Load(oddPair?.topBook?.icon).Into(bookLogo);
            // The book's background is changed only when it supplies a color, so otherwise the
            // background already on the view is kept.
            if (oddPair?.topBook?.color != null)
            {
                bookLogo.SetBackgroundColor(Color.ParseColor(oddPair?.topBook?.color));
            }

            // The team row is filled only for team props that have no player; for other props the
            // hashtag, mascot, logo and colors are left as they were.
            if (prop.player == null && prop.team != null)
            {
                teamHashtag.Text = team.hashtag;
                teamMascot.Text = team.mascot;
                Glide.With(Context).Load(team.logo).Listener(this).Into(teamLogo);
                SetTeamColors(prop.team.colors);
            }

            if (prop.value == 0)
            {
                SetBestMoneyline(oddPair);
            }
            else
            {
                SetBestTotal(oddPair?.top, true);
            }
        }

        /// <summary>
        /// Formats the over price when top is true, otherwise the under price, prefixing "+" only
        /// for positives: over 250 gives "+250", -110 gives "-110", 0 gives "0". A null input
        /// leaves the text unchanged.
        /// </summary>
        private void SetBestTotal(SAOOdds theseOdds, bool top)
        {
            if (theseOdds != null)
            {
                var oddString = "";
                if (top)
                {
                    oddString = (theseOdds.over > 0 ? "+" : "") + theseOdds.over;
                }
                else
                {
                    oddString = (theseOdds.under > 0 ? "+" : "") + theseOdds.under;
                }

                odds.Text = oddString;
            }
        }

        /// <summary>
        /// Writes the best pair's top over price: 150 becomes "+150" and -200 stays "-200". When
        /// the pair or its top is null, the text is set to null.
        /// </summary>
        private void SetBestMoneyline(VIOddsPair bestOddsPair)
        {
            if (bestOddsPair?.top?.over > 0)
            {
                odds.Text = "+" + bestOddsPair?.top.over;
            }
            else
            {
                odds.Text = bestOddsPair?.top?.over.ToString();
            }
        }

        /// <summary>
        /// Tints the two swatches from the team's colors, using the fixed fallback pair when there
        /// are no colors at all or when either one is missing.
        /// </summary>
        private void SetTeamColors(SAOColors homeColors)
        {
            if (homeColors == null)
            {
                // ImageTintList exists only from API 21 (Lollipop), so older devices keep the
                // untinted swatches.
                if (Build.VERSION.SdkInt < global::Android.OS.BuildVersionCodes.Lollipop)
                {
                    return;
                }

                teamColorPrimary.ImageTintList =
                    global::Android.Content.Res.ColorStateList.ValueOf(Color.ParseColor("#cf4845"));
                teamColorSecondary.ImageTintList =
                    global::Android.Content.Res.ColorStateList.ValueOf(Color.ParseColor("#c5d151"));
            }
            else
            {
                if (Build.VERSION.SdkInt < global::Android.OS.BuildVersionCodes.Lollipop)
                {
                    return;
                }

                // Color.ParseColor throws on a string it cannot parse, so a present but malformed
                // team color fails here.
                teamColorPrimary.ImageTintList =
                    global::Android.Content.Res.ColorStateList.ValueOf(Color.ParseColor(homeColors.primary ?? "#cf4845"));
                teamColorSecondary.ImageTintList =
                    global::Android.Content.Res.ColorStateList.ValueOf(Color.ParseColor(homeColors.secondary ?? "#c5d151"));
            }
        }

        /// <summary>
        /// When the logo cannot load, the color swatches are shown instead and the logo is hidden.
        /// Returning false lets Glide go on with its default failure handling for the target.
        /// </summary>
        public bool OnLoadFailed(GlideException? p0, Java.Lang.Object? p1, ITarget? p2, bool p3)
        {
            teamColorPrimary.Visibility = ViewStates.Visible;
            teamColorSecondary.Visibility = ViewStates.Visible;
            teamLogo.Visibility = ViewStates.Invisible;
            return false;
        }

        /// <summary>
        /// The reverse of the failure case: the logo is shown and the swatches are hidden.
        /// Returning false lets Glide put the image into teamLogo itself.
        /// </summary>
        public bool OnResourceReady(Java.Lang.Object? p0, Java.Lang.Object? p1, ITarget? p2, Bumptech.Glide.Load.DataSource? p3, bool p4)
        {
            teamColorSecondary.Visibility = ViewStates.Invisible;
            teamColorPrimary.Visibility = ViewStates.Invisible;
            teamLogo.Visibility = ViewStates.Visible;
            return false;
        }
    }
}
