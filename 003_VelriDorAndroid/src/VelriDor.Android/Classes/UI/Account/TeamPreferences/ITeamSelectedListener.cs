/*
 * A single no-argument callback, updateTeams, for implementers to handle.
 */
namespace VelriDor.Android.Classes.UI.Account.TeamPreferences
{
    public interface ITeamSelectedListener
    {
        void updateTeams();
    }
}
