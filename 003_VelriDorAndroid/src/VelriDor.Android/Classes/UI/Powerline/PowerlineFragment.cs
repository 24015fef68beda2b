/*
 * Builds a per-game powerline screen from matchup data held in an activity-scoped
 * GameDetailViewModel. On each resume it awaits the matchup object, rebuilds the holder's rows in
 * setupPowerline, and shows or hides the buy button depending on whether a product keyed by the
 * lowercase sport hashtag and the game id is owned. setupPowerline formats odds, powerline spreads
 * and scoring into strings, then adds three sections of PowerlineHeaderView and PowerlineCellView
 * rows, with away values in the left column and home values in the right. Powerline values are
 * masked unless the same ownership check passes, and tapping the buy button starts a purchase
 * through the BillingManager taken at attach time.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.Lifecycle;
using JallaTra.Core;
using JallaTra.Core.Data;
using VelriDor.Android.Classes.UI.GameDetail;
using Android.Content;
using VelriDor.Android.Billing;

namespace VelriDor.Android.Classes.UI.Powerline
{
    public class PowerlineFragment : Fragment, View.IOnClickListener
    {
        /// <summary>
        /// Product type passed with the per-game key in both ownership checks, in OnResume and in
        /// setupPowerline; the two checks must stay in step so the button and the masking agree.
        /// </summary>
        private const int PowerlineProductType = 1000;

        /// <summary>
        /// Obtained from the activity's ViewModelProvider, so other fragments of the same activity
        /// get this same instance; its game must already be set when OnResume and setupPowerline
        /// read game.saoGame.
        /// </summary>
        private GameDetailViewModel viewModel;

        /// <summary>
        /// Only assigned when the host is MainActivity; OnClick uses it.
        /// </summary>
        private BillingManager billingManager;

        /// <summary>
        /// Container that setupPowerline clears and refills on every call.
        /// </summary>
        private LinearLayout holder;
        private TextView buyButton;

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            // Reuses the activity's BillingManager when it has one and otherwise creates one for
            // this fragment; any other kind of host leaves the field null.
            var activity = context as MainActivity;
            if (activity != null)
            {
                this.billingManager = activity.billingManager ?? new BillingManager(activity);
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.viewModel = new ViewModelProvider(this.RequireActivity()).Get(Java.Lang.Class.FromType(typeof(GameDetailViewModel))) as GameDetailViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_powerline, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            this.holder = view.FindViewById<LinearLayout>(Resource.Id.fragment_powerline_linearlayout);
            this.buyButton = view.FindViewById<TextView>(Resource.Id.fragment_powerline_buybutton);
        }

        /// <summary>
        /// Because this is async void, the fragment can be detached while GetMatchupsRootObject is
        /// pending, so IsAdded is checked before building views; a null result leaves the previous
        /// rows in place.
        /// </summary>
        public override async void OnResume()
        {
            base.OnResume();

            var powerlineState = await this.viewModel.GetMatchupsRootObject();
            if (powerlineState != null && this.IsAdded)
            {
                this.setupPowerline(powerlineState);
            }

            // Key example: hashtag "ABC" and game id 123 give "abc/123". When that product is
            // owned the button is hidden; otherwise it is shown and wired to OnClick.
            if (DataManager.Manager.hasProductWithId(PowerlineProductType, DataManager.Manager.PreferredSport.Hashtag.ToLower() + "/" + viewModel.game.saoGame.id))
            {
                this.buyButton.Visibility = ViewStates.Gone;
            }
            else
            {
                this.buyButton.Visibility = ViewStates.Visible;
                this.buyButton.SetOnClickListener(this);
            }
        }

        /// <summary>
        /// Returns false for zero, negatives and text that doesn't parse as a double, so only those
        /// get no sign: "150" gives true and callers show "+150", while "-110" and "0" stay as they
        /// are.
        /// </summary>
        private static bool isPositive(string value)
        {
            return double.TryParse(value, out var number) && number > 0;
        }

        private void setupPowerline(JallaTra.Core.Models.SAOMatchupsRootObject matchupsData)
        {
            try
            {
                // When there are no current odds nothing is drawn and any existing rows stay.
                if(matchupsData?.data?.featured?.odds?.current == null)
                {
                    return;
                }

                // The "home" rating ends up in the right column and the "away" rating in the left
                // through BindStars below, whatever the variable names say.
                var moneylineRating = DataManager.Manager.getPowerline(matchupsData?.data?.featured?.odds?.current, "home",
                                                                        matchupsData?.data?.featured?.powerline);
                var spreadRating = DataManager.Manager.getPowerline(matchupsData?.data?.featured?.odds?.current, "away",
                                                                         matchupsData?.data?.featured?.powerline);

                string currentLineAway = "";
                string currentLineHome = "";

                if(matchupsData.data == null)
                {
                    return;
                }
                // Sport ids 2 and 4 show moneyline prices with "+" added to positive ones. Other
                // sports show the spread value with opposite signs, the favorite getting the
                // minus: favorite "away" and value 3.5 give away "-3.5" and home "+3.5", while any
                // other favorite, null included, flips them.
                if (DataManager.Manager.PreferredSport.Id == 2 || DataManager.Manager.PreferredSport.Id == 4)
                {
                    currentLineAway = matchupsData?.data?.featured?.odds?.current?.moneyline?.away?.ToString() ?? "";
                    currentLineHome = matchupsData?.data?.featured?.odds?.current?.moneyline?.home?.ToString() ?? "";

                    if (isPositive(currentLineAway))
                        currentLineAway = "+" + currentLineAway;
                    if (isPositive(currentLineHome))
                        currentLineHome = "+" + currentLineHome;
                }
                else
                {
                    if (matchupsData?.data?.featured?.powerline?.favorite != null &&
                        matchupsData.data.featured.powerline.favorite.Equals("away") == true)
                    {
                        if (matchupsData?.data?.featured?.odds?.current?.spread?.value != null)
                        {
                            currentLineAway = "-" + matchupsData?.data?.featured?.odds?.current?.spread?.value;
                            currentLineHome = "+" + matchupsData?.data?.featured?.odds?.current?.spread?.value;
                        }
                    }
                    else
                    {
                        if (matchupsData?.data?.featured?.odds?.current?.spread?.value != null)
                        {
                            currentLineAway = "+" + matchupsData?.data?.featured?.odds?.current?.spread?.value;
                            currentLineHome = "-" + matchupsData?.data?.featured?.odds?.current?.spread?.value;
                        }
                    }
                }


                string powerlineSpreadCurrent = "";
                string powerlineSpreadOpening = "";
                if(matchupsData?.data?.featured?.powerline?.favorite != null &&
                   matchupsData.data.featured.powerline.favorite.Equals("away") == true)
                {
                    powerlineSpreadCurrent = (-1 * matchupsData.data.featured.powerline.line).ToString();
                    powerlineSpreadOpening = matchupsData.data.featured.powerline.line.ToString();
                }
                else
                {
                    powerlineSpreadOpening = (-1 * matchupsData.data.featured.powerline.line).ToString();
                    powerlineSpreadCurrent = matchupsData.data.featured.powerline.line.ToString();
                }

                if (isPositive(powerlineSpreadOpening))
                    powerlineSpreadOpening = "+" + powerlineSpreadOpening;
                if (isPositive(powerlineSpreadCurrent))
                    powerlineSpreadCurrent = "+" + powerlineSpreadCurrent;

                string homeTeamScore = "";
                string homeTeamAllowed = "";
                string awayTeamScore = "";
                string awayTeamAllowed = "";
                if(matchupsData?.data?.team?.hashtag != null &&
                   matchupsData.data.team.hashtag.ToLower().Equals(viewModel.game.saoGame.away.hashtag.ToLower()) == true)
                {
                    if(matchupsData?.data?.team?.scoring != null)
                    {
                        homeTeamScore = matchupsData.data.team.scoring.ppg.ToString();
                        homeTeamAllowed = matchupsData.data.team.scoring.oppg.ToString();
                    }
                    if(matchupsData?.data?.opp?.scoring != null)
                    {
                        awayTeamScore = matchupsData.data.opp.scoring.ppg.ToString();
                        awayTeamAllowed = matchupsData.data.opp.scoring.oppg.ToString();
                    }
                }
                else
                {
                    if(matchupsData?.data?.opp?.scoring != null)
                    {
                        homeTeamScore = matchupsData.data.opp.scoring.ppg.ToString();
                        homeTeamAllowed = matchupsData.data.opp.scoring.oppg.ToString();
                    }
                    if(matchupsData?.data?.team?.scoring != null)
                    {
                        awayTeamScore = matchupsData.data.team.scoring.ppg.ToString();
                        awayTeamAllowed = matchupsData.data.team.scoring.oppg.ToString();
                    }
                }


                // Powerline section: a header, the current line, the estimated spread and a star
                // row, all bound away-left and home-right.
                var powerlineHeader = new PowerlineHeaderView(this.Context);
                powerlineHeader.BindView(this.viewModel.game.saoGame, "Powerline Rating");

                var moneylineCell = new PowerlineCellView(this.Context);
                moneylineCell.BindView(currentLineAway, "current", currentLineHome);

                var spreadCell = new PowerlineCellView(this.Context);
                spreadCell.BindView(powerlineSpreadOpening, "estimate", powerlineSpreadCurrent);

                var ratingCell = new PowerlineCellView(this.Context);
                ratingCell.SetPadding(0, 0, 0, 50);
                ratingCell.BindStars(spreadRating, "edge", moneylineRating);

                // Only the three powerline rows are masked when the product isn't owned; the
                // betting and scoring rows always show their values.
                if(DataManager.Manager.hasProductWithId(PowerlineProductType, 
                    DataManager.Manager.PreferredSport.Hashtag.ToLower() + "/" + viewModel.game.saoGame.id) == true)
                {
                    moneylineCell.ShowValues();
                    spreadCell.ShowValues();
                    ratingCell.ShowValues();
                }
                else
                {
                    moneylineCell.HideValues();
                    spreadCell.HideValues();
                    ratingCell.HideValues();
                }

                // Clearing first keeps rows from piling up, since OnResume calls this method on
                // every resume.
                holder.RemoveAllViews();
                holder.AddView(powerlineHeader);
                holder.AddView(moneylineCell);
                holder.AddView(spreadCell);
                holder.AddView(ratingCell);


                var bettingHeader = new PowerlineHeaderView(this.Context);
                bettingHeader.BindView(this.viewModel.game.saoGame, "Betting");

                var overUnderCell = new PowerlineCellView(this.Context);
                // The left side repeats the away line from the first row, and the right side
                // prefixes the total with "o", so 47.5 becomes "o47.5". A null total throws here
                // and ends the build.
                overUnderCell.BindView(currentLineAway, "line", "o" + matchupsData.data.featured.odds.current.total.value);

                var moneylineRecordsCell = new PowerlineCellView(this.Context);
                // Records read as wins-losses, so 7 and 3 give "7-3"; a missing record
                // concatenates as empty and leaves just "-".
                moneylineRecordsCell.BindView(viewModel.game.saoGame?.away?.records?.moneyline?.wins + "-" + viewModel.game.saoGame?.away?.records?.moneyline?.losses,
                                              "su",
                                              viewModel.game.saoGame?.home?.records?.moneyline?.wins + "-" + viewModel.game.saoGame?.home?.records?.moneyline?.losses);

                var atsRecordsCell = new PowerlineCellView(this.Context);
                atsRecordsCell.BindView(viewModel.game.saoGame?.away?.records?.spread?.wins + "-" + viewModel.game.saoGame?.away?.records?.spread?.losses,
                                        "ats",
                                        viewModel.game.saoGame?.home?.records?.spread?.wins + "-" + viewModel.game.saoGame?.home?.records?.spread?.losses);

                var ouRecordsCell = new PowerlineCellView(this.Context);
                // Bottom padding on the last row of a section spaces it from the next header.
                ouRecordsCell.SetPadding(0, 0, 0, 50);
                ouRecordsCell.BindView(viewModel.game.saoGame?.away?.records?.total?.wins + "-" + viewModel.game.saoGame?.away?.records?.total?.losses,
                                        "o/u",
                                        viewModel.game.saoGame?.home?.records?.total?.wins + "-" + viewModel.game.saoGame?.home?.records?.total?.losses);

                holder.AddView(bettingHeader);
                holder.AddView(overUnderCell);
                holder.AddView(moneylineRecordsCell);
                holder.AddView(atsRecordsCell);
                holder.AddView(ouRecordsCell);


                var scoringHeader = new PowerlineHeaderView(this.Context);
                scoringHeader.BindView(this.viewModel.game.saoGame, "Scoring");

                var ppgCell = new PowerlineCellView(this.Context);
                ppgCell.BindView(homeTeamScore, "ppg", awayTeamScore);

                var oppgCell = new PowerlineCellView(this.Context);
                oppgCell.BindView(homeTeamAllowed, "oppg", awayTeamAllowed);

                holder.AddView(scoringHeader);
                holder.AddView(ppgCell);
                holder.AddView(oppgCell);
            }
            catch(NullReferenceException exception)
            {
                // A null hit anywhere in the try stops the build here, leaving only the rows
                // already added; other exception types are not caught.
                Console.WriteLine(exception);
            }      
        }

        public void OnClick(View v)
        {
            // Starts the monthly subscription purchase rather than a per-game product; the
            // button's visibility is only recalculated on the next OnResume.
            this.billingManager.MakePurchase(this.billingManager.monthlySubscriptionId);
        }
    }
}
