/*
 * Callback that reports an arrow tap for a list position.
 */
namespace VelriDor.Android
{
    public interface IExpandArrowClicked
    {
        void ArrowClicked(int position);
    }
}
