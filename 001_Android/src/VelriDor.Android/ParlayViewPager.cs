/*
 * Feeds a ViewPager2 with one fixed home page followed by one page per game. ItemCount is the game
 * count plus one, and a null list still gives the single home page. With 3 games there are 4
 * pages, and position 2 shows games[1].
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using AndroidX.Fragment.App;
using AndroidX.Navigation;
using AndroidX.RecyclerView.Widget;
using JallaTra.Core;
using Newtonsoft.Json;
using Xamarin.Essentials;
using JallaTra.Core.Networking;
using JallaTra.Core.Models;
using AndroidX.ViewPager2.Adapter;
using JallaTra.Core.Push;

namespace VelriDor.Android
{
    public class ParlayViewPager : FragmentStateAdapter
    {
        List<SAOGame> games;
        public ParlayViewPager(Fragment fragment, List<SAOGame> games) : base(fragment)
        {
            this.games = games;
        }

        public override int ItemCount => (games?.Count).GetValueOrDefault() + 1;

        public override Fragment CreateFragment(int position)
        {
            if (position == 0)
                return new ParlayIQHomeFragment();

            // The index is shifted by one because position 0 is the home page.
            return ParlayChildFragment.NewInstance(games[position - 1]);
        }
    }
}
