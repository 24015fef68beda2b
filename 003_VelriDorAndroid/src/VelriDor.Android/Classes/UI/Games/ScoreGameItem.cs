/*
 * Declares an empty ScoreGameItem class with no members or behaviour.
 */
using Android.Runtime;
using JallaTra.Core.Models;
using Xamarin.Essentials;

namespace VelriDor.Android.Classes.UI.Games
{
    public class ScoreGameItem
    {
        
    }
}
