/*
 * Callback that tells the implementer the item at a position changed expansion.
 */
namespace VelriDor.Android.Classes.UI.GameDetail.Possession
{
    public interface IViewHolderExpandedListener
    {
        void OnExpandedChanged(int pos);
    }
}
