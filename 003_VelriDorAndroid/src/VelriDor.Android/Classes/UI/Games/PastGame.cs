/*
 * A game list entry whose GetItemType reports ViewTypes.Past, carrying its game in data.
 */
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Games
{
    public class PastGame : GameCategory
    {
        public SAOGame data { get; set; }
        
        public override int GetItemType()
        {
            return (int)ViewTypes.Past;
        }
    }
}
