/*
 * Callback that asks the implementer to switch to the tab at a position.
 */
namespace VelriDor.Android.Classes.UI.GameDetail
{
    public interface IShortcutClickListener
    {
        void ShiftToTab(int pos);
    }
}
