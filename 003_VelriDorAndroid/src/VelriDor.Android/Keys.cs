/*
 * Key strings, each spelled the same as its constant's name.
 */
namespace VelriDor.Android
{
    public static class Keys
    {
        public const string IS_FIRST_FAVORITE = "IS_FIRST_FAVORITE";
        public const string IS_USER_IN_LEGAL_STATE = "IS_USER_IN_LEGAL_STATE";
        public const string SHOW_NOTIFICATION_INFO = "SHOW_NOTIFICATION_INFO";
    }
}
