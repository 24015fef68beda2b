/*
 * Holds player-prop helpers. A view model groups odds by their stat into a dictionary and adds one
 * PlayerPropHeader per stat when shouldCategorize is set. A ViewPager2 adapter creates one
 * PlayerPropsFragment per prop key, using the preferred sport read when each page is created. The
 * view model also exposes an untyped MutableLiveData for the categorized list.
 */
using System.Collections.Generic;
using Android.Runtime;
using AndroidX.Lifecycle;
using JallaTra.Core.Models;
using System.Linq;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using AndroidX.Fragment.App;
using AndroidX.ViewPager2.Adapter;

namespace VelriDor.Android.Classes.UI.GameDetail.Props.PlayerProps
{
    public class PlayerPropsViewModel : GameDetailViewModel
    {
        public bool shouldCategorize = false;
        public JavaList<PlayerPropCategories> BuildPlayerPropsList(IEnumerable<SAOOdds> odds)
        {
            // Null input returns null rather than an empty list, so callers must check the result
            // before binding it.
            if (odds == null)
            {
                return null;
            }

            JavaDictionary<string, JavaList<SAOOdds>> categorizedOdds = new JavaDictionary<string, JavaList<SAOOdds>>();
            JavaList<PlayerPropCategories> categorizedList = new JavaList<PlayerPropCategories>();

            foreach (var odd in odds)
            {
                //Put in dictionary for future sorting
                if (categorizedOdds.ContainsKey(odd.stat))
                {
                    categorizedOdds.TryGetValue(odd.stat, out var oldOddsCategory);
                    oldOddsCategory?.Add(odd);
                    categorizedOdds[odd.stat] = oldOddsCategory;
                }
                else
                {
                    var newOddsCategory = new JavaList<SAOOdds>() {odd};
                    categorizedOdds.Add(odd.stat, newOddsCategory);
                }
            }

            // The entries are snapshotted with ToList before iterating. Header order follows the
            // dictionary's enumeration order, not the input order.
            foreach (var (oddsCategory, propList) in categorizedOdds.ToList())
            {
                var propsCategoryTitle = new PlayerPropHeader
                {
                    propHeader = oddsCategory
                };

                // Headers are added only when shouldCategorize is true, and it defaults to false.
                if (shouldCategorize)
                {
                    categorizedList.Add(propsCategoryTitle);
                }
                
                foreach (var prop in propList)
                {
                }
            }
            return categorizedList;
        }

        /// <summary>
        /// Untyped LiveData, so observers receive a Java.Lang.Object and must cast it themselves.
        /// </summary>
        public MutableLiveData categorizedPlayerProps = new MutableLiveData();
    }

    /// <summary>
    /// A ViewPager2 adapter that creates one player-props page for each entry in propsKeys.
    /// </summary>
    public class PlayerPropsViewPager : FragmentStateAdapter
    {
        public List<string> propsKeys = new List<string>();
        public PlayerPropsViewPager(global::AndroidX.Fragment.App.Fragment fragment) : base(fragment)
        {
            
        }
        public PlayerPropsViewPager(global::AndroidX.Fragment.App.Fragment fragment, List<string> propsKeys) : base(fragment)
        {
            this.propsKeys = propsKeys;
        }

        /// <summary>
        /// A null propsKeys list counts as zero pages rather than throwing.
        /// </summary>
        public override int ItemCount => propsKeys?.Count ?? 0;

        public override Fragment CreateFragment(int position)
        {
            // The preferred sport is read when each page is created, so pages created after a
            // preference change use the new sport. The first argument is always null here.
            return PlayerPropsFragment.NewInstance(null ,DataManager.Manager.PreferredSport.Hashtag, propsKeys[position]);
        }
    }
}
