/*
 * An Android ViewModel with no state or behavior of its own.
 */
using AndroidX.Lifecycle;

namespace VelriDor.Android.Classes.UI.GameDetail.Props;

public class PropsViewModel : ViewModel
{
    public PropsViewModel()
    {
        
    }
}
