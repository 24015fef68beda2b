/*
 * Callback that passes a search query string to its implementer.
 */
namespace VelriDor.Android.Classes.UI.Account.TeamPreferences
{
    public interface ISearchListener
    {
        void OnSearchQuery(string query);
    }
}
