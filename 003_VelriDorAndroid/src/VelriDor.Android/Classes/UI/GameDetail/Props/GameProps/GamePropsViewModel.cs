/*
 * Holds game props in an untyped MutableLiveData that observers can watch.
 */
using AndroidX.Lifecycle;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.GameDetail.Props.GameProps
{
    public class GamePropsViewModel: ViewModel
    {
        public MutableLiveData gameProps = new MutableLiveData();
    }
}
