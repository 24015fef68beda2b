using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    /// <summary>The user's own choices: favourite teams by sport, primary and secondary books, and state.</summary>
    public class SAOUserPreferences
    {
        public Dictionary<string, List<SAOTeam>> teams { get; set; } = new Dictionary<string, List<SAOTeam>>();
        public SAOBookObject primaryBook { get; set; }
        public List<SAOBookObject> secondaryBooks { get; set; } = new List<SAOBookObject>();
        public SAOLocation Location { get; set; }
    }

    /// <summary>The user's favourite props and game lines, by sport.</summary>
    public class SAOMyGamesData
    {
        public Dictionary<string, List<SAOSavedProp>> props { get; set; } = new Dictionary<string, List<SAOSavedProp>>();
        public Dictionary<string, List<SAOSavedGame>> games { get; set; } = new Dictionary<string, List<SAOSavedGame>>();
    }

    public class SAOSavedProp
    {
        public string propid { get; set; }
        public long date { get; set; }
    }

    public class SAOSavedGame
    {
        public long gameid { get; set; }
        public long date { get; set; }
    }

    /// <summary>The servers' sports list: each sport's id and the date its current season starts.</summary>
    public class SAOSportsListRoot
    {
        public long status { get; set; }
        public List<SAOSportsListItem> data { get; set; } = new List<SAOSportsListItem>();
    }

    public class SAOSportsListItem
    {
        public long id { get; set; }
        public string name { get; set; }
        public string hashtag { get; set; }
        public string date { get; set; }
    }
}
