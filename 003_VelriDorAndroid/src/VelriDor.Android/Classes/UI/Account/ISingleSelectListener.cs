/*
 * Callback that reports which position was clicked in a single-select list.
 */
namespace VelriDor.Android.Classes.UI.Account
{
    public interface ISingleSelectListener
    {
        void singleSelectItemClicked(int selectedPos);
    }
}
