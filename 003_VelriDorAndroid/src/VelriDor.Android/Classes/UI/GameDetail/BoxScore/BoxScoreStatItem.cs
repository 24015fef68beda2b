/*
 * Data row item holding one player's cell values, with the name first; it reports DATA.
 */
using System.Collections.Generic;

namespace VelriDor.Android.Classes.UI.GameDetail.BoxScore;

public class BoxScoreStatItem : BoxScoreListItem
{
    public List<object> stats = new List<object>();

    public override int GetCategory()
    {
        return DATA;
    }
}
