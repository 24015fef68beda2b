using System;

namespace JallaTra.Core.Models
{
    /// <summary>A league the app shows (its Id is the one the servers and the screens use: 1 NFL, 2 MLB, 3 NBA, ...).</summary>
    public class Sport : ModelObject, ISport
    {
        public string Name { get; set; }
        public string Hashtag { get; set; }
        public DateTime SeasonStart { get; set; }
        public DateTime OverrideDate { get; set; }
        public int CurrentSeason { get; set; }

        public Sport()
        {
        }

        public Sport(long Id, string Name, string Hashtag, DateTime SeasonStart = default)
        {
            this.Id = Id;
            this.Name = Name;
            this.Hashtag = Hashtag;
            this.SeasonStart = SeasonStart;
            this.OverrideDate = SeasonStart;
            this.CurrentSeason = SeasonStart.Year;
        }

        public override bool Equals(object obj)
        {
            return obj is ISport other && other.Id == Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
