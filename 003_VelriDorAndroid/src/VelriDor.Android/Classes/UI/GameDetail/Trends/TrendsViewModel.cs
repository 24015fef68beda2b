/*
 * An empty view model; the trends fragment uses GameDetailViewModel instead.
 */
using AndroidX.Lifecycle;

namespace VelriDor.Android.Classes.UI.GameDetail.Trends
{
    public class TrendsViewModel : ViewModel
    {
    }
}
