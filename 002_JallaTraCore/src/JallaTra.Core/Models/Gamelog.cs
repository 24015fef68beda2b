using System;
using System.Collections.Generic;

namespace JallaTra.Core.Models
{
    /// <summary>A player's line in one game, as the game logs path answers it: the game under "_id", the player's stats by name.</summary>
    public class Gamelog
    {
        public GamelogGame _id { get; set; }
        public Dictionary<string, double> stats { get; set; }
    }

    /// <summary>
    /// The game a Gamelog belongs to. date is read as a DateTime, while result stays raw text.
    /// </summary>
    public class GamelogGame
    {
        public long game { get; set; }
        public DateTime date { get; set; }
        public string team { get; set; }
        public string opponent { get; set; }
        public bool home { get; set; }
        public string result { get; set; }
    }
}
