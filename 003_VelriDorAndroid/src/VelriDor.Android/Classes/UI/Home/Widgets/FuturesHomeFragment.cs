/*
 * Home screen section previewing futures: it shows the first futures market's name and up to three
 * of its props, each in a BestFutureView card. The HomeViewModel comes from the parent fragment's
 * ViewModelProvider, so this section shares futuresLiveData with its sibling sections. It observes
 * that data and sets its click listeners only while resumed. Each update picks the first market in
 * the futures dictionary, trims the list to three entries and shows or hides each card by whether
 * a prop exists for it. Any click on the header controls navigates to the futures view-all screen.
 */
using System;
using System.Globalization;
using System.Linq;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using JetBrains.Annotations;
using AndroidX.Lifecycle;
using AndroidX.Navigation;
using AndroidX.Fragment.App;
using VelriDor.Android;
using Java.Interop;
using JallaTra.Core.Models;
using Object = Java.Lang.Object;
using Class = Java.Lang.Class;

namespace VelriDor.Android.Classes.UI.Home.Widgets
{
    public class FuturesHomeFragment : AndroidX.Fragment.App.Fragment, IObserver, View.IOnClickListener

    {
        /// <summary>
        /// The instance created here is replaced in OnCreate by the parent-scoped one.
        /// </summary>
        HomeViewModel viewModel = new HomeViewModel();
        private ImageView oddsIcon;
        private TextView navText;
        private ImageView arrow;
        private TextView title;
        private TextView subTitle;
        private BestFutureView first;
        private BestFutureView second;
        private BestFutureView third;

        private NavController navController;
        
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // RequireParentFragment throws when there is no parent fragment, so this section must
            // be nested inside another fragment.
            var viewModelProvider = new ViewModelProvider(RequireParentFragment());
            viewModel = viewModelProvider.Get(Class.FromType(typeof(HomeViewModel))) as HomeViewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_home_futures, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // The three cards are found under the layout's spread, total and moneyline ids. Their
            // order here, not those names, sets which prop each card shows.
            first = view.FindViewById<BestFutureView>(Resource.Id.spread);
            second = view.FindViewById<BestFutureView>(Resource.Id.total);
            third = view.FindViewById<BestFutureView>(Resource.Id.moneyline);
            title = view.FindViewById<TextView>(Resource.Id.title);
            subTitle = view.FindViewById<TextView>(Resource.Id.horizontal_scroll_subheader);
            oddsIcon = view.FindViewById<ImageView>(Resource.Id.view_all_odds_icon);
            navText = view.FindViewById<TextView>(Resource.Id.nav_text);
            arrow = view.FindViewById<ImageView>(Resource.Id.right_arrow);
            if (Activity != null)
            {
                // navController is set only when an Activity is attached here; OnClick calls it
                // without checking.
                navController = Navigation.FindNavController(Activity, Resource.Id.nav_host_fragment);
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            oddsIcon.SetOnClickListener(this);
            navText.SetOnClickListener(this);
            arrow.SetOnClickListener(this);
            // The observer is removed again in OnPause, so updates are handled only while the
            // section is resumed.
            viewModel.futuresLiveData.Observe(this, this);
        }

        public override void OnPause()
        {
            base.OnPause();
            oddsIcon.SetOnClickListener(null);
            navText.SetOnClickListener(null);
            arrow.SetOnClickListener(null);
            viewModel.futuresLiveData.RemoveObserver(this);
        }

        /// <summary>
        /// Every registered view leads to the same destination, so the clicked view is not
        /// inspected.
        /// </summary>
        public void OnClick(View v)
        {
            navController.Navigate(Resource.Id.nav_futures_view_all);
        }

        public void OnChanged(Object p0)
        {
            if(p0 is FuturesWrapper futuresWrapper)
            {
                var allBooks = futuresWrapper?.books;
                if (futuresWrapper != null)
                {
                    // A null or empty futures dictionary hides all three cards and leaves the
                    // subtitle as it was.
                    if (futuresWrapper.futures?.Count > 0)
                    {
                        // The market shown is whichever key the dictionary enumerates first; its
                        // name, uppercased, becomes the subtitle.
                        var firstProp = futuresWrapper.futures.Keys.First();
                        subTitle.Text = firstProp.ToUpper();
                        subTitle.Visibility = ViewStates.Visible;
                        var futures = futuresWrapper.futures[firstProp];
                        // A null list for that market leaves the cards exactly as the previous
                        // update left them.
                        if (futures != null)
                        {
                            var textInfo = new CultureInfo("en-US", false).TextInfo;
                            if (futures.Count > 3)
                            {
                                // GetRange returns a new list, so trimming to three does not
                                // change the wrapper's own list.
                                futures = futures.GetRange(0, 3);
                            }
                            SAOOdds? firstFutureProp = null;
                            SAOOdds? secondFutureProp = null;
                            SAOOdds? thirdFutureProp = null;

                            if (futures?.Count >= 1)
                            {
                                firstFutureProp = futures?[0];
                            }
                            if (futures?.Count >= 2)
                            {
                                secondFutureProp = futures?[1];
                            }
                            if (futures?.Count >= 3)
                            {
                                thirdFutureProp = futures?[2];
                            }

                            // Each card is shown and bound only when its prop exists: with two
                            // props, the first and second cards are visible and the third is Gone.
                            // A null entry in the list also hides its card.
                            if (firstFutureProp != null)
                            {
                                first.Visibility = ViewStates.Visible;
                                first.BindView(firstFutureProp, futuresWrapper.books);

                            }
                            else
                            {
                                first.Visibility = ViewStates.Gone;
                            }

                            if (secondFutureProp != null)
                            {
                                second.Visibility = ViewStates.Visible;
                                second.BindView(secondFutureProp, futuresWrapper.books);
                            }
                            else
                            {
                                second.Visibility = ViewStates.Gone;
                            }

                            if (thirdFutureProp != null)
                            {
                                third.Visibility = ViewStates.Visible;
                                third.BindView(thirdFutureProp, futuresWrapper.books);
                            }
                            else
                            {
                                third.Visibility = ViewStates.Gone;
                            }
                        }
                    }
                    else
                    {
                        first.Visibility = ViewStates.Gone;
                        second.Visibility = ViewStates.Gone;
                        third.Visibility = ViewStates.Gone;
                    }
               
                }
            }
        }
    }
}
