/*
 * Defines no state; it has only a parameterless constructor.
 */
using AndroidX.Lifecycle;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.GameDetail.GameLines;

public class GameLinesViewModel : ViewModel
{
    public GameLinesViewModel()
    {
    }
}
