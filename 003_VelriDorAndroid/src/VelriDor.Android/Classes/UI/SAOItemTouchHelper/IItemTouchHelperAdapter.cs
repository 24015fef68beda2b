/*
 * Callbacks for moving an item between positions, which returns a bool, or for dismissing one.
 */
namespace VelriDor.Android.Classes.UI.SAOItemTouchHelper
{
    public interface IItemTouchHelperAdapter
    {
        bool OnItemMove(int fromPosition, int toPosition);
        void OnItemDismiss(int position);
    }
}
