/*
 * A single no-argument callback, PageChanged, for an implementer to handle.
 */
namespace VelriDor.Android.Classes.UI.Account
{
    public interface IPageChangeListener
    {
        void PageChanged();
    }
}
