/*
 * Fetches schedule data for one team in the user's preferred sport through DataManager.getSAOTeam
 * on a thread-pool task. The path is teams/, then the sport's Hashtag in lower case, then the
 * formatted team city for sports with Id 7 or 8 and the formatted mascot for all others.
 */
using System;
using System.Threading.Tasks;
using JallaTra.Core.Models;
using SAOSportsModels;
using JallaTra.Core.Data;

namespace VelriDor.Android
{
    public class TeamsClient
    {
        public static Task<SAOTeamRootObject> GetTeamScheduleData(SAOTeam team)
        {
            SAOSport sport = DataManager.Manager.PreferredSport;
            if (((IModelObject)sport).Id == 7 || ((IModelObject)sport).Id == 8)
            {
                return Task.Run(() => DataManager.Manager.getSAOTeam("teams/"+DataManager.Manager.PreferredSport.Hashtag.ToLower() + "/" + DataManager.Manager.FormatTeamPath( team.city)));
            }

            return Task.Run(() => DataManager.Manager.getSAOTeam("teams/" + DataManager.Manager.PreferredSport.Hashtag.ToLower() + "/" + DataManager.Manager.FormatTeamPath( team.mascot)));
        }
    }
}
