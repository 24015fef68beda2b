/*
 * Lets a sticky-header list find an item's header, get the header's layout, bind its data, and
 * tell headers from other rows.
 */
using Android.Views;

namespace VelriDor.Android.Classes.UI.StickyHeader
{
    public interface IStickyHeader
    {
        int GetHeaderPositionForItem(int itemPosition);
        int GetHeaderLayout(int headerPosition);
        void BindHeaderData(View header, int headerPosition);
        bool IsHeader(int position);
    }
}
