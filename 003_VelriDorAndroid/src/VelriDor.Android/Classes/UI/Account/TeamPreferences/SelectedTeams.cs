/*
 * Flattens a map of team lists into one list in the dictionary's enumeration order, dropping the
 * keys and keeping any duplicates.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using JallaTra.Core.Models;

namespace VelriDor.Android.Classes.UI.Account.TeamPreferences
{
    public class SelectedTeams : Java.Lang.Object
    {
        private List<SAOTeam> selectedTeams = new List<SAOTeam>();

        public SelectedTeams(Dictionary<string, List<SAOTeam>> data)
        {
            selectedTeams.Clear();
            foreach(var entry in data)
            {
                selectedTeams.AddRange(entry.Value);
            }
        }
    }
}
