/*
 * Pages one PlayerPropsFragment per prop type, keyed by the dictionary's keys in enumeration
 * order.
 */
using Android.Util;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Adapter;
using JallaTra.Core.Data;
using JallaTra.Core.Models;
using VelriDor.Android.Classes.UI.GameDetail.Props.PlayerProps;
using System.Collections.Generic;
using System.Linq;
using AndroidX.Fragment.App;
using static Android.Resource;
using Fragment = AndroidX.Fragment.App.Fragment;

namespace VelriDor.Android.Classes.UI.PropCast
{
    public class PropTypePagerAdapter : FragmentStateAdapter
    {
        public Dictionary<string, List<SAOOdds>> props = new Dictionary<string, List<SAOOdds>>();
        string sport = "";
        public PropTypePagerAdapter(Fragment fm) : base(fm)
        {

        }

        /// <summary>
        /// Replaces the data wholesale and redraws every page; the attached mediator then rebuilds
        /// the tabs.
        /// </summary>
        public void SetData(Dictionary<string, List<SAOOdds>> props, string sport)
        {
            this.props = props;
            this.sport = sport;  
            NotifyDataSetChanged();
        }
        /// <summary>
        /// A null dictionary shows no pages.
        /// </summary>
        public override int ItemCount => props?.Count ?? 0;

        public override Fragment CreateFragment(int position)
        {
            // Each position maps to the key at that index, the same order OnConfigureTab reads for
            // tab labels.
            var key = props?.Keys?.ToList()[position];
            if(props != null &&  key != null)
                return PlayerPropsFragment.NewInstance(props, sport, key);
            return null;
        }
    }
}
