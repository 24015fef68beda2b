/*
 * Header row item; columns holds the category name followed by the stat column names, and
 * GetCategory reports HEADER.
 */
using System.Collections.Generic;
using Android.Telecom;

namespace VelriDor.Android.Classes.UI.GameDetail.BoxScore;

public class BoxScoreHeaderItem : BoxScoreListItem
{
    public List<object> columns = new List<object>();

    public override int GetCategory()
    {
        return HEADER;
    }
}
