using AndroidX.Lifecycle;
using ParlayIQ.Android.Classes.Services;

namespace VelriDor.Android.Classes.UI.GameDetail.Trends
{
    public class TrendsViewModel : ViewModel
    {
    }
}
