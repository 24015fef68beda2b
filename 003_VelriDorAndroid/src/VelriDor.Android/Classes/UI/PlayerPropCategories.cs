/*
 * Item classes for a prop list. Each item reports its row kind through GetItemType: headers return
 * CATEGORY, and player and team prop rows return their own codes, taken from GameViewType. Prop
 * rows share their odds, game and sport, and show their over and under prices as text through
 * FormatOdds.
 */
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI
{
    public abstract class PlayerPropCategories : Java.Lang.Object
    {
        public const int CATEGORY = (int)GameViewType.Category;
        public const int PLAYERPROPITEM = (int)GameViewType.StockProps;
        public const int TEAMPROPITEM = (int)GameViewType.TeamProps;

        public abstract int GetItemType();

        /// <summary>
        /// Positive odds get a plus sign, and null gives "N/A": 150 gives "+150", -110 gives "-110"
        /// and 0 gives "0".
        /// </summary>
        protected static string FormatOdds(long? odds) => odds == null ? "N/A" : (odds > 0 ? "+" : "") + odds;
    }

    public class PlayerPropHeader : PlayerPropCategories
    {
        public string propHeader;
        public override int GetItemType() => CATEGORY;
    }

    /// <summary>A prop row: its odds, game and sport, with its over and under prices as the rows show them.</summary>
    public abstract class PropItem : PlayerPropCategories
    {
        public SAOOdds saoOdds;
        public SAOGame game;
        public string sport;

        protected PropItem(SAOOdds saoOdds, SAOGame game, string sport)
        {
            this.saoOdds = saoOdds;
            this.game = game;
            this.sport = sport;
        }

        /// <summary>
        /// If saoOdds is null, both the under and over prices read "N/A".
        /// </summary>
        public string underValue => FormatOdds(saoOdds?.under);
        public string overValue => FormatOdds(saoOdds?.over);
    }

    public class PlayerPropItem : PropItem
    {
        public PlayerPropItem(SAOOdds saoOdds, SAOGame game, string sport) : base(saoOdds, game, sport)
        {
        }

        public string playerDisplayName
        {
            get
            {
                var p = saoOdds?.player;
                if (p == null) return "";
                // The first name is cut to its initial and a dot: first "Ab" and last "Cd" give
                // "A. Cd". An empty first name leaves only the last name, and no player gives an
                // empty string.
                var first = string.IsNullOrEmpty(p.first_name) ? "" : p.first_name.Substring(0, 1) + ". ";
                return first + p.last_name;
            }
        }

        public override int GetItemType() => PLAYERPROPITEM;
    }

    public class TeamPropItem : PropItem
    {
        public TeamPropItem(SAOOdds saoOdds, SAOGame game, string sport) : base(saoOdds, game, sport)
        {
        }

        public override int GetItemType() => TEAMPROPITEM;
    }
}
