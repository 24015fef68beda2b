/*
 * Base for box-score rows; GetCategory returns HEADER or DATA, which serves as the RecyclerView
 * view type.
 */
namespace VelriDor.Android.Classes.UI.GameDetail.BoxScore;

public abstract class BoxScoreListItem
{
    public const int HEADER = 1;
    public const int DATA = -1;

    public abstract int GetCategory();
}
