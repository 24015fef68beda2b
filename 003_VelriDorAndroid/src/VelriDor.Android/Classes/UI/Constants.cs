/*
 * Reuses DataManager's MLB and NHL ids as UI league constants.
 */
namespace VelriDor.Android.Classes.UI
{
    public static class Constants
    {
        public const long LEAGUE_ID_MLB = DataManager.MLB_ID;
        public const long LEAGUE_ID_NHL = DataManager.NHL_ID;
    }
}
