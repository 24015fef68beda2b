using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI
{
    public abstract class PlayerPropCategories : Java.Lang.Object
    {
        public const int CATEGORY = (int)GameViewType.Category;
        public const int PLAYERPROPITEM = (int)GameViewType.StockProps;
        public const int TEAMPROPITEM = (int)GameViewType.TeamProps;

        public abstract int GetItemType();

        protected static string FormatOdds(long? odds) => odds == null ? "N/A" : (odds > 0 ? "+" : "") + odds;
    }

    public class PlayerPropHeader : PlayerPropCategories
    {
        public string propHeader;
        public override int GetItemType() => CATEGORY;
    }

    public class PlayerPropItem : PlayerPropCategories
    {
        public SAOOdds saoOdds;
        public SAOGame game;
        public string sport;

        public PlayerPropItem(SAOOdds saoOdds, SAOGame game, string sport)
        {
            this.saoOdds = saoOdds;
            this.game = game;
            this.sport = sport;
        }

        public string playerDisplayName
        {
            get
            {
                var p = saoOdds?.player;
                if (p == null) return "";
                var first = string.IsNullOrEmpty(p.first_name) ? "" : p.first_name.Substring(0, 1) + ". ";
                return first + p.last_name;
            }
        }

        public string underValue => FormatOdds(saoOdds?.under);
        public string overValue => FormatOdds(saoOdds?.over);
        public override int GetItemType() => PLAYERPROPITEM;
    }

    public class TeamPropItem : PlayerPropCategories
    {
        public SAOOdds saoOdds;
        public SAOGame game;
        public string sport;

        public TeamPropItem(SAOOdds saoOdds, SAOGame game, string sport)
        {
            this.saoOdds = saoOdds;
            this.game = game;
            this.sport = sport;
        }

        public string underValue => FormatOdds(saoOdds?.under);
        public string overValue => FormatOdds(saoOdds?.over);
        public override int GetItemType() => TEAMPROPITEM;
    }
}
