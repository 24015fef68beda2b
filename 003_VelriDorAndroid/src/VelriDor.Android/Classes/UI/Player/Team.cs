/*
 * Read-only wrapper giving an SAOTeam a Java.Lang.Object form.
 */
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Player
{
    public class Team : Java.Lang.Object
    {
        public SAOTeam team { get; }

        public Team(SAOTeam team) => this.team = team;
    }
}
