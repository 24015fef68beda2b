using Newtonsoft.Json;
using System;

namespace JallaTra.Core.Models
{
    public class LineupPlayer : ModelObject, ILineupPlayer
    {
        private string _DisplayName;

        /// <summary>
        /// Only Player is set here, so player_id stays 0.
        /// </summary>
        public LineupPlayer(Player player)
        {
            this.Player = player;
        }

        /// <summary>
        /// Discrete position avaialble at this lineup spot. Null to use roster position slot name.
        /// </summary>
        public string Position { get; set; }

        /// <summary>
        /// Order the player bats in their spot in the lineup (only for baseball).
        /// </summary>
        public Nullable<long> Order { get; set; }

        /// <summary>
        /// Player text to display if Player is null.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Current status of the player, e.g. Confirmed, Expected, Scratched.
        /// </summary>
        public string Status { get; set; }

        public long player_id { get; set; }

        public IPlayer Player { get; set; }

        /// <summary>Label to display when the LineupPlayer is bound to an Infragistics control.</summary>
        [JsonIgnore]
        public string DisplayName
        {
            // Built on first read and cached, so later changes to Player or Text are not
            // reflected. It joins first and last name with a space, else uses whichever exists,
            // else Text, else "", and then trims the result.
            get
            {
                if (this._DisplayName == null)
                {
                    string fullName;
                    var firstName = this.Player?.FirstName;
                    var lastName = this.Player?.LastName;
                    var hasFirstName = !string.IsNullOrEmpty(firstName);
                    var hasLastName = !string.IsNullOrEmpty(lastName);
                    if (hasFirstName && hasLastName)
                    {
                        fullName = string.Format("{0} {1}", firstName, lastName);
                    }
                    else if (hasFirstName && !hasLastName)
                    {
                        fullName = firstName;
                    }
                    else if (hasLastName && !hasFirstName)
                    {
                        fullName = lastName;
                    }
                    else
                    {
                        fullName = this.Text ?? string.Empty;
                    }

                    this._DisplayName = fullName.Trim();
                }

                return this._DisplayName;
            }
        }
    }
}
